/*
 * COM view of a surface's boundary collection: its count, lookup by position, and Add, which takes
 * an AutoCAD entity, a name, a boundary type and a flag.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSurfaceBoundaries")]
	[Guid("E9320F10-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurfaceBoundaries : IEnumerable
	{
		[DispId(10046901)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10046901)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurfaceBoundary Item([In] int Index);

		/// <summary>
		/// pEntity crosses as an interface pointer, so it must be an AutoCAD COM object that
		/// implements AcadEntity; the enum and the bool pass by value.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10046902)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurfaceBoundary Add([In] [MarshalAs(UnmanagedType.Interface)] AcadEntity pEntity, [In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] AeccBoundaryType Type, [In] bool bUseNonDestructiveBreakline);
	}
}
