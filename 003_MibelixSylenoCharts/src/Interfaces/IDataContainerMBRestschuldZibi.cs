/*
 * Year-based, dispatch-only COM container that also carries EndeZibiJahr and EndeZibiMonat as
 * plain integers.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBRestschuldZibi
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBRestschuldZibi
    {


        DataItemYear createYear(int year);

        void addYear(DataItemYear year);

        void createRandom(int startYear, int count);

        int EndeZibiJahr { get; set; }

        /// <summary>
        /// The interface puts no bound on this month value.
        /// </summary>
        int EndeZibiMonat { get; set; }

        string ChartTitel { get; set; }
    }

}
