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
    #region AeccPointGroupQueryBuilderClass class

    /// <summary>
    /// The PointGroupQueryBuilder object identifies a set of points (points group)
    /// in a drawing using a set of criteria.
    /// </summary>
    [ComImport]
    [Guid("E93202B2-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccPointGroupQueryBuilder
    {
        /// <summary>
        /// Names of the points to include.
        ///  <br/>[C#] public String IncludeNames();
        ///  <br/>[VB .NET] Public Property IncludeNames() As String
        /// </summary>
        [DispId(10003709)]
        string IncludeNames { [DispId(10003709), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10003709)] [param: MarshalAs(UnmanagedType.BStr), In] set; }
    }
}
#endregion
