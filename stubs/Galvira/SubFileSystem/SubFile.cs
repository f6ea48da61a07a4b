// Stand-in for the vendor library Galvira.SubFileSystem (not shipped with the project): a password
// protected container file holding named entries, used by 005's EbicsSecurityMediumFile. The file
// format is this stand-in's own:
//   "GSUBFILE" | version 1 | volume GUID (16) | cluster size, iterations, flags (int32 each) |
//   cipher (1) | salt (16) | password check (32) | IV (8) | length (int32) |
//   Blowfish-CBC(PKCS#7) of the directory, zero-filled to whole clusters | HMAC-SHA256 of all before it
// with the keys from PBKDF2-HMAC-SHA256(password, salt, iterations). Select refuses any other file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Galvira.Crypto;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Modes;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Crypto.Parameters;

namespace Galvira.SubFileSystem
{
    public enum SubFileState { Null, MediumSelected, MediumAuthenticated }

    public enum SubFileResult { Success, WrongPassword, WrongVolumeGuid, FileOpenError, InvalidFile }

    [Flags]
    public enum SubFileSecurityFlags { None = 0 }

    public enum SubFileCipher { Blowfish = 1 }

    [Flags]
    public enum SubDirEntryFlags { None = 0, WipeFree = 1 }

    public class SubFile
    {
        private static readonly byte[] MAGIC = Encoding.ASCII.GetBytes("GSUBFILE");
        private const int HEADERLENGTH = 8 + 1 + 16 + 12 + 1 + 16 + 32 + 8 + 4;

        private Guid m_tVolume;
        private int m_nClusterSize;
        private int m_nIterations;
        private SubFileSecurityFlags m_nFlags;
        private SubFileCipher m_nCipher;
        private byte[] m_vbSalt;
        private byte[] m_vbCheck;
        private byte[] m_vbCipherKey;
        private byte[] m_vbMacKey;
        private byte[] m_vbFile;

        public SubFileState State { get; private set; }
        public string Filename { get; private set; }
        public SubDir RootDir { get; private set; }

        public SubFileResult Create(string sFileName, int nClusterSize, string sPassword, int nIterations,
            Guid tVolume, SubFileSecurityFlags nFlags, SubFileCipher nCipher)
        {
            if (State != SubFileState.Null) throw new InvalidOperationException();
            if (nClusterSize < 1 || nIterations < 1 || nCipher != SubFileCipher.Blowfish) throw new ArgumentException();
            Filename = sFileName;
            m_tVolume = tVolume;
            m_nClusterSize = nClusterSize;
            m_nCipher = nCipher;
            RootDir = new SubDir(this);
            _SetPassword(sPassword, nIterations, nFlags);
            State = SubFileState.MediumAuthenticated;
            if (_Flush()) return SubFileResult.Success;
            Close();
            return SubFileResult.FileOpenError;
        }

        /// <summary>Reads the container's header; a file of another format is refused.</summary>
        public SubFileResult Select(string sFileName)
        {
            if (State != SubFileState.Null) throw new InvalidOperationException();
            byte[] vb;
            try { vb = File.ReadAllBytes(sFileName); }
            catch (Exception) { return SubFileResult.FileOpenError; }
            if (vb.Length < HEADERLENGTH + 32 || !CryKeyFile._StartsWith(vb, MAGIC) || vb[8] != 1)
                return SubFileResult.InvalidFile;
            BinaryReader r = new BinaryReader(new MemoryStream(vb, 9, HEADERLENGTH - 9));
            m_tVolume = new Guid(r.ReadBytes(16));
            m_nClusterSize = r.ReadInt32();
            m_nIterations = r.ReadInt32();
            m_nFlags = (SubFileSecurityFlags)r.ReadInt32();
            m_nCipher = (SubFileCipher)r.ReadByte();
            m_vbSalt = r.ReadBytes(16);
            m_vbCheck = r.ReadBytes(32);
            r.ReadBytes(8);
            if (m_nCipher != SubFileCipher.Blowfish || m_nIterations < 1 || r.ReadInt32() != vb.Length - HEADERLENGTH - 32)
                return SubFileResult.InvalidFile;
            m_vbFile = vb;
            Filename = sFileName;
            State = SubFileState.MediumSelected;
            return SubFileResult.Success;
        }

