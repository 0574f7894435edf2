/*
 * COM view of the surface collection: its count, lookup and removal by VARIANT key, and ImportXML,
 * which returns a TIN surface for the XML file named by path.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSurfaces")]
	[Guid("E9320F0C-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurfaces : IEnumerable
	{
		[DispId(10047801)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10047801)]
			get;
		}

		[DispId(0)]
		IAeccSurface this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10047802)]
		void Remove([In] [MarshalAs(UnmanagedType.Struct)] object Index);

		/// <summary>
		/// The result is typed IAeccTinSurface, narrower than the IAeccSurface that the indexer
		/// returns.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10047803)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccTinSurface ImportXML([In] [MarshalAs(UnmanagedType.BStr)] string FileName);
	}
}
