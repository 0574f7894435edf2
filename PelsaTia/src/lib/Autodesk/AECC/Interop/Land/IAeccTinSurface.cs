/*
 * Declares the COM interface for a TIN surface, extending IAeccSurface with a name, a style,
 * boundaries, breaklines, points and triangles. Name is read-write and crosses as a BSTR, and
 * Style can only be set. Boundaries and Breaklines return collection interface pointers, while
 * Points and OutputTriangles return VARIANTs held in object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccTinSurface")]
	[Guid("E9320398-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccTinSurface : IAeccSurface
	{
		/// <summary>
		/// Redeclaring Name hides any Name inherited from IAeccSurface, so calls made through this
		/// interface bind to this declaration and its dispatch id.
		/// </summary>
		[DispId(10000051)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000051)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000051)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		/// <summary>
		/// The property is write-only and only its setter carries a DispId; the value is packed
		/// into a VARIANT, so it is typed as object.
		/// </summary>
		object Style
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047903)]
			[param: MarshalAs(UnmanagedType.Struct)]
			[param: In]
			set;
		}

		[DispId(10047905)]
		AeccSurfaceBoundaries Boundaries
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047905)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Points and OutputTriangles are untyped VARIANT results whose layout is set by the COM
		/// side, so the caller has to unpack them.
		/// </summary>
		[DispId(10047911)]
		object Points
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047911)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		[DispId(10048304)]
		AeccSurfaceBreaklines Breaklines
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10048304)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[DispId(10048309)]
		object OutputTriangles
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10048309)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
	}
}
