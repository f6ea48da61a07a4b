/*
 * Dispatch-only COM view of a year entry whose one member, addText, takes a string.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataItemYearZusatzinfos
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemYearZusatzinfos
    {

        void addText(string text);
    }
}
