/*
 * COM view of the site collection: its count, lookup by int position, and Add, which creates a
 * site from a name sent as a BSTR and returns it.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccSites")]
	[Guid("E9320F14-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSites : IEnumerable
	{
		[DispId(10050101)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050101)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSite Item([In] int Index);

		/// <summary>
		/// The new site comes back as an interface pointer, which the runtime wraps in a callable
		/// wrapper.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10050102)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSite Add([In] [MarshalAs(UnmanagedType.BStr)] string Name);
	}
}
