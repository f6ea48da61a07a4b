/*
 * A dual COM interface that holds one BSTR Text property as a get/set pair sharing one DispId.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("19D09572-C782-4348-B80B-D67CD94C970E")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsText
{
    /// <summary>
    /// The setter takes the string by reference, as the type library declares, so pass a variable,
    /// not a literal.
    /// </summary>
    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_Text([In][Out][MarshalAs(UnmanagedType.BStr)] ref string value);

    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    [return: MarshalAs(UnmanagedType.BStr)]
    string get_Text();
}
