/*
 * COM interface with no members. It supplies only a type identity, so code here can hold
 * references to it.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AEC.Interop.UIBase
{
	[TypeIdentifier("f55a3790-9ddb-5330-9d91-61f09c39c2ac", "Autodesk.AEC.Interop.UIBase.IAecBaseDocument")]
	[Guid("87297A99-0FD7-5310-AC92-728FD4D1C0AA")]
	[ComImport]
	public interface IAecBaseDocument
	{
	}
}
