/*
 * Curve variant of a segment element. Besides the start, end and Length it inherits, it reports
 * the center coordinates, radius and turning direction, all read-only.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccParcelSegmentCurve")]
	[Guid("E9320F31-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccParcelSegmentCurve : IAeccParcelSegmentElement
	{
		[DispId(10050901)]
		double CenterX
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050901)]
			get;
		}

		[DispId(10050902)]
		double CenterY
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050902)]
			get;
		}

		[DispId(10050903)]
		double Radius
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050903)]
			get;
		}

		/// <summary>
		/// Clockwise is a plain bool. Nothing here gives the included angle, so it must be derived
		/// from the center, start and end.
		/// </summary>
		[DispId(10050904)]
		bool Clockwise
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10050904)]
			get;
		}
	}
}
