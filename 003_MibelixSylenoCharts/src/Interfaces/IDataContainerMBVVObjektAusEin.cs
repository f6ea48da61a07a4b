/*
 * Dispatch-only COM contract for numbered DataItemVariante entries, created by createVariante and
 * handed in through addVariante, with createRandom taking only a count.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;



namespace Mibelix.Syleno.Charts.Interfaces
{
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IDataContainerMBVVObjektAusEin
    {


        DataItemVariante createVariante(int number);

        void addVariante(DataItemVariante dc);

        void createRandom(int count);

        string ChartTitel { get; set; }
    }

}
