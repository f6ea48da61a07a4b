/*
 * Wraps a digest from CryDigestFactory and feeds it every byte except the values 10, 13 and 26.
 * Inputs that differ only in those bytes therefore give the same hash.
 */
using System;

using Galvira.Crypto;

namespace Galvira.EBICS {
    // class EbicsDigestFilter
    // --------------------
    internal class EbicsDigestFilter: CryDigest {
        public EbicsDigestFilter(CryDigestAlgorithm nDigestAlgorithm) {
            m_aDigest = CryDigestFactory.Create(nDigestAlgorithm);
            // An algorithm the factory does not supply gives null, which is turned into
            // ArgumentException here.
            if(m_aDigest == null) throw new System.ArgumentException();
            // Reports the inner digest's sizes as its own, so callers see the same digest and
            // block size.
            SetSizes(m_aDigest.DigestSize, m_aDigest.BlockSize);
        }

        protected override void OnInitialize() {
            m_aDigest.Initialize();
        }

        protected override void OnHashByte(Byte b) {
            switch(b) {
              case 10:
              case 13:
              case 26:
                break;
              default:
                m_aDigest.HashByte(b);
                break;
            }
        }

        protected override Byte[] OnHashFinal() {
            return m_aDigest.HashFinal();
        }

        private CryDigest m_aDigest;
    }
}
