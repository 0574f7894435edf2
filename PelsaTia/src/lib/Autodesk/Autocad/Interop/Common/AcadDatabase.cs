/*
 * Alias of IAcadDatabase that adds no members.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("73330288-B636-5D02-AB6C-BC5F3666FE78")]
	[ComImport]
	public interface AcadDatabase : IAcadDatabase
	{
	}
}
