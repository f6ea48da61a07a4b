#region Using directives
using System;


using Galvira.Crypto;
#endregion

namespace Galvira.EBICS
{
#region class EbicsCipherCBC
	///	<summary>
	///	EbicsCipherCBC implemetnts the CBC (cipher block chaining) mode on a block cipher.
	///	</summary>
	///	<remarks>
	///	Note:
	///		CBC mode requires the length of the data to be a multiple of the cipher block size.
	///	To make this possible, the data is padded up as necessary with n bytes, where n is the
	///	number of unused bytes.
	///	
	///	The value of n is written to the last byte of the padded data.
	///	Note: The one implication when decrypting is that the value of n must be 
	///	checked. n must be in the range of 1..i, where i is the block size of the cipher.
	///	</remarks>

	internal class EbicsCipherCBC : IEbicsCipher
	{
		public EbicsCipherCBC(CryBlockCipher aBlockCipher)
		{
			m_aBlockCipher		= aBlockCipher;
			m_nBlockSize = aBlockCipher.BlockSize;
		}

		public byte[] GenerateTransactionKey()
		{
			return m_aBlockCipher.GenerateKey();
		}

		public int PaddedLength(int nLength)
		{
			if (nLength < 0)
				throw new ArgumentOutOfRangeException();

			return ((nLength + m_nBlockSize) /  m_nBlockSize) * m_nBlockSize;
		}

		public void Decrypt(byte[] vbTransactionKey, EbicsDataBuffer dBuffer)
		{
			if (vbTransactionKey == null || dBuffer == null)
				throw new ArgumentNullException();

			int nLength = dBuffer.Length;

			if (nLength < m_nBlockSize)
			{
				throw new EbicsException("Encrypted data is too short!");
			}

			if (nLength % m_nBlockSize != 0)
			{
				throw new EbicsException("Length of encrypted data is not a multiple of cipher block size!");
			}

			m_aBlockCipher.Initialize(vbTransactionKey, false);

			byte[] bytes = dBuffer.Bytes;

			int nStart = dBuffer.Offset;
			int nEnd = nStart + nLength;

			for (int i=nStart; i<nEnd; i+= m_nBlockSize)
			{
				m_aBlockCipher.CryptBlock(bytes, i, bytes, i);
			}

			int nPadLen = bytes[nEnd-1];

			if (nPadLen == 0 || nPadLen > m_nBlockSize)
			{
				throw new EbicsException("Pad-byte value out of valid range!");
			}

			dBuffer.Length = nLength - nPadLen;
		}
			
		public void Encrypt(byte[] vbTransactionKey, EbicsDataBuffer dBuffer)
		{
			if (vbTransactionKey == null || dBuffer == null)
				throw new ArgumentNullException();

			int nDataLen = dBuffer.Length;

			int nPaddedLen = PaddedLength(nDataLen);

			dBuffer.Length = nPaddedLen;

			// fill up with zeros

			for (int i=nDataLen; i<nPaddedLen; ++i)
			{
				dBuffer[i] = 0;
			}

			// and store pad length at the end (according to EBICS spec)

			dBuffer[nPaddedLen-1] = (byte)(nPaddedLen - nDataLen);
			
			// now encrypt
			
			m_aBlockCipher.Initialize(vbTransactionKey, true);

			byte[] bytes = dBuffer.Bytes;

			int nStart = dBuffer.Offset;
			int nEnd = nStart + nPaddedLen;

			for (int i=nStart; i<nEnd; i+= m_nBlockSize)
			{
				m_aBlockCipher.CryptBlock(bytes, i, bytes, i);
			}
		}

		private CryBlockCipher	m_aBlockCipher;
		private	int				m_nBlockSize;
	}
#endregion

#region class EbicsCipherFactory
	internal sealed class EbicsCipherFactory
	{
		public static IEbicsCipher CreateCipher(EbicsSecurityCode nCipher)
		{
			CryBlockCipher aBlockCipher = null;

			switch (nCipher)
			{
				case EbicsSecurityCode.E001: 
					aBlockCipher = new CryTrippleDES(16);
					aBlockCipher = new CryCBC(aBlockCipher);
					break;
				case EbicsSecurityCode.E002:
					aBlockCipher = new CryAES(16);
					aBlockCipher = new CryCBC(aBlockCipher);
					break;
				default:
					return null;
			}

			return new EbicsCipherCBC(aBlockCipher);
		}
	}
#endregion
}
