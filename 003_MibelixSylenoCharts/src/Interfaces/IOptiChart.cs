/*
 * Entry contract for chart creation over COM. createRemoteConfig yields a RemoteConfig that,
 * together with a file name, goes to createChartFromRemote (picked by EnumDiagrammType), to the
 * two Fremdmittel methods (picked by an int position), or to createBausteineAsClippingFromRemote.
 * Separately, createConfig yields a Config for showDialog, and containers arrive through the two
 * add methods.
 */
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Enums;


namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface/Schnittstelle
    /// für OptiChart
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IOptiChart
    {

        RemoteConfig createRemoteConfig();

        bool createChartFromRemote(RemoteConfig remoteConfig, EnumDiagrammType diaType, string filename);

        bool createFremdmittelChartFromRemote(RemoteConfig remoteConfig, int fremdmittelPos, string filename);

        bool createFremdmittelRiesterChartFromRemote(RemoteConfig remoteConfig, int fremdmittelPos, string filename);

        Fremdmittelbausteine4Clipping createBausteineAsClippingFromRemote(RemoteConfig remoteConfig, string filename);

        void showDialog(Config config, string title);
        Config createConfig();

        void addDataContainer(DataContainerBase dc);

        void addDataContainerZusatzInfos(DataContainerZusatzinfos dc);
    }

}
