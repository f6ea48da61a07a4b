// Stand-in for the vendor library Galvira.Crypto (not shipped with the project): big unsigned
// numbers and RSA keys, written from the callers in 005 on Portable.BouncyCastle.
using System;
using Org.BouncyCastle.Crypto.Generators;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;
using BigInteger = Org.BouncyCastle.Math.BigInteger;

namespace Galvira.Crypto
{
    /// <summary>A non-negative big integer; byte forms are unsigned big-endian.</summary>
    public sealed class CryNN
    {
        public static readonly CryNN NNFERMAT4 = new CryNN(BigInteger.ValueOf(65537));

        internal readonly BigInteger Value;

        internal CryNN(BigInteger aValue)
        {
            Value = aValue;
        }

        public static CryNN Decode(byte[] vb, int nOffset, int nLength)
        {
            return new CryNN(new BigInteger(1, vb, nOffset, nLength));
        }

        internal static CryNN Decode(byte[] vb)
        {
            return Decode(vb, 0, vb.Length);
        }

        public int Bits { get { return Value.BitLength; } }

        public bool IsZero() { return Value.SignValue == 0; }

        /// <summary>The shortest byte form (at least one byte).</summary>
        public byte[] ToBytes()
        {
            byte[] vb = Value.ToByteArrayUnsigned();
            return vb.Length == 0 ? new byte[1] : vb;
        }

        /// <summary>The byte form left-padded with zeros to nLength bytes.</summary>
        public byte[] ToBytes(int nLength)
        {
            byte[] vb = new byte[nLength];
            Encode(vb, 0, nLength);
            return vb;
        }

        public void Encode(byte[] vb, int nOffset, int nLength)
        {
            byte[] vbValue = Value.ToByteArrayUnsigned();
            if (vbValue.Length > nLength) throw new ArgumentOutOfRangeException("nLength");
            Array.Clear(vb, nOffset, nLength - vbValue.Length);
            Buffer.BlockCopy(vbValue, 0, vb, nOffset + nLength - vbValue.Length, vbValue.Length);
        }

        public static bool operator ==(CryNN a, CryNN b)
        {
            if ((object)a == null || (object)b == null) return (object)a == (object)b;
            return a.Value.Equals(b.Value);
        }

        public static bool operator !=(CryNN a, CryNN b) { return !(a == b); }

        public override bool Equals(object o) { return o is CryNN && this == (CryNN)o; }

        public override int GetHashCode() { return Value.GetHashCode(); }
    }

    /// <summary>An RSA key: the public part, and the private exponent with the CRT values where known.</summary>
    public sealed class CryRSA
    {
        public CryRSA(CryNN nnModulus, CryNN nnPublicExponent, CryNN nnPrivateExponent)
        {
            if ((object)nnModulus == null || (object)nnPublicExponent == null) throw new ArgumentNullException();
            Modulus = nnModulus;
            PublicExponent = nnPublicExponent;
            PrivateExponent = nnPrivateExponent;
        }

        public CryRSA(CryNN nnP, CryNN nnQ, CryNN nnModulus, CryNN nnPublicExponent, CryNN nnPrivateExponent,
            CryNN nnDP, CryNN nnDQ)
            : this(nnModulus, nnPublicExponent, nnPrivateExponent)
        {
            P = nnP;
            Q = nnQ;
            DP = nnDP ?? new CryNN(nnPrivateExponent.Value.Mod(nnP.Value.Subtract(BigInteger.One)));
            DQ = nnDQ ?? new CryNN(nnPrivateExponent.Value.Mod(nnQ.Value.Subtract(BigInteger.One)));
            // Coefficients of the CRT recombination m = (mp * AP + mq * AQ) mod n.
            BigInteger n = nnModulus.Value, p = nnP.Value, q = nnQ.Value;
            AP = new CryNN(q.Multiply(q.ModInverse(p)).Mod(n));
            AQ = new CryNN(p.Multiply(p.ModInverse(q)).Mod(n));
        }

        /// <summary>Generates a key pair whose modulus has exactly nBits bits.</summary>
        public static CryRSA Generate(int nBits, CryNN nnPublicExponent)
        {
            RsaKeyPairGenerator aGenerator = new RsaKeyPairGenerator();
            aGenerator.Init(new RsaKeyGenerationParameters(nnPublicExponent.Value, new SecureRandom(), nBits, 100));
            RsaPrivateCrtKeyParameters k = (RsaPrivateCrtKeyParameters)aGenerator.GenerateKeyPair().Private;
            return new CryRSA(new CryNN(k.P), new CryNN(k.Q), new CryNN(k.Modulus), new CryNN(k.PublicExponent),
                new CryNN(k.Exponent), new CryNN(k.DP), new CryNN(k.DQ));
        }

        public CryNN Modulus { get; private set; }
        public CryNN PublicExponent { get; private set; }
        public CryNN PrivateExponent { get; private set; }
        public CryNN P { get; private set; }
        public CryNN Q { get; private set; }
        public CryNN DP { get; private set; }
        public CryNN DQ { get; private set; }
        public CryNN AP { get; private set; }
        public CryNN AQ { get; private set; }

        public bool HavePrivateKey { get { return (object)PrivateExponent != null; } }

        public int ModulusBytes { get { return (Modulus.Bits + 7) / 8; } }

        internal BigInteger PublicOperation(byte[] vbInput)
        {
            BigInteger x = _Input(vbInput);
            return x.ModPow(PublicExponent.Value, Modulus.Value);
        }

        internal BigInteger PrivateOperation(byte[] vbInput)
        {
            if (!HavePrivateKey) throw new InvalidOperationException("No private key.");
            BigInteger x = _Input(vbInput);
            if ((object)P == null)
                return x.ModPow(PrivateExponent.Value, Modulus.Value);
            BigInteger mp = x.Mod(P.Value).ModPow(DP.Value, P.Value);
            BigInteger mq = x.Mod(Q.Value).ModPow(DQ.Value, Q.Value);
            return mp.Multiply(AP.Value).Add(mq.Multiply(AQ.Value)).Mod(Modulus.Value);
        }

        private BigInteger _Input(byte[] vbInput)
        {
            BigInteger x = new BigInteger(1, vbInput);
            if (x.CompareTo(Modulus.Value) >= 0) throw new ArgumentException("Input out of range of the modulus.");
            return x;
        }
    }
}