        /// <summary>Checks the password and reads the directory.</summary>
        public SubFileResult Open(string sPassword)
        {
            if (State != SubFileState.MediumSelected) throw new InvalidOperationException();
            byte[][] vvbKeys = CryKeyFile._DeriveKeys(sPassword, m_vbSalt, m_nIterations);
            if (!CryKeyExchange._Equal(vvbKeys[2], m_vbCheck)) return SubFileResult.WrongPassword;
            int nLength = m_vbFile.Length - HEADERLENGTH - 32;
            if (!CryKeyExchange._Equal(CryKeyFile._Mac(vvbKeys[1], m_vbFile, m_vbFile.Length - 32),
                CryKeyFile._Sub(m_vbFile, m_vbFile.Length - 32, 32)))
                return SubFileResult.InvalidFile;
            SubDir aRoot = new SubDir(this);
            try
            {
                byte[] vbDir = _Crypt(false, vvbKeys[0], CryKeyFile._Sub(m_vbFile, HEADERLENGTH - 12, 8),
                    CryKeyFile._Sub(m_vbFile, HEADERLENGTH, nLength));
                BinaryReader r = new BinaryReader(new MemoryStream(vbDir), Encoding.UTF8);
                for (int n = r.ReadInt32(); n > 0; n--)
                {
                    SubDirEntry aEntry = aRoot.CreateEntry(r.ReadString(), (SubDirEntryFlags)r.ReadInt32());
                    aEntry.Data = r.ReadBytes(r.ReadInt32());
                }
            }
            catch (Exception)
            {
                return SubFileResult.InvalidFile;
            }
            m_vbCipherKey = vvbKeys[0];
            m_vbMacKey = vvbKeys[1];
            RootDir = aRoot;
            State = SubFileState.MediumAuthenticated;
            return SubFileResult.Success;
        }

        public SubFileResult ChangePassword(string sPassword, int nIterations, SubFileSecurityFlags nFlags)
        {
            if (State != SubFileState.MediumAuthenticated) throw new InvalidOperationException();
            _SetPassword(sPassword, nIterations, nFlags);
            return _Flush() ? SubFileResult.Success : SubFileResult.FileOpenError;
        }

        public void Close()
        {
            if (m_vbCipherKey != null) Array.Clear(m_vbCipherKey, 0, m_vbCipherKey.Length);
            m_vbCipherKey = m_vbMacKey = m_vbFile = null;
            RootDir = null;
            State = SubFileState.Null;
        }

        private void _SetPassword(string sPassword, int nIterations, SubFileSecurityFlags nFlags)
        {
            m_nIterations = nIterations;
            m_nFlags = nFlags;
            m_vbSalt = CryRandom.GetRandomBytes(16);
            byte[][] vvbKeys = CryKeyFile._DeriveKeys(sPassword, m_vbSalt, nIterations);
            m_vbCipherKey = vvbKeys[0];
            m_vbMacKey = vvbKeys[1];
            m_vbCheck = vvbKeys[2];
        }

