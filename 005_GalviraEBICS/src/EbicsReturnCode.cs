using System;
using System.Collections;
using System.Windows.Forms;
using Galvira.Util;

namespace Galvira.EBICS
{
    /// <summary>
    /// Represents an EBICS processing return code.
    /// </summary>
    public class EbicsReturnCode
    {
        /// <summary>
        /// EbicsReturnCodes map these technical return codes to symbolic names.
        /// </summary>
        private static Hashtable g_vTechnicalSymbolicNames;

        /// <summary>
        /// EbicsReturnCodes map these business return codes to symbolic names.
        /// </summary>
        private static Hashtable g_vBusinessSymbolicNames;

        /// <summary>
        /// Whether this is a business level return code.
        /// </summary>
        private bool m_fBusinessReturnCode;

        /// <summary>
        /// The 6-digit return code.
        /// </summary>
        private string r_sReturnCode;

        /// <summary>
        /// The symbolic name of the return code, e.g. "EBICS_OK" or "EBICS_NO_DOWNLOAD_DATA_AVAILABLE".
        /// </summary>
        private string r_sSymbolicName;

        /// <summary>
        /// A longer text describing the return code.
        /// </summary>
        private string r_sReportText;


        /// <summary>
        /// EBICS return code value 000000 "EBICS_OK".
        /// </summary>
        public const string EBICS_OK = "000000";
        /// <summary>
        /// EBICS return code constant for 011000 "EBICS_DOWNLOAD_POSTPROCESS_DONE".
        /// </summary>
        public const string EBICS_DOWNLOAD_POSTPROCESS_DONE = "011000";
        /// <summary>
        /// EBICS return code constant for 011001 "EBICS_DOWNLOAD_POSTPROCESS_SKIPPED".
        /// </summary>
        public const string EBICS_DOWNLOAD_POSTPROCESS_SKIPPED = "011001";
        /// <summary>
        /// EBICS return code constant for 011101 "EBICS_TX_SEGMENT_NUMBER_UNDERRUN".
        /// </summary>
        public const string EBICS_TX_SEGMENT_NUMBER_UNDERRUN = "011101";
        /// <summary>
        /// EBICS return code constant for 031001 "EBICS_ORDER_PARAMS_IGNORED".
        /// </summary>
        public const string EBICS_ORDER_PARAMS_IGNORED = "031001";
        /// <summary>
        /// EBICS return code constant for 061001 "EBICS_AUTHENTICATION_FAILED".
        /// </summary>
        public const string EBICS_AUTHENTICATION_FAILED = "061001";
        /// <summary>
        /// EBICS return code constant for 061002 "EBICS_INVALID_REQUEST".
        /// </summary>
        public const string EBICS_INVALID_REQUEST = "061002";
        /// <summary>
        /// EBICS return code constant for 061099 "EBICS_INTERNAL_ERROR".
        /// </summary>
        public const string EBICS_INTERNAL_ERROR = "061099";
        /// <summary>
        /// EBICS return code constant for 061101 "EBICS_TX_RECOVERY_SYNC".
        /// </summary>
        public const string EBICS_TX_RECOVERY_SYNC = "061101";
        /// <summary>
        /// EBICS return code constant for 091002 "EBICS_INVALID_USER_OR_USER_STATE".
        /// </summary>
        public const string EBICS_INVALID_USER_OR_USER_STATE = "091002";
        /// <summary>
        /// EBICS return code constant for 091003 "EBICS_USER_UNKNOWN".
        /// </summary>
        public const string EBICS_USER_UNKNOWN = "091003";
        /// <summary>
        /// EBICS return code constant for 091004 "EBICS_INVALID_USER_STATE".
        /// </summary>
        public const string EBICS_INVALID_USER_STATE = "091004";
        /// <summary>
        /// EBICS return code constant for 091005 "EBICS_INVALID_ORDER_TYPE".
        /// </summary>
        public const string EBICS_INVALID_ORDER_TYPE = "091005";
        /// <summary>
        /// EBICS return code constant for 091006 "EBICS_UNSUPPORTED_ORDER_TYPE".
        /// </summary>
        public const string EBICS_UNSUPPORTED_ORDER_TYPE = "091006";
        /// <summary>
        /// EBICS return code constant for 091007 "EBICS_DISTRIBUTED_SIGNATURE_AUTHORISATION_FAILED".
        /// </summary>
        public const string EBICS_DISTRIBUTED_SIGNATURE_AUTHORISATION_FAILED = "091007";
        /// <summary>
        /// EBICS return code constant for 091008 "EBICS_BANK_PUBKEY_UPDATE_REQUIRED".
        /// </summary>
        public const string EBICS_BANK_PUBKEY_UPDATE_REQUIRED = "091008";
        /// <summary>
        /// EBICS return code constant for 091009 "EBICS_SEGMENT_SIZE_EXCEEDED".
        /// </summary>
        public const string EBICS_SEGMENT_SIZE_EXCEEDED = "091009";
        /// <summary>
        /// EBICS return code constant for 091010 "EBICS_INVALID_XML".
        /// </summary>
        public const string EBICS_INVALID_XML = "091010";
        /// <summary>
        /// EBICS return code constant for 091011 "EBICS_INVALID_HOST_ID".
        /// </summary>
        public const string EBICS_INVALID_HOST_ID = "091011";
        /// <summary>
        /// EBICS return code constant for 091101 "EBICS_TX_UNKNOWN_TXID".
        /// </summary>
        public const string EBICS_TX_UNKNOWN_TXID = "091101";
        /// <summary>
        /// EBICS return code constant for 091102 "EBICS_TX_ABORT".
        /// </summary>
        public const string EBICS_TX_ABORT = "091102";
        /// <summary>
        /// EBICS return code constant for 091103 "EBICS_TX_MESSAGE_REPLAY".
        /// </summary>
        public const string EBICS_TX_MESSAGE_REPLAY = "091103";
        /// <summary>
        /// EBICS return code constant for 091104 "EBICS_TX_SEGMENT_NUMBER_EXCEEDED".
        /// </summary>
        public const string EBICS_TX_SEGMENT_NUMBER_EXCEEDED = "091104";
        /// <summary>
        /// EBICS return code constant for 091112 "EBICS_INVALID_ORDER_PARAMS".
        /// </summary>
        public const string EBICS_INVALID_ORDER_PARAMS = "091112";
        /// <summary>
        /// EBICS return code constant for 091113 "EBICS_INVALID_REQUEST_CONTENT".
        /// </summary>
        public const string EBICS_INVALID_REQUEST_CONTENT = "091113";
        /// <summary>
        /// EBICS return code constant for 091117 "EBICS_MAX_ORDER_DATA_SIZE_EXCEEDED".
        /// </summary>
        public const string EBICS_MAX_ORDER_DATA_SIZE_EXCEEDED = "091117";
        /// <summary>
        /// EBICS return code constant for 091118 "EBICS_MAX_SEGMENTS_EXCEEDED".
        /// </summary>
        public const string EBICS_MAX_SEGMENTS_EXCEEDED = "091118";
        /// <summary>
        /// EBICS return code constant for 091119 "EBICS_MAX_TRANSACTIONS_EXCEEDED".
        /// </summary>
        public const string EBICS_MAX_TRANSACTIONS_EXCEEDED = "091119";
        /// <summary>
        /// EBICS return code constant for 091120 "EBICS_PARTNER_ID_MISMATCH".
        /// </summary>
        public const string EBICS_PARTNER_ID_MISMATCH = "091120";
        /// <summary>
        /// EBICS return code constant for 091121 "EBICS_INCOMPATIBLE_ORDER_ATTRIBUTE".
        /// </summary>
        public const string EBICS_INCOMPATIBLE_ORDER_ATTRIBUTE = "091121";

