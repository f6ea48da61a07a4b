using System;
using Galvira.Crypto;

namespace Galvira.EBICS
{
    /// <summary>
    /// Represents the security parameters of an EBICS algorithm family.
    /// </summary>
    public sealed class EbicsSecurity
    {
        /// <summary>
        /// The version A004.
        /// </summary>
        private static EbicsSecurity g_A004;

        /// <summary>
        /// The version A005.
        /// </summary>
        private static EbicsSecurity g_A005;

        /// <summary>
        /// The version A006.
        /// </summary>
        private static EbicsSecurity g_A006;

        /// <summary>
        /// The version X001.
        /// </summary>
        private static EbicsSecurity g_X001;

        /// <summary>
        /// The version X002.
        /// </summary>
        private static EbicsSecurity g_X002;

        /// <summary>
        /// The version E001.
        /// </summary>
        private static EbicsSecurity g_E001;

        /// <summary>
        /// The version E002.
        /// </summary>
        private static EbicsSecurity g_E002;

        /// <summary>
        /// The current security version.
        /// </summary>
        private EbicsSecurityCode r_nCode;


        /// <summary>
        /// Initializes the class.
        /// </summary>
        static EbicsSecurity()
        {
            g_A004 = new EbicsSecurity(EbicsSecurityCode.A004);
            g_A005 = new EbicsSecurity(EbicsSecurityCode.A005);
            g_A006 = new EbicsSecurity(EbicsSecurityCode.A006);
            g_X001 = new EbicsSecurity(EbicsSecurityCode.X001);
            g_X002 = new EbicsSecurity(EbicsSecurityCode.X002);
            g_E001 = new EbicsSecurity(EbicsSecurityCode.E001);
            g_E002 = new EbicsSecurity(EbicsSecurityCode.E002);
        }


        #region Public class properties
        /// <summary>
        /// The security parameter "A004".
        /// </summary>
        public static EbicsSecurity A004
        {
            get
            {
                return g_A004;
            }
        }


        /// <summary>
        /// The security parameter "A005".
        /// </summary>
        public static EbicsSecurity A005
        {
            get
            {
                return g_A005;
            }
        }


        /// <summary>
        /// The security parameter "A006".
        /// </summary>
        public static EbicsSecurity A006
        {
            get
            {
                return g_A006;
            }
        }


        /// <summary>
        /// The security parameter "X001".
        /// </summary>
        public static EbicsSecurity X001
        {
            get
            {
                return g_X001;
            }
        }


        /// <summary>
        /// The security parameter "X002".
        /// </summary>
        public static EbicsSecurity X002
        {
            get
            {
                return g_X002;
            }
        }


        /// <summary>
        /// The security parameter "E001".
        /// </summary>
        public static EbicsSecurity E001
        {
            get
            {
                return g_E001;
            }
        }


        /// <summary>
        /// The security parameter "E002".
        /// </summary>
        public static EbicsSecurity E002
        {
            get
            {
                return g_E002;
            }
        }
        #endregion


        #region Public class methods

        /// <summary>
        /// Gets an <code>EbicsSecurity</code> object that corresponds to the specified security code.
        /// </summary>
        /// <param name="nCode">The security code.</param>
        /// <returns>An <code>EbicsSecurity</code> object.</returns>
        public static EbicsSecurity GetSecurity(EbicsSecurityCode nCode)
        {
            switch (nCode)
            {
                case EbicsSecurityCode.A004:
                    return g_A004;
                case EbicsSecurityCode.A005:
                    return g_A005;
                case EbicsSecurityCode.A006:
                    return g_A006;
                case EbicsSecurityCode.E001:
                    return g_E001;
                case EbicsSecurityCode.E002:
                    return g_E002;
                case EbicsSecurityCode.X001:
                    return g_X001;
                case EbicsSecurityCode.X002:
                    return g_X002;
                default:
                    throw new ArgumentException();
            }
        }


        /// <summary>
        /// Converts an <code>EbicsSecurityCode</code> to a string.
        /// </summary>
        /// <param name="nCode">The security code.</param>
        /// <returns>A security code string ("A004", "A005", etc.)</returns>
        public static string CodeToString(EbicsSecurityCode nCode)
        {
            string sCode;
            switch (nCode)
            {
                case EbicsSecurityCode.A004:
                    sCode = "A004";
                    break;
                case EbicsSecurityCode.A005:
                    sCode = "A005";
                    break;
                case EbicsSecurityCode.A006:
                    sCode = "A006";
                    break;
                case EbicsSecurityCode.X001:
                    sCode = "X001";
                    break;
                case EbicsSecurityCode.X002:
                    sCode = "X002";
                    break;
                case EbicsSecurityCode.E001:
                    sCode = "E001";
                    break;
                case EbicsSecurityCode.E002:
                    sCode = "E002";
                    break;
                default:
                    throw new ArgumentException();
            }

            return sCode;
        }


