/*
 * COM view of a surface's breakline collection: its count, lookup by position, and creation of a
 * standard breakline.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSurfaceBreaklines")]
	[Guid("E9320F12-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurfaceBreaklines : IEnumerable
	{
		[DispId(10047101)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047101)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurfaceBreakline Item([In] int Index);

		/// <summary>
		/// Entities is marshalled as a VARIANT, so an array passed here reaches the server as a
		/// SAFEARRAY; Description goes as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10047102)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurfaceBreakline AddStandardBreakline([In] [MarshalAs(UnmanagedType.Struct)] object Entities, [In] [MarshalAs(UnmanagedType.BStr)] string Description, [In] double MidOrdinateDistance);
	}
}
