using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Mibelix.Syleno.Charts.Classes;
using Mibelix.Syleno.Charts.Controls;
using Mibelix.Syleno.Charts.Enums;
using Mibelix.Syleno.Charts.Forms;
using Xunit;

namespace Suite.Tests.Charts
{
    [Collection("Windows")]
    public class ChartsTests
    {
        static string Temp(string name)
        {
            string dir = Path.Combine(Path.GetTempPath(), "charts-tests");
            Directory.CreateDirectory(dir);
            return Path.Combine(dir, name);
        }

        static DataContainerNettobelastung Netto(params int[] years)
        {
            var dc = new DataContainerNettobelastung();
            foreach (int y in years)
            {
                DataItemYear item = dc.createYear(y);
                item.add(EnumDataContainerValues.Nettobelastung, 800 + y % 100);
                dc.addYear(item);
            }
            return dc;
        }

        static void Add<T>(OptiChart chart, T dc, Action<T> fill) where T : DataContainerBase
        {
            fill(dc);
            chart.addDataContainer(dc);
        }

        /// <summary>One container of every kind, as a host hands them in.</summary>
        static OptiChart WithAllContainers()
        {
            var chart = new OptiChart();
            chart.addDataContainer(Netto(2025, 2026, 2027, 2028));
            Add(chart, new DataContainerBruttobelastung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerNettoeinkommen(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerSteuervorteil(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerAbschreibung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerGesamtzinsen(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerGesamttilgung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerGesamtausgaben(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerRestschuld(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerObjektwert(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerBruttoNetto(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerNettoBrutto(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerNettoNetto(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerNettoBruttoNetto(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerGesamtZinsTilgung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRestschuld(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRestschuldZibi { EndeZibiJahr = 2027, EndeZibiMonat = 6 }, d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRestschuldImmo(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBAusEin(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerFremdmittel { Fremdmittel = "Bank" }, d => d.createRandom(2025, 8));
            Add(chart, new DataContainerFremdmittelRiester { Fremdmittel = "Riester-Darlehen" }, d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRiesterZinsTilgung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRiesterGesamt(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRiesterZinsTilgungGesamtbelastung(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBRiesterLaufzeit(), d => d.createRandom(2025, 8));
            Add(chart, new DataContainerMBBausteine(), d => d.createRandom(3));
            Add(chart, new DataContainerMBRiesterAufwand(), d => d.createRandom());
            Add(chart, new DataContainerMBVVObjektNetto(), d => d.createRandom(3));
            Add(chart, new DataContainerMBVVBarwerte(), d => d.createRandomVermietung(2));
            Add(chart, new DataContainerMBVVObjektAusEin(), d => d.createRandom(3));
            Add(chart, new DataContainerMBVVNettobelastung(), d => d.createRandom(2025, 8, 2));
            Add(chart, new DataContainerMBKMImmoKap(), d => d.createRandom());
            Add(chart, new DataContainerMBKMZuwachs(), d => d.createRandom());
            Add(chart, new DataContainerMBIGImmoKap(), d => d.createRandom());
            Add(chart, new DataContainerMBIGZuwachs(), d => d.createRandom());
            var infos = new DataContainerZusatzinfos();
            infos.createRandom(2026, "Zinsbindung", "Sondertilgung", "");
            chart.addDataContainerZusatzInfos(infos);
            return chart;
        }

        static Config Config(OptiChart chart, bool eigennutzung)
        {
            Config config = chart.createConfig();
            config.IsEigennutzung = eigennutzung;
            config.HasModulB = config.HasModulV = config.HasModulZ = true;
            config.ShowValuesInGraph = true;
            config.Currency = "EUR";
            return config;
        }

        static RemoteConfig Remote(OptiChart chart, int dpiX, int dpiY)
        {
            RemoteConfig rc = chart.createRemoteConfig();
            rc.HasModulB = rc.HasModulV = rc.HasModulZ = true;
            rc.DpiX = dpiX;
            rc.DpiY = dpiY;
            rc.ChartWidth = 600;
            rc.ChartHeight = 300;
            rc.imgFormat = EnumImageFormats.Png;
            rc.BackgroundColor = 0xFFFFFF;
            rc.BackgroundColorAsInt = 0xE0EFF7;
            return rc;
        }

        static TabControl DiagramTabs(Form f)
        {
            return Ui.All(f).OfType<TabControl>().First(t => t.TabPages.Cast<TabPage>().Any(p => p.Text == "Einzelauswertung"));
        }

        static TabControl StyleTabs(Form f)
        {
            return Ui.All(f).OfType<TabControl>().First(t => t.TabPages.Cast<TabPage>().Any(p => p.Text == "Säule"));
        }

        [Fact]
        public void DialogShowsEveryDiagramTypeInEveryStyle()
        {
            var shown = new HashSet<EnumDiagrammType>();
            bool scrolled = true;
            Ui.Run(() =>
            {
                foreach (bool eigennutzung in new[] { true, false })
                {
                    OptiChart chart = WithAllContainers();
                    using (Ui.OnShown(f =>
                    {
                        if (!(f is FrmCharts)) return;
                        TabControl tabs = DiagramTabs(f);
                        CtlFlow einzel = Ui.All(tabs.TabPages[0]).OfType<CtlFlow>().Single();
                        Control last = Ui.All(einzel).OfType<LabelItem>().Last();
                        Cursor.Position = einzel.PointToScreen(new Point(einzel.Width - 10, einzel.Height / 2));
                        for (var hover = Stopwatch.StartNew(); hover.ElapsedMilliseconds < 5000 && last.Right > last.Parent.ClientSize.Width; Thread.Sleep(20))
                            Application.DoEvents();
                        Cursor.Position = Point.Empty;
                        scrolled &= last.Right <= last.Parent.ClientSize.Width;
                        foreach (TabPage page in tabs.TabPages)
                        {
                            tabs.SelectedTab = page;
                            foreach (LabelItem item in Ui.All(page).OfType<LabelItem>().ToList())
                            {
                                item.setSelected();
                                Ui.AssertDrawn(Ui.ChartOf(f), item.DiagrammType.ToString());
                                shown.Add(item.DiagrammType);
                            }
                        }
                        tabs.SelectedTab = tabs.TabPages[1];
                        Ui.All(tabs.SelectedTab).OfType<LabelItem>().First(i => i.DiagrammType == EnumDiagrammType.BruttoBelastung2Nettobelastung).setSelected();
                        foreach (LabelItem style in Ui.All(StyleTabs(f)).OfType<LabelItem>().ToList())
                        {
                            style.setSelected();
                            Ui.AssertDrawn(Ui.ChartOf(f), style.StyleType.ToString());
                        }
                        Ui.Click(f, "Schließen");
                    }))
                    {
                        chart.showDialog(Config(chart, eigennutzung), "Grafik");
                    }
                }
            });
            var expected = Enum.GetValues(typeof(EnumDiagrammType)).Cast<EnumDiagrammType>()
                .Except(new[] { EnumDiagrammType.Extern_ExtraData, EnumDiagrammType.Intern_Test, EnumDiagrammType.Syleno });
            Assert.Empty(expected.Except(shown));
            Assert.True(scrolled, "the right arrow does not scroll to the last tile");
        }

        [Fact]
        public void DialogShowsYearInfosFullScreenAndClipboard()
        {
            string fullScreenTitle = null, message = null;
            Ui.Run(() =>
            {
                OptiChart chart = WithAllContainers();
                using (Ui.OnShown(f =>
                {
                    if (f is FrmBigChart)
                    {
                        fullScreenTitle = f.Text;
                        Ui.AssertDrawn(Ui.ChartOf(f), "Vollbild");
                        Assert.Empty(Ui.ChartOf(f).ChartAreas[0].AxisX.CustomLabels);
                        Ui.Click(f, "Schließen");
                    }
                    else if (f is FrmCharts)
                    {
                        CustomLabel info = Ui.ChartOf(f).ChartAreas[0].AxisX.CustomLabels.Single();
                        Assert.Equal("[info]", info.Text);
                        Assert.Equal("Jahr 2026\n\nZinsbindung\nSondertilgung\n", info.Tag);
                        Ui.Click(f, "Grafik als Vollbild");
                        Ui.Click(f, "Grafik in Zwischenablage");
                        Ui.Click(f, "Schließen");
                    }
                    else
                    {
                        message = f.Text;
                        f.Close();
                    }
                }))
                {
                    chart.showDialog(Config(chart, true), "Grafik");
                }
            });
            Assert.Equal("Grafik / Vollbild", fullScreenTitle);
            Assert.Equal("Grafik", message);
        }

        [Fact]
        public void DialogDropsWhatHasNoDataAndLocksModules()
        {
            var tabs = new List<string>();
            var notices = new List<string>();
            Ui.Run(() =>
            {
                var chart = new OptiChart();
                chart.addDataContainer(Netto(2025, 2026));
                var loan = new DataContainerFremdmittelRiester { Fremdmittel = "Riester-Darlehen" };
                foreach (int y in new[] { 2025, 2026 })
                {
                    DataItemYear item = loan.createYear(y);
                    item.add(EnumDataContainerValues.Tilgung, 100);
                    item.add(EnumDataContainerValues.Riester, 0);
                    item.add(EnumDataContainerValues.Zinsen, 50);
                    loan.addYear(item);
                }
                chart.addDataContainer(loan);
                var kaufen = new DataContainerMBKMZuwachs();
                kaufen.createRandom();
                chart.addDataContainer(kaufen);
                Config config = Config(chart, true);
                config.HasModulZ = false;
                using (Ui.OnShown(f =>
                {
                    if (!(f is FrmCharts))
                    {
                        notices.Add(f.Text);
                        f.Close();
                        return;
                    }
                    TabControl dia = DiagramTabs(f);
                    foreach (TabPage page in dia.TabPages)
                    {
                        tabs.Add(page.Text + ":" + Ui.All(page).OfType<LabelItem>().Count());
                        dia.SelectedTab = page;
                    }
                    Chart shown = Ui.ChartOf(f);
                    string title = shown.Titles[0].Text;
                    Ui.All(dia).OfType<LabelItem>().First(i => i.DiagrammType == EnumDiagrammType.ModulBKMZuwachs).setSelected();
                    Assert.Equal(title, shown.Titles[0].Text);
                    Ui.Click(f, "Schließen");
                }))
                {
                    chart.showDialog(config, "Grafik");
                }
            });
            Assert.Equal(new[] { "Einzelauswertung:1", "Kombinationen:0", "Fremdmittel:0", "Variantenvergleich:0", "Kaufen / Mieten:1", "Immobilien / Geldanlage:0" }, tabs);
            Assert.Equal(new[] { "MIBELIX-Optifi Grafik" }, notices);
        }

        [Fact]
        public void ExportsChartsFromTheRemoteConfig()
        {
            Ui.Run(() =>
            {
                var chart = new OptiChart();
                chart.addDataContainer(Netto(2025, 2026, 2027));
                Add(chart, new DataContainerFremdmittel(), d => d.createRandom(2025, 5));
                Add(chart, new DataContainerFremdmittel(), d => d.createRandom(2025, 5));
                Add(chart, new DataContainerFremdmittelRiester(), d => d.createRandom(2025, 5));
                RemoteConfig rc = Remote(chart, 96, 192);
                string file = Temp("netto.png");
                Assert.True(chart.createChartFromRemote(rc, EnumDiagrammType.Nettobelastung, file));
                using (var bmp = new Bitmap(file))
                {
                    Assert.Equal(new Size(600, 600), bmp.Size);
                    Assert.Equal(Color.White.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                    Assert.True(Ui.Contains(bmp, Color.FromArgb(247, 239, 224)));
                    Assert.True(Ui.Colours(bmp) > 20);
                }
                rc.DpiY = 96;
                rc.imgFormat = EnumImageFormats.Jpeg;
                Assert.True(chart.createFremdmittelChartFromRemote(rc, 2, Temp("fm2.jpg")));
                Assert.True(chart.createFremdmittelRiesterChartFromRemote(rc, 1, Temp("fmr1.jpg")));
                foreach (string jpg in new[] { "fm2.jpg", "fmr1.jpg" })
                {
                    byte[] head = File.ReadAllBytes(Temp(jpg)).Take(2).ToArray();
                    Assert.Equal(new byte[] { 0xFF, 0xD8 }, head);
                    using (var bmp = new Bitmap(Temp(jpg))) Assert.True(Ui.Colours(bmp) > 20);
                }
            });
        }

        [Fact]
        public void ClipsTheFinancingBlocksAndReturnsTheirColours()
        {
            Fremdmittelbausteine4Clipping blocks = null;
            string file = Temp("bausteine.png");
            Ui.Run(() =>
            {
                var chart = new OptiChart();
                var dc = new DataContainerMBBausteine();
                foreach (var b in new[] { Tuple.Create("Bank", 60000.0), Tuple.Create("KfW", 30000.0), Tuple.Create("Bauspar", 10000.0) })
                {
                    DataItemPiece piece = dc.createBaustein(b.Item1);
                    piece.Value = b.Item2;
                    dc.addBaustein(piece);
                }
                chart.addDataContainer(dc);
                blocks = chart.createBausteineAsClippingFromRemote(Remote(chart, 300, 300), file);
            });
            Assert.Equal(3, blocks.count);
            Assert.Equal("KfW", blocks.getBezeichnung4Baustein(1));
            Assert.Equal(30000.0, blocks.getValue4Baustein(1));
            Assert.Equal(new short[] { 236, 184, 83 }, new[] { blocks.getColorR4Baustein(0), blocks.getColorG4Baustein(0), blocks.getColorB4Baustein(0) });
            Assert.Equal(new short[] { 133, 220, 77 }, new[] { blocks.getColorR4Baustein(1), blocks.getColorG4Baustein(1), blocks.getColorB4Baustein(1) });
            using (var bmp = new Bitmap(file))
            {
                Assert.Equal(new Size(900, 900), bmp.Size);
                Assert.True(Ui.Contains(bmp, Color.FromArgb(236, 184, 83)));
                var pie = new[] { Color.FromArgb(236, 184, 83), Color.FromArgb(133, 220, 77), Color.FromArgb(232, 115, 69) }.Select(c => c.ToArgb()).ToList();
                Assert.DoesNotContain(Enumerable.Range(0, 900).SelectMany(i => new[] { bmp.GetPixel(i, 0), bmp.GetPixel(i, 899), bmp.GetPixel(0, i), bmp.GetPixel(899, i) }), c => pie.Contains(c.ToArgb()));
            }
        }

        [Fact]
        public void ControlShowsDataInEveryStyleAndSavesIt()
        {
            long logged = ErrorLog();
            Ui.Run(() =>
            {
                var data = new DataContainerSyleno("Quartale");
                DataItemSylenoSeria seria = data.createDataSeria("Ausgaben", ColorTranslator.ToOle(Color.SteelBlue));
                for (int q = 1; q <= 4; q++) seria.addDataPoint(q, 1000 * q, "Q" + q);
                seria.addDataPointWithColor(5, 500, "Q5", ColorTranslator.ToOle(Color.Red));
                data.addDataSeria(seria);
                using (var form = new Form())
                {
                    var control = new UCSylenoChartNew { Dock = DockStyle.Fill };
                    form.Controls.Add(control);
                    form.Show();
                    control.showData(data);
                    Chart chart = Ui.ChartOf(control);
                    Assert.Equal(new[] { "Q1", "Q2", "Q3", "Q4", "Q5" }, chart.Series[0].Points.Select(p => p.AxisLabel));
                    foreach (string entry in control.getAvailableChartTypes())
                    {
                        control.ChartTypeAsInt = int.Parse(entry.Split('|')[1]);
                        Ui.AssertDrawn(chart, entry);
                    }
                    control.ShowPercent = true;
                    control.ChartTypeAsInt = (int)EnumChartStyles.TorteExplodierenderKreis;
                    Assert.Equal("Q5 (" + 4.76 + "%)", chart.Series[0].Points[4].Label);
                    string file = Temp("control.png");
                    Assert.True(control.saveToFile(file, EnumImageFormats.Png));
                    using (var bmp = new Bitmap(file))
                    {
                        Assert.Equal(chart.Width * 300 / 96, bmp.Width);
                        Assert.True(Ui.Contains(bmp, Color.Red));
                    }
                    control.saveToClipboard();
                    control.addTestData();
                    Assert.Equal(3, chart.Series.Count);
                }
            });
            Assert.Equal(logged, ErrorLog());
        }

        /// <summary>The control hands its failures to ErrorHandler, which appends them to this log.</summary>
        static long ErrorLog()
        {
            var log = new FileInfo(Path.Combine(Path.GetTempPath(), "Mibelix.Syleno.Charts.log"));
            return log.Exists ? log.Length : 0;
        }

        /// <summary>Needs the PDF printer that .ci/run sets up (CUPS with cups-pdf; pdftotext comes with CUPS).</summary>
        [Fact]
        public void PrintsTheDialogChartAndPreviewsTheControlChart()
        {
            string pdfs = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "PDF");
            Directory.CreateDirectory(pdfs);
            int before = Directory.GetFiles(pdfs).Length;
            long logged = ErrorLog();
            var windows = new List<string>();
            Ui.Run(() =>
            {
                foreach (bool demo in new[] { true, false })
                {
                    OptiChart chart = WithAllContainers();
                    Config config = Config(chart, true);
                    config.IsDemo = demo;
                    using (Ui.OnShown(f =>
                    {
                        if (f is FrmCharts)
                        {
                            Ui.Click(f, "Drucken");
                            Ui.Click(f, "Schließen");
                            return;
                        }
                        windows.Add(f.Text);
                        if (Ui.All(f).OfType<Button>().Any(b => b.Text == "OK" && f.Text != "Demoversionsbeschränkung")) Ui.Click(f, "OK");
                        else f.Close();
                    }))
                    {
                        chart.showDialog(config, "Grafik");
                    }
                }
                var data = new DataContainerSyleno("Quartale");
                DataItemSylenoSeria seria = data.createDataSeriaWithoutColor("Ausgaben");
                seria.addDataPoint(1, 1000, "Q1");
                data.addDataSeria(seria);
                using (var form = new Form())
                {
                    var control = new UCSylenoChartNew { Dock = DockStyle.Fill, ChartTitle4Print = "Ausgaben" };
                    form.Controls.Add(control);
                    form.Show();
                    control.showData(data);
                    using (Ui.OnShown(f =>
                    {
                        if (!(f is PrintPreviewDialog)) return;
                        var timer = new System.Windows.Forms.Timer { Interval = 1500 };
                        timer.Tick += (s, e) => { timer.Stop(); windows.Add(f.Text); f.Close(); };
                        timer.Start();
                    }))
                    {
                        control.printWithPreview();
                    }
                }
            });
            Assert.Equal("Demoversionsbeschränkung", windows[0]);
            Assert.Equal("MIBELIX SYLENO - Seitenansicht", windows.Last());
            Assert.Equal(3, windows.Count);
            Assert.Equal(logged, ErrorLog());
            for (int i = 0; i < 60 && Directory.GetFiles(pdfs).Length == before; i++) Thread.Sleep(500);
            Assert.Equal(before + 1, Directory.GetFiles(pdfs).Length);
            string printed = Directory.GetFiles(pdfs).OrderBy(File.GetLastWriteTimeUtc).Last(), text = "";
            for (int i = 0; i < 20 && !text.Contains("Zusatzinformationen"); i++)
            {
                Thread.Sleep(500);
                var pdftotext = Process.Start(new ProcessStartInfo("pdftotext", "\"" + printed + "\" -") { RedirectStandardOutput = true, UseShellExecute = false });
                text = pdftotext.StandardOutput.ReadToEnd();
                pdftotext.WaitForExit();
            }
            Assert.Contains("Zusatzinformationen:\n[2026] Zinsbindung : Sondertilgung", text);
        }

        [Fact]
        public void YearsAreDrawnInOrder()
        {
            var dc = Netto(2027, 2025, 2026);
            var series = new Series();
            dc.addDataPoints2Series(series, EnumDataContainerValues.Nettobelastung);
            Assert.Equal(new[] { "2025", "2026", "2027" }, series.Points.Select(p => p.AxisLabel));
            Assert.Equal(new[] { 825.0, 826.0, 827.0 }, series.Points.Select(p => p.YValues[0]));
        }
    }
}
