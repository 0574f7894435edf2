/*
 * Declares the COM interface for a survey figure: a named figure built up from lines to points and
 * from arcs, with a node collection and a point count. Save commits it, and AddToDrawing and
 * IsInDrawing relate it to a drawing database. Every member is carried out by the COM object.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AECC.Interop.Survey
{
	[TypeIdentifier("e9404121-0082-4186-8df9-3d5372b7dc57", "Autodesk.AECC.Interop.Survey.IAeccSurveyFigure")]
	[Guid("E9380037-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccSurveyFigure : IAeccSurveyObject
	{
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50001102)]
		void Save();

		[DispId(50004000)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004000)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004000)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(50004001)]
		AeccSurveyFigureNodes FigureNodes
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004001)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}

		/// <summary>
		/// The point count is read-only and comes back as a 32-bit int.
		/// </summary>
		[DispId(50004010)]
		int PointCount
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(50004010)]
			get;
		}

		/// <summary>
		/// Easting comes before northing, and nPointNumber defaults to 0 when the caller leaves it
		/// out.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50004021)]
		void AddLineByPoint([In] double dEasting, [In] double dNorthing, [In] int nPointNumber = 0);

		/// <summary>
		/// All six doubles are required and positional, so swapping the center and end values still
		/// compiles but describes a different arc; the two trailing ints default to 0.
		/// </summary>
		[DispId(50004024)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		void AddArc([In] double dRadius, [In] double dBulge, [In] double dCenterX, [In] double dCenterY, [In] double dEndX, [In] double dEndY, [In] int nPointOnCurve = 0, [In] int nPoint = 0);

		/// <summary>
		/// The database is optional and crosses as an interface pointer, so leaving it out sends
		/// the COM object a missing argument; the result is a 64-bit long.
		/// </summary>
		[DispId(50004028)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		long AddToDrawing([MarshalAs(UnmanagedType.Interface)] [Optional] [In] AcadDatabase piDatabase);

		/// <summary>
		/// COM interop marshals this bool as a VARIANT_BOOL by default, and the database argument
		/// is optional, as in AddToDrawing.
		/// </summary>
		[MethodImpl(MethodImplOptions.InternalCall)]
		[DispId(50004029)]
		bool IsInDrawing([MarshalAs(UnmanagedType.Interface)] [Optional] [In] AcadDatabase piDatabase);
	}
}
