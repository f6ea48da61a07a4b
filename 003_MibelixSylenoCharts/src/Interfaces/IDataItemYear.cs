/*
 * Dispatch-only COM view of one year item, exposing only add, which pairs an
 * EnumDataContainerValues label with a double.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataItemYear
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemYear
    {
        void add(EnumDataContainerValues type, double value);
    }
}
