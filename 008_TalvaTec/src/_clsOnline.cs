/*
 * A dual COM interface with Clear, Count, Send and AktualisiereKonto. Send and AktualisiereKonto
 * report their outcome only as a bool, and AktualisiereKonto takes a KontoID.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace TalvaTec;

[ComImport]
[Guid("3902C228-2697-4298-BBE0-E7CA8DF17511")]
[TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
public interface _clsOnline
{
    [DispId(1610809345)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool AktualisiereKonto([In] int KontoID);

    [DispId(1610809346)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    void Clear();

    /// <summary>
    /// Count returns a plain int and has no parameters, unlike the indexed collections in the other
    /// interfaces.
    /// </summary>
    [DispId(1610809347)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    int Count();

    [DispId(1610809348)]
    [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
    bool Send();
}
