using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;
using Xunit;

namespace Suite.Tests.Charts
{
    /// <summary>Drives the chart windows the way a user does: on their own thread, through their controls.</summary>
    static class Ui
    {
        /// <summary>Runs the body on a thread of its own and rethrows what failed there.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            var t = new Thread(() =>
            {
                try { body(); }
                catch (Exception e) { error = e; }
            });
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            Assert.True(t.Join(TimeSpan.FromMinutes(3)), "the windows did not close");
            if (error != null) throw new Exception(error.Message, error);
        }

        /// <summary>
        /// Hands each window that this thread shows to handle, once, while its message loop runs. A
        /// failure closes all windows and is thrown when the returned object is disposed.
        /// </summary>
        public static IDisposable OnShown(Action<Form> handle)
        {
            return new Watcher(handle);
        }

        private class Watcher : IDisposable
        {
            private readonly HashSet<Form> _seen = new HashSet<Form>();
            private readonly Thread _thread = Thread.CurrentThread;
            private readonly Action<Form> _handle;
            private Exception _error;

            public Watcher(Action<Form> handle)
            {
                _handle = handle;
                Application.Idle += Idle;
            }

            private void Idle(object sender, EventArgs e)
            {
                if (Thread.CurrentThread != _thread) return;
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && _seen.Add(f)).ToList())
                {
                    try
                    {
                        _handle(f);
                    }
                    catch (Exception ex)
                    {
                        _error = _error ?? ex;
                        foreach (Form open in Application.OpenForms.Cast<Form>().ToList()) open.Close();
                    }
                }
            }

            public void Dispose()
            {
                Application.Idle -= Idle;
                if (_error != null) throw new Exception(_error.Message, _error);
            }
        }

        public static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }

        public static void Click(Form f, string text)
        {
            All(f).OfType<Button>().First(b => b.Text == text).PerformClick();
        }

        /// <summary>The chart the window shows.</summary>
        public static Chart ChartOf(Control root)
        {
            return All(root).OfType<Chart>().First(c => c.Visible);
        }

        /// <summary>Asserts that the chart has data and draws a picture with more than a few colours.</summary>
        public static void AssertDrawn(Chart chart, string what)
        {
            Assert.True(chart.Series.Any(s => s.Points.Count > 0), what + ": no data");
            using (var ms = new MemoryStream())
            {
                chart.SaveImage(ms, ChartImageFormat.Png);
                ms.Position = 0;
                using (var bmp = new Bitmap(ms)) Assert.True(Colours(bmp) > 20, what + ": empty picture");
            }
        }

        public static int Colours(Bitmap bmp)
        {
            var colours = new HashSet<int>();
            for (int x = 0; x < bmp.Width; x += 3)
                for (int y = 0; y < bmp.Height; y += 3)
                    colours.Add(bmp.GetPixel(x, y).ToArgb());
            return colours.Count;
        }

        public static bool Contains(Bitmap bmp, Color c)
        {
            for (int x = 0; x < bmp.Width; x += 2)
                for (int y = 0; y < bmp.Height; y += 2)
                    if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb()) return true;
            return false;
        }
    }
}
