/*
 * Read-only COM view of the surface style collection; its VARIANT-keyed default indexer returns
 * the general IAeccStyle, not a type specific to surfaces.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSurfaceStyles")]
	[Guid("E9320F0E-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurfaceStyles : IEnumerable
	{
		[DispId(0)]
		IAeccStyle this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
