/*
 * Declares the COM interface for a polyline entity, with read-write vertex coordinates passed as a
 * VARIANT and a read-write closed flag.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("0EAD35D5-3101-4833-B53C-BF75F209F947")]
	[ComImport]
	public interface IAcadPolyline : IAcadEntity
	{
		[DispId(1)]
		object Coordinates
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Struct)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(1)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// Dispatch id 14 here differs from the 6 used by IAcad3DPolyline.Closed.
		/// </summary>
		[DispId(14)]
		bool Closed
		{
			[DispId(14)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(14)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}
	}
}
