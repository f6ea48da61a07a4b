/*
 * Same members as IDataContainerMBIGImmoKap in a separate dispatch interface: pieces are created
 * from an EnumDataContainerValues member and passed back through addPiece.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBKMImmoKap
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBKMImmoKap
    {
        DataItemPiece createPiece(EnumDataContainerValues type);

        void addPiece(DataItemPiece dc);

        void createRandom();

        string ChartTitel { get; set; }
    }
}
