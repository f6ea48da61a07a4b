/*
 * Year-based COM container bound late through IDispatch; createYear turns a year number into a
 * DataItemYear, and addYear takes such an item in.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBRestschuldImmo
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBRestschuldImmo
    {


        DataItemYear createYear(int year);

        void addYear(DataItemYear year);

        void createRandom(int startYear, int count);

        string ChartTitel { get; set; }
    }

}
