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
        public byte[] Value { get; }
    }

    /// <summary>Card data objects; there is never card data here (ZkaReadPublicKey finds no card), so nothing to parse.</summary>
    public class CardDataObjectList
    {
        public void Parse(byte[] vb) { }

        public CardDataObject Find(int nTag, bool fRecursive) { return null; }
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
