/*
 * COM view of a survey project's figure collection: its count, lookup by VARIANT key, creation of
 * a figure by name, and removal.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyFigures")]
	[Guid("E9380F05-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyFigures : IEnumerable
	{
		[DispId(50003901)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50003901)]
			get;
		}

		[DispId(0)]
		IAeccSurveyFigure this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// Create returns the new figure as an interface pointer; its name is marshalled as a BSTR.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50003902)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurveyFigure Create([In] [MarshalAs(UnmanagedType.BStr)] string Name);

		/// <summary>
		/// Remove takes the same kind of VARIANT key as the indexer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50003903)]
		void Remove([In] [MarshalAs(UnmanagedType.Struct)] object Index);
	}
}
