/*
 * Alias of IAcadModelSpace that adds no members.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("D2DB7B91-ACB9-5DAA-8F89-0C0FD46EA271")]
	[ComImport]
	public interface AcadModelSpace : IAcadModelSpace
	{
	}
}
