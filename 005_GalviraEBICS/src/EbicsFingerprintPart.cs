namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies which part of the fingerprint should be queried.
	/// </summary>
	public enum EbicsFingerprintPart
	{
		Multiline = 0,
		Singleline = 1,
		FirstHalf = 2,
		SecondHalf = 3
	}
}
