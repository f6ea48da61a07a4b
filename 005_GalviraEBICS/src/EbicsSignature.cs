using Galvira.Crypto;

namespace Galvira.EBICS
{
	//
	// EbicsSignatureA004
	//
	// The A004 signature is DINSIG, with the signature value encoded as raw
	// bytes of the modulus length.
	//
	internal class EbicsSignatureA004 : CrySignatureDINSIG
	{
		public EbicsSignatureA004(CryRSA aRSA) : base(aRSA) { }

		override public byte[] EncodeSignature(CryNN nnSignature)
		{
			return nnSignature.ToBytes(RSA.ModulusBytes);
		}
	}


	//
	// EbicsSignatureA006
	//
	// The A006 signature is PSS with an additional hashing operation 
	// thrown in before PSS operates on the file hash.
	//
	internal class EbicsSignatureA006 : CrySignaturePSS
	{
		public EbicsSignatureA006(CryRSA aRSA) : base(aRSA) { }

		public override bool VerifyHash(
			byte[] vbMessageHash, 
			CryDigestAlgorithm nDigestAlgorithm,
			byte[] vbSignature
			)
		{
			vbMessageHash = _HashHash(vbMessageHash, nDigestAlgorithm);
			return base.VerifyHash(vbMessageHash, nDigestAlgorithm, vbSignature);
		}

		public override byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
		{
			vbHash = _HashHash(vbHash, nDigestAlgorithm);
			return CrySignaturePSS.EncodeHash(vbHash, nDigestAlgorithm, RSA.Modulus.Bits - 1, Salt);
		}

		private static byte[] _HashHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
		{
			CryDigest aDigest = CryDigestFactory.Create(nDigestAlgorithm);
			aDigest.HashCore(vbHash);
			return aDigest.HashFinal();
		}
	}
}
