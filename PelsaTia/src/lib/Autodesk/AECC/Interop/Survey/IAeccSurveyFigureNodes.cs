/*
 * COM view of a figure's node collection: its count, enumeration, and a VARIANT-keyed default
 * indexer.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyFigureNodes")]
	[Guid("E9380F08-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyFigureNodes : IEnumerable
	{
		[DispId(50004201)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004201)]
			get;
		}

		/// <summary>
		/// Index is marshalled as a VARIANT, so a boxed int or a string both reach the server,
		/// which decides what it accepts.
		/// </summary>
		[DispId(0)]
		IAeccSurveyFigureNode this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}
}