        /// <summary>
        /// EBICS return code constant for 011301 "EBICS_NO_ONLINE_CHECKS".
        /// </summary>
        public const string EBICS_NO_ONLINE_CHECKS = "011301";
        /// <summary>
        /// EBICS return code constant for 091001 "EBICS_DOWNLOAD_SIGNED_ONLY".
        /// </summary>
        public const string EBICS_DOWNLOAD_SIGNED_ONLY = "091001";
        /// <summary>
        /// EBICS return code constant for 091002 "EBICS_DOWNLOAD_UNSIGNED_ONLY".
        /// </summary>
        public const string EBICS_DOWNLOAD_UNSIGNED_ONLY = "091002";
        /// <summary>
        /// EBICS return code constant for 090003 "EBICS_AUTHORISATION_ORDER_TYPE_FAILED".
        /// </summary>
        public const string EBICS_AUTHORISATION_ORDER_TYPE_FAILED = "090003";
        /// <summary>
        /// EBICS return code constant for 090004 "EBICS_INVALID_ORDER_DATA_FORMAT".
        /// </summary>
        public const string EBICS_INVALID_ORDER_DATA_FORMAT = "090004";
        /// <summary>
        /// EBICS return code constant for 090005 "EBICS_NO_DOWNLOAD_DATA_AVAILABLE".
        /// </summary>
        public const string EBICS_NO_DOWNLOAD_DATA_AVAILABLE = "090005";
        /// <summary>
        /// EBICS return code constant for 090006 "EBICS_UNSUPPORTED_REQUEST_FOR_ORDER_INSTANCE".
        /// </summary>
        public const string EBICS_UNSUPPORTED_REQUEST_FOR_ORDER_INSTANCE = "090006";
        /// <summary>
        /// EBICS return code constant for 091105 "EBICS_RECOVERY_NOT_SUPPORTED".
        /// </summary>
        public const string EBICS_RECOVERY_NOT_SUPPORTED = "091105";
        /// <summary>
        /// EBICS return code constant for 091111 "EBICS_INVALID_SIGNATURE_FILE_FORMAT".
        /// </summary>
        public const string EBICS_INVALID_SIGNATURE_FILE_FORMAT = "091111";
        /// <summary>
        /// EBICS return code constant for 091114 "EBICS_ORDERID_UNKNOWN".
        /// </summary>
        public const string EBICS_ORDERID_UNKNOWN = "091114";
        /// <summary>
        /// EBICS return code constant for 091115 "EBICS_ORDERID_ALREADY_EXISTS".
        /// </summary>
        public const string EBICS_ORDERID_ALREADY_EXISTS = "091115";
        /// <summary>
        /// EBICS return code constant for 091116 "EBICS_PROCESSING_ERROR".
        /// </summary>
        public const string EBICS_PROCESSING_ERROR = "091116";
        /// <summary>
        /// EBICS return code constant for 091201 "EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE".
        /// </summary>
        public const string EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE = "091201";
        /// <summary>
        /// EBICS return code constant for 091202 "EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION".
        /// </summary>
        public const string EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION = "091202";
        /// <summary>
        /// EBICS return code constant for 091203 "EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION".
        /// </summary>
        public const string EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION = "091203";
        /// <summary>
        /// EBICS return code constant for 091204 "EBICS_KEYMGMT_KEYLENGTH_ERROR_SIGNATURE".
        /// </summary>
        public const string EBICS_KEYMGMT_KEYLENGTH_ERROR_SIGNATURE = "091204";
        /// <summary>
        /// EBICS return code constant for 091205 "EBICS_KEYMGMT_KEYLENGTH_ERROR_AUTHENTICATION".
        /// </summary>
        public const string EBICS_KEYMGMT_KEYLENGTH_ERROR_AUTHENTICATION = "091205";
        /// <summary>
        /// EBICS return code constant for 091206 "EBICS_KEYMGMT_KEYLENGTH_ERROR_ENCRYPTION".
        /// </summary>
        public const string EBICS_KEYMGMT_KEYLENGTH_ERROR_ENCRYPTION = "091206";
        /// <summary>
        /// EBICS return code constant for 091207 "EBICS_KEYMGMT_NO_X509_SUPPORT".
        /// </summary>
        public const string EBICS_KEYMGMT_NO_X509_SUPPORT = "091207";
        /// <summary>
        /// EBICS return code constant for 091208 "EBICS_X509_CERTIFICATE_EXPIRED".
        /// </summary>
        public const string EBICS_X509_CERTIFICATE_EXPIRED = "091208";
        /// <summary>
        /// EBICS return code constant for 091209 "EBICS_X509_CERTIFICATE_NOT_VALID_YET".
        /// </summary>
        public const string EBICS_X509_CERTIFICATE_NOT_VALID_YET = "091209";
        /// <summary>
        /// EBICS return code constant for 091210 "EBICS_X509_WRONG_KEY_USAGE".
        /// </summary>
        public const string EBICS_X509_WRONG_KEY_USAGE = "091210";
        /// <summary>
        /// EBICS return code constant for 091211 "EBICS_X509_WRONG_ALGORITHM".
        /// </summary>
        public const string EBICS_X509_WRONG_ALGORITHM = "091211";
        /// <summary>
        /// EBICS return code constant for 091212 "EBICS_X509_INVALID_THUMBPRINT".
        /// </summary>
        public const string EBICS_X509_INVALID_THUMBPRINT = "091212";
        /// <summary>
        /// EBICS return code constant for 091213 "EBICS_X509_CTL_INVALID".
        /// </summary>
        public const string EBICS_X509_CTL_INVALID = "091213";
        /// <summary>
        /// EBICS return code constant for 091214 "EBICS_X509_UNKNOWN_CERTIFICATE_AUTHORITY".
        /// </summary>
        public const string EBICS_X509_UNKNOWN_CERTIFICATE_AUTHORITY = "091214";
        /// <summary>
        /// EBICS return code constant for 091215 "EBICS_X509_INVALID_POLICY".
        /// </summary>
        public const string EBICS_X509_INVALID_POLICY = "091215";
        /// <summary>
        /// EBICS return code constant for 091216 "EBICS_X509_INVALID_BASIC_CONSTRAINTS".
        /// </summary>
        public const string EBICS_X509_INVALID_BASIC_CONSTRAINTS = "091216";
        /// <summary>
        /// EBICS return code constant for 091217 "EBICS_ONLY_X509_SUPPORT".
        /// </summary>
        public const string EBICS_ONLY_X509_SUPPORT = "091217";
        /// <summary>
        /// EBICS return code constant for 091218 "EBICS_KEYMGMT_DUPLICATE_KEY".
        /// </summary>
        public const string EBICS_KEYMGMT_DUPLICATE_KEY = "091218";
        /// <summary>
        /// EBICS return code constant for 091219 "EBICS_CERTIFICATES_VALIDATION_ERROR".
        /// </summary>
        public const string EBICS_CERTIFICATES_VALIDATION_ERROR = "091219";
        /// <summary>
        /// EBICS return code constant for 091301 "EBICS_SIGNATURE_VERIFICATION_FAILED".
        /// </summary>
        public const string EBICS_SIGNATURE_VERIFICATION_FAILED = "091301";
        /// <summary>
        /// EBICS return code constant for 091302 "EBICS_ACCOUNT_AUTHORISATION_FAILED".
        /// </summary>
        public const string EBICS_ACCOUNT_AUTHORISATION_FAILED = "091302";
        /// <summary>
        /// EBICS return code constant for 091303 "EBICS_AMOUNT_CHECK_FAILED".
        /// </summary>
        public const string EBICS_AMOUNT_CHECK_FAILED = "091303";
        /// <summary>
        /// EBICS return code constant for 091304 "EBICS_SIGNER_UNKNOWN".
        /// </summary>
        public const string EBICS_SIGNER_UNKNOWN = "091304";
        /// <summary>
        /// EBICS return code constant for 091305 "EBICS_INVALID_SIGNER_STATE".
        /// </summary>
        public const string EBICS_INVALID_SIGNER_STATE = "091305";
        /// <summary>
        /// EBICS return code constant for 091306 "EBICS_DUPLICATE_SIGNATURE".
        /// </summary>
        public const string EBICS_DUPLICATE_SIGNATURE = "091306";


