/*
 * Dispatch-only COM contract for DataItemPiece entries: createPiece takes an
 * EnumDataContainerValues member rather than free text, addPiece accepts a piece, and createRandom
 * takes no arguments.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBIGImmoKap
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBIGImmoKap
    {
        DataItemPiece createPiece(EnumDataContainerValues type);

        void addPiece(DataItemPiece dc);

        void createRandom();

        string ChartTitel { get; set; }
    }
}
