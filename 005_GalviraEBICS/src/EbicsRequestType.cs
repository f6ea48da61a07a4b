namespace Galvira.EBICS
{
	/// <summary>
	/// Specifies the type of a server request.
	/// Provides selections for the different subsets of error codes.
	/// </summary>
	internal enum EbicsRequestType
	{
		None = 0,
		InitialisationRequest = 1, // Subscriber initialisation
		TransferRequest = 2, // Transaction steps preceding an actual data transfer
		ReceiptRequest = 4, // Transaction steps following an actual data transfer
		UnsecuredRequest = 8, // Transfer inherently not secured
		UnsignedRequest = 16, // Transfer of not signed order files
		NoPubKeyDigestsRequest = 32,
		StandardMask = 7,
		AuthSignatureMask = 39,
		NonceMask = 33,
		InitMask = 57,
		TransactionMask = 6,
		OrderDataUploadMask = 26,
		OrderDataDownloadMask = 35,
		SignatureDataMask = 17
	}
}
