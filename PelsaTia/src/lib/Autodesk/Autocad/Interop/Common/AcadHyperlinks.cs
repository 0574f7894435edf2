/*
 * Alias of IAcadHyperlinks that adds no members.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("D22A1E40-2928-56AE-9205-24B552AD4640")]
	[ComImport]
	public interface AcadHyperlinks : IAcadHyperlinks
	{
	}
}
