using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using CalleRo;
using Xunit;
using WinForms = System.Windows.Forms;

namespace Suite.Tests.CalleRo
{
    // Program.Main reads the command line of the process: the tests set Global as Main does and open the windows it opens;
    // the photoTAN start runs CalleRo.exe itself.
    [Collection("Windows")]
    public class CalleRoTests : IDisposable
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
        static readonly Assembly App = typeof(Form1).Assembly;
        static readonly object Settings = App.GetType("CalleRo.Properties.Settings").GetProperty("Default").GetValue(null);
        readonly object[] saved;

        static readonly string[] SettingNames = { "Interval", "Orientation", "Size", "Left", "Top" };

        public CalleRoTests()
        {
            saved = Array.ConvertAll(SettingNames, Setting);
        }

        // Leaves the settings as they were before the test.
        public void Dispose()
        {
            for (int i = 0; i < SettingNames.Length; i++)
                Settings.GetType().GetProperty(SettingNames[i]).SetValue(Settings, saved[i]);
            Settings.GetType().GetMethod("Save").Invoke(Settings, null);
        }

        static object Setting(string name) => Settings.GetType().GetProperty(name).GetValue(Settings);

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, Any).GetValue(o);

        static void Start(string version, string startCode, string bde1 = "", string bde2 = "", string bde3 = "")
        {
            Type global = App.GetType("CalleRo.Global");
            global.GetField("Version").SetValue(null, version);
            global.GetField("StartCode").SetValue(null, startCode);
            global.GetField("Bde1").SetValue(null, bde1);
            global.GetField("Bde2").SetValue(null, bde2);
            global.GetField("Bde3").SetValue(null, bde3);
        }

        // What the flicker shows for a code: the sync "0FF", then each byte with its nibbles swapped.
        static string Flicker(string code)
        {
            string s = "0FF";
            for (int i = 0; i < code.Length; i += 2)
                s += code.Substring(i + 1, 1) + code.Substring(i, 1);
            return s;
        }

        static void Click(object form, string button) => Field<WinForms.ToolStripButton>(form, button).PerformClick();

        [Fact]
        public void DemoShowsHhd13FlickerOfTheDemoOrder()
        {
            Start("13", "91717556", "7110500000", "100,00");
            using (var form = new Form1())
                Assert.Equal(Flicker("130491717556057110500000163130302C303045"), Field<string>(Field<FlickerCode>(form, "flickerCode1"), "data"));
        }

        [Theory]
        [InlineData("13", "87149552", "123456789", "0,01", "", "11048714955205123456789F14302C303107")]
        [InlineData("14", "1049063", "9876543210", "12345678", "1,00", "1784011049063F059876543210041234567844312C303019")]
        [InlineData("14", "2045201998", "12345678", "", "", "0D85012045201998041234567855")]
        [InlineData("14", "2045201998", "123F5678", "", "", "118501204520199848313233463536373875")]
        public void FlickerFromArgumentsShowsPublishedCode(string version, string startCode, string bde1, string bde2, string bde3, string code)
        {
            Start(version, startCode, bde1, bde2, bde3);
            Assert.Equal(Flicker(code), Field<string>(new FlickerCode(), "data"));
        }

        [Theory]
        [InlineData("13", "123456789", "1")]
        [InlineData("14", "1049063", "1234567890123")]
        public void TooLongFieldShowsNoFlicker(string version, string startCode, string bde1)
        {
            Start(version, startCode, bde1);
            Assert.Equal("", Field<string>(new FlickerCode(), "data"));
        }

        [Fact]
        public void PhotoTanShowsThePictureOfTheChallenge()
        {
            byte[] png;
            // 24 bits and 160×100, as a bank's challenge is.
            using (var bmp = new Bitmap(160, 100, PixelFormat.Format24bppRgb))
            using (var ms = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(Color.Red);
                bmp.SetPixel(159, 99, Color.Blue);
                bmp.Save(ms, ImageFormat.Png);
                png = ms.ToArray();
            }
            string mime = "image/png";
            string hex = mime.Length.ToString("X4") + BitConverter.ToString(System.Text.Encoding.ASCII.GetBytes(mime)).Replace("-", "")
                + png.Length.ToString("X4") + BitConverter.ToString(png).Replace("-", "");

            // Started as a user starts it: CalleRo.exe photoTAN <hex>; the picture is looked for on the screen.
            using (var p = Process.Start(new ProcessStartInfo("mono", "\"" + App.Location + "\" photoTAN " + hex) { UseShellExecute = false }))
            {
                try
                {
                    Size screen = WinForms.Screen.PrimaryScreen.Bounds.Size;
                    bool shown = false;
                    using (var shot = new Bitmap(screen.Width, screen.Height))
                    using (var g = Graphics.FromImage(shot))
                        for (int i = 0; i < 60 && !shown && !p.HasExited; i++)
                        {
                            Thread.Sleep(500);
                            g.CopyFromScreen(0, 0, 0, 0, screen);
                            var red = Enumerable.Range(0, screen.Width * screen.Height).Select(n => new Point(n % screen.Width, n / screen.Width))
                                .Where(q => shot.GetPixel(q.X, q.Y).ToArgb() == Color.Red.ToArgb()).ToList();
                            shown = red.Count == 15999 && shot.GetPixel(red[0].X + 159, red[0].Y + 99).ToArgb() == Color.Blue.ToArgb();
                        }
                    Assert.True(shown, "the picture is not on the screen");
                }
                finally
                {
                    if (!p.HasExited) p.Kill();
                    p.WaitForExit();
                }
            }
        }

        [Fact]
        public void ButtonsChangeSpeedSizeAndOrientation()
        {
            Start("13", "91717556", "7110500000", "100,00");
            using (var form = new Form1())
            {
                form.Show();
                var flicker = Field<FlickerCode>(form, "flickerCode1");
                Click(form, "tsbLayoutHorizontal");
                flicker.Interval = 50;
                Click(form, "tsbIntervallPlus");
                Assert.Equal(60, flicker.Interval);
                Assert.Equal("60 ms", Field<WinForms.ToolStripLabel>(form, "tslIntervall").Text);
                Click(form, "tsbIntervallMinus");
                Click(form, "tsbIntervallMinus");
                Assert.Equal(40, flicker.Interval);

                int size = flicker.FlickerSize;
                Click(form, "tsbSizePlus");
                Assert.Equal(size + 5, flicker.Width);
                Click(form, "tsbSizeMinus");
                Click(form, "tsbSizeMinus");
                Assert.Equal(size - 5, flicker.Width);

                Click(form, "tsbLayoutVertical");
                Assert.Equal(global::CalleRo.Orientation.Vertical, flicker.Orientation);
                Assert.Equal(size - 5, flicker.Height);
                Assert.True(flicker.Width < flicker.Height);
                Click(form, "tsbLayoutHorizontal");
                Assert.Equal(size - 5, flicker.Width);
                form.Close();
            }
        }

        [Fact]
        public void SpeedStaysBetween20And200()
        {
            using (var form = new Form1())
            {
                var flicker = Field<FlickerCode>(form, "flickerCode1");
                flicker.Interval = 190;
                Click(form, "tsbIntervallPlus");
                Click(form, "tsbIntervallPlus");
                Assert.Equal(200, flicker.Interval);
                flicker.Interval = 30;
                Click(form, "tsbIntervallMinus");
                Click(form, "tsbIntervallMinus");
                Assert.Equal(20, flicker.Interval);
            }
        }

        [Fact]
        public void SettingsSavedOnCloseAreRestoredOnNextStart()
        {
            Start("13", "91717556", "7110500000", "100,00");
            using (var form = new Form1())
            {
                form.Show();
                Click(form, "tsbIntervallPlus");
                Click(form, "tsbSizePlus");
                Click(form, "tsbLayoutVertical");
                form.Left = 10;
                form.Top = 20;
                var flicker = Field<FlickerCode>(form, "flickerCode1");
                int interval = flicker.Interval, size = flicker.FlickerSize;
                Field<WinForms.Button>(form, "cmdClose").PerformClick();

                Settings.GetType().GetMethod("Reload").Invoke(Settings, null);
                using (var next = new Form1())
                {
                    var restored = Field<FlickerCode>(next, "flickerCode1");
                    Assert.Equal(interval, restored.Interval);
                    Assert.Equal(interval + " ms", Field<WinForms.ToolStripLabel>(next, "tslIntervall").Text);
                    Assert.Equal(size, restored.FlickerSize);
                    Assert.Equal(global::CalleRo.Orientation.Vertical, restored.Orientation);
                    Assert.Equal(new Point(10, 20), next.Location);
                }
            }
        }

        [Fact]
        public void StartRepairsBadSettings()
        {
            foreach (var pair in new (string, object)[] { ("Interval", 5), ("Size", 5000), ("Left", -5000), ("Top", 10) })
                Settings.GetType().GetProperty(pair.Item1).SetValue(Settings, pair.Item2);
            using (var form = new Form1())
            {
                Assert.Equal(30, Field<FlickerCode>(form, "flickerCode1").Interval);
                Assert.Equal(200, Field<FlickerCode>(form, "flickerCode1").FlickerSize);
                Assert.Equal(WinForms.FormStartPosition.CenterScreen, form.StartPosition);
            }
        }
    }
}
