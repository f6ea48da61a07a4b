using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Galvira.Util;

namespace Galvira.Windows.Forms
{
	/// <summary>
	/// Base class for wizard-type interactive forms.
	/// </summary>
	internal abstract class WizardForm : Form
	{
		// points of interest during the construction of a WizardForm derivative:
		// 1. constructor calls _InitializeComponent() which creates the command buttons
		// 2. at the end of _InitializeComponent, the WizardForm defaults are set up
		// 3. the constructor completes and returns a new WizardForm

		/// <summary>
		/// Initializes a new instance of the WizardForm class.
		/// </summary>
		public WizardForm(String sCaption)
		{
			m_vPanels = new Hashtable();
			m_vPanelNumberHistory = new Stack();

			_InitializeComponent(sCaption);
		}



		/// <summary>
		/// Shows a wizard as a modal dialog.
		/// </summary>
		/// <param name="aOwner">The owner window for the modal dialog.</param>
		/// <param name="aContext">A user-specified context for the wizard.</param>
		/// <param name="nInitialPanelNumber">The initial WizardPanel number to
		/// create and display.</param>
		/// <returns>The dialog result for the modal dialog.</returns>
		public DialogResult ShowWizard(IWin32Window aOwner, Object aContext, int nInitialPanelNumber)
		{
			if (nInitialPanelNumber == 0)
				throw new ArgumentOutOfRangeException("nInitialPanelNumber", "Galvira.TopForms.WizardForm.ShowWizard");

			m_aContext = aContext;

			SwitchToPanel(nInitialPanelNumber);

			DialogResult aDlgResult;
			if (aOwner != null)
				aDlgResult = ShowDialog(aOwner);
			else
				aDlgResult = ShowDialog();

			_DeactivateCurrentPanel();

			m_vPanelNumberHistory.Clear();
			m_aContext = null;

			return aDlgResult;
		}



		/// <summary>
		/// Gets the context arbitrary property value for the wizard.
		/// </summary>
		public Object Context
		{
			get
			{
				return m_aContext;
			}
		}

		/// <summary>
		/// Gets the current WizardPanel number.
		/// </summary>
		public int CurrentPanelNumber
		{
			get
			{
				return m_nCurrentPanelNumber;
			}
		}

		/// <summary>
		/// Gets the current WizardPanel object.
		/// </summary>
		public WizardPanel CurrentPanel
		{
			get
			{
				return m_aCurrentPanel;
			}
		}

		/// <summary>
		/// Gets or sets whether the Back button is enabled.
		/// </summary>
		public bool BackEnabled
		{
			get
			{
				return m_aBackButton.Enabled;
			}
			set
			{
				m_aBackButton.Enabled = value;
			}
		}

		/// <summary>
		/// Gets or sets whether the Next button is enabled.
		/// </summary>
		public bool NextEnabled
		{
			get
			{
				return m_aNextButton.Enabled;
			}
			set
			{
				m_aNextButton.Enabled = value;
			}
		}



		/// <summary>
		/// Clears the wizard history.
		/// </summary>
		/// <remarks>
		/// The wizard history is a stack of panel numbers. The Back
		/// button returns to panels on the history stack. Call this
		/// function to clear the history, so that the Back button
		/// will be disabled.
		/// </remarks>
		public void ClearHistory()
		{
			m_vPanelNumberHistory.Clear();
		}