        /// <summary>
        /// Create symbolic names for return codes.
        /// </summary>
        static EbicsReturnCode()
        {
            // Map return codes of the technical service layer to symbolic names:

            string[][] vTechnicalNames = new string[][]
            {
                new string[] { EBICS_OK, "EBICS_OK" },
                new string[] { EBICS_DOWNLOAD_POSTPROCESS_DONE,
                                "EBICS_DOWNLOAD_POSTPROCESS_DONE"},
                new string[] { EBICS_DOWNLOAD_POSTPROCESS_SKIPPED,
                                "EBICS_DOWNLOAD_POSTPROCESS_SKIPPED"},
                new string[] { EBICS_TX_SEGMENT_NUMBER_UNDERRUN,
                                "EBICS_TX_SEGMENT_NUMBER_UNDERRUN"},
                new string[] { EBICS_ORDER_PARAMS_IGNORED,
                                "EBICS_ORDER_PARAMS_IGNORED"},
                new string[] { EBICS_AUTHENTICATION_FAILED,
                                "EBICS_AUTHENTICATION_FAILED"},
                new string[] { EBICS_INVALID_REQUEST,
                                "EBICS_INVALID_REQUEST"},
                new string[] { EBICS_INTERNAL_ERROR, "EBICS_INTERNAL_ERROR" },
                new string[] { EBICS_TX_RECOVERY_SYNC,
                                "EBICS_TX_RECOVERY_SYNC" },

                new string[] { EBICS_INVALID_USER_OR_USER_STATE,
                            "EBICS_INVALID_USER_OR_USER_STATE"},
                new string[] { EBICS_USER_UNKNOWN, "EBICS_USER_UNKNOWN" },
                new string[]  { EBICS_INVALID_USER_STATE,
                                "EBICS_INVALID_USER_STATE"},
                new string[] { EBICS_INVALID_ORDER_TYPE,
                                "EBICS_INVALID_ORDER_TYPE"},
                new string[] { EBICS_UNSUPPORTED_ORDER_TYPE,
                                "EBICS_UNSUPPORTED_ORDER_TYPE"},
                new string[] { EBICS_DISTRIBUTED_SIGNATURE_AUTHORISATION_FAILED,
                                "EBICS_DISTRIBUTED_SIGNATURE_AUTHORISATION_FAILED"},
                new string[] { EBICS_BANK_PUBKEY_UPDATE_REQUIRED,
                                "EBICS_BANK_PUBKEY_UPDATE_REQUIRED"},
                new string[] { EBICS_SEGMENT_SIZE_EXCEEDED,
                                "EBICS_SEGMENT_SIZE_EXCEEDED"},
                new string[] { EBICS_INVALID_XML, "EBICS_INVALID_XML" },
                new string[] { EBICS_INVALID_HOST_ID,
                                "EBICS_INVALID_HOST_ID"},
                new string[] { EBICS_TX_UNKNOWN_TXID,
                                "EBICS_TX_UNKNOWN_TXID" },
                new string[] { EBICS_TX_ABORT, "EBICS_TX_ABORT" },
                new string[] { EBICS_TX_MESSAGE_REPLAY,
                                "EBICS_TX_MESSAGE_REPLAY"},
                new string[] { EBICS_TX_SEGMENT_NUMBER_EXCEEDED,
                                "EBICS_TX_SEGMENT_NUMBER_EXCEEDED" },
                new string[] { EBICS_INVALID_ORDER_PARAMS,
                                "EBICS_INVALID_ORDER_PARAMS"},
                new string[] { EBICS_INVALID_REQUEST_CONTENT,
                                "EBICS_INVALID_REQUEST_CONTENT"},
                new string[] { EBICS_MAX_ORDER_DATA_SIZE_EXCEEDED,
                            "EBICS_MAX_ORDER_DATA_SIZE_EXCEEDED"},
                new string[] { EBICS_MAX_SEGMENTS_EXCEEDED,
                                "EBICS_MAX_SEGMENTS_EXCEEDED"},
                new string[] { EBICS_MAX_TRANSACTIONS_EXCEEDED,
                                "EBICS_MAX_TRANSACTIONS_EXCEEDED"},
                new string[] { EBICS_PARTNER_ID_MISMATCH,
                                "EBICS_PARTNER_ID_MISMATCH"},
                new string[] { EBICS_INCOMPATIBLE_ORDER_ATTRIBUTE,
                                "EBICS_INCOMPATIBLE_ORDER_ATTRIBUTE"},
            };

            g_vTechnicalSymbolicNames = new Hashtable();

            for (int i = 0; i < vTechnicalNames.Length; i++)
            {
                g_vTechnicalSymbolicNames.Add(vTechnicalNames[i][0], vTechnicalNames[i][1]);
            }

            // Map return codes of the business layer to symbolic names:

            string[][] vBusinessNames = new string[][]
            {
                new string[] { EBICS_OK, "EBICS_OK" },
                new string[] { EBICS_NO_ONLINE_CHECKS,
                                "EBICS_NO_ONLINE_CHECKS" },
                new string[] { EBICS_DOWNLOAD_SIGNED_ONLY,
                                "EBICS_DOWNLOAD_SIGNED_ONLY" },
                new string[] { EBICS_DOWNLOAD_UNSIGNED_ONLY,
                                "EBICS_DOWNLOAD_UNSIGNED_ONLY" },
                new string[] { EBICS_AUTHORISATION_ORDER_TYPE_FAILED,
                                "EBICS_AUTHORISATION_ORDER_TYPE_FAILED" },
                new string[] { EBICS_INVALID_ORDER_DATA_FORMAT,
                                "EBICS_INVALID_ORDER_DATA_FORMAT" },
                new string[] { EBICS_NO_DOWNLOAD_DATA_AVAILABLE,
                                "EBICS_NO_DOWNLOAD_DATA_AVAILABLE" },
                new string[] { EBICS_UNSUPPORTED_REQUEST_FOR_ORDER_INSTANCE,
                                "EBICS_UNSUPPORTED_REQUEST_FOR_ORDER_INSTANCE" },
                new string[] { EBICS_RECOVERY_NOT_SUPPORTED,
                                "EBICS_RECOVERY_NOT_SUPPORTED" },
                new string[] { EBICS_INVALID_SIGNATURE_FILE_FORMAT,
                                "EBICS_INVALID_SIGNATURE_FILE_FORMAT" },
                new string[] { EBICS_ORDERID_UNKNOWN,
                                "EBICS_ORDERID_UNKNOWN" },
                new string[] { EBICS_ORDERID_ALREADY_EXISTS,
                                "EBICS_ORDERID_ALREADY_EXISTS" },
                new string[] { EBICS_PROCESSING_ERROR,
                                "EBICS_PROCESSING_ERROR" },
                new string[] { EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE,
                            "EBICS_KEYMGMT_UNSUPPORTED_VERSION_SIGNATURE" },
                new string[] {
                            EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION,
                            "EBICS_KEYMGMT_UNSUPPORTED_VERSION_AUTHENTICATION" },
                new string[] { EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION,
                            "EBICS_KEYMGMT_UNSUPPORTED_VERSION_ENCRYPTION" },
                new string[] { EBICS_KEYMGMT_KEYLENGTH_ERROR_SIGNATURE,
                            "EBICS_KEYMGMT_KEYLENGTH_ERROR_SIGNATURE" },
                new string[] { EBICS_KEYMGMT_KEYLENGTH_ERROR_AUTHENTICATION,
                            "EBICS_KEYMGMT_KEYLENGTH_ERROR_AUTHENTICATION" },
                new string[] { EBICS_KEYMGMT_KEYLENGTH_ERROR_ENCRYPTION,
                            "EBICS_KEYMGMT_KEYLENGTH_ERROR_ENCRYPTION" },
                new string[] { EBICS_KEYMGMT_NO_X509_SUPPORT,
                                "EBICS_KEYMGMT_NO_X509_SUPPORT" },
                new string[] { EBICS_X509_CERTIFICATE_EXPIRED,
                                "EBICS_X509_CERTIFICATE_EXPIRED" },
                new string[] {
                            EBICS_X509_CERTIFICATE_NOT_VALID_YET,
                            "EBICS_X509_CERTIFICATE_NOT_VALID_YET" },
                new string[] { EBICS_X509_WRONG_KEY_USAGE,
                                "EBICS_X509_WRONG_KEY_USAGE" },
                new string[] { EBICS_X509_WRONG_ALGORITHM,
                                "EBICS_X509_WRONG_ALGORITHM" },
                new string[] { EBICS_X509_INVALID_THUMBPRINT,
                                "EBICS_X509_INVALID_THUMBPRINT" },
                new string[] { EBICS_X509_CTL_INVALID,
                                "EBICS_X509_CTL_INVALID" },
                new string[] { EBICS_X509_UNKNOWN_CERTIFICATE_AUTHORITY,
                                "EBICS_X509_UNKNOWN_CERTIFICATE_AUTHORITY"},
                new string[] { EBICS_X509_INVALID_POLICY,
                                "EBICS_X509_INVALID_POLICY" },
                new string[] { EBICS_X509_INVALID_BASIC_CONSTRAINTS,
                                    "EBICS_X509_INVALID_BASIC_CONSTRAINTS" },
                new string[] { EBICS_ONLY_X509_SUPPORT,
                                "EBICS_ONLY_X509_SUPPORT" },
                new string[] { EBICS_KEYMGMT_DUPLICATE_KEY,
                                "EBICS_KEYMGMT_DUPLICATE_KEY" },
                new string[] { EBICS_CERTIFICATES_VALIDATION_ERROR,
                                    "EBICS_CERTIFICATES_VALIDATION_ERROR" },
                new string[] { EBICS_SIGNATURE_VERIFICATION_FAILED,
                                    "EBICS_SIGNATURE_VERIFICATION_FAILED" },
                new string[] { EBICS_ACCOUNT_AUTHORISATION_FAILED,
                                    "EBICS_ACCOUNT_AUTHORISATION_FAILED" },
                new string[] { EBICS_AMOUNT_CHECK_FAILED,
                                "EBICS_AMOUNT_CHECK_FAILED" },
                new string[] { EBICS_SIGNER_UNKNOWN,
                                "EBICS_SIGNER_UNKNOWN" },
                new string[] { EBICS_INVALID_SIGNER_STATE,
                                "EBICS_INVALID_SIGNER_STATE" },
                new string[] { EBICS_DUPLICATE_SIGNATURE,
                                "EBICS_DUPLICATE_SIGNATURE" },
            };

            g_vBusinessSymbolicNames = new Hashtable();

            for (int i = 0; i < vBusinessNames.Length; i++)
            {
                g_vBusinessSymbolicNames.Add(vBusinessNames[i][0], vBusinessNames[i][1]);
            }
        }


