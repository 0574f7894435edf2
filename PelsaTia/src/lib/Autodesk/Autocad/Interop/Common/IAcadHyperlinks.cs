/*
 * Declares the COM collection interface for hyperlinks: indexed lookup, a count, enumeration
 * through IEnumerable, and Add.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common
{
	[TypeIdentifier]
	[Guid("85AF4392-6E18-4EA7-AB53-7D39220526A6")]
	[DefaultMember("Item")]
	[ComImport]
	public interface IAcadHyperlinks : IEnumerable
	{
		[DispId(0)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		AcadHyperlink Item([In] int Index);

		[DispId(1)]
		int Count
		{
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall)]
			get;
		}

		/// <summary>
		/// Name is required. Description and NamedLocation are optional VARIANTs, so they can be
		/// left out and the COM object receives them as missing; the call returns an AcadHyperlink.
		/// </summary>
		[DispId(3)]
		[return: MarshalAs(UnmanagedType.Interface)]
		[MethodImpl(MethodImplOptions.InternalCall)]
		AcadHyperlink Add([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Description, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object NamedLocation);
	}
}