        /// <summary>Writes the whole container anew.</summary>
        internal bool _Flush()
        {
            MemoryStream aDir = new MemoryStream();
            BinaryWriter d = new BinaryWriter(aDir, Encoding.UTF8);
            SubDirEntry[] vEntries = RootDir.GetEntries();
            d.Write(vEntries.Length);
            foreach (SubDirEntry aEntry in vEntries)
            {
                d.Write(aEntry.Name);
                d.Write((int)aEntry.Flags);
                d.Write(aEntry.Size);
                d.Write(aEntry.Data);
            }
            d.Flush();
            aDir.SetLength((aDir.Length + m_nClusterSize - 1) / m_nClusterSize * m_nClusterSize);
            byte[] vbIV = CryRandom.GetRandomBytes(8);
            byte[] vbCrypt = _Crypt(true, m_vbCipherKey, vbIV, aDir.ToArray());

            MemoryStream aFile = new MemoryStream();
            BinaryWriter w = new BinaryWriter(aFile);
            w.Write(MAGIC);
            w.Write((byte)1);
            w.Write(m_tVolume.ToByteArray());
            w.Write(m_nClusterSize);
            w.Write(m_nIterations);
            w.Write((int)m_nFlags);
            w.Write((byte)m_nCipher);
            w.Write(m_vbSalt);
            w.Write(m_vbCheck);
            w.Write(vbIV);
            w.Write(vbCrypt.Length);
            w.Write(vbCrypt);
            w.Write(CryKeyFile._Mac(m_vbMacKey, aFile.ToArray(), (int)aFile.Length));
            try
            {
                File.WriteAllBytes(Filename, aFile.ToArray());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private static byte[] _Crypt(bool fEncrypt, byte[] vbKey, byte[] vbIV, byte[] vbData)
        {
            PaddedBufferedBlockCipher aCipher = new PaddedBufferedBlockCipher(new CbcBlockCipher(new BlowfishEngine()));
            aCipher.Init(fEncrypt, new ParametersWithIV(new KeyParameter(vbKey), vbIV));
            return aCipher.DoFinal(vbData);
        }
    }

    public class SubDir
    {
        private readonly SubFile m_aFile;
        private readonly List<SubDirEntry> m_vEntries = new List<SubDirEntry>();

        internal SubDir(SubFile aFile)
        {
            m_aFile = aFile;
        }

        /// <summary>The entry of that name, or null.</summary>
        public SubDirEntry GetEntry(string sName)
        {
            return m_vEntries.Find(e => e.Name == sName);
        }

        public SubDirEntry CreateEntry(string sName, SubDirEntryFlags nFlags)
        {
            if (sName == null) throw new ArgumentNullException();
            if (GetEntry(sName) != null) throw new IOException("Entry exists: " + sName);
            SubDirEntry aEntry = new SubDirEntry(m_aFile, sName, nFlags);
            m_vEntries.Add(aEntry);
            return aEntry;
        }

        public SubDirEntry[] GetEntries()
        {
            return m_vEntries.ToArray();
        }
    }

    public class SubDirEntry
    {
        private readonly SubFile m_aFile;

        internal SubDirEntry(SubFile aFile, string sName, SubDirEntryFlags nFlags)
        {
            m_aFile = aFile;
            Name = sName;
            Flags = nFlags;
            Data = new byte[0];
        }

        public string Name { get; private set; }
        public SubDirEntryFlags Flags { get; private set; }
        internal byte[] Data { get; set; }

        public int Size { get { return Data.Length; } }

        public Stream OpenRead()
        {
            return new MemoryStream(Data, false);
        }

        /// <summary>A stream whose content replaces the entry's when it is closed.</summary>
        public Stream OpenWrite()
        {
            return new EntryStream(this);
        }

        private sealed class EntryStream : MemoryStream
        {
            private SubDirEntry m_aEntry;

            public EntryStream(SubDirEntry aEntry)
            {
                m_aEntry = aEntry;
            }

            protected override void Dispose(bool fDisposing)
            {
                if (m_aEntry != null)
                {
                    m_aEntry.Data = ToArray();
                    if (!m_aEntry.m_aFile._Flush()) throw new IOException("Cannot write " + m_aEntry.m_aFile.Filename);
                    m_aEntry = null;
                }
                base.Dispose(fDisposing);
            }
        }
    }
}
