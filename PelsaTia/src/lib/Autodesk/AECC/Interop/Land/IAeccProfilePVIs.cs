/*
 * Indexed, countable collection of a profile's PVIs, which can also be enumerated with foreach.
 */
using Autodesk.AECC.Interop.Land;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AECC.Interop.Land
{
    [ComImport]
    [Guid("E93202C2-0082-4186-8DF9-3D5372B7DC57")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface IAeccProfilePVIs : IEnumerable
    {
        [DispId(10049502)]
        int Count { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(10049502)] get; }

        /// <summary>
        /// Item is the default member (DispId 0). Its result can be cast to the curve interfaces in
        /// IAeccProfilePVI.cs where the object supports them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(0)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AeccProfilePVI Item([In] int PVIindex);
    }
}
