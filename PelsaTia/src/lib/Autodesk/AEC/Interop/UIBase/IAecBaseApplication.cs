/*
 * Empty COM interface. TypeIdentifier lets the runtime treat it as equal to the same-named interop
 * type.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AEC.Interop.UIBase
{
	[TypeIdentifier("f55a3790-9ddb-5330-9d91-61f09c39c2ac", "Autodesk.AEC.Interop.UIBase.IAecBaseApplication")]
	[Guid("9C8068B8-D04C-5923-8753-569D1E3C9F9A")]
	[ComImport]
	public interface IAecBaseApplication
	{
	}
}
