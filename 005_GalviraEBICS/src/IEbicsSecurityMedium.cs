namespace Galvira.EBICS
{
	/// <summary>
	/// Implements an access to security media that hold EBICS keys.
	/// </summary>
	public interface IEbicsSecurityMedium
	{
		/// <summary>
		/// Gets the security medium type.
		/// </summary>
		EbicsSecurityMediumType SecurityMediumType { get; }

		/// <summary>
		/// Gets the security codes that the EBICS security medium supports.
		/// </summary>
		EbicsSecurityCode SupportedSecurityCodes { get; }

		/// <summary>
		/// Gets an implementation-dependent security medium ID.
		/// </summary>
		string SecurityMedium { get; }

		/// <summary>
		/// Gets the state of the EBICS security medium.
		/// </summary>
		EbicsSecurityMediumState State { get; }

		/// <summary>
		/// Gets the security medium ID of the currently connected security medium.
		/// </summary>
		string SecurityMediumID { get; }

		/// <summary>
		/// Returns information about PIN input limitations.
		/// </summary>
		EbicsPasswordInfo GetPasswordInfo();

		/// <summary>
		/// Indicates whether the PIN can be changed.
		/// </summary>
		bool CanChangePIN { get; }

		/// <summary>
		/// Sets a new password.
		/// </summary>
		bool ChangePIN(string sOldPIN, string sNewPIN);

		/// <summary>
		/// Creates a security medium.
		/// </summary>
		/// <remarks>Does not call Select!</remarks>
		bool Create(string sSecurityMediaID, string sPIN);

		/// <summary>
		/// Selects a security medium.
		/// </summary>
		bool Select(string sSecurityMediaID);

		/// <summary>
		/// Authenticates the subscriber to the currently selected key medium.
		/// The implementation of this method must authenticate the cardholder.
		/// </summary>
		bool Authenticate(string sPIN);

		/// <summary>
		/// Deauthenticates the subscriber.
		/// </summary>
		void Release();

		/// <summary>
		/// Gets all contacts that are stored in the EBICS security medium.
		/// </summary>
		EbicsContact[] GetStoredContacts();

		/// <summary>
		/// Gets the public key for the given contact and security code.
		/// </summary>
		/// <param name="aContact">
		///   Contains the host URI, Host ID and optionally the user version, user ID and partner ID.
		/// </param>
		/// <param name="nCode">Specifies the security code, just as for SignHash.</param>
		EbicsPubKeyInfo GetPubKey(EbicsContact aContact, EbicsSecurityCode nCode);

		/// <summary>
		/// Signs a hash value.
		/// </summary>
		/// <remarks>
		/// This method is called to sign the OrderData as well
		/// as to sign the keys during the initialisation key transfer.
		/// </remarks>
		byte[] SignHash(EbicsContact aContact, EbicsSecurityCode nCode, byte[] vbHash);

		/// <summary>
		/// Decrypts the TransactionKey that has been received from the bank system.
		/// </summary>
		byte[] Decrypt(EbicsContact aContact, EbicsSecurityCode nCode, byte[] vbCrypt);

		/// <summary>
		/// Error information of the last IEbicsSecurityMedium call.
		/// </summary>
		EbicsSecurityMediumErrorCode LastError { get; }
	}
}
