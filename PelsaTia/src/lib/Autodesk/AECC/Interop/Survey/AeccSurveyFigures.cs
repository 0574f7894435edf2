/*
 * Second name for IAeccSurveyFigures, with no added members.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.AeccSurveyFigures")]
	[Guid("E9380F06-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface AeccSurveyFigures : IAeccSurveyFigures
	{
	}
}
