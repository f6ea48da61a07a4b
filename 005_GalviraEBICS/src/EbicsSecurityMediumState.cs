namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies the state of an IEbicsSecurityMedium object.
	/// </summary>
	public enum EbicsSecurityMediumState
	{
		Null = 0,
		Selected = 1,
		Authenticated = 2
	}
}
