/*
 * Declares the AutoCAD application COM interface, which gives the active document and a way to
 * obtain further COM objects by ProgID.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
	[TypeIdentifier]
	[Guid("6323190E-C6ED-434C-A368-E9314A8D7597")]
	[ComImport]
	public interface IAcadApplication
	{
		[DispId(5)]
		AcadDocument ActiveDocument
		{
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[DispId(5)]
			[param: MarshalAs(UnmanagedType.Interface)]
			[param: In]
			[MethodImpl(MethodImplOptions.InternalCall)]
			set;
		}

		/// <summary>
		/// The ProgID crosses as a BSTR, and the result comes back as an IDispatch pointer held in
		/// object, so the caller must cast it to the interface it expects.
		/// </summary>
		[DispId(20)]
		[return: MarshalAs(UnmanagedType.IDispatch)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		object GetInterfaceObject([In] [MarshalAs(UnmanagedType.BStr)] string ProgID);
	}
}
