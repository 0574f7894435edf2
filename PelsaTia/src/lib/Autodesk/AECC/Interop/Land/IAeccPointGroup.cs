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
    /// A group of cogo points.
    /// </summary>
    [ComImport]
    [Guid("E93202B3-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccPointGroup : IAeccCollectableObject
    {
        /// <summary>
        /// The name of the point group
        ///  <br/>[C#] public String Name();
        ///  <br/>[VB .NET] Public Property Name() As String
        /// </summary>
        /// <value>Returns the point group name</value>
        [DispId(10000101)]
        new string Name { [DispId(10000101), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000101)] [param: MarshalAs(UnmanagedType.BStr), In] set; }

        /// <summary>
        /// Gets the query builder associated with this point group
        ///  <br/>[C#] public QueryBuilder QueryBuilder();
        ///  <br/>[VB .NET] Public ReadOnly Property QueryBuilder() As QueryBuilder
        /// </summary>
        /// <value>Returns the query builder</value>
        [DispId(10003760)]
        AeccPointGroupQueryBuilder QueryBuilder { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(10003760)] get; }

        /// <summary>
        /// Determines if the specified point number is contained within the current contents of the point group
        ///  <br/>[C#] public bool ContainsPoint(int PointNumber);
        ///  <br/>[VB .NET] Public Function ContainsPoint(PointNumber As Integer) As Boolean
        /// </summary>
        /// <param name="PointNumber">The point number to look for</param>
        /// <returns>Returns true if the number is found, otherwise returns false</returns>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10003762)]
        bool ContainsPoint([In] int PointNumber);

        /// <summary>
        /// Updates the point group
        ///  <br/>[C#] public void Update();
        ///  <br/>[VB .NET] Public Sub Update()
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [DispId(10003768)]
        void Update();
    }
}
