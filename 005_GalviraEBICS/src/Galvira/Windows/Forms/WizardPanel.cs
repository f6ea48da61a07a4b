/*
 * Provides the base for one page of a wizard: a hidden panel with a heading image, heading and
 * body text at the top, plus helpers that stack further controls below. Each Add method places its
 * control at the vertical cursor m_nPanelBottom and advances the cursor by the control's height.
 * So controls appear top to bottom in the order the subclass adds them. The virtual OnPanel
 * methods are empty hooks for subclasses, and OnPanelNext returns true unless it is overridden.
 */
#region Using directives
using System;

using System.Drawing;
using System.Windows.Forms;
#endregion

namespace Galvira.Windows.Forms
{
#region class WizardPanel
	internal abstract class WizardPanel : Panel
	{
#region Private Data
		private PictureBox	m_aHeadingPictureBox;
		private Label		m_aHeadingLabel;
		private Label		m_aBodyTextLabel;
		private bool		m_fNeverComeBack;
		private bool		m_fFinish;
		/// <summary>
		/// The Y coordinate where the next added control goes; it starts at 88, just below the body
		/// text label, which ends at 80.
		/// </summary>
		private int			m_nPanelBottom;
#endregion

#region Constructors
		public WizardPanel() : this(null, null)
		{
		}

		public WizardPanel(string sMainInstructionHeading, string sMainInstructionBodyText)
		{
			this.Visible = false;
			this.ForeColor = Theme.FormTextColor;
			this.BackColor = Theme.FormFillColor;
			this.Bounds = new Rectangle(0, 0, WizardForm.PANELWIDTH, WizardForm.PANELHEIGHT);

			m_aHeadingPictureBox = new PictureBox();
			m_aHeadingLabel = new Label();
			m_aBodyTextLabel = new Label();

			m_aHeadingLabel.Font = Theme.HeadingTextFont;
			m_aHeadingLabel.ForeColor = Theme.HeadingTextColor;
			m_aHeadingLabel.Text = sMainInstructionHeading;

			m_aBodyTextLabel.Font = Theme.BodyTextFont;
			m_aBodyTextLabel.ForeColor = Theme.BodyTextColor;
			m_aBodyTextLabel.Text = sMainInstructionBodyText;

			_LayoutMainInstruction();

			// Setting Parent adds each control to this panel's Controls collection.
			m_aHeadingPictureBox.Parent = this;
			m_aHeadingLabel.Parent = this;
			m_aBodyTextLabel.Parent = this;

			m_nPanelBottom = 88;
		}
#endregion

#region Public Properties
		public WizardForm Wizard
		{
			// Null when the panel is not parented to a WizardForm, for example before it has been
			// added to one.
			get { return this.Parent as WizardForm; }
		}

		public Image MainInstructionImage
		{
			get { return m_aHeadingPictureBox.Image; }
			set
			{
				m_aHeadingPictureBox.Image = value;
				// Re-layout is needed because an image shifts the heading and body labels to the
				// right.
				_LayoutMainInstruction();
			}
		}

		public string MainInstructionHeading
		{
			get { return m_aHeadingLabel.Text; }
			set { m_aHeadingLabel.Text = value; }
		}

		public string MainInstructionBodyText
		{
			get { return m_aBodyTextLabel.Text; }
			set { m_aBodyTextLabel.Text = value; }
		}

		public bool NeverComeBack
		{
			get { return m_fNeverComeBack; }
			set { m_fNeverComeBack = value; }
		}

		public bool PanelFinish
		{
			get { return m_fFinish; }
			set { m_fFinish = value; }
		}
#endregion

#region Protected Methods
		protected LinkLabel AddCommandLink(Image aBulletImage, string sCommandLinkHeading,
			string sCommandLinkBodyText, EventHandler aClickEventHandler)
		{
			PictureBox aPictureBox;
			LinkLabel aHeadingLabel;
			Label aBodyTextLabel;

			AddCommandLink(aBulletImage, sCommandLinkHeading, sCommandLinkBodyText, aClickEventHandler,
				out aPictureBox, out aHeadingLabel, out aBodyTextLabel);

			return aHeadingLabel;
		}

		protected void AddCommandLink(Image aBulletImage, string sCommandLinkHeading,
			string sCommandLinkBodyText, EventHandler aClickEventHandler,
			out PictureBox aPictureBox, out LinkLabel aHeadingLabel, out Label aBodyTextLabel)
		{
			aPictureBox = new PictureBox();
			aHeadingLabel = new LinkLabel();
			aBodyTextLabel = new Label();

			aPictureBox.Cursor = Cursors.Hand;
			aPictureBox.Image = aBulletImage;
			// Each command link takes a 64-pixel row: a 32x56 bullet at x=16, a 24-pixel heading
			// link at x=48, and 32 pixels of body text below it. Example: the first link sits at
			// y=88 and the next at y=152.
			aPictureBox.Bounds = new Rectangle(16, m_nPanelBottom, 32, 56);
			aPictureBox.Click += aClickEventHandler;

			aHeadingLabel.Font = Theme.HeadingTextFont;
			aHeadingLabel.ForeColor = Theme.HeadingTextColor;
			aHeadingLabel.BackColor = Color.Transparent;
			aHeadingLabel.LinkColor = Theme.HeadingTextColor;
			aHeadingLabel.VisitedLinkColor = Theme.HeadingTextColor;
			aHeadingLabel.ActiveLinkColor = Theme.HeadingTextColor;
			aHeadingLabel.LinkBehavior = LinkBehavior.HoverUnderline;
			aHeadingLabel.Bounds = new Rectangle(48, m_nPanelBottom, 400, 24);
			aHeadingLabel.Text = sCommandLinkHeading;
			// A LinkLabel raises LinkClicked rather than Click, so the caller's EventHandler is
			// kept in Tag and invoked by HeadingLabel_LinkClicked. The bullet and the body text
			// call it directly through Click.
			aHeadingLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(HeadingLabel_LinkClicked);
			aHeadingLabel.Tag = aClickEventHandler;

			aBodyTextLabel.Cursor = Cursors.Hand;
			aBodyTextLabel.Font = Theme.BodyTextFont;
			aBodyTextLabel.ForeColor = Theme.BodyTextColor;
			aBodyTextLabel.BackColor = Color.Transparent;
			aBodyTextLabel.Bounds = new Rectangle(48, m_nPanelBottom + 24, 400, 32);
			aBodyTextLabel.Text = sCommandLinkBodyText;
			aBodyTextLabel.Click += aClickEventHandler;

			aPictureBox.Parent = this;
			aHeadingLabel.Parent = this;
			aBodyTextLabel.Parent = this;

			m_nPanelBottom += 64;
		}

