/*
 * A dual COM interface with three string properties, Wert, Währung and Datum, each made of a
 * get/set pair that shares one DispId.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("73A64E2E-3140-4785-A8D4-6600A539A6E8")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsBetrag
{
    /// <summary>
    /// All three properties are BSTR strings, so even an amount or a date arrives as text; this
    /// interface fixes no format for parsing it.
    /// </summary>
    [DispId(1745027074)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_Wert([In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);

    [DispId(1745027074)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    [return: MarshalAs(UnmanagedType.BStr)]
    string get_Wert();

    [DispId(1745027073)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_Währung([In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);

    [DispId(1745027073)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    [return: MarshalAs(UnmanagedType.BStr)]
    string get_Währung();

    /// <summary>
    /// The DispIds fall from Wert to Datum, while declaration order sets the vtable slots, so the
    /// two orders differ and neither may be changed.
    /// </summary>
    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_Datum([In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);

    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    [return: MarshalAs(UnmanagedType.BStr)]
    string get_Datum();
}
