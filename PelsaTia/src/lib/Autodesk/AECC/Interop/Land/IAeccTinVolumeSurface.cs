/*
 * Declares the COM interface for a TIN volume surface: a read-write name, plus points and
 * triangles read as VARIANTs.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccTinVolumeSurface")]
	[Guid("E9320399-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccTinVolumeSurface : IAeccSurface
	{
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

		[DispId(10047911)]
		object Points
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047911)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}

		/// <summary>
		/// Name and Points share their dispatch ids with IAeccTinSurface, but OutputTriangles uses
		/// a different id here, so the two declarations are not interchangeable.
		/// </summary>
		[DispId(10048404)]
		object OutputTriangles
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10048404)]
			[return: MarshalAs(UnmanagedType.Struct)]
			get;
		}
	}
}