		protected Label AddHeading(string sHeading, int nIndent)
		{
			Label aLabel = new Label();

			aLabel.Font = Theme.SubHeadingTextFont;
			aLabel.ForeColor = Theme.SubHeadingTextColor;
			aLabel.BackColor = Color.Transparent;
			// The width leaves 16 pixels on each side after the indent; the heading row is always
			// 20 pixels high.
			aLabel.Bounds = new Rectangle(16 + nIndent, m_nPanelBottom, WizardForm.PANELWIDTH - nIndent - 32, 20);
			aLabel.Text = sHeading;
			aLabel.Parent = this;

			m_nPanelBottom += 20;

			return aLabel;
		}

		protected Label AddBodyText(string sBodyText, int nIndent = 0, int nLines = 0)
		{
			int nWidth = WizardForm.PANELWIDTH - nIndent - 32;
			int nHeight = 0;

			using (Graphics aGraphics = this.CreateGraphics())
			{
				// With nLines at 0, the height is that of the text wrapped to the label width.
				// Otherwise it is nLines times the height of one line measured on "X"; for
				// example, 3 lines of 15 pixels give 45.
				if (nLines == 0)
				{
					SizeF aTextSize = aGraphics.MeasureString(sBodyText, Theme.BodyTextFont, nWidth);
					nHeight = (int)Math.Ceiling(aTextSize.Height);
				}
				else
				{
					SizeF aLineSize = aGraphics.MeasureString("X", Theme.BodyTextFont);
					nHeight = nLines * (int)Math.Ceiling(aLineSize.Height);
				}
			}

			Label aLabel = new Label();

			aLabel.Font = Theme.BodyTextFont;
			aLabel.ForeColor = Theme.BodyTextColor;
			aLabel.BackColor = Color.Transparent;
			aLabel.Bounds = new Rectangle(16 + nIndent, m_nPanelBottom, nWidth, nHeight);
			aLabel.Text = sBodyText;
			aLabel.Parent = this;

			m_nPanelBottom += nHeight;

			return aLabel;
		}

		protected void AddControl(Control aControl, int nIndent, int nHeight)
		{
			// The caller chooses the height; the width and left edge follow the same margins as
			// AddHeading.
			aControl.Bounds = new Rectangle(16 + nIndent, m_nPanelBottom, WizardForm.PANELWIDTH - nIndent - 32, nHeight);
			aControl.Parent = this;

			m_nPanelBottom += nHeight;
		}

		protected void AddSpace(int nHeight)
		{
			m_nPanelBottom += nHeight;
		}
#endregion

#region Panel Events
		protected internal virtual void OnPanelEnter(object aContext)
		{
		}

		protected internal virtual void OnPanelActivate(object aContext)
		{
		}

		protected internal virtual void OnPanelDeactivate(object aContext)
		{
		}

		protected internal virtual bool OnPanelNext(object aContext)
		{
			return true;
		}
#endregion

#region Private Methods
		private void HeadingLabel_LinkClicked(object aSender, LinkLabelLinkClickedEventArgs e)
		{
			LinkLabel aLinkLabel = aSender as LinkLabel;

			if (aLinkLabel != null)
			{
				EventHandler aHandler = aLinkLabel.Tag as EventHandler;

				if (aHandler != null)
				{
					// The handler receives the link label as sender and empty event args, not the
					// LinkClicked arguments.
					aHandler(aSender, EventArgs.Empty);
				}
			}
		}

		private void _LayoutMainInstruction()
		{
			int nLeft = 16;

			if (m_aHeadingPictureBox.Image != null)
			{
				m_aHeadingPictureBox.Visible = true;
				// The image is shown at its natural size, and the labels start 8 pixels to its
				// right. With a 32-pixel image they start at x=56 and are 392 pixels wide, ending
				// at x=448.
				m_aHeadingPictureBox.Bounds = new Rectangle(nLeft, 16,
					m_aHeadingPictureBox.Image.Width, m_aHeadingPictureBox.Image.Height);
				nLeft += m_aHeadingPictureBox.Image.Width + 8;
			}
			else
			{
				m_aHeadingPictureBox.Visible = false;
			}

			m_aHeadingLabel.Bounds = new Rectangle(nLeft, 16, 448 - nLeft, 24);
			m_aBodyTextLabel.Bounds = new Rectangle(nLeft, 40, 448 - nLeft, 40);
		}
#endregion
	}
#endregion
}
