/*
 * A dual COM collection of clsMeldung objects, sized by Count and read through Item;
 * _clsAuftrag.Response returns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace TalvaTec;

[ComImport]
[Guid("B7B1088D-D28D-4E52-9B87-A253F5A80EFE")]
[DefaultMember("Item")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsResult
{
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int Count();

    /// <summary>
    /// DispId 0 together with DefaultMember makes Item the default member for late-bound access.
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsMeldung Item([In] int Index);
}
