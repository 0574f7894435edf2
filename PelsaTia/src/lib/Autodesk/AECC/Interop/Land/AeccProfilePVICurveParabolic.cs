/*
 * COM interface with no members, deriving from IAeccProfilePVICurveParabolic. Only its type
 * identity attributes set it apart.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.AeccProfilePVICurveParabolic")]
	[Guid("E9320F20-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface AeccProfilePVICurveParabolic : IAeccProfilePVICurveParabolic
	{
	}
}
