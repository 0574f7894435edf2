/*
 * Alias of IAcadDocument that adds no members; because TypeIdentifier has no arguments, its Guid
 * supplies its identity.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop
{
	[TypeIdentifier]
	[Guid("FA79AB43-F6B9-508B-8D56-D009E93C1A5F")]
	[ComImport]
	public interface AcadDocument : IAcadDocument
	{
	}
}
