/*
 * Declares the Land-layer application COM interface, which extends IAecBaseApplication with the
 * active document.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AEC.Interop.UIBase;
using Autodesk.AutoCAD.Interop;

namespace Autodesk.AECC.Interop.UiLand
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.UiLand.IAeccApplication")]
	[Guid("E9330002-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccApplication : IAecBaseApplication
	{
		/// <summary>
		/// The document crosses as an interface pointer in both directions, and the setter hands an
		/// AcadDocument to the COM object. Dispatch id 5 matches IAcadApplication.ActiveDocument.
		/// </summary>
		[DispId(5)]
		AcadDocument ActiveDocument
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			[param: MarshalAs(UnmanagedType.Interface)]
			[param: In]
			set;
		}
	}
}
