/*
 * A dispatch-only outgoing interface through which the COM object reports progress. .NET code
 * implements it, as __MIBELIXTicker_SinkHelper does, and receives the call as DispId 1.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[Guid("092BCB4D-81E0-494F-8074-8A3EF67AF263")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
[InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
[ComImport]
public interface __MIBELIXTicker
{
    /// <summary>
    /// All four arguments are passed by reference, so whatever a handler writes into them flows
    /// back to the COM caller; the strings travel as BSTRs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall | MethodImplOptions.PreserveSig, MethodCodeType = MethodCodeType.Runtime), DispId(1)]
    void Progress([In] [Out] ref int Progr, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Institut, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Aktion, [In] [Out] [MarshalAs(UnmanagedType.BStr)] ref string Text);
}