        #region Public class methods

        /// <summary>
        /// Gets the symbolic name of the return code, e.g. "EBICS_OK"
        /// or "EBICS_INVALID_USER_OR_USER_STATE".
        /// </summary>
        /// <param name="sReturnCode">The return code to search for.</param>
        /// <param name="fBusinessReturnCode">Whether this is a technical or a business level return code.</param>
        /// <returns>The symbolic return code name, or <code>null</code> if none is available.</returns>
        public static string GetSymbolicName(string sReturnCode, bool fBusinessReturnCode)
        {
            if (fBusinessReturnCode)
            {
                return (string) g_vBusinessSymbolicNames[sReturnCode];
            }
            else
            {
                return (string) g_vTechnicalSymbolicNames[sReturnCode];
            }
        }


        /// <summary>
        /// Gets the report text of the return code.
        /// </summary>
        /// <param name="sSymbolicName">The symbolic name of the return code, e.g. "EBICS_OK".</param>
        /// <param name="fBusinessReturnCode">Whether this is a business level return code.</param>
        /// <returns>The report text, or <code>null</code> if none is available.</returns>
        public static string GetReportText(string sSymbolicName, bool fBusinessReturnCode)
        {
            return Txt.TryGet(sSymbolicName);
        }
        #endregion


        #region Private/internal constructors

