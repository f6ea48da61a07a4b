/*
 * A dual COM collection of BSTR strings with two indexed properties. Item is the default member
 * and takes its index by reference, while ItemNet takes its index by value.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Reflection;

namespace TalvaTec;

[ComImport]
[Guid("F30F34FE-EF02-4184-9DB6-30658AD0CDA7")]
[DefaultMember("Item")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _colText
{
    /// <summary>
    /// get_Item and set_Item share DispId 0, which makes Item the default indexed property; because
    /// the index is by reference, callers must pass a variable.
    /// </summary>
    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [SpecialName]
    string get_Item([In][Out] ref int Index);

    [DispId(0)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_Item([In][Out] ref int Index, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);

    /// <summary>
    /// ItemNet takes its index by value, so a constant or an expression works here where Item would
    /// need a variable.
    /// </summary>
    [DispId(1745027073)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    [SpecialName]
    string get_ItemNet([In] int Index);

    [DispId(1745027073)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_ItemNet([In] int Index, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);
}
