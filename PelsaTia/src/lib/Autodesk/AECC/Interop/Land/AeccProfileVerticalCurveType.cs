/*
 * Tells whether a profile vertical curve is a sag or a crest, as reported by IAeccProfilePVICurve.
 */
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
    [Guid("E932022D-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier("E932008F-0082-4186-8DF9-3D5372B7DC57", "Autodesk.AECC.Interop.Land.AeccProfileVerticalCurveType")]
    public enum AeccProfileVerticalCurveType
    {
        aeccSag = 1,
        /// <summary>
        /// Crest takes the value 2 implicitly, following the explicit 1 of Sag.
        /// </summary>
        aeccCrest
    }
}