        internal EbicsReturnCode(string sReturnCode, bool fBusinessReturnCode)
        {
            if (sReturnCode == null)
            {
                throw new ArgumentNullException();
            }

            if (sReturnCode.Length != 6 || !EbicsUtil.IsDigits(sReturnCode))
            {
                throw new ArgumentException();
            }

            r_sReturnCode = sReturnCode;
            m_fBusinessReturnCode = fBusinessReturnCode;
        }


        internal EbicsReturnCode(string sReturnCode, string sFullReportText,
                                 bool fBusinessReturnCode)
            : this(sReturnCode, fBusinessReturnCode)
        {
            if (sFullReportText != null && sFullReportText != "")
            {
                _SetFullReportText(sFullReportText);
            }
        }
        #endregion


        #region Public instance properties

        /// <summary>
        /// Whether this is a business level return code.
        /// </summary>
        public bool BusinessReturnCode
        {
            get
            {
                return m_fBusinessReturnCode;
            }
        }


        /// <summary>
        /// Gets the return code.
        /// </summary>
        public string ReturnCode
        {
            get
            {
                return r_sReturnCode;
            }
        }


        /// <summary>
        /// Gets the error class of the return code.
        /// </summary>
        public EbicsErrorClass ErrorClass
        {
            get
            {
                int nHigherDigits = int.Parse(r_sReturnCode.Substring(0, 2));

                if (nHigherDigits == 0)
                {
                    return EbicsErrorClass.Information;
                }
                else if (nHigherDigits == 1)
                {
                    return EbicsErrorClass.Note;
                }
                else if (nHigherDigits <= 3)
                {
                    return EbicsErrorClass.Warning;
                }
                else if (nHigherDigits <= 6)
                {
                    return EbicsErrorClass.RecoverableError;
                }
                else
                {
                    return EbicsErrorClass.NonRecoverableError;
                }
            }
        }


