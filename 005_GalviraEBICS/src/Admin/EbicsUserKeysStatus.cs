namespace Galvira.EBICS.Admin
{
	/// <summary>
	/// Specifies the status of the user's signature keys.
	/// </summary>
	internal enum EbicsUserKeysStatus
	{
		KeysMissing = 0,
		KeysInvalid = 1,
		KeysIniLetterNeeded = 2,
		KeysReady = 3
	}
}
