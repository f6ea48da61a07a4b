/*
 * Hosts the flicker control, restores its interval, orientation, size and window position from the
 * user settings, and saves them again when the form closes. Toolbar clicks change the control's
 * properties directly, and each resize of the control calls DoResize to refit the window and
 * recenter its contents.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace CalleRo {
  public partial class Form1 : Form {
    public Form1() {
      InitializeComponent();
      ReadSettings();
    }

    /// <summary>
    /// Runs after InitializeComponent, so these values replace the designer defaults; a saved
    /// interval under 10 falls back to 30, e.g. 0 becomes 30 ms.
    /// </summary>
    private void ReadSettings() {
      if (Properties.Settings.Default.Interval < 10) {
        flickerCode1.Interval = 30;
      }
      else {
        flickerCode1.Interval = Properties.Settings.Default.Interval;
      }
      tslIntervall.Text = flickerCode1.Interval + " ms";

      if (Properties.Settings.Default.Orientation == Orientation.Horizontal) {
        flickerCode1.Orientation = Orientation.Horizontal;
      }
      else {
        flickerCode1.Orientation = Orientation.Vertical;
      }
      int size = Properties.Settings.Default.Size;
      if (size > 1000)
        size = 200;
      flickerCode1.FlickerSize = size;

      // The handler is attached before the first DoResize so later size changes of the control
      // also refit the window; the direct call fits it to the size set just above.
      flickerCode1.Resize += new EventHandler(flickerCode1_Resize);
      DoResize();

      // Left and Top both 0 counts as no saved position, so the window is centered.
      if ((Properties.Settings.Default.Left == 0) && (Properties.Settings.Default.Top == 0)) {
        StartPosition = FormStartPosition.CenterScreen;
      }
      else {
        Point tl = new Point(Properties.Settings.Default.Left, Properties.Settings.Default.Top);
        Point br = new Point(Properties.Settings.Default.Left + this.Width, Properties.Settings.Default.Top + this.Height);
        // Both the top-left and bottom-right corners must lie on a screen, not necessarily the
        // same one; otherwise the window is centered instead.
        if (!(IsPointInAnyScreen(tl) && IsPointInAnyScreen(br))) {
          StartPosition = FormStartPosition.CenterScreen;
        }
        else {
          this.Left = tl.X;
          this.Top = tl.Y;
        }
      }
    }

    private void flickerCode1_Resize(object sender, EventArgs e) {
      DoResize();
    }

    /// <summary>
    /// The window is at least 420 wide, else 50 wider than the control: a 400-wide control gives
    /// 450. Height stacks toolbar, help text, control and footer plus 50, then control and button
    /// are centered in their panels.
    /// </summary>
    private void DoResize() {
      if (flickerCode1.Width <= (370) ) {
        this.Width = 420;
      }
      else {
        this.Width = flickerCode1.Width + 50;
      }

      this.Height = toolStrip.Height + lblHelp.Height + flickerCode1.Height + panelFoot.Height + 50;
      flickerCode1.Left = (panelFlicker.Width - flickerCode1.Width) / 2;
      flickerCode1.Top = (panelFlicker.Height - flickerCode1.Height) / 2;
      cmdClose.Left = (panelFoot.Width - cmdClose.Width) / 2;
    }

    private void WriteSettings() {
      Properties.Settings.Default.Left = this.Left;
      Properties.Settings.Default.Top = this.Top;
      Properties.Settings.Default.Interval = flickerCode1.Interval;
      Properties.Settings.Default.Size = flickerCode1.FlickerSize;
      Properties.Settings.Default.Orientation = flickerCode1.Orientation;
      Properties.Settings.Default.Save();
    }

    private void tsbSizePlus_Click(object sender, EventArgs e) {
      flickerCode1.FlickerSize += 5;
    }

    private void tsbSizeMinus_Click(object sender, EventArgs e) {
      flickerCode1.FlickerSize -= 5;
    }

    /// <summary>
    /// With 10 ms steps from 30, the interval stays between 20 and 200 ms; the label changes only
    /// with the value.
    /// </summary>
    private void tsbIntervallMinus_Click(object sender, EventArgs e) {
      if (flickerCode1.Interval > 20) {
        flickerCode1.Interval -= 10;
        tslIntervall.Text = flickerCode1.Interval + " ms";
      }
    }

    private void tsbIntervallPlus_Click(object sender, EventArgs e) {
      if (flickerCode1.Interval < 200) {
        flickerCode1.Interval += 10;
        tslIntervall.Text = flickerCode1.Interval + " ms";
      }
    }

    private void tsbLayoutHorizontal_Click(object sender, EventArgs e) {
      flickerCode1.Orientation = Orientation.Horizontal;
    }

    private void tsbLayoutVertical_Click(object sender, EventArgs e) {
      flickerCode1.Orientation = Orientation.Vertical;
    }

    private void cmdClose_Click(object sender, EventArgs e) {
      Close();
    }

    /// <summary>
    /// Fires for the close button and every other way of closing, so settings are saved each time.
    /// </summary>
    private void Form1_FormClosing(object sender, FormClosingEventArgs e) {
      WriteSettings();
    }

    // Function to test if the supplied point is inside any of the currently
    // visible screen areas. Screens can have negative coordinates if they are to the left or 
    // above the primary display. Supply the point in absolute coordinates, not relative to the form.
    public static bool IsPointInAnyScreen(Point thePoint) {
      bool success = false;
      // Loop through all of the monitors
      for (int i = 0; i < Screen.AllScreens.Length; i++) {
        if (Screen.AllScreens[i].Bounds.Contains(thePoint))
          success = true;
      }
      return success;
    }
  }
}
