// Stand-in for an EBICS bank server: the bank's own cryptography (System.Security.Cryptography, and
// BouncyCastle for PSS, which Mono lacks; System.Security.Cryptography.Xml for C14N) and zlib, as EBICS H004 defines
// them for A005/A006, X002, E002.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Digests;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Crypto.Signers;
using BigInteger = Org.BouncyCastle.Math.BigInteger;

namespace EbicsBank
{
    static class Crypto
    {
        public static byte[] Sha256(byte[] data)
        {
            using (var sha = SHA256.Create()) return sha.ComputeHash(data);
        }

        // Inclusive XML canonicalization (C14N, the ds:CanonicalizationMethod of X002) of the elements that path selects
        // from node, each with all it holds.
        public static byte[] C14n(XmlNode node, string path)
        {
            var c14n = new XmlDsigC14NTransform();
            c14n.LoadInput(node.SelectNodes(path + "/descendant-or-self::node() | " + path + "/descendant-or-self::*/@*"));
            return ((MemoryStream)c14n.GetOutput(typeof(Stream))).ToArray();
        }

        public static RSACryptoServiceProvider Rsa(RSAParameters key)
        {
            var rsa = new RSACryptoServiceProvider();
            rsa.ImportParameters(key);
            return rsa;
        }

        // The digest that names a public key: SHA-256 of "<exponent> <modulus>" in lower hex without leading zeros.
        public static string Digest(RSAParameters key)
        {
            Func<byte[], string> hex = b => BitConverter.ToString(b).Replace("-", "").ToLowerInvariant().TrimStart('0');
            return Convert.ToBase64String(Sha256(Encoding.ASCII.GetBytes(hex(key.Exponent) + " " + hex(key.Modulus))));
        }

        // A005: PKCS#1 v1.5; A006: RSASSA-PSS (SHA-256, MGF1 with SHA-256, 32 bytes of salt) with the hash as the message.
        // A signature of another key can be larger than the modulus, which the RSA engines throw for.
        public static bool VerifyOrderSignature(string version, RSAParameters key, byte[] hash, byte[] signature)
        {
            try
            {
                if (version == "A005")
                    return Rsa(key).VerifyHash(hash, signature, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var pss = new PssSigner(new RsaEngine(), new Sha256Digest(), 32);
                pss.Init(false, new RsaKeyParameters(false, new BigInteger(1, key.Modulus), new BigInteger(1, key.Exponent)));
                pss.BlockUpdate(hash, 0, hash.Length);
                return pss.VerifySignature(signature);
            }
            catch (Exception e) when (e is CryptographicException || e is CryptoException)
            {
                return false;
            }
        }

        // E002: AES-128-CBC, zero IV, padded with zero bytes and the padding length in the last byte (ANSI X9.23).
        public static byte[] Aes(byte[] key, bool encrypt, byte[] data)
        {
            using (var aes = new AesManaged { Key = key, IV = new byte[16], Mode = CipherMode.CBC, Padding = PaddingMode.ANSIX923 })
            using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
                return transform.TransformFinalBlock(data, 0, data.Length);
        }

        // zlib (RFC 1950): header, deflate data, big-endian Adler-32 of the data.
        public static byte[] Zip(byte[] data)
        {
            var output = new MemoryStream();
            output.WriteByte(0x78);
            output.WriteByte(0x9C);
            using (var deflate = new DeflateStream(output, CompressionMode.Compress, true)) deflate.Write(data, 0, data.Length);
            output.Write(BitConverter.GetBytes(Adler32(data)).Reverse().ToArray(), 0, 4);
            return output.ToArray();
        }

        public static byte[] Unzip(byte[] zlib)
        {
            var output = new MemoryStream();
            using (var deflate = new DeflateStream(new MemoryStream(zlib, 2, zlib.Length - 6), CompressionMode.Decompress)) deflate.CopyTo(output);
            byte[] data = output.ToArray();
            if (!BitConverter.GetBytes(Adler32(data)).Reverse().SequenceEqual(zlib.Skip(zlib.Length - 4)))
                throw new InvalidDataException("Adler-32");
            return data;
        }

        static uint Adler32(byte[] data)
        {
            uint a = 1, b = 0;
            foreach (byte x in data)
            {
                a = (a + x) % 65521;
                b = (b + a) % 65521;
            }
            return b << 16 | a;
        }
    }
}
