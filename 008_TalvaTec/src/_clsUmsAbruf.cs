/*
 * A dual COM list of clsUmsatzDaten objects; _clsAuftrag.Umsatz returns it.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("8D085D0A-61C4-47CE-9C5D-58327E87C2A1")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsUmsAbruf
{
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int Count();

    /// <summary>
    /// Unlike _clsUmsatz.Item, this Item has a nonzero DispId and is not the default member, so
    /// late-bound callers must name it.
    /// </summary>
    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsUmsatzDaten Item([In] int Index);
}
