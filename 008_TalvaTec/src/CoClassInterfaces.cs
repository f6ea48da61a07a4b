// The coclass interface, the event interface, the Finalize part and the interfaces of the data classes that the
// imported type library lost (no interface of clsKontoDaten, clsMeldung and clsUmsatzDaten is in it).
using System.Runtime.InteropServices;

namespace TalvaTec;

[ComImport, Guid("9AC0A1AC-A7DD-48C2-BD60-BB0A08616EEB"), CoClass(typeof(MIBELIXTickerClass))]
public interface MIBELIXTicker : _MIBELIXTicker, __MIBELIXTicker_Event { }

[ComEventInterface(typeof(__MIBELIXTicker), typeof(__MIBELIXTicker_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
public interface __MIBELIXTicker_Event { }

internal sealed partial class __MIBELIXTicker_EventProvider
{
    private void Finalize() { }
}

[ComImport, Guid("3F6B1C2D-8A4E-4D7B-9E21-5C0A7B3D6E14"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface clsKontoDaten { }

[ComImport, Guid("6D2A9E47-1B3C-4F85-A0D6-8E7C2B4A1F93"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface clsMeldung { }

[ComImport, Guid("B47E3A15-9C6D-4E28-8F1B-2D5A0C9E7B36"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
public interface clsUmsatzDaten { }
