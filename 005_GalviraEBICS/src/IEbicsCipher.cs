/*
 * Creates transaction keys, computes padded lengths, and encrypts or decrypts data buffers with
 * such a key.
 */
namespace Galvira.EBICS
{
	internal interface IEbicsCipher
	{
		byte[] GenerateTransactionKey();
		int PaddedLength(int nLength);
		void Decrypt(byte[] vbTransactionKey, EbicsDataBuffer dBuffer);
		void Encrypt(byte[] vbTransactionKey, EbicsDataBuffer dBuffer);
	}
}