        /// <summary>
        /// An error icon type that corresponds to the error class.
        /// </summary>
        public MessageBoxIcon ErrorIcon
        {
            get
            {
                if (m_fBusinessReturnCode &&
                    r_sReturnCode == EBICS_NO_DOWNLOAD_DATA_AVAILABLE)
                {
                    return MessageBoxIcon.Information;
                }
                else
                {
                    switch (ErrorClass)
                    {
                        case EbicsErrorClass.Information:
                        case EbicsErrorClass.Note:
                            return MessageBoxIcon.None;
                        case EbicsErrorClass.Warning:
                            return MessageBoxIcon.Information;
                        default:
                            return MessageBoxIcon.Warning;
                    }
                }
            }
        }


        /// <summary>
        /// Tests if this is the OK code.
        /// </summary>
        public bool OK
        {
            get
            {
                return r_sReturnCode == EBICS_OK;
            }
        }


        /// <summary>
        /// Tests if this is an OK or an warning/note/information return code.
        /// </summary>
        public bool Success
        {
            get
            {
                return (ErrorClass < EbicsErrorClass.RecoverableError);
            }
        }


        /// <summary>
        /// Tests if this is a recoverable or non-recoverable error.
        /// </summary>
        public bool Error
        {
            get
            {
                return (ErrorClass >= EbicsErrorClass.RecoverableError);
            }
        }


