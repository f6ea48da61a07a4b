// Stand-in for the vendor library Galvira.Crypto (not shipped with the project): RSA signature
// schemes (PKCS#1 v1.5, PSS, ISO/IEC 9796-2) and the PKCS#1 v1.5 key transport, written from the
// callers in 005 and the public standards (RFC 8017, ISO/IEC 9796-2 scheme 1).
using System;
using System.Security.Cryptography;
using BigInteger = Org.BouncyCastle.Math.BigInteger;

namespace Galvira.Crypto
{
    /// <summary>
    /// Signs a hash: EncodeHash builds the message representative, the private key operation
    /// turns it into the signature number, and EncodeSignature gives its byte form.
    /// </summary>
    public abstract class CrySignature
    {
        protected CrySignature(CryRSA aRSA)
        {
            if (aRSA == null) throw new ArgumentNullException();
            RSA = aRSA;
        }

        public CryRSA RSA { get; private set; }

        public virtual byte[] SignHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            return EncodeSignature(new CryNN(RSA.PrivateOperation(EncodeHash(vbHash, nDigestAlgorithm))));
        }

        public virtual bool VerifyHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm, byte[] vbSignature)
        {
            byte[] vbExpected = EncodeHash(vbHash, nDigestAlgorithm);
            BigInteger m = _Recover(vbSignature);
            return m != null && m.Equals(new BigInteger(1, vbExpected));
        }

        public abstract byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm);

        public virtual byte[] EncodeSignature(CryNN nnSignature)
        {
            return nnSignature.ToBytes(RSA.ModulusBytes);
        }

        /// <summary>The public key operation on a signature, or null if it is out of range.</summary>
        internal BigInteger _Recover(byte[] vbSignature)
        {
            if (vbSignature == null || vbSignature.Length > RSA.ModulusBytes) return null;
            try { return RSA.PublicOperation(vbSignature); }
            catch (ArgumentException) { return null; }
        }

        internal static int _DigestSize(CryDigestAlgorithm nDigestAlgorithm)
        {
            return CryDigestFactory.Create(nDigestAlgorithm).DigestSize;
        }
    }

    /// <summary>RSASSA-PKCS1-v1_5 (RFC 8017, 8.2).</summary>
    public class CrySignaturePKCS : CrySignature
    {
        public CrySignaturePKCS(CryRSA aRSA) : base(aRSA) { }

        /// <summary>The DER DigestInfo of a hash value (RFC 8017, 9.2).</summary>
        public static byte[] GetDigestInfo(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            string sPrefix;
            switch (nDigestAlgorithm)
            {
                case CryDigestAlgorithm.MD5: sPrefix = "3020300c06082a864886f70d020505000410"; break;
                case CryDigestAlgorithm.Sha1: sPrefix = "3021300906052b0e03021a05000414"; break;
                case CryDigestAlgorithm.Sha256: sPrefix = "3031300d060960864801650304020105000420"; break;
                case CryDigestAlgorithm.RipeMD160: sPrefix = "3021300906052b2403020105000414"; break;
                default: throw new ArgumentException();
            }
            if (vbHash.Length != _DigestSize(nDigestAlgorithm)) throw new ArgumentException("Wrong hash length.");
            byte[] vb = new byte[sPrefix.Length / 2 + vbHash.Length];
            for (int i = 0; i < sPrefix.Length / 2; i++) vb[i] = Convert.ToByte(sPrefix.Substring(2 * i, 2), 16);
            Buffer.BlockCopy(vbHash, 0, vb, sPrefix.Length / 2, vbHash.Length);
            return vb;
        }

        public override byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            byte[] vbT = GetDigestInfo(vbHash, nDigestAlgorithm);
            int k = RSA.ModulusBytes;
            if (k < vbT.Length + 11) throw new ArgumentException("Key too short.");
            byte[] vbEM = new byte[k];
            vbEM[1] = 0x01;
            for (int i = 2; i < k - vbT.Length - 1; i++) vbEM[i] = 0xFF;
            Buffer.BlockCopy(vbT, 0, vbEM, k - vbT.Length, vbT.Length);
            return vbEM;
        }
    }

    /// <summary>RSASSA-PSS with MGF1 on the same digest (RFC 8017, 8.1 and 9.1); the hash is mHash.</summary>
    public class CrySignaturePSS : CrySignature
    {
        public CrySignaturePSS(CryRSA aRSA) : base(aRSA) { }

        /// <summary>The salt to use; null takes fresh random bytes of the digest length for every signature.</summary>
        public byte[] Salt { get; set; }

        public override byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            return EncodeHash(vbHash, nDigestAlgorithm, RSA.Modulus.Bits - 1, Salt);
        }

        /// <summary>EMSA-PSS-ENCODE of the hash mHash into ceil(emBits / 8) bytes.</summary>
        public static byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm, int nEmBits, byte[] vbSalt)
        {
            int hLen = _DigestSize(nDigestAlgorithm);
            if (vbHash.Length != hLen) throw new ArgumentException("Wrong hash length.");
            if (vbSalt == null) vbSalt = CryRandom.GetRandomBytes(hLen);
            int emLen = (nEmBits + 7) / 8;
            if (emLen < hLen + vbSalt.Length + 2) throw new ArgumentException("Key too short.");

            byte[] vbH = CryDigestFactory.Hash(nDigestAlgorithm, new byte[8], vbHash, vbSalt);
            byte[] vbEM = new byte[emLen];
            int nDBLen = emLen - hLen - 1;
            vbEM[nDBLen - vbSalt.Length - 1] = 0x01;
            Buffer.BlockCopy(vbSalt, 0, vbEM, nDBLen - vbSalt.Length, vbSalt.Length);
            _Mask(vbEM, nDBLen, vbH, nDigestAlgorithm);
            vbEM[0] &= (byte)(0xFF >> (8 * emLen - nEmBits));
            Buffer.BlockCopy(vbH, 0, vbEM, nDBLen, hLen);
            vbEM[emLen - 1] = 0xBC;
            return vbEM;
        }

        /// <summary>RSASSA-PSS-VERIFY of the hash mHash; any salt length is accepted.</summary>
        public override bool VerifyHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm, byte[] vbSignature)
        {
            int hLen = _DigestSize(nDigestAlgorithm);
            int nEmBits = RSA.Modulus.Bits - 1, emLen = (nEmBits + 7) / 8, nDBLen = emLen - hLen - 1;
            BigInteger m = _Recover(vbSignature);
            if (m == null || vbHash.Length != hLen || nDBLen < 1 || m.BitLength > nEmBits) return false;
            byte[] vbEM = new CryNN(m).ToBytes(emLen);
            if (vbEM[emLen - 1] != 0xBC) return false;
            byte[] vbH = new byte[hLen];
            Buffer.BlockCopy(vbEM, nDBLen, vbH, 0, hLen);
            _Mask(vbEM, nDBLen, vbH, nDigestAlgorithm);
            vbEM[0] &= (byte)(0xFF >> (8 * emLen - nEmBits));
            int i = 0;
            while (i < nDBLen && vbEM[i] == 0) i++;
            if (i == nDBLen || vbEM[i] != 0x01) return false;
            byte[] vbSalt = new byte[nDBLen - i - 1];
            Buffer.BlockCopy(vbEM, i + 1, vbSalt, 0, vbSalt.Length);
            byte[] vbH2 = CryDigestFactory.Hash(nDigestAlgorithm, new byte[8], vbHash, vbSalt);
            return CryKeyExchange._Equal(vbH, vbH2);
        }

        /// <summary>XORs MGF1(seed) into the first nLength bytes of vb.</summary>
        private static void _Mask(byte[] vb, int nLength, byte[] vbSeed, CryDigestAlgorithm nDigestAlgorithm)
        {
            int nDone = 0;
            for (uint nCounter = 0; nDone < nLength; nCounter++)
            {
                byte[] vbC = { (byte)(nCounter >> 24), (byte)(nCounter >> 16), (byte)(nCounter >> 8), (byte)nCounter };
                byte[] vbBlock = CryDigestFactory.Hash(nDigestAlgorithm, vbSeed, vbC);
                for (int j = 0; j < vbBlock.Length && nDone < nLength; j++) vb[nDone++] ^= vbBlock[j];
            }
        }
    }

    /// <summary>
    /// ISO/IEC 9796-2 digital signature scheme 1 (DIN-SIG) over a given hash, without a
    /// recoverable message part: 6B BB..BA | hash | trailer, where the trailer is the hash
    /// identifier of ISO/IEC 10118-3 followed by CC, or BC where none exists. The signature is
    /// min(s, n - s), shortest byte form.
    /// </summary>
    public class CrySignatureDINSIG : CrySignature
    {
        public CrySignatureDINSIG(CryRSA aRSA) : base(aRSA) { }

        public override byte[] EncodeHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            byte[] vbTrailer;
            switch (nDigestAlgorithm)
            {
                case CryDigestAlgorithm.RipeMD160: vbTrailer = new byte[] { 0x31, 0xCC }; break;
                case CryDigestAlgorithm.Sha1: vbTrailer = new byte[] { 0x33, 0xCC }; break;
                case CryDigestAlgorithm.Sha256: vbTrailer = new byte[] { 0x34, 0xCC }; break;
                default: vbTrailer = new byte[] { 0xBC }; break;
            }
            if (vbHash.Length != _DigestSize(nDigestAlgorithm)) throw new ArgumentException("Wrong hash length.");
            int k = RSA.ModulusBytes;
            int nPad = k - vbHash.Length - vbTrailer.Length;
            if (nPad < 2 || RSA.Modulus.Bits % 8 != 0) throw new ArgumentException("Unsuitable key length.");
            byte[] vbJ = new byte[k];
            vbJ[0] = 0x6B;
            for (int i = 1; i < nPad; i++) vbJ[i] = 0xBB;
            vbJ[nPad - 1] = 0xBA;
            Buffer.BlockCopy(vbHash, 0, vbJ, nPad, vbHash.Length);
            Buffer.BlockCopy(vbTrailer, 0, vbJ, k - vbTrailer.Length, vbTrailer.Length);
            return vbJ;
        }

        public override byte[] SignHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm)
        {
            BigInteger s = RSA.PrivateOperation(EncodeHash(vbHash, nDigestAlgorithm));
            BigInteger s2 = RSA.Modulus.Value.Subtract(s);
            return EncodeSignature(new CryNN(s.CompareTo(s2) <= 0 ? s : s2));
        }

        public override bool VerifyHash(byte[] vbHash, CryDigestAlgorithm nDigestAlgorithm, byte[] vbSignature)
        {
            BigInteger j = _Recover(vbSignature);
            if (j == null) return false;
            if ((j.IntValue & 0xF) != 12) j = RSA.Modulus.Value.Subtract(j);
            return j.Equals(new BigInteger(1, EncodeHash(vbHash, nDigestAlgorithm)));
        }

        public override byte[] EncodeSignature(CryNN nnSignature)
        {
            return nnSignature.ToBytes();
        }
    }

    /// <summary>RSA key transport: EncodeKey pads, Encrypt and Decrypt are the raw key operations, DecodeKey unpads.</summary>
    public abstract class CryKeyExchange
    {
        protected CryKeyExchange(CryRSA aRSA)
        {
            if (aRSA == null) throw new ArgumentNullException();
            RSA = aRSA;
        }

        public CryRSA RSA { get; private set; }

        public abstract byte[] EncodeKey(byte[] vbKey);
        public abstract byte[] DecodeKey(byte[] vbBlock);

        public byte[] Encrypt(byte[] vbBlock)
        {
            return new CryNN(RSA.PublicOperation(vbBlock)).ToBytes(RSA.ModulusBytes);
        }

        public byte[] Decrypt(byte[] vbCrypt)
        {
            return new CryNN(RSA.PrivateOperation(vbCrypt)).ToBytes(RSA.ModulusBytes);
        }

        internal static bool _Equal(byte[] a, byte[] b)
        {
            if (a.Length != b.Length) return false;
            int d = 0;
            for (int i = 0; i < a.Length; i++) d |= a[i] ^ b[i];
            return d == 0;
        }
    }

    /// <summary>RSAES-PKCS1-v1_5 padding (RFC 8017, 7.2): 00 02 nonzero random 00 key.</summary>
    public class CryKeyExchangePKCS : CryKeyExchange
    {
        public CryKeyExchangePKCS(CryRSA aRSA) : base(aRSA) { }

        public override byte[] EncodeKey(byte[] vbKey)
        {
            int k = RSA.ModulusBytes;
            if (vbKey.Length > k - 11) throw new ArgumentException("Key too long.");
            byte[] vbEM = new byte[k];
            vbEM[1] = 0x02;
            byte[] vbPS = CryRandom.GetNonZeroBytes(k - vbKey.Length - 3);
            Buffer.BlockCopy(vbPS, 0, vbEM, 2, vbPS.Length);
            Buffer.BlockCopy(vbKey, 0, vbEM, k - vbKey.Length, vbKey.Length);
            return vbEM;
        }

        public override byte[] DecodeKey(byte[] vbBlock)
        {
            int i = 2;
            while (i < vbBlock.Length && vbBlock[i] != 0) i++;
            if (vbBlock.Length < 11 || vbBlock[0] != 0 || vbBlock[1] != 0x02 || i < 10 || i == vbBlock.Length)
                throw new CryptographicException("Decryption error.");
            byte[] vbKey = new byte[vbBlock.Length - i - 1];
            Buffer.BlockCopy(vbBlock, i + 1, vbKey, 0, vbKey.Length);
            return vbKey;
        }
    }
}
