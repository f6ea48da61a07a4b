/*
 * The class a COM host creates to use the charts. The host creates a Config or RemoteConfig here,
 * hands in its data containers (addDataContainer, addDataContainerZusatzInfos) and then either
 * opens the chart dialog (showDialog) or has one chart written to a picture file without the
 * dialog (the *FromRemote methods). Each call builds its own FrmCharts from the flags of the config
 * and the containers handed in so far.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Forms;
using Mibelix.Syleno.Charts.Interfaces;

namespace Mibelix.Syleno.Charts.Classes
{
    [ClassInterface(ClassInterfaceType.None)]
    public class OptiChart : IOptiChart
    {
        private List<DataContainerBase> _lstDataContainer = new List<DataContainerBase>();
        private DataContainerZusatzinfos _dcZusatzInfos = null;

        public Config createConfig()
        {
            return new Config();
        }

        public RemoteConfig createRemoteConfig()
        {
            return new RemoteConfig();
        }

        public void addDataContainer(DataContainerBase dc)
        {
            _lstDataContainer.Add(dc);
        }

        public void addDataContainerZusatzInfos(DataContainerZusatzinfos dc)
        {
            _dcZusatzInfos = dc;
        }

        /// <summary>
        /// Opens the chart dialog with all containers; ShowDialog is called through the FrmCharts
        /// type, so the Riester tab is pruned when no container holds a subsidy.
        /// </summary>
        public void showDialog(Config config, string title)
        {
            using (FrmCharts frm = createForm(config))
            {
                frm.Text = title;
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Draws the chart of the diagram type in the default style and saves it with the size,
        /// resolution and format of the remote config.
        /// </summary>
        public bool createChartFromRemote(RemoteConfig remoteConfig, EnumDiagrammType diaType, string filename)
        {
            using (FrmCharts frm = createForm(remoteConfig))
            {
                frm.createChartFromRemote(diaType, EnumChartStyles.Saeule2D);
                return save(frm, remoteConfig, filename, false);
            }
        }

        /// <param name="fremdmittelPos">1 for the first Fremdmittel container handed in, 2 for the second, ...</param>
        public bool createFremdmittelChartFromRemote(RemoteConfig remoteConfig, int fremdmittelPos, string filename)
        {
            using (FrmCharts frm = createForm(remoteConfig))
            {
                frm.createFremdmittelChartFromRemote(fremdmittelPos);
                return save(frm, remoteConfig, filename, false);
            }
        }

        /// <param name="fremdmittelPos">1 for the first FremdmittelRiester container handed in, 2 for the second, ...</param>
        public bool createFremdmittelRiesterChartFromRemote(RemoteConfig remoteConfig, int fremdmittelPos, string filename)
        {
            using (FrmCharts frm = createForm(remoteConfig))
            {
                frm.createFremdmittelRiesterChartFromRemote(fremdmittelPos);
                return save(frm, remoteConfig, filename, false);
            }
        }

        /// <summary>
        /// Saves the pie of the financing blocks, cut out and without legend, and returns the blocks
        /// with their colours, so the host can draw the legend itself.
        /// </summary>
        public Fremdmittelbausteine4Clipping createBausteineAsClippingFromRemote(RemoteConfig remoteConfig, string filename)
        {
            Fremdmittelbausteine4Clipping fbClipping = new Fremdmittelbausteine4Clipping();
            using (FrmCharts frm = createForm(remoteConfig))
            {
                frm.createBausteineAsClippingFromRemote(fbClipping);
                save(frm, remoteConfig, filename, true);
                frm.restoreLegends();
            }
            return fbClipping;
        }

        private bool save(FrmCharts frm, RemoteConfig rc, string filename, bool cameFromClipping)
        {
            frm.setChartBackground(ColorTranslator.FromOle(rc.BackgroundColor));
            frm.setAreaBackgroundColor(ColorTranslator.FromOle(rc.BackgroundColorAsInt));
            return frm.saveChartToFile(filename, rc.DpiX, rc.DpiY, rc.ChartWidth, rc.ChartHeight, rc.imgFormat, cameFromClipping);
        }

        /// <summary>
        /// Eigennutzung is set once and always, because its setter fills the Kombinationen tab.
        /// </summary>
        private FrmCharts createForm(Config config)
        {
            FrmCharts frm = new FrmCharts();
            frm.Eigennutzung = config.IsEigennutzung;
            frm.ShowNoModulB = !config.HasModulB;
            frm.ShowNoModulV = !config.HasModulV;
            frm.ShowNoModulZ = !config.HasModulZ;
            frm.OnlyBlackAndWhite = config.OnlyBlackAndWhite;
            frm.ShowValuesInGraph = config.ShowValuesInGraph;
            frm.WithoutFirstYear = config.WithoutFirstYear;
            frm.IsDemo = config.IsDemo;
            frm.Currency = config.Currency;
            foreach (DataContainerBase dc in _lstDataContainer)
            {
                frm.addDataContainer(dc);
            }
            if (null != _dcZusatzInfos)
            {
                frm.addDataContainerZusatzInfos(_dcZusatzInfos);
            }
            return frm;
        }
    }
}
