/*
 * Declares the COM interface of a point group collection: its size, lookup by position, creation
 * of a group by name, and removal. Every member is carried out by the COM server, and nothing here
 * has a .NET body.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	/// <summary>
	/// TypeIdentifier lets the CLR treat this interface as the same type as any interface that
	/// carries this scope and name. ComImport and Guid bind its calls to the COM interface with
	/// that IID.
	/// </summary>
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccPointGroups")]
	[Guid("E9320F09-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccPointGroups : IEnumerable
	{
		/// <summary>
		/// The CLR calls the members of a ComImport interface by vtable slot, in declaration order,
		/// so the members here must keep their order.
		/// </summary>
		[DispId(10003801)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10003801)]
			get;
		}

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccPointGroup Item([In] int Index);

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10003802)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccPointGroup Add([In] [MarshalAs(UnmanagedType.BStr)] string Name);

		/// <summary>
		/// Index is marshalled as a VARIANT, not as the int that Item takes, so the server decides
		/// which kinds of value it accepts.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10003803)]
		void Remove([In] [MarshalAs(UnmanagedType.Struct)] object Index);
	}
}
