/*
 * COM view of the survey project collection: its count, lookup by VARIANT key, and creation by
 * name; it declares no way to remove a project.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyProjects")]
	[Guid("E9380F03-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyProjects : IEnumerable
	{
		[DispId(50000201)]
		int Count
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50000201)]
			get;
		}

		[DispId(0)]
		IAeccSurveyProject this[[In] [MarshalAs(UnmanagedType.Struct)] object Index]
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(0)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The name goes as a BSTR, and the new project comes back as an interface pointer.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50000202)]
		[return: MarshalAs(UnmanagedType.Interface)]
		IAeccSurveyProject Create([In] [MarshalAs(UnmanagedType.BStr)] string Name);
	}
}
