/*
 * COM interface with a single read-write Name, passed across COM as a BSTR in both directions.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccCollectableObject")]
	[Guid("E9320F02-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccCollectableObject
	{
		[DispId(10000101)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000101)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			// The setter takes the new name as an in-only BSTR. Its DispId differs from that of
			// IAeccEntity.Name.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000101)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}
	}
}
