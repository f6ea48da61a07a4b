/*
 * Same members as IDataContainerFremdmittel, but a separate dispatch interface, so each container
 * type is bound on its own; the Fremdmittel string sits beside the year list and ChartTitel.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerFremdmittelRiester
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerFremdmittelRiester
    {


        DataItemYear createYear(int year);

        void addYear(DataItemYear year);

        void createRandom(int startYear, int count);

        string Fremdmittel { get; set; }

        string ChartTitel { get; set; }
    }

}
