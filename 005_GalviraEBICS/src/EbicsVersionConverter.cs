/*
 * Converts EBICS protocol versions between the enum and their text form, an H followed by three
 * digits. From a version it derives the supported and default security code sets, the XML
 * namespace and schema locations for protocol messages, and the namespace and schema location for
 * signatures. Versions with an integer value below 4 get URL-based namespaces and schema
 * locations; higher ones get a URN namespace and plain schema file names.
 */
namespace Galvira.EBICS
{
    using System;

    #region EbicsVersionConverter

    public static class EbicsVersionConverter
    {
        public static string ToString(EbicsVersion nVersion)
        {
            // Example: a value of 4 becomes H004. Values outside 0-999 do not fit three digits and
            // are rejected.
            if ((int) nVersion < 0 || (int) nVersion > 999)
            {
                throw new ArgumentException("EbicsVersionConverter.ToString");
            }

            return string.Format("H{0:D3}", (int) nVersion);
        }

        public static EbicsVersion FromString(string sVersion)
        {
            // Null or empty input maps to H000 instead of throwing.
            if (sVersion == null || sVersion == string.Empty)
            {
                return EbicsVersion.H000;
            }

            if (sVersion.Length != 4 || sVersion[0] != 'H')
            {
                throw new ArgumentException("EbicsVersionConverter.FromString");
            }

            string sNumeral = sVersion.Substring(1);

            if (!EbicsUtil.IsDigits(sNumeral))
            {
                throw new ArgumentException("EbicsVersionConverter.FromString");
            }

            // IsDigits has already ensured three ASCII digits, so int.Parse cannot fail; for
            // example, H004 yields 4. The number is cast as it is, so a value with no named enum
            // member is still returned.
            return (EbicsVersion) int.Parse(sNumeral);
        }

        public static EbicsSecurityCode GetSupportedSecurityCodes(EbicsVersion nVersion)
        {
            switch (nVersion)
            {
                case EbicsVersion.H001:
                case EbicsVersion.H002:
                    return EbicsSecurityCode.A004 | EbicsSecurityCode.X001 | EbicsSecurityCode.E001;

                case EbicsVersion.H003:
                case EbicsVersion.H004:
                    return EbicsSecurityCode.A004 | EbicsSecurityCode.A005 | EbicsSecurityCode.A006 | EbicsSecurityCode.X002 | EbicsSecurityCode.E002;
            }

            // Any version other than H001-H004, including H000, gets None.
            return EbicsSecurityCode.None;
        }

        public static EbicsSecurityCode GetDefaultSecurityCodes(EbicsVersion nVersion)
        {
            switch (nVersion)
            {
                case EbicsVersion.H001:
                case EbicsVersion.H002:
                    return EbicsSecurityCode.A004 | EbicsSecurityCode.X001 | EbicsSecurityCode.E001;

                case EbicsVersion.H003:
                case EbicsVersion.H004:
                    // For H003 and H004, A004 and A005 are among the supported codes, but A006 is
                    // the default signature code.
                    return EbicsSecurityCode.A006 | EbicsSecurityCode.X002 | EbicsSecurityCode.E002;
            }

            return EbicsSecurityCode.None;
        }

        public static string GetEbicsNamespace(EbicsVersion nVersion)
        {
            string sVersion = ToString(nVersion);

            // Example: a value of 3 gives the URL-style namespace ending in H003, while 4 gives
            // the urn:org:ebics: prefix followed by H004.
            if ((int) nVersion < 4)
            {
                return "http://www.ebics.org/" + sVersion;
            }

            return "urn:org:ebics:" + sVersion;
        }

        public static string GetEbicsSchemaLocation(EbicsVersion nVersion, EbicsSchemaLocation nLocation)
        {
            string sVersion = ToString(nVersion);

            if ((int) nVersion < 4)
            {
                switch (nLocation)
                {
                    case EbicsSchemaLocation.Request:              return "http://www.ebics.org/" + sVersion + "/ebics_request.xsd";
                    case EbicsSchemaLocation.KeyManagementRequest: return "http://www.ebics.org/" + sVersion + "/ebics_keymgmt_request.xsd";
                    case EbicsSchemaLocation.Orders:               return "http://www.ebics.org/" + sVersion + "/ebics_orders.xsd";
                    case EbicsSchemaLocation.HEV:                  return "http://www.ebics.org/" + sVersion + "/ebics_hev.xsd";
                    default:                                       return "http://www.ebics.org/" + sVersion + "/ebics.xsd";
                }
            }
            else
            {
                // From value 4 on, the locations are plain file names with the version embedded.
                // The HEV schema is the exception and carries no version in its name. Any other
                // location kind falls back to the general schema.
                switch (nLocation)
                {
                    case EbicsSchemaLocation.Request:              return "ebics_request_" + sVersion + ".xsd";
                    case EbicsSchemaLocation.KeyManagementRequest: return "ebics_keymgmt_request_" + sVersion + ".xsd";
                    case EbicsSchemaLocation.Orders:               return "ebics_orders_" + sVersion + ".xsd";
                    case EbicsSchemaLocation.HEV:                  return "ebics_hev.xsd";
                    default:                                       return "ebics_" + sVersion + ".xsd";
                }
            }
        }

        public static string GetSignatureNamespace(EbicsVersion nVersion)
        {
            switch (nVersion)
            {
                case EbicsVersion.H000:
                    // H000, which FromString returns for empty input, has no signature namespace
                    // and throws here. Values outside H000-H004 return null.
                    throw new InvalidOperationException();

                case EbicsVersion.H001:
                case EbicsVersion.H002:
                    // H001 and H002 reuse the protocol namespace of the same version, while H003
                    // and H004 share one fixed signature namespace.
                    return GetEbicsNamespace(nVersion);

                case EbicsVersion.H003:
                case EbicsVersion.H004:
                    return "http://www.ebics.org/S001";
            }

            return null;
        }

        public static string GetSignatureSchemaLocation(EbicsVersion nVersion)
        {
            switch (nVersion)
            {
                case EbicsVersion.H000:
                    throw new InvalidOperationException();

                case EbicsVersion.H001:
                case EbicsVersion.H002:
                    return "http://www.ebics.org/" + ToString(nVersion) + "/ebics_orders.xsd";

                case EbicsVersion.H003:
                    return "http://www.ebics.org/S001/ebics_signature.xsd";

                case EbicsVersion.H004:
                    // Only H004 gets a plain file name. H003 shares its namespace but uses an
                    // absolute schema location.
                    return "ebics_signature.xsd";
            }

            return null;
        }
    }

    #endregion
}
