namespace Galvira.EBICS
{
	/// <summary>
	/// Error codes returned from IEbicsSecurityMedium methods.
	/// </summary>
	public enum EbicsSecurityMediumErrorCode
	{
		Success = 0,
		BlockedSecurityMedium = 27011,
		BadSecurityMediaID = -1,
		NoSecurityMedia = -2,
		BadSecurityMedia = -3,
		WrongSecurityMedia = -4,
		WrongPIN = -5,
		NoPIN = -6,
		BadPIN = -7,
		MustChangePIN = -8,
		Cancelled = -1000
	}
}
