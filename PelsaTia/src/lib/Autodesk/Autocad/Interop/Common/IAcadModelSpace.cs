/*
 * COM view of model space limited to adding a 3D polyline or a polyline from points passed as a
 * VARIANT.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("0B2FBE5D-0A52-50DF-903C-C83532740F92")]
	[ComImport]
	public interface IAcadModelSpace
	{
		/// <summary>
		/// A double[] passed here reaches the server as a VARIANT holding a SAFEARRAY of doubles.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(1)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAcad3DPolyline Add3DPoly([In] [MarshalAs(UnmanagedType.Struct)] object PointsArray);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(2)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAcadPolyline AddPolyline([In] [MarshalAs(UnmanagedType.Struct)] object VerticesList);
	}
}
