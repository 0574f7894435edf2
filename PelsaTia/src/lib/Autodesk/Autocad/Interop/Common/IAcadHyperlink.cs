/*
 * COM view of a hyperlink that exposes just its URL, read and written as a BSTR under one DispId.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("F0F2D0F9-168F-5E9E-86EE-D1B63D7BDDA5")]
	[ComImport]
	public interface IAcadHyperlink
	{
		[DispId(1)]
		string URL
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(1)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}
	}
}
