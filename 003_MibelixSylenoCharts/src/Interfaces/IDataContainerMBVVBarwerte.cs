/*
 * Dispatch-only COM contract for numbered variants: createVariante returns a DataItemVariante for
 * a number, addVariante accepts one, and the two createRandom methods differ only by name, each
 * taking a count.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBVVBarwerte
    /// </summary>

    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBVVBarwerte
    {

        DataItemVariante createVariante(int number);

        void addVariante(DataItemVariante dc);

        void createRandomVermietung(int count);

        void createRandomEigennutzung(int count);

        string ChartTitel { get; set; }
    }

}
