namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies the direction of an EBICS data transfer.
	/// </summary>
	public enum EbicsTransferType
	{
		Unknown = 0,
		Upload = 1,
		Download = 2
	}
}
