/*
 * Exposes a Civil 3D surface's name, kind and boundaries over COM, plus its points as an untyped
 * value.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.Interop.Common;
using CategoryAttribute = System.ComponentModel.CategoryAttribute;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E9320395-0082-4186-8DF9-3D5372B7DC57")] 
    [TypeIdentifier] 
    public interface IAeccSurface:IAeccEntity
    {
        /// <summary>
        /// Both accessors use DispId 10000051, the same id the other entity interfaces here use for
        /// Name.
        /// </summary>
        [DispId(10000051)] 
        new string Name { [DispId(10000051), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)] [return:MarshalAs(UnmanagedType.BStr)]  get;[DispId(10000051), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]  [param:MarshalAs(UnmanagedType.BStr),In]  set; } 

        /// <summary>
        /// This property is read-only and returns one of the four AeccSurfaceType values.
        /// </summary>
        [DispId(10047904)] 
        AeccSurfaceType Type { [DispId(10047904), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)]  get; } 

        [DispId(10047905)] 
        AeccSurfaceBoundaries Boundaries { [DispId(10047905), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)] [return:MarshalAs(UnmanagedType.Interface)]  get; } 

        /// <summary>
        /// Marshaled as a VARIANT and typed only as object, so the caller must cast the result. The
        /// declaration does not fix its element layout.
        /// </summary>
        [DispId(10047911)] 
        object Points { [DispId(10047911), MethodImpl(MethodImplOptions.InternalCall,MethodCodeType=MethodCodeType.Runtime)] [return:MarshalAs(UnmanagedType.Struct)]  get; } 
    } 
}
