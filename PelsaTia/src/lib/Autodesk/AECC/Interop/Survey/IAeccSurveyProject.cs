/*
 * Declares the COM interface for a survey project, with a read-only name, a figures collection,
 * and Open and Close calls.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyProject")]
	[Guid("E938004A-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyProject : IAeccSurveyBaseObject
	{
		[DispId(50000100)]
		string Name
		{
			[DispId(50000100)]
			[return: MarshalAs(UnmanagedType.BStr)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		[DispId(50000104)]
		AeccSurveyFigures Figures
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50000104)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Open and Close take no arguments and return nothing, so a failure reported by the COM
		/// object reaches managed code as a COMException.
		/// </summary>
		[DispId(50000114)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void Open();

		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50000115)]
		void Close();
	}
}
