namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Specifies the numbers of the different panels of the EbicsWizard.
	/// </summary>
	internal enum EbicsWizardPanelNumbers
	{
		None = 0,
		Start = 1,
		KeyFile = 2,
		KeyFilePassword = 3,
		SmartCard = 4,
		HostInfo = 5,
		UserInfo = 6,
		VersionInfo = 7,
		InitUserKeys = 8,
		InitBankKeys = 9,
		Finish = 10
	}
}
