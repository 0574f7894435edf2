/*
 * Empty base interface from which IAcadEntity derives.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("22B501FB-0790-5C44-B709-442A7230BDA7")]
	[ComImport]
	public interface IAcadObject
	{
	}
}
