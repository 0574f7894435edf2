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
    /// Defines a site.
    /// </summary>
    [ComImport]
    [Guid("E9320364-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccSite : IAeccEntity
    {
        /// <summary>
        /// Site's name.
        ///  <br/>[C#] public System.String Name;
        ///  <br/>[VB .NET] Public Name as System.String
        /// </summary>
        /// <value>Site's name.</value>        
        [DispId(10000051)]
        new string Name { [DispId(10000051), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000051)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Parcel objects
        /// </summary>
        [DispId(10050201)] 
        AeccParcels Parcels { [DispId(10050201), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)] [return:MarshalAs(UnmanagedType.Interface)]  get; } 

        /// <summary>
		/// Parcel segment objects
		/// </summary>
        [DispId(10050202)]
        AeccParcelSegments ParcelSegments { [DispId(10050202), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
		/// Alignment
		/// </summary>
        [DispId(10050203)] 
        AeccAlignments Alignments { [DispId(10050203), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)] [return:MarshalAs(UnmanagedType.Interface)]  get; } 
    }
}
