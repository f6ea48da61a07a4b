namespace Galvira.EBICS
{
	/// <summary>
	/// EBICS order attributes: kind of data (O, U, D), Z = zipped, H = encrypted, then NN.
	/// </summary>
	public static class EbicsOrderAttributes
	{
		public const string DZNNN = "DZNNN";
		public const string OZHNN = "OZHNN";
		public const string DZHNN = "DZHNN";
	}
}
