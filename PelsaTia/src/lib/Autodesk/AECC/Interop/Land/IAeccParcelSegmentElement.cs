/*
 * Read-only plan geometry of one piece of a parcel loop: start and end as X and Y, plus Length.
 * Each value is a COM property read. IAeccParcelSegmentCurve builds on this interface, so every
 * curve element also answers these five properties.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccParcelSegmentElement")]
	[Guid("E9320F2F-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccParcelSegmentElement
	{
		/// <summary>
		/// This interface exposes no Z coordinate for either end.
		/// </summary>
		[DispId(10050801)]
		double StartX
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050801)]
			get;
		}

		[DispId(10050802)]
		double StartY
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050802)]
			get;
		}

		[DispId(10050803)]
		double EndX
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050803)]
			get;
		}

		[DispId(10050804)]
		double EndY
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050804)]
			get;
		}

		[DispId(10050805)]
		double Length
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050805)]
			get;
		}
	}
}
