/*
 * Declares the Survey application COM interface, which extends IAeccApplication and restates
 * ActiveDocument with the same dispatch id.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AECC.Interop.UiLand;
using Autodesk.AutoCAD.Interop;

namespace Autodesk.AECC.Interop.UiSurvey
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.UiSurvey.IAeccSurveyApplication")]
	[Guid("E9390002-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyApplication : IAeccApplication
	{
		/// <summary>
		/// This redeclaration hides the inherited ActiveDocument, so code holding this interface
		/// binds here; the dispatch id 5 and the interface marshaling match the base declaration.
		/// </summary>
		[DispId(5)]
		AcadDocument ActiveDocument
		{
			[DispId(5)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(5)]
			[param: MarshalAs(UnmanagedType.Interface)]
			[param: In]
			set;
		}
	}
}
