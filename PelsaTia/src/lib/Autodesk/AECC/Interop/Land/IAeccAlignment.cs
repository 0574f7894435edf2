/*
 * Exposes an alignment's name and its profiles through COM, so code can walk from an alignment to
 * its profile collection.
 */
using Autodesk.AECC.Interop.Land;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E9320016-0082-4186-8DF9-3D5372B7DC57")]
    [TypeIdentifier]
    public interface IAeccAlignment : IAeccEntity
    {
        /// <summary>
        /// Declared with new because it hides an inherited Name under the same DispId 10000051, so
        /// calls made through this interface bind here.
        /// </summary>
        [DispId(10000051)]
        new string Name { [DispId(10000051), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10000051)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(10002624)]
        AeccProfiles Profiles { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)] [DispId(10002624)] [return: MarshalAs(UnmanagedType.Interface)] get; }
    }
}
