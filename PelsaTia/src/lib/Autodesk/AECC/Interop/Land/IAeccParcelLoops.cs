/*
 * COM collection reached through IAeccParcel.ParcelLoops. Count and Item give each AeccParcelLoop,
 * and foreach works through IEnumerable.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccParcelLoops")]
	[Guid("E9320F2B-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccParcelLoops : IEnumerable
	{
		[DispId(10050601)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050601)]
			get;
		}

		/// <summary>
		/// DispId 0 makes Item the default member for late-bound indexing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AeccParcelLoop Item([In] int Index);
	}
}
