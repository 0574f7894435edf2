/*
 * Empty COM interface: a database reference can be held and passed, but nothing can be called
 * through it.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("46F241A1-0115-57D0-82A3-D4964B4C2486")]
	[ComImport]
	public interface IAcadDatabase
	{
	}
}
