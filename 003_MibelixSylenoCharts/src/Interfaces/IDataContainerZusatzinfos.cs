/*
 * Dispatch-only COM contract for per-year DataItemYearZusatzinfos entries rather than
 * DataItemYear; createRandom takes one year and three strings, and no title property is declared.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerZusatzinfos
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerZusatzinfos
    {

        DataItemYearZusatzinfos createYear(int year);

        void addYear(DataItemYearZusatzinfos year);

        void createRandom(int year, string text1, string text2, string text3);
    }

}
