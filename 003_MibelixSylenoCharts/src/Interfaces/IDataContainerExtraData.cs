/*
 * Dispatch-only COM contract for DataItemExtra objects: createExtraData returns one and
 * addExtraData accepts one; it declares no title and no createRandom.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für DataContainerExtraData
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerExtraData
    {

        DataItemExtra createExtraData();

        void addExtraData(DataItemExtra obj);
    }

}
