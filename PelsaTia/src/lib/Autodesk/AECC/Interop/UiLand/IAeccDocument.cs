/*
 * Declares the Land document COM interface, which extends IAecBaseDocument with read-only entry
 * points to the document's collections: surface and point styles, points, point groups, surfaces,
 * sites and siteless alignments. Each property returns its collection as a COM interface pointer
 * wrapped for managed code, so callers reach individual items through those collection interfaces.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AEC.Interop.UIBase;
using Autodesk.AECC.Interop.Land;

namespace Autodesk.AECC.Interop.UiLand
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.UiLand.IAeccDocument")]
	[Guid("E9330004-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccDocument : IAecBaseDocument
	{
		/// <summary>
		/// No property here has a setter, so a collection cannot be replaced through this
		/// interface.
		/// </summary>
		[DispId(30000021)]
		AeccSurfaceStyles SurfaceStyles
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(30000021)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(30000043)]
		AeccPointStyles PointStyles
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(30000043)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(30000049)]
		AeccPoints Points
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(30000049)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(30000051)]
		AeccPointGroups PointGroups
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(30000051)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(30000053)]
		AeccSurfaces Surfaces
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(30000053)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Sites and AlignmentsSiteless list their accessor attributes in a different order from
		/// the others; attribute order has no effect on marshaling or dispatch.
		/// </summary>
		[DispId(30000059)]
		AeccSites Sites
		{
			[DispId(30000059)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(30000076)]
		AeccAlignmentsSiteless AlignmentsSiteless
		{
			[DispId(30000076)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
