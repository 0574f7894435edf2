/*
 * Alias of IAcadEntity that adds no members.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("7741D672-36B5-5374-91EE-B49CC5EB88CF")]
	[ComImport]
	public interface AcadEntity : IAcadEntity
	{
	}
}
