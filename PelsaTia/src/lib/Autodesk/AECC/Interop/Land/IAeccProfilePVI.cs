/*
 * Defines three nested views of a profile PVI. The base view gives station and elevation, the
 * curve view adds read-only curve kinds, and the parabolic view adds curve length and radius. A
 * PVI taken from IAeccProfilePVIs reaches the derived views by casting, which queries the COM
 * object for that interface.
 */
using Autodesk.AECC.Interop.Land;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E93202BD-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccProfilePVI
    {
        [DispId(10049002)]
        double Station { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049002)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049002)] [param: In] set; }

        [DispId(10049003)]
        double Elevation { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049003)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049003)] [param: In] set; }
    }

    /// <summary>
    /// Casting a PVI to this interface throws InvalidCastException when the underlying COM object
    /// does not support it, so code can test with as or is before reading curve data.
    /// </summary>
    [ComImport]
    [Guid("E93202BE-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccProfilePVICurve : IAeccProfilePVI
    {
        [DispId(10049102)]
        AeccProfilePVICurveType EntityType { [DispId(10049102), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }

        /// <summary>
        /// Returns an AeccProfileVerticalCurveType value, which tells a sag from a crest.
        /// </summary>
        [DispId(10049105)]
        AeccProfileVerticalCurveType VerticalCurveType { [DispId(10049105), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] get; }
    }

    [ComImport]
    [Guid("E93202C0-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccProfilePVICurveParabolic : IAeccProfilePVICurve
    {
        [DispId(10049103)]
        double CurveLength { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049103)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049103)] [param: In] set; }

        /// <summary>
        /// CurveLength and Radius both have setters, so values assigned here are passed to the host
        /// object through their DispIds.
        /// </summary>
        [DispId(10049302)]
        double Radius { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049302)] get; [DispId(10049302)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [param: In] set; }
    }
}
