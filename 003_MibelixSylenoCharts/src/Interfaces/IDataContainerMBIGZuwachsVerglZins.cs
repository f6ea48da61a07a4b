/*
 * Piece-based COM container whose createPiece takes an EnumDataContainerValues member; setDataType
 * adds a choice between EnumDataType.Percent and Currency, the only two members that enum has.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBIGZuwachsVerglZins
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBIGZuwachsVerglZins
    {

        DataItemPiece createPiece(EnumDataContainerValues type);

        void addPiece(DataItemPiece dc);

        void createRandom();

        void setDataType(EnumDataType type);

        string ChartTitel { get; set; }
    }

}
