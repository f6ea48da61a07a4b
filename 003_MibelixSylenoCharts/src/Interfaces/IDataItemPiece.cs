/*
 * Dispatch-only COM view of one piece: a Text label, a double Value and an Exploded flag, all
 * read-write.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataItemPiece
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataItemPiece
    {

        string Text { get; set; }

        double Value { get; set; }

        bool Exploded { get; set; }
    }

}
