/*
 * A dual COM collection of clsKontoDaten objects that offers a count, access by index or by ID,
 * and a Read method that returns a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace TalvaTec;

[ComImport]
[Guid("9276D623-5BB0-4E3D-BD0A-ACE96D4E5473")]
[DefaultMember("Item")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsKonten
{
    [DispId(1610809344)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int Count();

    /// <summary>
    /// DispId 0 makes Item the default member, matching DefaultMember("Item"), so late-bound
    /// callers can index the object directly.
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsKontoDaten Item([In] int Index);

    /// <summary>
    /// Looks up an entry by a KontoID value rather than by its position in the collection.
    /// </summary>
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsKontoDaten ItemByKontoID([In] int id);

    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool Read();
}