        /// <summary>
        /// Tests if this is a success code or "no data available".
        /// </summary>
        public bool SuccessOrNoData
        {
            get
            {
                return Success ||
                        (m_fBusinessReturnCode && r_sReturnCode == EBICS_NO_DOWNLOAD_DATA_AVAILABLE);
            }
        }



        /// <summary>
        /// Optional symbolic name of this return code, e.g. "EBICS_OK" or "EBICS_NO_DOWNLOAD_DATA_AVAILABLE". If null, refer to return code and/or report text to identify.
        /// </summary>
        public string SymbolicName
        {
            get
            {
                return r_sSymbolicName;
            }
        }


        /// <summary>
        /// Optional report text of this return code. If null, refer to return code and/or symbolic name to get the report text.
        /// </summary>
        public string ReportText
        {
            get
            {
                return r_sReportText;
            }
        }
        #endregion


        /// <summary>
        /// Returns a description of this return code.
        /// </summary>
        /// <returns>A return code description.</returns>
        public override string ToString()
        {
            string sSymbolicName = r_sSymbolicName;
            string sReportText = r_sReportText;

            if (sSymbolicName == null || sSymbolicName == string.Empty)
            {
                sSymbolicName = GetSymbolicName(r_sReturnCode,
                                            m_fBusinessReturnCode);
            }

            if (sSymbolicName == null || sSymbolicName == string.Empty)
            {
                sSymbolicName = r_sReturnCode;
            }

            if (sReportText == null || sReportText == string.Empty)
            {
                sReportText = GetReportText(sSymbolicName,
                                            m_fBusinessReturnCode);
            }

            if (sReportText != null && sReportText != string.Empty)
            {
                return "[" + sSymbolicName + "] " + sReportText;
            }
            else
            {
                return "[" + sSymbolicName + "]";
            }
        }
        #region Private methods

        private void _SetFullReportText(string sFullReportText)
        {
            int nClosingBracket = sFullReportText.IndexOf(']');
            if (sFullReportText[0] == '[' && nClosingBracket > 0)
            {
                r_sSymbolicName = sFullReportText.Substring(
                                                        1, nClosingBracket-1).Trim();
                r_sReportText = sFullReportText.Substring(nClosingBracket+1).Trim();
            }
            else
            {
                r_sSymbolicName = null;
                r_sReportText = sFullReportText.Trim();
            }
        }
        #endregion
    }
}
