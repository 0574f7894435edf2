using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using Autodesk.AECC.Interop.Land;
using Autodesk.AutoCAD.Interop.Common;
using Autodesk.AutoCAD.Interop;
using CategoryAttribute = System.ComponentModel.CategoryAttribute;
using DescriptionAttribute = System.ComponentModel.DescriptionAttribute;
using AutoCAD = Autodesk.AutoCAD.Interop;

namespace Autodesk.AECC.Interop.Land
{
    #region AeccPointsClass class

    /// <summary>
    /// Defines a point object in AutoCAD Civil 3D.
    /// </summary>
    [ComImport]
    [Guid("E93202AE-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccPoint : IAeccEntity
    {
        /// <summary>
        /// Cogo Point's hyperlinks
        /// </summary>
        /// <value>Cogo Point's hyperlinks</value>
        [DispId(1301)]
        AcadHyperlinks Hyperlinks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(1301)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        /// <summary>
        /// Cogo Point's description
        ///  <br/>[C#] public String Description;
        ///  <br/>[VB .NET] Public Description as String
        /// </summary>
        /// <value>Cogo Point's description</value>
        [DispId(65536)]
        new string Description { [DispId(65536), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(65536)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Cogo Point's name.
        ///  <br/>[C#] public String Name;
        ///  <br/>[VB .NET] Public Name as String
        /// </summary>
        /// <value>Cogo Point's name.</value>
        [DispId(10000051)]
        new string Name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000051)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000051)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Cogo Point's number.
        ///  <br/>[C#] public System.Int32 Number;
        ///  <br/>[VB .NET] Public Number as System.Int32
        /// </summary>
        /// <value>Cogo Point's number.</value>
        [DispId(10002701)]
        int Number { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002701)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002701)] [param: In] set; }

        /// <summary>
        /// Cogo Point's Easting.
        ///  <br/>[C#] public System.Double Easting;
        ///  <br/>[VB .NET] Public Easting as System.Double
        /// </summary>
        /// <value>Cogo Point's Easting.</value>
        [DispId(10002702)]
        double Easting { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002702)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002702)] [param: In] set; }

        /// <summary>
        /// Cogo Point's Northing.
        ///  <br/>[C#] public System.Double Northing;
        ///  <br/>[VB .NET] Public Northing as System.Double
        /// </summary>
        /// <value>Cogo Point's Northing.</value>
        [DispId(10002703)]
        double Northing { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002703)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002703)] [param: In] set; }

        /// <summary>
        /// Cogo Point's Elevation.
        ///  <br/>[C#] public System.Double Elevation;
        ///  <br/>[VB .NET] Public Elevation as System.Double
        /// </summary>
        /// <value>Cogo Point's Elevation.</value>
        [DispId(10002704)]
        double Elevation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002704)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002704)] [param: In] set; }

        /// <summary>
        /// Cogo Point's RawDescription.
        ///  <br/>[C#] public System.String RawDescription;
        ///  <br/>[VB .NET] Public RawDescription as System.String
        /// </summary>
        /// <value>Cogo Point's RawDescription.</value>
        [DispId(10002712)]
        string RawDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(10002712)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002712)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Cogo Point's FullDescription.
        ///  <br/>[C#] public System.String FullDescription;
        ///  <br/>[VB .NET] Public FullDescription as System.String
        /// </summary>
        /// <value>Cogo Point's FullDescription.</value>
        [DispId(10002713)]
        string FullDescription { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] [DispId(10002713)] get; }

        /// <summary>
        /// Gets the Cogo Point's style.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        [DispId(10002716)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AeccPointStyle get_Style();

        /// <summary>
        /// Sets the Cogo Point's style.
        /// </summary>
        /// <param name="pVal">The new style</param>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        [SpecialName]
        [DispId(10002716)]
        void set_Style([In, MarshalAs(UnmanagedType.Struct)] object pVal);
    }
    #endregion
}
