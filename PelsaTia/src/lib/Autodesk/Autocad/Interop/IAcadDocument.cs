/*
 * Declares the AutoCAD document COM interface, which extends IAcadDatabase with read-only access
 * to model space.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AutoCAD.Interop
{
	[TypeIdentifier]
	[Guid("7F63D215-73CE-4BC0-80EA-83EBC7CFF905")]
	[ComImport]
	public interface IAcadDocument : IAcadDatabase
	{
		[DispId(1)]
		AcadModelSpace ModelSpace
		{
			[DispId(1)]
			[return: MarshalAs(UnmanagedType.Interface)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}
	}
}