        /// <summary>
        /// Converts a string to its corresponding <code>EbicsSecurityCode</code> value.
        /// </summary>
        /// <param name="sCode">Security code string, like "A004" or "E002".</param>
        /// <returns>The security code.</returns>
        public static EbicsSecurityCode CodeFromString(string sCode)
        {
            if (sCode == null)
            {
                throw new ArgumentNullException();
            }

            EbicsSecurityCode n;

            switch (sCode)
            {
                case "A004":
                    n = EbicsSecurityCode.A004;
                    break;
                case "A005":
                    n = EbicsSecurityCode.A005;
                    break;
                case "A006":
                    n = EbicsSecurityCode.A006;
                    break;
                case "X001":
                    n = EbicsSecurityCode.X001;
                    break;
                case "X002":
                    n = EbicsSecurityCode.X002;
                    break;
                case "E001":
                    n = EbicsSecurityCode.E001;
                    break;
                case "E002":
                    n = EbicsSecurityCode.E002;
                    break;
                default:
                    throw new ArgumentException();
            }

            return n;
        }
        #endregion


        #region Constructors

        /// <summary>
        /// Constructs a security object from an <code>EbicsSecurityCode</code> value.
        /// </summary>
        /// <param name="nCode">The security code.</param>
        public EbicsSecurity(EbicsSecurityCode nCode)
        {
            if (nCode == EbicsSecurityCode.Unspecified)
            {
                throw new ArgumentException();
            }

            r_nCode = nCode;
        }


        /// <summary>
        /// Constructs a security object from a security code string.
        /// </summary>
        /// <param name="sCode">Security code string, like "A004" or "E002".</param>
        public EbicsSecurity(string sCode)
        {
            r_nCode = CodeFromString(sCode);
        }


        #endregion


        #region Public instance properties

        /// <summary>
        /// The corresponding security code.
        /// </summary>
        public EbicsSecurityCode Code
        {
            get
            {
                return r_nCode;
            }
        }
        #endregion


        #region Overridden methods of Object

        /// <summary>
        /// Tests whether both objects are equal.
        /// </summary>
        /// <param name="aObject">An object to test against this one.</param>
        /// <returns>Whether the given object is an <code>EbicsSecurity</code> object equal to this one.</returns>
        public override bool Equals(object aObject)
        {
            EbicsSecurity aSecurity = aObject as EbicsSecurity;
            if (aSecurity == null)
            {
                return false;
            }
            else
            {
                return (r_nCode == aSecurity.r_nCode);
            }
        }


        /// <summary>
        /// Returns an integer value for this security object that is equal for equal security objects.
        /// </summary>
        /// <returns>An integer security object hash key.</returns>
        public override int GetHashCode()
        {
            return r_nCode.GetHashCode();
        }


        /// <summary>
        /// Produces a descriptive string for this object, e.g. "A004".
        /// </summary>
        /// <returns>A description of this object.</returns>
        public override string ToString()
        {
            return CodeToString(r_nCode);
        }
        #endregion


        #region Internal constant properties and cryptographic algorithm parameters

        /// <summary>
        /// Test the validity of a security code
        /// </summary>
        /// <param name="nCode">Security code</param>
        /// <returns>Returns true if the given code is a valid security code.</returns>
        internal static bool ValidateCode(EbicsSecurityCode nCode)
        {
            switch (nCode)
            {
                case EbicsSecurityCode.A004:
                case EbicsSecurityCode.A005:
                case EbicsSecurityCode.A006:
                case EbicsSecurityCode.X001:
                case EbicsSecurityCode.X002:
                case EbicsSecurityCode.E001:
                case EbicsSecurityCode.E002:
                    return true;
                default:
                    return false;
            }
        }


        /// <summary>
        /// Minimum public key length.
        /// </summary>
        internal int MinKeyLength
        {
            get
            {
                int nLen = 128;        // Default

                switch (r_nCode)
                {
                    case EbicsSecurityCode.A004:
                    case EbicsSecurityCode.X001:
                    case EbicsSecurityCode.X002:
                    case EbicsSecurityCode.E001:
                    case EbicsSecurityCode.E002:
                        nLen = 128;
                        break;
                    case EbicsSecurityCode.A005:
                    case EbicsSecurityCode.A006:
                        nLen = 192;
                        break;
                }
                return nLen;
            }
        }


