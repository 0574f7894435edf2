/*
 * Declares the COM interface for a 3D polyline entity, with vertex coordinates and a closed flag
 * that can both be read and written.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("00CAB518-C86C-4C36-B790-8226AD41B764")]
	[ComImport]
	public interface IAcad3DPolyline : IAcadEntity
	{
		/// <summary>
		/// Coordinates crosses as a VARIANT in both directions, so the getter yields an object to
		/// unpack and the setter takes one built by the caller.
		/// </summary>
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
		/// Closed uses dispatch id 6 here but 14 on IAcadPolyline, so the two declarations are not
		/// interchangeable.
		/// </summary>
		[DispId(6)]
		bool Closed
		{
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(6)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}
	}
}
