/*
 * Same member set as IDataContainerMBVVObjektAusEin, but a separate dispatch interface: variants
 * are created from a number, added one at a time, and ChartTitel holds the title string.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBVVObjektNetto
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBVVObjektNetto
    {

        DataItemVariante createVariante(int number);

        void addVariante(DataItemVariante dc);

        void createRandom(int count);

        string ChartTitel { get; set; }
    }

}