        /// <summary>
        /// Default public key length.
        /// </summary>
        internal int DefaultKeyLength
        {
            get
            {
                int nLen = 128;         // Default

                switch (r_nCode)
                {
                    case EbicsSecurityCode.A004:
                    case EbicsSecurityCode.X001:
                    case EbicsSecurityCode.E001:
                        nLen = 128;
                        break;
                    case EbicsSecurityCode.A005:
                    case EbicsSecurityCode.A006:
                    case EbicsSecurityCode.X002:
                    case EbicsSecurityCode.E002:
                        nLen = 256;
                        break;
                }
                return nLen;
            }
        }


        /// <summary>
        /// Maximum public key length.
        /// </summary>
        internal int MaxKeyLength
        {
            get
            {
                int nLen = 512;       // Default

                switch (r_nCode)
                {
                    case EbicsSecurityCode.A004:
                        nLen = 128;
                        break;
                    case EbicsSecurityCode.A005:
                    case EbicsSecurityCode.A006:
                        nLen = 512;
                        break;
                    case EbicsSecurityCode.X001:
                    case EbicsSecurityCode.X002:
                    case EbicsSecurityCode.E001:
                    case EbicsSecurityCode.E002:
                        nLen = 512;
                        break;
                }
                return nLen;
            }
        }


        /// <summary>
        /// Gets the signature scheme for this security version.
        /// </summary>
        /// <param name="aRSA">The RSA public key to use with the returned signature padding.</param>
        /// <returns>A <code>CrySignature</code> object.</returns>
        internal CrySignature GetSignatureScheme(CryRSA aRSA)
        {
            CrySignature aSignature;
            switch (r_nCode)
            {
                case EbicsSecurityCode.A004:
                    aSignature = new EbicsSignatureA004(aRSA);
                    break;
                case EbicsSecurityCode.A005:
                    aSignature = new CrySignaturePKCS(aRSA);
                    break;
                case EbicsSecurityCode.A006:
                    aSignature = new EbicsSignatureA006(aRSA);
                    break;
                case EbicsSecurityCode.X001:
                    aSignature = new CrySignaturePKCS(aRSA);
                    break;
                case EbicsSecurityCode.X002:
                    aSignature = new CrySignaturePKCS(aRSA);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return aSignature;
        }


        /// <summary>
        /// Gets the signature digest algorithm for this security version.
        /// </summary>
        /// <returns>A value of the <code>CryDigestAlgorithm</code> enum.</returns>
        internal CryDigestAlgorithm GetDigestAlgorithm()
        {
            CryDigestAlgorithm nDigest;
            switch (r_nCode)
            {
                case EbicsSecurityCode.A004:
                    nDigest = CryDigestAlgorithm.RipeMD160;
                    break;
                case EbicsSecurityCode.A005:
                    nDigest = CryDigestAlgorithm.Sha256;
                    break;
                case EbicsSecurityCode.A006:
                    nDigest = CryDigestAlgorithm.Sha256;
                    break;
                case EbicsSecurityCode.X001:
                    nDigest = CryDigestAlgorithm.Sha1;
                    break;
                case EbicsSecurityCode.X002:
                    nDigest = CryDigestAlgorithm.Sha256;
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return nDigest;
        }


        /// <summary>
        /// Gets the key exchange ("authentication") scheme for this security version.
        /// </summary>
        /// <param name="aRSA">The RSA public key to use with the returned key exchange padding.</param>
        /// <returns>A <code>CryKeyExchange</code> object.</returns>
        internal CryKeyExchange GetKeyExchange(CryRSA aRSA)
        {
            CryKeyExchange aKeyExchange;
            switch (r_nCode)
            {
                case EbicsSecurityCode.E001:
                case EbicsSecurityCode.E002:
                    aKeyExchange = new CryKeyExchangePKCS(aRSA);
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return aKeyExchange;
        }


        /// <summary>
        /// Gets the signature algorithm URI for this security version.
        /// </summary>
        /// <returns>A URI string.</returns>
        internal string GetSignatureAlgorithmUri()
        {
            string sUri = null;

            switch (r_nCode)
            {
                case EbicsSecurityCode.X001:
                    sUri = "http://www.w3.org/2000/09/xmldsig#rsa-sha1";
                    break;
                case EbicsSecurityCode.X002:
                    sUri = "http://www.w3.org/2001/04/xmldsig-more#rsa-sha256";
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return sUri;
        }


        /// <summary>
        /// Gets the digest algorithm URI for this security version.
        /// </summary>
        /// <returns>A URI string.</returns>
        internal string GetDigestAlgorithmUri()
        {
            string sUri = null;

            switch (r_nCode)
            {
                case EbicsSecurityCode.X001:
                    sUri = "http://www.w3.org/2000/09/xmldsig#sha1";
                    break;
                case EbicsSecurityCode.X002:
                    sUri = "http://www.w3.org/2001/04/xmlenc#sha256";
                    break;
                default:
                    throw new InvalidOperationException();
            }

            return sUri;
        }
        #endregion
    }
}