		/// <summary>
		/// Switches to the specified wizard panel. Hides the current
		/// panel if any.
		/// </summary>
		/// <param name="nNewPanelNumber">The panel number. The panel
		/// number is uniquely defined by the logic of the derived
		/// WizardForm class. The behavior is undefined if two different
		/// panels can ever have the same number.</param>
		public void SwitchToPanel(int nNewPanelNumber)
		{
			if (nNewPanelNumber == m_nCurrentPanelNumber)
				return;

			// Deactivate current panel (if any)

			_DeactivateCurrentPanel();

			// Activate and show the new panel.

			m_aCurrentPanel = _GetWizPanel(nNewPanelNumber);
			m_nCurrentPanelNumber = nNewPanelNumber;

			m_aBackButton.Enabled = m_vPanelNumberHistory.Count > 0;

			m_aNextButton.Enabled = true;
			m_aNextButton.Text = m_aCurrentPanel.PanelFinish ? Txt.Get("WizardForm_Finish") : Txt.Get("WizardForm_Next");
			m_aCurrentPanel.Visible = true;

			m_aCurrentPanel.OnPanelActivate(m_aContext);
		}



		/// <summary>
		/// Attempt to move forward to the next wizard panel.
		/// </summary>
		public void Next()
		{
			if (m_aCurrentPanel == null)
				throw new InvalidOperationException("Galvira.TopForms.WizardForm.Next");

			// Dismiss the current panel and if it accepts, then move
			// forward to the next panel.

			if (!m_aCurrentPanel.OnPanelNext(m_aContext))
				return; // denied by the panel

			// All done?

			if (m_aCurrentPanel.PanelFinish)
			{
				DialogResult = DialogResult.OK;
				return;
			}

			int nNextPanelNumber = OnGetNextPanelNumber(m_nCurrentPanelNumber);

			// Should the back history be cleared?

			if (m_aCurrentPanel.NeverComeBack)
			{
				m_vPanelNumberHistory.Clear();
			}
			else
			{
				// Add current panel to the back history.
				m_vPanelNumberHistory.Push(m_nCurrentPanelNumber);
			}

			// Go to the next panel.

			SwitchToPanel(nNextPanelNumber);
		}



		/// <summary>
		/// Attempt to move backward to the prior wizard panel.
		/// </summary>
		/// <remarks>
		/// If the history is empty, Back does nothing (the
		/// Back button should be disabled to prevent this).
		/// </remarks>
		public void Back()
		{
			if (m_aCurrentPanel == null)
				throw new InvalidOperationException("Galvira.TopForms.WizardForm.Back");

			if (m_vPanelNumberHistory.Count > 0)
			{
				// Go to the last panel on the back history stack.

				int nLastPanelNumber = (int)m_vPanelNumberHistory.Pop();

				SwitchToPanel(nLastPanelNumber);
			}
		}



		/// <summary>
		/// Event handler for the wizard Back button.
		/// </summary>
		private void BackButton_Click(Object sender, EventArgs e)
		{
			Back();
		}



		/// <summary>
		/// Event handler for the wizard Next button.
		/// </summary>
		private void NextButton_Click(Object sender, EventArgs e)
		{
			Next();
		}



		/// <summary>
		/// OnGetNextPanelNumber virtual function (overridable by a derived wizard class).
		/// </summary>
		/// <param name="nPanelNumber">Application defined panel number if any.</param>
		/// <returns>Returns the panel that should appear after this panel.</returns>
		protected virtual int OnGetNextPanelNumber(int nPanelNumber)
		{
			return nPanelNumber + 1;
		}



		/// <summary>
		/// OnCreateWizardPanel, implemented in wizard methods.
		/// </summary>
		protected abstract WizardPanel OnCreateWizardPanel(int nPanelNumber);




		//
		// INTERNAL METHODS
		//

		/// <summary>
		/// _GetWizPanel controls creation and caching of WizardPanels.
		/// </summary>
		WizardPanel _GetWizPanel(int nPanelNumber)
		{
			// Get (or create) the WizardPanel that handles this panel number.

			WizardPanel aWizPanel = null;

			aWizPanel = (WizardPanel)m_vPanels[nPanelNumber];

			if (aWizPanel == null)
			{
				// Create the new WizardPanel.

				aWizPanel = OnCreateWizardPanel(nPanelNumber);

				if (aWizPanel == null)
					throw new InvalidProgramException("Galvira.TopForms.WizardForm: Failed to create WizardPanel!");

				// Initialize the panel and call the panel enter event.

				aWizPanel.Parent = this;
				aWizPanel.OnPanelEnter(m_aContext);

				// Save it away.

				m_vPanels[nPanelNumber] = aWizPanel;
			}

			return aWizPanel;
		}



