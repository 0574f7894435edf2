/*
 * Numbers the four Civil 3D surface kinds: grid and TIN, each plain or as a volume surface.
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
    // Define AeccSurfaceType enumeration

    [Guid("E932023D-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier("E932008F-0082-4186-8DF9-3D5372B7DC57", "Autodesk.AECC.Interop.Land.AeccSurfaceType")]
    public enum AeccSurfaceType
    {
        aecckGridSurface = 1,
        /// <summary>
        /// Implicit numbering gives Tin 2, GridVolume 3 and TinVolume 4, and IAeccSurface.Type
        /// returns one of these.
        /// </summary>
        aecckTinSurface,
        aecckGridVolumeSurface,
        aecckTinVolumeSurface
    }
}
