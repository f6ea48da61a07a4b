/*
 * A dual COM interface for an error object that exposes a text, a MibelixErrCodes code and a
 * read-write RaiseError flag.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("8FCBCBF4-24F6-47BB-97D3-9B43DBE14DDA")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsError
{
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.BStr)]
    string Text();

    /// <summary>
    /// The result is typed as MibelixErrCodes, but a number not listed there still arrives
    /// unchanged as that enum type.
    /// </summary>
    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    MibelixErrCodes Code();

    /// <summary>
    /// The setter takes the flag by reference, so callers must pass a variable rather than a
    /// constant.
    /// </summary>
    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    void set_RaiseError([In][Out] ref bool value);

    [DispId(1745027072)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [SpecialName]
    bool get_RaiseError();
}
