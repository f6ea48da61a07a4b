/*
 * Provides small WinForms helpers: an HSL color value on a 0 to 240 scale with conversions to and
 * from RGB, static drag-and-drop handlers that let a control accept dropped text, and a fixed-size
 * progress dialog shown over a busy form. ColorHSL converts through normalized floats, with
 * FromRgb and ToRgb as opposite paths and the Mult methods adjusting saturation or luminosity in
 * place. DragDropHelper keeps no state; Install wires three events to one check that sets the drop
 * effect and, on drop, copies the text into the control. ProgressForm copies its main form's
 * caption and icon, then centers itself over an owner when shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Galvira.Windows.Forms {
/// <summary>
///   Struct for specifying a color by hue and saturation.
/// </summary>

internal struct ColorHSL
{
    /// <summary>
    /// Each component must lie in 0 to 240 inclusive; any larger value throws.
    /// </summary>
    public ColorHSL(
        byte        nHue,
        byte        nSaturation,
        byte        nLuminosity
        )
    {
        if (nHue > 240 || nSaturation > 240 || nLuminosity > 240)
            throw new ArgumentOutOfRangeException();

        m_nHue = nHue;
        m_nSaturation = nSaturation;
        m_nLuminosity = nLuminosity;
    }

    public byte Hue
    {
        get
        {
            return m_nHue;
        }

        set
        {
            if (value > 240)
                throw new ArgumentOutOfRangeException();

            m_nHue = value;
        }
    }

    public byte Saturation
    {
        get
        {
            return m_nSaturation;
        }

        set
        {
            if (value > 240)
                throw new ArgumentOutOfRangeException();

            m_nSaturation = value;
        }
    }

    public byte Luminosity
    {
        get
        {
            return m_nLuminosity;
        }

        set
        {
            if (value > 240)
                throw new ArgumentOutOfRangeException();

            m_nLuminosity = value;
        }
    }

    /// <summary>
    /// Scales saturation toward 0, e.g. 200 by 0.5 gives 100, truncated to a byte.
    /// </summary>
    public void MultSaturation(
        double      dPercent
        )
    {
        m_nSaturation = (byte) (m_nSaturation * dPercent);
    }

    /// <summary>
    /// Moves saturation toward 240 by the given fraction of the remaining gap: 120 with 0.5 becomes
    /// 120 + 120 * 0.5 = 180, and 1.0 gives 240.
    /// </summary>
    public void NegMultSaturation(
        double      dPercent
        )
    {
        m_nSaturation = (byte) ((240 - m_nSaturation) * dPercent + m_nSaturation);
    }

    public void MultLuminosity(
        double      dPercent
        )
    {
        m_nLuminosity = (byte) (m_nLuminosity * dPercent);
    }

    public void NegMultLuminosity(
        double      dPercent
        )
    {
        m_nLuminosity = (byte) ((240 - m_nLuminosity) * dPercent + m_nLuminosity);
    }

    /// <summary>
    /// Applies the RGB to HSL formulas, then scales hue at 40 units per sixth of the circle and
    /// saturation and luminosity to 0 to 240. Pure red (255,0,0) gives max 1, min 0, L 0.5, S 1 and
    /// hue 0, so H 0, S 240, L 120; pure green lands at hue 80 and blue at 160.
    /// </summary>
    public static ColorHSL FromRgb(
        Color       tRgbColor
        )
    {
        float fRed = (float) tRgbColor.R / 255.0f;
        float fGrn = (float) tRgbColor.G / 255.0f;
        float fBlu = (float) tRgbColor.B / 255.0f;

        float fHue;
        float fSaturation;
        float fLuminosity;

        // http://en.wikipedia.org/wiki/HSL_and_HSV

        float fMax = Math.Max(Math.Max(fRed, fGrn), fBlu);
        float fMin = Math.Min(Math.Min(fRed, fGrn), fBlu);
        float fChroma = fMax - fMin;

        fLuminosity = (fMax + fMin) / 2.0f;

        // Gray: chroma is zero, so hue is undefined and set to 0 along with saturation.
        if (fMax == fMin)
        {
            fHue = 0.0f;
            fSaturation = 0.0f;
        }
        else
        {
            if (fLuminosity <= 0.5)
                fSaturation = fChroma / (fMax + fMin);
            else
                fSaturation = fChroma / (2.0f - fMax - fMin);

            float fHuePart1 = (fMax - fRed) / fChroma;
            float fHuePart2 = (fMax - fGrn) / fChroma;
            float fHuePart3 = (fMax - fBlu) / fChroma;
            
            if (fRed == fMax)
                fHue = fHuePart3 - fHuePart2;
            else if (fGrn == fMax)
                fHue = 2.0f + fHuePart1 - fHuePart3;
            else
                fHue = 4.0f + fHuePart2 - fHuePart1;

            fHue = 40.0f * fHue;

            // A red-max color with blue above green gives a negative hue, e.g. (255,0,128) yields
            // about -20 here, wrapping to 219 after the cast.
            if (fHue < 0.0f)
                fHue += 240.0f;
        }

        ColorHSL tHSL;
        // Hue is truncated, while saturation and luminosity are rounded by adding 0.5 before the
        // cast.
        tHSL.m_nHue        = (byte) fHue;
        tHSL.m_nSaturation = (byte) (fSaturation * 240.0f + 0.5);
        tHSL.m_nLuminosity = (byte) (fLuminosity * 240.0f + 0.5);
        return tHSL;
    }
    
    public Color ToRgb()
    {
        float fSaturation = (float) m_nSaturation / 240.0f;
        float fLuminosity = (float) m_nLuminosity / 240.0f;

        // Zero saturation is gray: luminosity is rescaled directly, e.g. 120 gives 120 * 255 / 240
        // = 127 for each channel.
        if (m_nSaturation == 0)
        {
            int n = m_nLuminosity * 255 / 240;
            return Color.FromArgb(n, n, n);
        }

        float q;

        // With H 0, S 240, L 120, fSaturation is 1 and fLuminosity 0.5, so q = 0.5 * 2 = 1 and
        // then p = 0.
        if (m_nLuminosity <= 120)
            q = fLuminosity * (1.0f + fSaturation);
        else
            q = fLuminosity + fSaturation - fLuminosity * fSaturation;

        float p = 2.0f * fLuminosity - q;

        // Channels sample the hue a third of the circle apart (80 of 240); continuing the example,
        // red uses h 80 and gets q = 1, green h 0 gets p = 0, blue h -80 wraps to 160 and gets p,
        // giving (255,0,0).
        float fRed = _HueToRGB(p, q, m_nHue + 80);
        float fGrn = _HueToRGB(p, q, m_nHue);
        float fBlu = _HueToRGB(p, q, m_nHue - 80);

        return Color.FromArgb(
            (int) (fRed * 255.0f),
            (int) (fGrn * 255.0f),
            (int) (fBlu * 255.0f)
            );
    }

    /// <summary>
    /// Piecewise-linear ramp over 240 units: rises from p to q over 0 to 40, stays at q up to 120,
    /// falls back over 120 to 160 and is p beyond. One wrap suffices because callers pass a hue
    /// offset by at most 80.
    /// </summary>
    private static float _HueToRGB(float p, float q, int h)
    {
        if (h < 0)
            h += 240;
        else if (h > 240)
            h -= 240;

        if (h < 40)
        {
            return p + (q - p) * h / 40.0f;
        }
        else if (h < 120)
        {
            return q;
        }
        else if (h < 160)
        {
            return p + (q - p) * (160 - h) / 40.0f;
        }

        return p;
    }

    byte
        m_nHue,
        m_nSaturation,
        m_nLuminosity;
}

/// <summary>
///   Helper object that handles dragging of text and urls.
/// </summary>

internal sealed class DragDropHelper
{
    /// <summary>
    /// Key-state bit for the left mouse button, matched against DragEventArgs.KeyState.
    /// </summary>
    private const int MK_LBUTTON = 0x0001;

    /// <summary>
    ///   Installs drag-drop event handlers to validate that text is being
    ///   dropped and that no key or mouse button other than the left
    ///   mouse button is down.
    /// </summary>
    
    public static void Install(Control aControl)
    {
        if (aControl == null)
            throw new ArgumentNullException();

        aControl.AllowDrop = true;

        aControl.DragEnter += new DragEventHandler(Control_DragEnter);
        aControl.DragOver  += new DragEventHandler(Control_DragOver);
        aControl.DragDrop  += new DragEventHandler(Control_DragDrop);
    }

    private static void Control_DragEnter(object sender, DragEventArgs e)
    {
        _UpdateDrag(e);
    }

    private static void Control_DragOver(object sender, DragEventArgs e)
    {
        _UpdateDrag(e);
    }

    /// <summary>
    /// Repeats the same check at drop time; only accepted text replaces the Text of the control the
    /// handler was installed on.
    /// </summary>
    private static void Control_DragDrop(object sender, DragEventArgs e)
    {
        string s = _UpdateDrag(e);

        if (s != null)
            ((Control) sender).Text = s;
    }

    /// <summary>
    /// Accepts only when the source allows copying, no key-state bit other than the left button is
    /// set (so Shift, Ctrl, Alt or another button rejects), and text is available. The effect is
    /// set to Copy or None accordingly, which also drives the cursor feedback during DragEnter and
    /// DragOver.
    /// </summary>
    private static string _UpdateDrag(DragEventArgs e)
    {
        string s = null;

        if ((e.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy
            && (e.KeyState & ~MK_LBUTTON) == 0
            && e.Data.GetDataPresent(DataFormats.Text))
        {
            s = (string) e.Data.GetData(DataFormats.Text);
        }

        e.Effect = (s == null ? DragDropEffects.None : DragDropEffects.Copy);

        return s;
    }
}

/// <summary>
///   A Windows Forms dialog that displays a progress indicator
///   which appears when the main form is busy.
/// </summary>

internal class ProgressForm : Form
{
    /// <summary>
    /// The main form must be set before _InitializeComponent, which reads its Text and Icon.
    /// </summary>
    internal ProgressForm(Form aMainForm)
    {
        m_aMainForm = aMainForm;

        _InitializeComponent();
    }

    internal string Heading
    {
        get
        {
            return m_aHeadingLabel.Text;
        }

        set
        {
            m_aHeadingLabel.Text = value;
        }
    }

    internal string BodyText
        {
        get
        {
            return m_aBodyTextLabel.Text;
        }

        set
        {
            m_aBodyTextLabel.Text = value;
        }
    }

    /// <summary>
    /// Centers over the owner by hand, which takes effect because StartPosition is Manual: an owner
    /// at Left 100 and Width 800 with a form 340 wide puts it at 100 + 230 = 330.
    /// </summary>
    public void Show(Form aOwner)
    {
        Location = new Point(
            aOwner.Left + (aOwner.Width  - Width)  / 2,
            aOwner.Top  + (aOwner.Height - Height) / 2
            );

        // Draw to screen and repaint before blocking further.
        
        base.Show(aOwner);

        Application.DoEvents();
    }

    /// <summary>
    /// Lays out a 320 by 160 client area with 16-pixel margins: heading at y 16, body at y 48 and
    /// the marquee bar at y 160 - 48 = 112; the marquee needs no progress value, so callers only
    /// update Heading and BodyText.
    /// </summary>
    private void _InitializeComponent()
    {
        m_aHeadingLabel = new Label();
        m_aBodyTextLabel = new Label();
        m_aProgressBar = new ProgressBar();

        SuspendLayout();

        Font = Theme.FormFont;
        ForeColor = Theme.FormTextColor;
        BackColor = Theme.FormFillColor;

        FormBorderStyle = FormBorderStyle.FixedDialog;
        ControlBox = false;
        ShowInTaskbar = false;
        MaximizeBox = false;
        MinimizeBox = false;

        Text = m_aMainForm.Text;
        Icon = m_aMainForm.Icon;
        ClientSize = new Size(320, 160);
        StartPosition = FormStartPosition.Manual;

        // Heading label

        m_aHeadingLabel.Font = Theme.HeadingTextFont;
        m_aHeadingLabel.ForeColor = Theme.HeadingTextColor;

        m_aHeadingLabel.Bounds = new Rectangle(
            16, 16, 320 - 2 * 16, 24
            );

        m_aHeadingLabel.Anchor =
            AnchorStyles.Top |  AnchorStyles.Bottom |
            AnchorStyles.Left | AnchorStyles.Right;

        // Body text label

        m_aBodyTextLabel.Font = Theme.BodyTextFont;
        m_aBodyTextLabel.ForeColor = Theme.BodyTextColor;

        m_aBodyTextLabel.Bounds = new Rectangle(
            16, 48, 320 - 2 * 16, 48
            );

        m_aBodyTextLabel.Anchor =
            AnchorStyles.Top |  AnchorStyles.Bottom |
            AnchorStyles.Left | AnchorStyles.Right;

        // Progress bar

        m_aProgressBar.Style = ProgressBarStyle.Marquee;

        m_aProgressBar.Bounds = new Rectangle(
            16, 160 - 48, 320 - 2 * 16, 20
            );

        m_aProgressBar.MarqueeAnimationSpeed = 100;

        // Parent and layout.
        m_aHeadingLabel.Parent = this;
        m_aBodyTextLabel.Parent = this;
        m_aProgressBar.Parent = this;

        ResumeLayout();
    }

    /// <summary>
    /// Source of caption and icon only; the owner passed to Show can be a different form.
    /// </summary>
    private Form
        m_aMainForm;

    private Label
        m_aHeadingLabel;

    private Label
        m_aBodyTextLabel;

    private ProgressBar
        m_aProgressBar;
}

} // namespace Galvira.Windows.Forms
