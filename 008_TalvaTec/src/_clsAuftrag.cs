/*
 * A dual COM interface with a read-write KontoID property and methods that return a
 * clsAuftragsDaten object from MibelixHbParser6, a clsResult message list, a clsUmsAbruf list and
 * an eStatus value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("769A79A0-50E6-461D-89E8-E715272CC995")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsAuftrag
{
    /// <summary>
    /// set_ and get_ share one DispId because together they form the KontoID property; the setter
    /// takes its value by reference, as the type library declares it.
    /// </summary>
    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_KontoID([In][Out] ref int value);

    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    int get_KontoID();

    /// <summary>
    /// The return type comes from another interop assembly, and ComAliasName keeps the type
    /// library's name for it.
    /// </summary>
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [return: ComAliasName("MibelixHbParser6.clsAuftragsDaten___v0")]
    MibelixHbParser6.clsAuftragsDaten___v0 Daten();

    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsResult Response();

    [DispId(1610809347)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    clsUmsAbruf Umsatz();

    [DispId(1610809348)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    eStatus Status();
}
