/*
 * A creatable COM class whose extern methods are implemented by the runtime, not in C#. Each call
 * forwards to the matching dispatch member of the underlying COM object and returns another COM
 * sub-object. Through __MIBELIXTicker_Event, .NET code can also subscribe to Progress callbacks
 * raised on the __MIBELIXTicker source interface.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace TalvaTec;

/// <summary>
/// The source interface list is a NUL-separated string that ends in two NULs, and the runtime
/// builds event wiring from the interface named here.
/// </summary>
[ComSourceInterfaces("TalvaTec.__MIBELIXTicker\0\0")]
[TypeLibType(TypeLibTypeFlags.FCanCreate)]
[Guid("E8D9239F-FEF9-4754-825F-0E7E37735967")]
[ClassInterface(ClassInterfaceType.None)]
[ComImport]
public class MIBELIXTickerClass : _MIBELIXTicker, MIBELIXTicker, __MIBELIXTicker_Event
{
    /// <summary>
    /// Each DispId must equal the one in _MIBELIXTicker, because both declarations describe the
    /// same dispatch member.
    /// </summary>
    [DispId(1610809344)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern clsError Error();

    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern clsKonten Konten();

    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern clsOnline Online();

    [DispId(1610809347)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern clsUmsatz Umsatz();

    [DispId(1610809348)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern clsUser User();
}
