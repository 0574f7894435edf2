/*
 * COM interface for creating parcel segments, where each Add method returns the new
 * AeccParcelSegment. It is enumerable but declares no Count or Item.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccParcelSegments")]
	[Guid("E9320F27-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccParcelSegments : IEnumerable
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10050402)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AeccParcelSegment AddLine([In] double StartX, [In] double StartY, [In] double EndX, [In] double EndY);

		/// <summary>
		/// AddCurve takes a Bulge between the start and end coordinates, in that argument order.
		/// AddLine has no such argument.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10050403)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AeccParcelSegment AddCurve([In] double StartX, [In] double StartY, [In] double Bulge, [In] double EndX, [In] double EndY);

		/// <summary>
		/// AddFromEntity takes an AcadEntity interface plus a bool passed by value as
		/// bEraseExisting.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(10050404)]
		[return: MarshalAs(UnmanagedType.Interface)]
		AeccParcelSegment AddFromEntity([In] [MarshalAs(UnmanagedType.Interface)] AcadEntity pEntity, [In] bool bEraseExisting);
	}
}
