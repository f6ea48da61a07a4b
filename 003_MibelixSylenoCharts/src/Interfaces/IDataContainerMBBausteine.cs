/*
 * COM dispatch contract for a container of DataItemPiece entries made from text: createBaustein
 * returns a piece for a label, addBaustein accepts one, and createRandom takes only a count.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{

    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerMBBausteine
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBBausteine
    {

        DataItemPiece createBaustein(string text);

        void addBaustein(DataItemPiece dc);

        void createRandom(int count);

        string ChartTitel { get; set; }
    }
}
