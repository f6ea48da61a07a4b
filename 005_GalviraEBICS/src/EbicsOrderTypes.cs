namespace Galvira.EBICS
{
	/// <summary>
	/// EBICS order types.
	/// </summary>
	public static class EbicsOrderTypes
	{
		public const string INI = "INI";
		public const string HIA = "HIA";
		public const string IZV = "IZV";
		public const string STA = "STA";
		public const string VMK = "VMK";
		public const string PTK = "PTK";
	}
}
