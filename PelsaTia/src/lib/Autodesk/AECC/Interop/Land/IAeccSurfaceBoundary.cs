/*
 * Declares a COM interface that gives read-only access to one surface boundary: its boundary type
 * and the drawing entity behind it. TypeIdentifier and Guid let the runtime treat this interface
 * as the same-named interface from the type library identified by the scope GUID. InternalCall
 * means each member is carried out by the COM object, not by managed code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSurfaceBoundary")]
	[Guid("E9320385-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurfaceBoundary
	{
		[DispId(10046803)]
		AeccBoundaryType Type
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10046803)]
			get;
		}

		[DispId(10046805)]
		AcadEntity BoundaryEntity
		{
			// The entity comes back as a COM interface pointer wrapped for managed use; neither
			// property has a setter.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10046805)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
