/*
 * Extends IAcadEntity with read-write Name and Description strings, both marshaled as BSTR.
 * IAeccParcel and IAeccParcelSegment build on it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Autodesk.AutoCAD.Interop.Common;

namespace Autodesk.AECC.Interop.Land
{
	[TypeIdentifier("440a2a48-6b62-483c-8c3e-c97106bcc61f", "Autodesk.AECC.Interop.Land.IAeccEntity")]
	[Guid("E9320F01-0082-4186-8DF9-3D5372B7DC57")]
	[ComImport]
	public interface IAeccEntity : IAcadEntity
	{
		/// <summary>
		/// This Name has a different DispId from IAeccCollectableObject.Name, so late-bound calls
		/// reach separate members.
		/// </summary>
		[DispId(10000051)]
		string Name
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000051)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(10000051)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}

		[DispId(65536)]
		string Description
		{
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(65536)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			// The setter passes the text in only and returns nothing.
			[MethodImpl(MethodImplOptions.InternalCall)]
			[DispId(65536)]
			[param: MarshalAs(UnmanagedType.BStr)]
			[param: In]
			set;
		}
	}
}
