/*
 * Dispatch-only COM view of one variant: add takes a double with an EnumDataContainerValues label,
 * and Text is a read-write string.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataItemVariante
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemVariante
    {


        void add(EnumDataContainerValues type, double value);

        string Text { get; set; }
    }

}
