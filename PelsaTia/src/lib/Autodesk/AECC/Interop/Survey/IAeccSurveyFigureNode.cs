/*
 * COM view of one survey figure node: its X, Y and Z coordinates plus Radius, CenterX and CenterY,
 * each read by a call into the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyFigureNode")]
	[Guid("E9380F07-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyFigureNode : IAeccSurveyBaseObject
	{
		[DispId(50004101)]
		double X
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004101)]
			get;
		}

		[DispId(50004102)]
		double Y
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004102)]
			get;
		}

		/// <summary>
		/// Z is the only writable member here. A set goes straight to the COM object, and a failing
		/// result from the server surfaces as a .NET exception.
		/// </summary>
		[DispId(50004103)]
		double Z
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004103)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004103)]
			[param: In]
			set;
		}

		[DispId(50004104)]
		double Radius
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004104)]
			get;
		}

		[DispId(50004105)]
		double CenterX
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004105)]
			get;
		}

		[DispId(50004106)]
		double CenterY
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004106)]
			get;
		}
	}
}
