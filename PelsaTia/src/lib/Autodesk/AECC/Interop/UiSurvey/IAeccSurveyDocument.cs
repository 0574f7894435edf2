/*
 * Declares the Survey document COM interface, which adds the survey projects collection to
 * IAeccDocument.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AECC.Interop.Survey;
using Autodesk.AECC.Interop.UiLand;

namespace Autodesk.AECC.Interop.UiSurvey
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.UiSurvey.IAeccSurveyDocument")]
	[Guid("E9390004-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyDocument : IAeccDocument
	{
		/// <summary>
		/// The collection is read-only. Its dispatch id equals that of IAeccSurveyProject.Name,
		/// which causes no clash because dispatch ids are looked up within their own interface.
		/// </summary>
		[DispId(50000100)]
		AeccSurveyProjects Projects
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50000100)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