		/// <summary>
		/// _DeactivateCurrentPanel takes care of call the panel's deactivate
		/// method and making the panel invisible, before switching to a new
		/// panel.
		/// </summary>
		void _DeactivateCurrentPanel()
		{
			if (m_aCurrentPanel != null)
			{
				m_aCurrentPanel.Visible = false;
				m_aCurrentPanel.OnPanelDeactivate(m_aContext);
				m_aCurrentPanel = null;
				m_nCurrentPanelNumber = 0;
			}
		}



		/// <summary>
		/// The _InitializeComponent method is like Form.InitializeComponent.
		/// It's okay to use a different name because it's not a virtual function.
		/// It's called by the base class constructor before the derived class
		/// constructor.
		/// </summary>
		void _InitializeComponent(String sCaption)
		{
			m_aBackButton = new Button();
			m_aNextButton = new Button();
			m_aCancelButton = new Button();

			SuspendLayout();

			Font = Theme.FormFont;

			BackColor = Theme.CommandAreaFillColor;
			ForeColor = Theme.CommandAreaTextColor;

			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			ShowInTaskbar = false;

			Text = sCaption;
			ClientSize = new System.Drawing.Size(PANELWIDTH, PANELHEIGHT + COMMANDAREAHEIGHT);
			StartPosition = FormStartPosition.CenterParent;

			AcceptButton = m_aNextButton;
			CancelButton = m_aCancelButton;

			m_aBackButton.FlatStyle = FlatStyle.System;
			m_aBackButton.Text = Txt.Get("WizardForm_Back");
			m_aBackButton.Bounds = new Rectangle(152, PANELHEIGHT + COMMANDAREAHEIGHT / 2 - 12, 88, 24);
			m_aBackButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			m_aNextButton.FlatStyle = FlatStyle.System;
			m_aNextButton.Text = Txt.Get("WizardForm_Next");
			m_aNextButton.Bounds = new Rectangle(248, PANELHEIGHT + COMMANDAREAHEIGHT / 2 - 12, 88, 24);
			m_aNextButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

			m_aCancelButton.FlatStyle = FlatStyle.System;
			m_aCancelButton.Text = Txt.Get("Cancel");
			m_aCancelButton.Bounds = new Rectangle(360, PANELHEIGHT + COMMANDAREAHEIGHT / 2 - 12, 88, 24);
			m_aCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			m_aCancelButton.DialogResult = DialogResult.Cancel;

			m_aBackButton.Parent = this;
			m_aNextButton.Parent = this;
			m_aCancelButton.Parent = this;

			ResumeLayout(false);

			m_aBackButton.Click += new EventHandler(BackButton_Click);
			m_aNextButton.Click += new EventHandler(NextButton_Click);
		}




		//
		// CONSTANTS
		//

		/// <summary>
		/// The combined width of wizard panels hosted by any WizardForm derivative.
		/// </summary>
		internal const int PANELWIDTH = 464;

		/// <summary>
		/// The combined height of wizard panels hosted by any WizardForm derivative.
		/// </summary>
		internal const int PANELHEIGHT = 312;

		/// <summary>
		/// The height of the area along the bottom of the wizard, where the Back/Next/Cancel
		/// buttons occur.
		/// </summary>
		internal const int COMMANDAREAHEIGHT = 56;




		//
		// INTERNAL PROPERTIES
		//

		Object m_aContext;
		int m_nCurrentPanelNumber;
		WizardPanel m_aCurrentPanel;
		Hashtable m_vPanels;
		Stack m_vPanelNumberHistory;
		Button m_aBackButton;
		Button m_aNextButton;
		Button m_aCancelButton;
	}
}
