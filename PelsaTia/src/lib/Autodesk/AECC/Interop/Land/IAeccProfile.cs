/*
 * Describes a profile: its name, its kind (existing ground, finished ground or superimposed), and
 * its PVI collection.
 */
using Autodesk.AECC.Interop.Land;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E93202C4-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccProfile : IAeccEntity
    {
        [DispId(10000051)]
        new string Name { [DispId(10000051), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000051)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Type is read and written as AeccProfileType, so only the values 1 to 3 defined there
        /// correspond to named kinds.
        /// </summary>
        [DispId(10049705)]
        AeccProfileType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10049705)] get; [DispId(10049705)] [param: In] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] set; }

        /// <summary>
        /// The collection is read-only here; it is obtained from this property, then counted and
        /// indexed through IAeccProfilePVIs.
        /// </summary>
        [DispId(10049714)]
        AeccProfilePVIs PVIs { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.Interface)] [DispId(10049714)] get; }
    }
}
