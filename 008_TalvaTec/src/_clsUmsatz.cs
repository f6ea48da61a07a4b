/*
 * A dual COM collection of clsUmsatzDaten objects with Count, a default Item, and two loading
 * methods. Each loading method takes a KontoID and a number and returns a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace TalvaTec;

[ComImport]
[Guid("200AD76D-C1A3-45CB-BA52-482935B32AAE")]
[DefaultMember("Item")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsUmsatz
{
    [DispId(1610809344)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int Count();

    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsUmsatzDaten Item([In] int Index);

    /// <summary>
    /// Ungelesen is marked optional and is passed by reference as a VARIANT_BOOL, so the COM object
    /// can write it back.
    /// </summary>
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool ReadLast([In] int KontoID, [In] int Number, [In][Out][Optional][MarshalAs(UnmanagedType.VariantBool)] ref bool Ungelesen);

    /// <summary>
    /// Number defaults to -1 when omitted; what -1 selects is decided inside the COM object.
    /// </summary>
    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool ReadUngebucht([In] int KontoID, [In] int Number = -1);
}
