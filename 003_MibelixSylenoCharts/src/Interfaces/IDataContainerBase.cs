using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;

namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerBase
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerBase
    {
        DataItemYear createYear(int year);

        void addYear(DataItemYear year);
    }
}
