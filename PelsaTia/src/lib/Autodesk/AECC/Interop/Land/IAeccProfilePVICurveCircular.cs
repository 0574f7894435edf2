/*
 * Read-only COM view of a circular vertical curve at a PVI, giving its length and its radius; each
 * read is a call into the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccProfilePVICurveCircular")]
	[Guid("E9320F1E-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccProfilePVICurveCircular : IAeccProfilePVICurve
	{
		/// <summary>
		/// Uses the same DispId as the asymmetric curve's CurveLength, so a late-bound call by that
		/// id reads the length of either kind.
		/// </summary>
		[DispId(10049103)]
		double CurveLength
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10049103)]
			get;
		}

		[DispId(10049202)]
		double Radius
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10049202)]
			get;
		}
	}
}
