// Stand-in for the vendor library Galvira.Crypto (not shipped with the project): message digests,
// utilities and random numbers, written from the callers in 005 on Portable.BouncyCastle.
using System;
using System.Security.Cryptography;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;

namespace Galvira.Crypto
{
    public enum CryDigestAlgorithm
    {
        MD5,
        Sha1,
        Sha256,
        RipeMD160,
        eSHA1 = Sha1,
        eSHA256 = Sha256
    }

    /// <summary>
    /// A digest fed byte by byte: every input goes through OnHashByte, so a derived class can
    /// filter the data (EbicsDigestFilter drops CR, LF and ^Z that way).
    /// </summary>
    public abstract class CryDigest
    {
        private int m_nDigestSize;
        private int m_nBlockSize;

        public int DigestSize { get { return m_nDigestSize; } }
        public int BlockSize { get { return m_nBlockSize; } }

        protected void SetSizes(int nDigestSize, int nBlockSize)
        {
            m_nDigestSize = nDigestSize;
            m_nBlockSize = nBlockSize;
        }

        public void Initialize() { OnInitialize(); }

        public void HashByte(byte b) { OnHashByte(b); }

        public void HashCore(byte[] vb) { HashCore(vb, 0, vb.Length); }

        public void HashCore(byte[] vb, int nOffset, int nLength)
        {
            if (vb == null) throw new ArgumentNullException();
            if (nOffset < 0 || nLength < 0 || nOffset + nLength > vb.Length) throw new ArgumentOutOfRangeException();
            for (int i = nOffset; i < nOffset + nLength; i++) OnHashByte(vb[i]);
        }

        /// <summary>Returns the digest and starts over.</summary>
        public byte[] HashFinal() { return OnHashFinal(); }

        protected virtual void OnInitialize() { }
        protected abstract void OnHashByte(byte b);
        protected abstract byte[] OnHashFinal();
    }

    /// <summary>A digest computed by a BouncyCastle digest engine; ready for use when created.</summary>
    public class CryHashDigest : CryDigest
    {
        private readonly IDigest m_aDigest;

        internal CryHashDigest(IDigest aDigest)
        {
            m_aDigest = aDigest;
            SetSizes(aDigest.GetDigestSize(), aDigest.GetByteLength());
        }

        protected override void OnInitialize() { m_aDigest.Reset(); }
        protected override void OnHashByte(byte b) { m_aDigest.Update(b); }

        protected override byte[] OnHashFinal()
        {
            byte[] vb = new byte[m_aDigest.GetDigestSize()];
            m_aDigest.DoFinal(vb, 0);
            return vb;
        }
    }

    public class CrySHA1 : CryHashDigest { public CrySHA1() : base(new Sha1Digest()) { } }
    public class CrySHA256 : CryHashDigest { public CrySHA256() : base(new Sha256Digest()) { } }
    public class CryRipeMD160 : CryHashDigest { public CryRipeMD160() : base(new RipeMD160Digest()) { } }

    public static class CryDigestFactory
    {
        /// <summary>Creates a digest of the given algorithm, or null for an unknown one.</summary>
        public static CryDigest Create(CryDigestAlgorithm nAlgorithm)
        {
            switch (nAlgorithm)
            {
                case CryDigestAlgorithm.MD5: return new CryHashDigest(new MD5Digest());
                case CryDigestAlgorithm.Sha1: return new CrySHA1();
                case CryDigestAlgorithm.Sha256: return new CrySHA256();
                case CryDigestAlgorithm.RipeMD160: return new CryRipeMD160();
                default: return null;
            }
        }

        internal static byte[] Hash(CryDigestAlgorithm nAlgorithm, params byte[][] vvb)
        {
            CryDigest aDigest = Create(nAlgorithm);
            foreach (byte[] vb in vvb) aDigest.HashCore(vb);
            return aDigest.HashFinal();
        }
    }

    public static class CryUtil
    {
        public static Guid GenerateGuid() { return Guid.NewGuid(); }

        public static string HexFromByteArray(byte[] vb) { return HexFromByteArray(vb, 0, vb.Length); }

        public static string HexFromByteArray(byte[] vb, int nOffset, int nLength)
        {
            return _Hex(vb, nOffset, nLength, "X2");
        }

        public static string LowerHexFromByteArray(byte[] vb, int nOffset, int nLength)
        {
            return _Hex(vb, nOffset, nLength, "x2");
        }

        private static string _Hex(byte[] vb, int nOffset, int nLength, string sFormat)
        {
            StringBuilder sb = new StringBuilder(nLength * 2);
            for (int i = nOffset; i < nOffset + nLength; i++) sb.Append(vb[i].ToString(sFormat));
            return sb.ToString();
        }
    }

    public static class CryRandom
    {
        private static readonly RandomNumberGenerator g_aRng = RandomNumberGenerator.Create();

        public static byte[] GetRandomBytes(int nCount)
        {
            byte[] vb = new byte[nCount];
            FillRandomBytes(vb, 0, nCount);
            return vb;
        }

        public static void FillRandomBytes(byte[] vb, int nOffset, int nLength)
        {
            byte[] vbRandom = new byte[nLength];
            lock (g_aRng) g_aRng.GetBytes(vbRandom);
            Buffer.BlockCopy(vbRandom, 0, vb, nOffset, nLength);
        }

        internal static byte[] GetNonZeroBytes(int nCount)
        {
            byte[] vb = new byte[nCount];
            lock (g_aRng) g_aRng.GetNonZeroBytes(vb);
            return vb;
        }
    }
}
