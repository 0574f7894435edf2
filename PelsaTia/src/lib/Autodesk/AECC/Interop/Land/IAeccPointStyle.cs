using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.AECC.Interop.Land;
using CategoryAttribute = System.ComponentModel.CategoryAttribute;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace Autodesk.AECC.Interop.Land
{
    /// <summary>
    /// Defines a point style.
    /// </summary>
    [ComImport]
    [Guid("E93202BB-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccPointStyle : IAeccStyle
    {
        /// <summary>
        /// Name of the point style.
        /// </summary>
        [DispId(10000101)]
        new string Name { [DispId(10000101), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000101)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}
