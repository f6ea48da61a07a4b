/*
 * A dual COM interface with Login and Logout, each returning a bool.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("04D0DECC-57D1-46B9-B698-C3C3224F4F70")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsUser
{
    /// <summary>
    /// UserID and UserName are both passed by reference, so the COM object can write values back
    /// into them during Login.
    /// </summary>
    [DispId(1610809344)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool Login([In][Out] ref int UserID, [In][Out][MarshalAs(UnmanagedType.BStr)] ref string UserName);

    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool Logout();
}
