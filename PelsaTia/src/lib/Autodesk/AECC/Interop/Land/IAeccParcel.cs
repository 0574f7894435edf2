/*
 * Parcel entity that adds a read-only Area and ParcelLoops. ParcelLoops is the way in to loops and
 * their segment elements.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccParcel")]
	[Guid("E9320F29-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccParcel : IAeccEntity
	{
		[DispId(10050505)]
		double Area
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050505)]
			get;
		}

		/// <summary>
		/// Returned as a COM interface. Each loop's Item in turn yields AeccParcelSegmentElement
		/// objects.
		/// </summary>
		[DispId(10050506)]
		AeccParcelLoops ParcelLoops
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050506)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
