namespace Galvira.EBICS
{
	/// <summary>
	/// Enhancement of IEbicsSecurityMedium interface
	/// for root authority key management.
	/// </summary>
	internal interface IEbicsSecurityMediumPrivKeys
	{
		void StorePrivKey(EbicsContact aContact, EbicsPrivKey aPrivKey);
		EbicsPrivKey GetPrivKey(EbicsContact aContact, EbicsSecurityCode nCode);
	}
}
