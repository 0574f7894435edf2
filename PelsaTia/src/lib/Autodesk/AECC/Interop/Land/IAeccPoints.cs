/*
 * Declares the COM collection of cogo points. It can be counted, enumerated with foreach, indexed
 * by position, searched by point number, and grown by adding a point at a location.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Runtime.CompilerServices;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.Interop.Common;
using CategoryAttribute = System.ComponentModel.CategoryAttribute;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E93202AF-0082-4186-8DF9-3D5372B7DC57")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface IAeccPoints : IAcadObject, IEnumerable
    {
        [DispId(10002751)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002751)] get; }

        /// <summary>
        /// Location crosses COM as a VARIANT, so the caller passes a boxed value and Civil 3D
        /// interprets its contents.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10002752)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AeccPoint Add([MarshalAs(UnmanagedType.Struct), In] object Location);

        /// <summary>
        /// DispId 0 and DefaultMember make Item the default member, but C# still calls it
        /// explicitly as Item(i).
        /// </summary>
        [DispId(0)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AeccPoint Item([In] int Index);

        /// <summary>
        /// Find looks a point up by its point number, not by the position that Item uses.
        /// </summary>
        [DispId(10002753)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AeccPoint Find([In] int PointNumber);
    }
}
