/*
 * Entity interface deriving from IAcadObject, with no calls of its own.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("7ED145C7-89DC-56D9-AC68-B8D8A6E05B42")]
	[ComImport]
	public interface IAcadEntity : IAcadObject
	{
	}
}
