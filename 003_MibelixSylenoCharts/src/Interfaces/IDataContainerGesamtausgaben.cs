/*
 * Late-bound COM interface for a per-year container: a year number goes into createYear, a
 * DataItemYear comes back, and addYear accepts such an item; ChartTitel is a plain string
 * property.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerGesamtausgaben
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerGesamtausgaben
    {


        DataItemYear createYear(int year);

        void addYear(DataItemYear year);

        void createRandom(int startYear, int count);

        string ChartTitel { get; set; }
    }

}
