// The coclass interface, the event interface and the Finalize part that the imported type library lost.
using System.Runtime.InteropServices;

namespace SelroRix
{
    [ComImport, Guid("2AD49061-650C-474B-87A2-6270B39ACA5B"), CoClass(typeof(MibelixLoginClass))]
    public interface MibelixLogin : _MibelixLogin, __MibelixLogin_Event { }

    [ComEventInterface(typeof(__MibelixLogin), typeof(__MibelixLogin_EventProvider)), ComVisible(false), TypeLibType(TypeLibTypeFlags.FHidden)]
    public interface __MibelixLogin_Event { }

    internal sealed partial class __MibelixLogin_EventProvider
    {
        private void Finalize() { }
    }
}
