// Stand-in for the vendor library Galvira.SmartCard (not shipped with the project): PC/SC card
// readers and the ZKA signature card application. A card reader is a device, so this is a plain
// stand-in: EstablishContext finds no PC/SC service, which 005 reports with its own message, and
// nothing here ever talks to a card.
using System;
using System.Collections;

namespace Galvira.SmartCard
{
    public enum SCardContextScope { SCARD_SCOPE_USER = 0, User = SCARD_SCOPE_USER }

    public enum SCardAccessMode { SCARD_SHARE_EXCLUSIVE = 1 }

    [Flags]
    public enum SCardProtocolIdentifiers { SCARD_PROTOCOL_T0 = 1, SCARD_PROTOCOL_T1 = 2 }

    public enum SCardDisposition { SCARD_UNPOWER_CARD = 2 }

    public class SCardResourceManager : IDisposable
    {
        /// <summary>There is no PC/SC service here: always false.</summary>
        public bool EstablishContext(SCardContextScope nScope) { return false; }

        public int ListReaders(IList vReaders) { return 0; }

        public void ReleaseContext() { }

        public void Dispose() { }
    }

    public class CardExpress : IDisposable
    {
        public CardExpress(SCardResourceManager aManager) { }

        public bool Connect(string sReader, SCardAccessMode nMode, SCardProtocolIdentifiers nProtocols) { return false; }

        public void Disconnect(SCardDisposition nDisposition) { }

        public void Dispose() { }
    }

    public static class CardHex
    {
        public static string FromByteArray(byte[] vb) { return BitConverter.ToString(vb).Replace("-", ""); }
    }

    public class CardDataObject
    {
        public int Tag { get; set; }
        public byte[] Value { get; set; }
    }

    /// <summary>BER-TLV data objects (one- or two-byte tags, short or long lengths).</summary>
    public class CardDataObjectList
    {
        private readonly ArrayList m_vObjects = new ArrayList();

        public void Parse(byte[] vb)
        {
            int i = 0;
            while (i < vb.Length)
            {
                int nTag = vb[i++];
                if ((nTag & 0x1F) == 0x1F) nTag = (nTag << 8) | vb[i++];
                int nLength = vb[i++];
                if ((nLength & 0x80) != 0)
                {
                    int nBytes = nLength & 0x7F;
                    for (nLength = 0; nBytes > 0; nBytes--) nLength = (nLength << 8) | vb[i++];
                }
                byte[] vbValue = new byte[nLength];
                Array.Copy(vb, i, vbValue, 0, nLength);
                i += nLength;
                m_vObjects.Add(new CardDataObject { Tag = nTag, Value = vbValue });
            }
        }

        /// <summary>The first object with the tag (fRecursive is not used by the stand-in), or null.</summary>
        public CardDataObject Find(int nTag, bool fRecursive)
        {
            foreach (CardDataObject o in m_vObjects) if (o.Tag == nTag) return o;
            return null;
        }
    }

    public enum ZkaKeyID { ZKA_AUT_KEY, ZKA_CSA_KEY, ZKA_ENC_KEY }

    public enum ZkaAlgRef
    {
        eAlg_Dig_RipeMD160_9796_2,
        eAlg_Dig_SHA256_9796_2,
        eAlg_Dig_SHA256_9796_2_PSS_PR,
        eAlg_Csa_RipeMD160_PKCS1
    }

    public class ZkaSigException : Exception
    {
        public ZkaSigException(int nSW) : base("Card status " + nSW.ToString("X4")) { SW = nSW; }

        public int SW { get; private set; }
    }

    /// <summary>The ZKA signature application of a card; without a card every call fails with status 0x6A82.</summary>
    public class ZkaSigApi
    {
        private const int SW_NOT_FOUND = 0x6A82;

        public byte[] EFID { get; private set; }
        public bool KeyFlag { get; private set; }
        public CardExpress CardHandle { get; private set; }

        public bool ZkaInitSignatureApplication(CardExpress aCard) { return false; }
        public void ZkaFiniSignatureApplication() { }
        public int ZkaVerifyCsaPassword(string sPassword) { return SW_NOT_FOUND; }
        public int ZkaVerifyCsaPasswordSecure() { return SW_NOT_FOUND; }
        public int ZkaVerifySignaturePin(string sPin) { return SW_NOT_FOUND; }
        public int ZkaVerifySignaturePinSecure() { return SW_NOT_FOUND; }
        public int ZkaChangeCsaPassword(string sOld, string sNew) { return SW_NOT_FOUND; }
        public int ZkaChangeSignaturePin(string sOld, string sNew) { return SW_NOT_FOUND; }
        public byte[] ZkaReadPublicKey(ZkaKeyID nKey) { throw new ZkaSigException(SW_NOT_FOUND); }
        public byte[] ZkaDigitalSignature(ZkaAlgRef nAlgorithm, byte[] vbHash) { throw new ZkaSigException(SW_NOT_FOUND); }
        public byte[] ZkaCsAuthentication(ZkaAlgRef nAlgorithm, byte[] vbInput) { throw new ZkaSigException(SW_NOT_FOUND); }
        public byte[] ZkaDecrypt(byte[] vbCrypt) { throw new ZkaSigException(SW_NOT_FOUND); }
    }
}
