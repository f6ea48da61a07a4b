// Stand-in for the vendor library Galvira.Crypto (not shipped with the project): block ciphers
// (AES, two-key triple DES) working one block at a time, and CBC chaining over any of them.
using System;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

namespace Galvira.Crypto
{
    public abstract class CryBlockCipher
    {
        private readonly IBlockCipher m_aEngine;
        private readonly int m_nKeyBytes;

        protected CryBlockCipher(IBlockCipher aEngine, int nKeyBytes)
        {
            m_aEngine = aEngine;
            m_nKeyBytes = nKeyBytes;
        }

        public virtual int BlockSize { get { return m_aEngine.GetBlockSize(); } }

        public virtual byte[] GenerateKey() { return CryRandom.GetRandomBytes(m_nKeyBytes); }

        public virtual void Initialize(byte[] vbKey, bool fEncrypt)
        {
            if (vbKey == null) throw new ArgumentNullException();
            if (vbKey.Length != m_nKeyBytes) throw new ArgumentException("Wrong key length.");
            m_aEngine.Init(fEncrypt, new KeyParameter(vbKey));
        }

        /// <summary>Encrypts or decrypts one block; input and output may be the same place.</summary>
        public virtual void CryptBlock(byte[] vbIn, int nInOffset, byte[] vbOut, int nOutOffset)
        {
            m_aEngine.ProcessBlock(vbIn, nInOffset, vbOut, nOutOffset);
        }
    }

    public class CryAES : CryBlockCipher
    {
        public CryAES(int nKeyBytes) : base(new AesEngine(), nKeyBytes)
        {
            if (nKeyBytes != 16 && nKeyBytes != 24 && nKeyBytes != 32) throw new ArgumentOutOfRangeException();
        }
    }

    public class CryTrippleDES : CryBlockCipher
    {
        public CryTrippleDES(int nKeyBytes) : base(new DesEdeEngine(), nKeyBytes)
        {
            if (nKeyBytes != 16 && nKeyBytes != 24) throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Cipher block chaining over another block cipher. Initialize starts the chain with a zero
    /// IV; the chain then runs on through all following CryptBlock calls.
    /// </summary>
    public class CryCBC : CryBlockCipher
    {
        private readonly CryBlockCipher m_aCipher;
        private readonly byte[] m_vbChain;
        private bool m_fEncrypt;

        public CryCBC(CryBlockCipher aCipher) : base(null, 0)
        {
            if (aCipher == null) throw new ArgumentNullException();
            m_aCipher = aCipher;
            m_vbChain = new byte[aCipher.BlockSize];
        }

        public override int BlockSize { get { return m_aCipher.BlockSize; } }

        public override byte[] GenerateKey() { return m_aCipher.GenerateKey(); }

        public override void Initialize(byte[] vbKey, bool fEncrypt)
        {
            m_aCipher.Initialize(vbKey, fEncrypt);
            m_fEncrypt = fEncrypt;
            Array.Clear(m_vbChain, 0, m_vbChain.Length);
        }

        public override void CryptBlock(byte[] vbIn, int nInOffset, byte[] vbOut, int nOutOffset)
        {
            int n = m_vbChain.Length;
            byte[] vbBlock = new byte[n];
            Buffer.BlockCopy(vbIn, nInOffset, vbBlock, 0, n);
            if (m_fEncrypt)
            {
                for (int i = 0; i < n; i++) vbBlock[i] ^= m_vbChain[i];
                m_aCipher.CryptBlock(vbBlock, 0, vbOut, nOutOffset);
                Buffer.BlockCopy(vbOut, nOutOffset, m_vbChain, 0, n);
            }
            else
            {
                m_aCipher.CryptBlock(vbBlock, 0, vbOut, nOutOffset);
                for (int i = 0; i < n; i++) vbOut[nOutOffset + i] ^= m_vbChain[i];
                Buffer.BlockCopy(vbBlock, 0, m_vbChain, 0, n);
            }
        }
    }
}
