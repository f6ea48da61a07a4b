namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies an EBICS protocol version.
	/// </summary>
	public enum EbicsVersion
	{
		H000 = 0, // Illegal
		H001 = 1, // 02.10
		H002 = 2, // 02.20, 02.30
		H003 = 3, // 02.40
		Ebics24 = H003,
		H004 = 4, // 02.50
		Default = H002,
		Highest = H004,
		Contact = H003,
		ConXml = H003
	}
}
