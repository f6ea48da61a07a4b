/*
 * Example host of Mibelix.Syleno.Charts, doing what the COM program does:
 *   ChartsExample.exe                  opens the chart dialog with one container of each kind
 *   ChartsExample.exe export <folder>  writes the Nettobelastung chart, the first loan and the
 *                                      financing blocks clipping as pictures into the folder
 *   ChartsExample.exe control          shows the chart control on a form with a data series
 */
using System;
using System.IO;
using System.Windows.Forms;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Controls;
using Mibelix.Syleno.Charts.Enums;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "dialog";
        if (mode == "control")
        {
            var data = new DataContainerSyleno("Ausgaben je Quartal");
            DataItemSylenoSeria seria = data.createDataSeriaWithoutColor("Ausgaben");
            for (int q = 1; q <= 4; q++) seria.addDataPoint(q, 1000 * q + 250, "Q" + q);
            data.addDataSeria(seria);
            var form = new Form { Text = "Syleno-Grafik", Width = 700, Height = 450 };
            var control = new UCSylenoChartNew { Dock = DockStyle.Fill };
            form.Controls.Add(control);
            control.Currency = "EUR";
            control.showData(data);
            control.ChartTypeAsInt = (int)EnumChartStyles.Saeule2D;
            Application.Run(form);
            return;
        }

        var chart = new OptiChart();
        var netto = new DataContainerNettobelastung();
        for (int year = 2025; year < 2037; year++)
        {
            DataItemYear item = netto.createYear(year);
            item.add(EnumDataContainerValues.Nettobelastung, 850 + 20 * (year - 2025));
            netto.addYear(item);
        }
        chart.addDataContainer(netto);
        AddSamples(chart);
        var infos = new DataContainerZusatzinfos();
        infos.createRandom(2030, "Ende der Zinsbindung", "Anschlussfinanzierung", "Sondertilgung 5.000 €");
        chart.addDataContainerZusatzInfos(infos);

        if (mode == "export")
        {
            RemoteConfig rc = chart.createRemoteConfig();
            rc.IsEigennutzung = true;
            rc.HasModulB = rc.HasModulV = rc.HasModulZ = true;
            rc.ShowValuesInGraph = true;
            rc.Currency = "EUR";
            rc.DpiX = rc.DpiY = 150;
            rc.ChartWidth = 800;
            rc.ChartHeight = 500;
            rc.imgFormat = EnumImageFormats.Png;
            rc.BackgroundColor = 0xFFFFFF;
            rc.BackgroundColorAsInt = 0xE0EFF7;
            chart.createChartFromRemote(rc, EnumDiagrammType.Nettobelastung, Path.Combine(args[1], "nettobelastung.png"));
            chart.createFremdmittelChartFromRemote(rc, 1, Path.Combine(args[1], "fremdmittel1.png"));
            rc.DpiX = rc.DpiY = 300;
            Fremdmittelbausteine4Clipping blocks = chart.createBausteineAsClippingFromRemote(rc, Path.Combine(args[1], "bausteine.png"));
            for (int i = 0; i < blocks.count; i++)
            {
                Console.WriteLine("{0}: {1:C} RGB({2},{3},{4})", blocks.getBezeichnung4Baustein(i), blocks.getValue4Baustein(i),
                    blocks.getColorR4Baustein(i), blocks.getColorG4Baustein(i), blocks.getColorB4Baustein(i));
            }
            return;
        }

        Config config = chart.createConfig();
        config.IsEigennutzung = true;
        config.HasModulB = config.HasModulV = config.HasModulZ = true;
        config.ShowValuesInGraph = true;
        config.Currency = "EUR";
        chart.showDialog(config, "MIBELIX-Optifi Grafik");
    }

    /// <summary>One container of every other kind, filled with sample data.</summary>
    static void AddSamples(OptiChart chart)
    {
        var brutto = new DataContainerBruttobelastung(); brutto.createRandom(2025, 12); chart.addDataContainer(brutto);
        var einkommen = new DataContainerNettoeinkommen(); einkommen.createRandom(2025, 12); chart.addDataContainer(einkommen);
        var steuer = new DataContainerSteuervorteil(); steuer.createRandom(2025, 12); chart.addDataContainer(steuer);
        var afa = new DataContainerAbschreibung(); afa.createRandom(2025, 12); chart.addDataContainer(afa);
        var zinsen = new DataContainerGesamtzinsen(); zinsen.createRandom(2025, 12); chart.addDataContainer(zinsen);
        var tilgung = new DataContainerGesamttilgung(); tilgung.createRandom(2025, 12); chart.addDataContainer(tilgung);
        var ausgaben = new DataContainerGesamtausgaben(); ausgaben.createRandom(2025, 12); chart.addDataContainer(ausgaben);
        var restschuld = new DataContainerRestschuld(); restschuld.createRandom(2025, 12); chart.addDataContainer(restschuld);
        var objekt = new DataContainerObjektwert(); objekt.createRandom(2025, 12); chart.addDataContainer(objekt);
        var bn = new DataContainerBruttoNetto(); bn.createRandom(2025, 12); chart.addDataContainer(bn);
        var nb = new DataContainerNettoBrutto(); nb.createRandom(2025, 12); chart.addDataContainer(nb);
        var nn = new DataContainerNettoNetto(); nn.createRandom(2025, 12); chart.addDataContainer(nn);
        var nbn = new DataContainerNettoBruttoNetto(); nbn.createRandom(2025, 12); chart.addDataContainer(nbn);
        var gzt = new DataContainerGesamtZinsTilgung(); gzt.createRandom(2025, 12); chart.addDataContainer(gzt);
        var mbImmo = new DataContainerMBRestschuldImmo(); mbImmo.createRandom(2025, 12); chart.addDataContainer(mbImmo);
        var ausEin = new DataContainerMBAusEin(); ausEin.createRandom(2025, 12); chart.addDataContainer(ausEin);
        var mbRest = new DataContainerMBRestschuld(); mbRest.createRandom(2025, 12); chart.addDataContainer(mbRest);
        var zibi = new DataContainerMBRestschuldZibi { EndeZibiJahr = 2030, EndeZibiMonat = 6 }; zibi.createRandom(2025, 12); chart.addDataContainer(zibi);
        var bausteine = new DataContainerMBBausteine(); bausteine.createRandom(4); chart.addDataContainer(bausteine);
        var fm1 = new DataContainerFremdmittel { Fremdmittel = "Annuitätendarlehen Bank" }; fm1.createRandom(2025, 12); chart.addDataContainer(fm1);
        var fm2 = new DataContainerFremdmittel { Fremdmittel = "KfW-Darlehen" }; fm2.createRandom(2025, 12); chart.addDataContainer(fm2);
        var fmr = new DataContainerFremdmittelRiester { Fremdmittel = "Wohnriester-Darlehen" }; fmr.createRandom(2025, 12); chart.addDataContainer(fmr);
        var rzt = new DataContainerMBRiesterZinsTilgung(); rzt.createRandom(2025, 12); chart.addDataContainer(rzt);
        var rg = new DataContainerMBRiesterGesamt(); rg.createRandom(2025, 12); chart.addDataContainer(rg);
        var ra = new DataContainerMBRiesterAufwand(); ra.createRandom(); chart.addDataContainer(ra);
        var rztg = new DataContainerMBRiesterZinsTilgungGesamtbelastung(); rztg.createRandom(2025, 12); chart.addDataContainer(rztg);
        var rl = new DataContainerMBRiesterLaufzeit(); rl.createRandom(2025, 12); chart.addDataContainer(rl);
        var vvNetto = new DataContainerMBVVObjektNetto(); vvNetto.createRandom(3); chart.addDataContainer(vvNetto);
        var vvBar = new DataContainerMBVVBarwerte(); vvBar.createRandomEigennutzung(3); chart.addDataContainer(vvBar);
        var vvAusEin = new DataContainerMBVVObjektAusEin(); vvAusEin.createRandom(3); chart.addDataContainer(vvAusEin);
        var vvNb = new DataContainerMBVVNettobelastung(); vvNb.createRandom(2025, 12, 3); chart.addDataContainer(vvNb);
        var kmImmo = new DataContainerMBKMImmoKap(); kmImmo.createRandom(); chart.addDataContainer(kmImmo);
        var kmZuwachs = new DataContainerMBKMZuwachs(); kmZuwachs.createRandom(); chart.addDataContainer(kmZuwachs);
        var igImmo = new DataContainerMBIGImmoKap(); igImmo.createRandom(); chart.addDataContainer(igImmo);
        var igZuwachs = new DataContainerMBIGZuwachs(); igZuwachs.createRandom(); chart.addDataContainer(igZuwachs);
    }
}
