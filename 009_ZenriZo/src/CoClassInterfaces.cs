// The coclass interfaces, the event interface and the Finalize part that the imported type library lost.
namespace ZenriZo
{
    using System.Runtime.InteropServices;

    [ComImport, Guid("E22BE993-69B4-439E-9E23-33EA63FE724D"), CoClass(typeof(MibelixProgressClass))]
    public interface MibelixProgress : _MibelixProgress, __MibelixProgress_Event { }

    [ComEventInterface(typeof(__MibelixProgress), typeof(__MibelixProgress_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __MibelixProgress_Event { }

    internal sealed partial class __MibelixProgress_EventProvider
    {
        private void Finalize() { }
    }

    [ComImport, Guid("0806A5D8-D449-4ED2-B251-9EADA7933B19"), CoClass(typeof(clsMibelixMsgBoxClass))]
    public interface clsMibelixMsgBox : _clsMibelixMsgBox { }

    [ComImport, Guid("8D163D09-27F4-4568-9088-58D9EE1B6B8B"), CoClass(typeof(clsOptionenClass))]
    public interface clsOptionen : _clsOptionen { }

    [ComImport, Guid("272C7651-AFE3-47C8-AB86-55C930C3B5C0"), CoClass(typeof(clsOrdnerClass))]
    public interface clsOrdner : _clsOrdner { }

    [ComImport, Guid("6B59E1F8-1E9D-491A-BE7B-E12B7A9BEE0B"), CoClass(typeof(clsFarbenClass))]
    public interface clsFarben : _clsFarben { }

    [ComImport, Guid("9C0CBB14-24CC-48EC-9F75-6F86EAA9636D"), CoClass(typeof(clsFarbTypClass))]
    public interface clsFarbTyp : _clsFarbTyp { }

    [ComImport, Guid("EFA1BCEE-9694-43AF-9E55-7876DACD5FB2"), CoClass(typeof(clsRightClass))]
    public interface clsRight : _clsRight { }

    [ComImport, Guid("76A93494-BA74-41CA-A127-487B344759C7"), CoClass(typeof(clsUmsClass))]
    public interface clsUms : _clsUms { }

    [ComImport, Guid("F08619B1-9AEC-4240-A839-F502FC0EB8CE"), CoClass(typeof(colRightsClass))]
    public interface colRights : _colRights { }

    // No interface of these two classes is in the type library: they are only passed on.
    [ComImport, Guid("5A6C1E2B-7D4F-4B8A-9C3E-2F1D0B7A6E51"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface clsFarbe { }

    [ComImport, Guid("8E3B5D71-2C9A-4F6E-B1D4-7A0C3E5F9B28"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface clsGrid { }
}
