/*
 * Lets the user pick a protocol version plus one authentication, encryption and signature code.
 * The version list comes from the wizard's VersionInfos, or from a fixed fallback when there are
 * none. Each version change refills the three security lists with that version's supported codes
 * and selects its default codes. On activation the contact's codes are applied after those
 * defaults, so stored codes win where the list offers them. OnPanelNext writes all four selections
 * back to the contact in one update batch.
 */
using System;
using System.Windows.Forms;

using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Represents the VersionInfo-Panel of the EbicsWizard.
	/// Lets the user choose the EBICS version and security profile.
	/// </summary>
	internal class EbicsWizardVersionInfo : WizardPanel
	{
		private ComboBox m_aVersionComboBox;
		private ComboBox m_aAuthenticationVersionComboBox;
		private ComboBox m_aEncryptionVersionComboBox;
		private ComboBox m_aSignatureVersionComboBox;
		/// <summary>
		/// True only inside _SetVersion; the selection handler then skips its refill, so a
		/// selection made in code fills the security lists once, for the requested version.
		/// </summary>
		private bool m_fSetVersion;

		public EbicsWizardVersionInfo()
			: base(Txt.Get("EbicsWizardVersionInfo_Heading"),
			Txt.Get("EbicsWizardVersionInfo_Info"))
		{
			m_aVersionComboBox = new ComboBox();
			m_aAuthenticationVersionComboBox = new ComboBox();
			m_aEncryptionVersionComboBox = new ComboBox();
			m_aSignatureVersionComboBox = new ComboBox();

			AddHeading(Txt.Get("EbicsWizardVersionInfo_VersionLabel"), 32);

			m_aVersionComboBox.Font = Theme.ControlFont;
			m_aVersionComboBox.ForeColor = Theme.ControlForeColor;
			m_aVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			m_aVersionComboBox.SelectedIndexChanged += new EventHandler(VersionComboBox_SelectedIndexChanged);
			AddControl(m_aVersionComboBox, 32, 24);
			AddSpace(16);

			AddHeading(Txt.Get("EbicsWizardVersionInfo_SecurityHeading"), 32);
			AddBodyText(Txt.Get("EbicsWizardVersionInfo_SecurityBodyText"), 32, 2);

			m_aAuthenticationVersionComboBox.Font = Theme.ControlFont;
			m_aAuthenticationVersionComboBox.ForeColor = Theme.ControlForeColor;
			m_aAuthenticationVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			AddControl(m_aAuthenticationVersionComboBox, 32, 24);
			AddSpace(8);

			m_aEncryptionVersionComboBox.Font = Theme.ControlFont;
			m_aEncryptionVersionComboBox.ForeColor = Theme.ControlForeColor;
			m_aEncryptionVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			AddControl(m_aEncryptionVersionComboBox, 32, 24);
			AddSpace(8);

			m_aSignatureVersionComboBox.Font = Theme.ControlFont;
			m_aSignatureVersionComboBox.ForeColor = Theme.ControlForeColor;
			m_aSignatureVersionComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			AddControl(m_aSignatureVersionComboBox, 32, 24);
		}

		protected internal override void OnPanelActivate(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			// The order matters: the version list first, then the version, which fills the lists
			// and applies defaults, then the contact's codes. Applying the codes before
			// _SetVersion would let the defaults overwrite them.
			_FillEbicsVersions(aWizard.VersionInfos);

			_SetVersion(aWizard.Contact.Version);
			_SetAuthenticationVersion(aWizard.Contact.AuthenticationVersion);
			_SetEncryptionVersion(aWizard.Contact.EncryptionVersion);
			_SetSignatureVersion(aWizard.Contact.SignatureVersion);

			m_aVersionComboBox.Select();
		}

		protected internal override bool OnPanelNext(object aContext)
		{
			EbicsWizard aWizard = (EbicsWizard)aContext;

			aWizard.Contact.BeginUpdate();
			aWizard.Contact.Version = _GetVersion();
			aWizard.Contact.AuthenticationVersion = _GetAuthenticationVersion();
			aWizard.Contact.EncryptionVersion = _GetEncryptionVersion();
			aWizard.Contact.SignatureVersion = _GetSignatureVersion();
			aWizard.Contact.EndUpdate();

			return true;
		}

		/// <summary>
		/// A selection by the user refills the lists and resets them to the version defaults,
		/// dropping any earlier security choice.
		/// </summary>
		private void VersionComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!m_fSetVersion)
			{
				_FillSecurityVersions(_GetVersion());
			}
		}

		private void _SetVersion(EbicsVersion nVersion)
		{
			// Searches from the end, so when several entries share a protocol version the last one
			// is chosen. With the fallback list, H002 selects "02.30" rather than "02.20". The
			// index stays -1 when none matches, which clears the selection.
			int nIndex = -1;

			for (int n = m_aVersionComboBox.Items.Count - 1; n >= 0; n--)
			{
				if (((EbicsVersionInfo)m_aVersionComboBox.Items[n]).ProtocolVersion == nVersion)
				{
					nIndex = n;
					break;
				}
			}

			m_fSetVersion = true;
			m_aVersionComboBox.SelectedIndex = nIndex;
			// Passes nVersion rather than _GetVersion(), so the lists are filled for the requested
			// version even when it is missing from the list.
			_FillSecurityVersions(nVersion);
			m_fSetVersion = false;
		}

		private EbicsVersion _GetVersion()
		{
			EbicsVersionInfo aInfo = (EbicsVersionInfo)m_aVersionComboBox.SelectedItem;

			// With no selection, Default is returned, for example when the contact's version was
			// not found in the list.
			return (aInfo != null ? aInfo.ProtocolVersion : EbicsVersion.Default);
		}

		private void _SetAuthenticationVersion(EbicsSecurityCode nCodes)
		{
			// The mask keeps only the authentication bits, so X002|E002|A005 gives X002. A code
			// the list does not offer leaves the current selection unchanged, which is the version
			// default when called after _FillSecurityVersions.
			EbicsSecurityCode n = nCodes & EbicsSecurityCode.AuthenticationMask;

			// Mono's ComboBox empties the selection for an item not in the list (.NET keeps it).
			if (n != EbicsSecurityCode.None && m_aAuthenticationVersionComboBox.Items.Contains(EbicsSecurity.GetSecurity(n)))
			{
				m_aAuthenticationVersionComboBox.SelectedItem = EbicsSecurity.GetSecurity(n);
			}
		}

		private EbicsSecurityCode _GetAuthenticationVersion()
		{
			EbicsSecurity aSecurity = (EbicsSecurity)m_aAuthenticationVersionComboBox.SelectedItem;

			// Returns None when nothing is selected, such as when the version supports no
			// authentication code.
			return (aSecurity != null ? aSecurity.Code : EbicsSecurityCode.None);
		}

		private void _SetEncryptionVersion(EbicsSecurityCode nCodes)
		{
			// Keeps only the encryption bits and, like the authentication setter, leaves the
			// selection alone for None or an unlisted code.
			EbicsSecurityCode n = nCodes & EbicsSecurityCode.EncryptionMask;

			if (n != EbicsSecurityCode.None && m_aEncryptionVersionComboBox.Items.Contains(EbicsSecurity.GetSecurity(n)))
			{
				m_aEncryptionVersionComboBox.SelectedItem = EbicsSecurity.GetSecurity(n);
			}
		}

		private EbicsSecurityCode _GetEncryptionVersion()
		{
			EbicsSecurity aSecurity = (EbicsSecurity)m_aEncryptionVersionComboBox.SelectedItem;

			return (aSecurity != null ? aSecurity.Code : EbicsSecurityCode.None);
		}

		private void _SetSignatureVersion(EbicsSecurityCode nCodes)
		{
			// Keeps only the signature bits; with A005|X002 only A005 is looked up.
			EbicsSecurityCode n = nCodes & EbicsSecurityCode.SignatureMask;

			if (n != EbicsSecurityCode.None && m_aSignatureVersionComboBox.Items.Contains(EbicsSecurity.GetSecurity(n)))
			{
				m_aSignatureVersionComboBox.SelectedItem = EbicsSecurity.GetSecurity(n);
			}
		}

		private EbicsSecurityCode _GetSignatureVersion()
		{
			EbicsSecurity aSecurity = (EbicsSecurity)m_aSignatureVersionComboBox.SelectedItem;

			return (aSecurity != null ? aSecurity.Code : EbicsSecurityCode.None);
		}

		private void _FillEbicsVersions(EbicsVersionInfo[] vVersionInfos)
		{
			m_aVersionComboBox.BeginUpdate();
			m_aVersionComboBox.Items.Clear();
			// A null or empty array falls back to five fixed entries in which H002 appears twice,
			// once for each of its version labels.
			if ((vVersionInfos != null) && (vVersionInfos.Length != 0))
			{
				m_aVersionComboBox.Items.AddRange(vVersionInfos);
			}
			else
			{
				m_aVersionComboBox.Items.Add(new EbicsVersionInfo(EbicsVersion.H001, "02.10"));
				m_aVersionComboBox.Items.Add(new EbicsVersionInfo(EbicsVersion.H002, "02.20"));
				m_aVersionComboBox.Items.Add(new EbicsVersionInfo(EbicsVersion.H002, "02.30"));
				m_aVersionComboBox.Items.Add(new EbicsVersionInfo(EbicsVersion.H003, "02.40"));
				m_aVersionComboBox.Items.Add(new EbicsVersionInfo(EbicsVersion.H004, "02.50"));
			}
			m_aVersionComboBox.EndUpdate();
		}

		/// <summary>
		/// Clearing each list drops its selection. Each supported flag is then tested on its own,
		/// so a version can offer several codes per list. Finally the version's default codes are
		/// selected where the refilled lists contain them, and a box stays empty when its default
		/// is not offered.
		/// </summary>
		private void _FillSecurityVersions(EbicsVersion nVersion)
		{
			EbicsSecurityCode nSupported = EbicsVersionConverter.GetSupportedSecurityCodes(nVersion);

			m_aAuthenticationVersionComboBox.BeginUpdate();
			m_aAuthenticationVersionComboBox.Items.Clear();
			if ((nSupported & EbicsSecurityCode.X001) != EbicsSecurityCode.None)
			{
				m_aAuthenticationVersionComboBox.Items.Add(EbicsSecurity.X001);
			}
			if ((nSupported & EbicsSecurityCode.X002) != EbicsSecurityCode.None)
			{
				m_aAuthenticationVersionComboBox.Items.Add(EbicsSecurity.X002);
			}
			m_aAuthenticationVersionComboBox.EndUpdate();

			m_aEncryptionVersionComboBox.BeginUpdate();
			m_aEncryptionVersionComboBox.Items.Clear();
			if ((nSupported & EbicsSecurityCode.E001) != EbicsSecurityCode.None)
			{
				m_aEncryptionVersionComboBox.Items.Add(EbicsSecurity.E001);
			}
			if ((nSupported & EbicsSecurityCode.E002) != EbicsSecurityCode.None)
			{
				m_aEncryptionVersionComboBox.Items.Add(EbicsSecurity.E002);
			}
			m_aEncryptionVersionComboBox.EndUpdate();

			m_aSignatureVersionComboBox.BeginUpdate();
			m_aSignatureVersionComboBox.Items.Clear();
			if ((nSupported & EbicsSecurityCode.A004) != EbicsSecurityCode.None)
			{
				m_aSignatureVersionComboBox.Items.Add(EbicsSecurity.A004);
			}
			if ((nSupported & EbicsSecurityCode.A005) != EbicsSecurityCode.None)
			{
				m_aSignatureVersionComboBox.Items.Add(EbicsSecurity.A005);
			}
			if ((nSupported & EbicsSecurityCode.A006) != EbicsSecurityCode.None)
			{
				m_aSignatureVersionComboBox.Items.Add(EbicsSecurity.A006);
			}
			m_aSignatureVersionComboBox.EndUpdate();

			// Defaults are applied through the same setters, so they pass the same mask and
			// Contains checks as the contact's codes.
			EbicsSecurityCode nCodes = EbicsVersionConverter.GetDefaultSecurityCodes(nVersion);

			_SetAuthenticationVersion(nCodes);
			_SetEncryptionVersion(nCodes);
			_SetSignatureVersion(nCodes);
		}
	}
}
