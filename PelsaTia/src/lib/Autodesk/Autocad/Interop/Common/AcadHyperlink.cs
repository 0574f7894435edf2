/*
 * Alias of IAcadHyperlink that adds no members.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("17787470-F658-5E1B-8DCC-C1EFA34248D2")]
	[ComImport]
	public interface AcadHyperlink : IAcadHyperlink
	{
	}
}
