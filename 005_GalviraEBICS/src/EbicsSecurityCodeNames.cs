namespace Galvira.EBICS
{
	/// <summary>
	/// Security code names as written in order data.
	/// </summary>
	public static class EbicsSecurityCodeNames
	{
		public const string A004 = "A004";
	}
}
