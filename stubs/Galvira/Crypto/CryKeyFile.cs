// Stand-in for the vendor library Galvira.Crypto (not shipped with the project): the password
// protected key file that 005's EbicsSecurityMediumFileSMB keeps its subscribers and keys in.
// The file format is this stand-in's own:
//   "GKEYFILE" | version 1 | format | iterations (int32) | salt (16) | password check (32) |
//   IV (16) | length (int32) | AES-256-CBC(PKCS#7) of the contents | HMAC-SHA256 of all before it
// with PBKDF2-HMAC-SHA256(password, salt, iterations) giving the AES key, HMAC key and check value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Macs;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Galvira.Crypto
{
    public enum CryKeyFileFormat
    {
        EbicsH003 = 3
    }

    public enum CryKeyFileResult
    {
        Success,
        WrongPassword,
        WrongDigest,
        CryptoError,
        InvalidFile
    }

    public class CryKeyFileKeyInfo
    {
        public enum KeyTypeNames { Sign = 0, Crypt = 1, Auth = 2 }

        public byte KeyType { get; set; }
        public byte KeyNumber { get; set; }
        public byte KeyVersion { get; set; }
        public CryRSA KeyRSA { get; set; }
    }

    public class CryKeyFileUserData
    {
        public enum CommServiceType { EbicsTCP = 1 }
        public enum KeyStatusType { Normal = 0 }

        public string CountryCode { get; set; }
        public string BankCode { get; set; }
        public string BankName { get; set; }
        public string UserID { get; set; }
        public string CustID { get; set; }
        public string CommAddress { get; set; }
        public byte CommService { get; set; }
        public byte KeyStatus { get; set; }
        public List<CryKeyFileKeyInfo> UserKeys { get; } = new List<CryKeyFileKeyInfo>();
    }

    public class CryKeyFile : IDisposable
    {
        private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("GKEYFILE");
        private const int ITERATIONS = 10000;
        private const int HEADERLENGTH = 8 + 1 + 1 + 4 + 16 + 32 + 16 + 4;

        private CryKeyFileFormat m_nFormat;
        private int m_nIterations;
        private byte[] m_vbSalt;
        private byte[] m_vbCheck;
        private byte[] m_vbCipherKey;
        private byte[] m_vbMacKey;
        private byte[] m_vbLoaded;

        public List<CryKeyFileUserData> UserDatas { get; } = new List<CryKeyFileUserData>();
        public List<CryKeyFileKeyInfo> BankKeys { get; } = new List<CryKeyFileKeyInfo>();

        /// <summary>Starts an empty key file protected by the password.</summary>
        public void Create(CryKeyFileFormat nFormat, string sPassword)
        {
            _Clear();
            m_nFormat = nFormat;
            UserDatas.Clear();
            BankKeys.Clear();
            _NewPassword(sPassword);
        }

        public void ChangePassword(string sPassword)
        {
            if (m_vbCipherKey == null) throw new InvalidOperationException();
            _NewPassword(sPassword);
        }

        private void _NewPassword(string sPassword)
        {
            m_nIterations = ITERATIONS;
            m_vbSalt = CryRandom.GetRandomBytes(16);
            _DeriveKeys(sPassword);
        }

        /// <summary>Reads a key file; Authenticate opens it.</summary>
        public CryKeyFileResult Load(string sFileName)
        {
            byte[] vb = File.ReadAllBytes(sFileName);
            if (vb.Length < HEADERLENGTH + 32 || !_StartsWith(vb, MAGIC) || vb[8] != 1)
                return CryKeyFileResult.InvalidFile;
            BinaryReader r = new BinaryReader(new MemoryStream(vb, 9, HEADERLENGTH - 9));
            CryKeyFileFormat nFormat = (CryKeyFileFormat)r.ReadByte();
            int nIterations = r.ReadInt32();
            byte[] vbSalt = r.ReadBytes(16), vbCheck = r.ReadBytes(32);
            r.ReadBytes(16);
            if (nIterations < 1 || r.ReadInt32() != vb.Length - HEADERLENGTH - 32)
                return CryKeyFileResult.InvalidFile;
            _Clear();
            m_nFormat = nFormat;
            m_nIterations = nIterations;
            m_vbSalt = vbSalt;
            m_vbCheck = vbCheck;
            m_vbLoaded = vb;
            return CryKeyFileResult.Success;
        }

        public CryKeyFileResult Authenticate(string sPassword)
        {
            if (m_vbLoaded == null) throw new InvalidOperationException();
            byte[] vbCheck = m_vbCheck;
            _DeriveKeys(sPassword);
            if (!CryKeyExchange._Equal(vbCheck, m_vbCheck))
            {
                m_vbCipherKey = m_vbMacKey = null;
                m_vbCheck = vbCheck;
                return CryKeyFileResult.WrongPassword;
            }
            int nLength = m_vbLoaded.Length - HEADERLENGTH - 32;
            if (!CryKeyExchange._Equal(_Mac(m_vbLoaded, m_vbLoaded.Length - 32), _Sub(m_vbLoaded, m_vbLoaded.Length - 32, 32)))
                return CryKeyFileResult.WrongDigest;
            byte[] vbContent;
            try
            {
                vbContent = _Crypt(false, _Sub(m_vbLoaded, HEADERLENGTH - 20, 16), _Sub(m_vbLoaded, HEADERLENGTH, nLength));
            }
            catch (CryptoException)
            {
                return CryKeyFileResult.CryptoError;
            }
            try
            {
                _ReadContent(new BinaryReader(new MemoryStream(vbContent), Encoding.UTF8));
            }
            catch (Exception)
            {
                return CryKeyFileResult.InvalidFile;
            }
            return CryKeyFileResult.Success;
        }

        public void Save(string sFileName)
        {
            if (m_vbCipherKey == null) throw new InvalidOperationException();
            MemoryStream aContent = new MemoryStream();
            _WriteContent(new BinaryWriter(aContent, Encoding.UTF8));
            byte[] vbIV = CryRandom.GetRandomBytes(16);
            byte[] vbCrypt = _Crypt(true, vbIV, aContent.ToArray());

            MemoryStream aFile = new MemoryStream();
            BinaryWriter w = new BinaryWriter(aFile);
            w.Write(MAGIC);
            w.Write((byte)1);
            w.Write((byte)m_nFormat);
            w.Write(m_nIterations);
            w.Write(m_vbSalt);
            w.Write(m_vbCheck);
            w.Write(vbIV);
            w.Write(vbCrypt.Length);
            w.Write(vbCrypt);
            w.Write(_Mac(aFile.ToArray(), (int)aFile.Length));
            File.WriteAllBytes(sFileName, aFile.ToArray());
        }

        public void Dispose()
        {
            _Clear();
            UserDatas.Clear();
            BankKeys.Clear();
        }

        private void _Clear()
        {
            if (m_vbCipherKey != null) Array.Clear(m_vbCipherKey, 0, m_vbCipherKey.Length);
            if (m_vbMacKey != null) Array.Clear(m_vbMacKey, 0, m_vbMacKey.Length);
            m_vbCipherKey = m_vbMacKey = m_vbLoaded = null;
        }

        private void _DeriveKeys(string sPassword)
        {
            byte[][] vvbKeys = _DeriveKeys(sPassword, m_vbSalt, m_nIterations);
            m_vbCipherKey = vvbKeys[0];
            m_vbMacKey = vvbKeys[1];
            m_vbCheck = vvbKeys[2];
        }

        private byte[] _Mac(byte[] vb, int nLength)
        {
            return _Mac(m_vbMacKey, vb, nLength);
        }

        /// <summary>PBKDF2-HMAC-SHA256: a cipher key, a MAC key and a password check value of 32 bytes each.</summary>
        internal static byte[][] _DeriveKeys(string sPassword, byte[] vbSalt, int nIterations)
        {
            Pkcs5S2ParametersGenerator aGenerator = new Pkcs5S2ParametersGenerator(new Sha256Digest());
            aGenerator.Init(Encoding.UTF8.GetBytes(sPassword), vbSalt, nIterations);
            byte[] vbKeys = ((KeyParameter)aGenerator.GenerateDerivedMacParameters(96 * 8)).GetKey();
            return new[] { _Sub(vbKeys, 0, 32), _Sub(vbKeys, 32, 32), _Sub(vbKeys, 64, 32) };
        }

        /// <summary>HMAC-SHA256 of the first nLength bytes.</summary>
        internal static byte[] _Mac(byte[] vbKey, byte[] vb, int nLength)
        {
            HMac aMac = new HMac(new Sha256Digest());
            aMac.Init(new KeyParameter(vbKey));
            aMac.BlockUpdate(vb, 0, nLength);
            byte[] vbMac = new byte[32];
            aMac.DoFinal(vbMac, 0);
            return vbMac;
        }

        private byte[] _Crypt(bool fEncrypt, byte[] vbIV, byte[] vbData)
        {
            PaddedBufferedBlockCipher aCipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new AesEngine()));
            aCipher.Init(fEncrypt, new ParametersWithIV(new KeyParameter(m_vbCipherKey), vbIV));
            return aCipher.DoFinal(vbData);
        }

        private void _WriteContent(BinaryWriter w)
        {
            w.Write(UserDatas.Count);
            foreach (CryKeyFileUserData u in UserDatas)
            {
                foreach (string s in new[] { u.CountryCode, u.BankCode, u.BankName, u.UserID, u.CustID, u.CommAddress })
                {
                    w.Write(s != null);
                    if (s != null) w.Write(s);
                }
                w.Write(u.CommService);
                w.Write(u.KeyStatus);
                _WriteKeys(w, u.UserKeys);
            }
            _WriteKeys(w, BankKeys);
        }

        private void _ReadContent(BinaryReader r)
        {
            List<CryKeyFileUserData> vUsers = new List<CryKeyFileUserData>();
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                string[] vs = new string[6];
                for (int i = 0; i < 6; i++) vs[i] = r.ReadBoolean() ? r.ReadString() : null;
                CryKeyFileUserData u = new CryKeyFileUserData
                {
                    CountryCode = vs[0], BankCode = vs[1], BankName = vs[2], UserID = vs[3], CustID = vs[4],
                    CommAddress = vs[5], CommService = r.ReadByte(), KeyStatus = r.ReadByte()
                };
                _ReadKeys(r, u.UserKeys);
                vUsers.Add(u);
            }
            List<CryKeyFileKeyInfo> vBankKeys = new List<CryKeyFileKeyInfo>();
            _ReadKeys(r, vBankKeys);
            UserDatas.Clear();
            UserDatas.AddRange(vUsers);
            BankKeys.Clear();
            BankKeys.AddRange(vBankKeys);
        }

        private static void _WriteKeys(BinaryWriter w, List<CryKeyFileKeyInfo> vKeys)
        {
            w.Write(vKeys.Count);
            foreach (CryKeyFileKeyInfo k in vKeys)
            {
                w.Write(k.KeyType);
                w.Write(k.KeyNumber);
                w.Write(k.KeyVersion);
                CryRSA a = k.KeyRSA;
                foreach (CryNN nn in new[] { a.Modulus, a.PublicExponent, a.PrivateExponent, a.P, a.Q, a.DP, a.DQ })
                {
                    byte[] vb = (object)nn == null ? new byte[0] : nn.ToBytes();
                    w.Write(vb.Length);
                    w.Write(vb);
                }
            }
        }

        private static void _ReadKeys(BinaryReader r, List<CryKeyFileKeyInfo> vKeys)
        {
            for (int n = r.ReadInt32(); n > 0; n--)
            {
                CryKeyFileKeyInfo k = new CryKeyFileKeyInfo { KeyType = r.ReadByte(), KeyNumber = r.ReadByte(), KeyVersion = r.ReadByte() };
                CryNN[] v = new CryNN[7];
                for (int i = 0; i < 7; i++)
                {
                    int nLength = r.ReadInt32();
                    if (nLength < 0 || nLength > 4096) throw new FormatException();
                    v[i] = nLength == 0 ? null : CryNN.Decode(r.ReadBytes(nLength));
                }
                k.KeyRSA = (object)v[3] != null && (object)v[4] != null
                    ? new CryRSA(v[3], v[4], v[0], v[1], v[2], v[5], v[6])
                    : new CryRSA(v[0], v[1], v[2]);
                vKeys.Add(k);
            }
        }

        internal static bool _StartsWith(byte[] vb, byte[] vbPrefix)
        {
            for (int i = 0; i < vbPrefix.Length; i++) if (vb[i] != vbPrefix[i]) return false;
            return true;
        }

        internal static byte[] _Sub(byte[] vb, int nOffset, int nLength)
        {
            byte[] vbSub = new byte[nLength];
            Buffer.BlockCopy(vb, nOffset, vbSub, 0, nLength);
            return vbSub;
        }
    }
}
