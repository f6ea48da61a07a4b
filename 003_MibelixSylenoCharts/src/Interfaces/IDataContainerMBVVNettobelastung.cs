/*
 * COM dispatch contract for variants that carry years: createVariante takes a number and a text,
 * addVariante accepts the result, and createYear returns a DataItemYear. No addYear is declared
 * here; IDataItemVarianteWithYears declares one.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBVVNettobelastung
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBVVNettobelastung
    {

        DataItemVarianteWithYears createVariante(int number, string text);

        void addVariante(DataItemVarianteWithYears dc);

        DataItemYear createYear(int year);

        void createRandom(int startYear, int count, int countVarianten);

        string ChartTitel { get; set; }
    }

}
