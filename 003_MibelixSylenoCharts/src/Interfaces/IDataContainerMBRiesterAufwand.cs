/*
 * Dispatch-only COM contract for DataItemPiece entries created from free text, unlike the
 * containers whose createPiece takes an EnumDataContainerValues member; createRandom takes no
 * arguments.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBRiesterAufwand
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBRiesterAufwand
    {

        DataItemPiece createPiece(string text);

        void addPiece(DataItemPiece dc);

        void createRandom();

        string ChartTitel { get; set; }
    }
}
