/*
 * Runs one EBICS order exchange as a state machine held in m_nRequestType. The constructor picks
 * the first request type from the order type and prepares the data. Execute then loops through
 * BuildRequest, sending and ProcessResponse until ProcessResponse reports no further step or an
 * error stops it. BuildRequest assembles the root, header and body and, for signed request types,
 * adds an AuthSignature over every element marked authenticate='true', while ProcessResponse
 * checks the transaction ID, stores return codes on the order, collects downloaded segments,
 * acknowledges uploaded ones and picks the next request type. Upload data is zipped, then
 * encrypted with a per-transaction key, then cut into segments; download data is gathered segment
 * by segment and decrypted, then unzipped, after the last one arrives.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using Galvira.Crypto;

namespace Galvira.EBICS {
    /// <summary>
    /// One instance serves one exchange: its fields carry progress from one request to the next,
    /// and once m_nRequestType reaches None, BuildRequest returns null and ProcessResponse throws,
    /// so another exchange needs a new instance.
    /// </summary>
    public class EbicsTransaction
    {
        private EbicsContact            m_aContact;
        private EbicsOrder              m_aOrder;
        /// <summary>
        /// Supplies the subscriber's private-key operations: signing the authentication hash,
        /// decrypting a downloaded transaction key, and returning the subscriber public key for a
        /// given version.
        /// </summary>
        private IEbicsSecurityMedium    m_aSecurityMedium;

        private EbicsVersion            m_nEbicsVersion;
        /// <summary>
        /// Every element this class creates gets this namespace, and every child lookup in a
        /// response uses it; it follows the contact's version, not the incoming message.
        /// </summary>
        private string                  m_sEbicsNamespace;

        private string                  m_sProduct;
        private string                  m_sProductLanguage;
        private string                  m_sProductInstituteID;
        /// <summary>
        /// Upper bounds checked by the Product and ProductInstituteID setters; MAXPRODUCTLENGTH
        /// also limits the default product string built in the constructor.
        /// </summary>
        public  int                     MAXPRODUCTLENGTH = 64;
        public  int                     MAXPRODUCTINSTITUTEIDLENGTH = 64;

        /// <summary>
        /// Fixed in the constructor: direction from the order, presence of order data, zipping and
        /// encryption from the order attribute characters, and signature data whenever the order
        /// lists at least one signature.
        /// </summary>
        private bool                    m_fUpload;
        private bool                    m_fOrderData;
        private bool                    m_fSignatureData;
        private bool                    m_fZipped;
        private bool                    m_fEncrypted;

        /// <summary>
        /// Regenerated whenever a request with the nonce bit is built, so a resent initialisation
        /// never repeats them.
        /// </summary>
        private string                  m_sNonce;
        private DateTime                m_tTimestamp;

        /// <summary>
        /// Null until the first response that carries a TransactionID; every later response must
        /// repeat that same value.
        /// </summary>
        private string                  m_sTransactionID;
        /// <summary>
        /// Current step of the exchange: BuildRequest reads it and ProcessResponse advances it,
        /// with None meaning finished.
        /// </summary>
        private EbicsRequestType        m_nRequestType;

        /// <summary>
        /// Last TimestampBankParameter seen in a response body; it keeps the default DateTime value
        /// if none arrived.
        /// </summary>
        private DateTime                m_tTimestampBankParameter;
        /// <summary>
        /// For upload these come from the contact in _InitUploadDataTransfer; for download they are
        /// selected from the key digest in the first response that carries DataEncryptionInfo.
        /// </summary>
        private EbicsPubKeyInfo         m_aEncryptionPubKey;
        private IEbicsCipher            m_aCipher;
        /// <summary>
        /// Symmetric key of this transaction: generated locally for upload and sent wrapped with
        /// the bank key, or recovered from the response for download.
        /// </summary>
        private byte[]                  m_vbTransactionKey;

        /// <summary>
        /// Prepared user signature payload, zipped and encrypted as flagged; it is always sent
        /// whole and never segmented.
        /// </summary>
        private EbicsDataBuffer         m_dSignatureData;

        /// <summary>
        /// Byte limit for one OrderData segment; upload slices m_dOrderData into chunks of this
        /// size.
        /// </summary>
        internal int                    MAXSEGMENTLENGTH = 786432;
        /// <summary>
        /// Upload: total segments computed from the prepared data. Download: the count announced by
        /// the initialisation response, where 0 means the data arrives unsegmented.
        /// </summary>
        private int                     m_nNumSegments;
        /// <summary>
        /// Next segment to send (upload) or to expect (download); it starts at 1.
        /// </summary>
        private int                     m_nSegmentNumber;
        /// <summary>
        /// Upload: the zipped and encrypted payload that segments are cut from. Download: the
        /// segments appended so far, replaced by the decoded data once it is complete.
        /// </summary>
        private EbicsDataBuffer         m_dOrderData;


        public EbicsTransaction(EbicsContact aContact,
                                EbicsOrder aOrder,
                                IEbicsSecurityMedium aSecurityMedium)
        {
            // All three collaborators are required; a null throws before any state is set.
            if (aContact == null || aOrder == null || aSecurityMedium == null)
                throw new ArgumentNullException();

            /////////////////////////////////////
            // Map argument values into members

            m_aContact = aContact;
            m_aOrder = aOrder;
            m_aSecurityMedium = aSecurityMedium;

            /////////////////////////////////////
            // Get effective EBICS version

            m_nEbicsVersion = m_aContact.Version;
            // Fixes the namespace for the whole exchange from the contact's version, before any
            // request or response is handled.
            m_sEbicsNamespace = EbicsVersionConverter.GetEbicsNamespace(
                m_nEbicsVersion
            );

            /////////////////////////////////////
            // Set product string

            string sTruncatedDomain = AppDomain.CurrentDomain.FriendlyName;
            // The default product string is a fixed 9-character prefix, the app domain's friendly
            // name, a space and the executing assembly version, and only the domain name is
            // shortened to respect MAXPRODUCTLENGTH.
            string sVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            string sDefaultProduct = "SubEbics/" + sTruncatedDomain + " " + sVersion;
            int delta = sDefaultProduct.Length - MAXPRODUCTLENGTH;

            if (delta > 0)
            {
                sDefaultProduct = "SubEbics/"
                    + sTruncatedDomain.Substring(0, sTruncatedDomain.Length - delta)
                    + " " + sVersion;
            }

            m_sProduct = sDefaultProduct;
            // These are defaults only; callers may replace them through the setters below before
            // the first BuildRequest.
            m_sProductLanguage = "de";
            m_sProductInstituteID = "Galvira GmbH";

            /////////////////////////////////////
            // Extract order attributes

            string sOrderAttribute = aOrder.OrderAttribute;
            // The attribute must have exactly five characters, and only the first three are read
            // below.
            if (sOrderAttribute == null || sOrderAttribute.Length != 5)
                throw new ArgumentException("OrderAttribute");

            m_fUpload = aOrder.Upload;
            // First character 'O' or 'D' means order data is exchanged, a second character 'Z'
            // means zipped, and a third 'H' means encrypted; for example, OZHNN sets all three
            // flags.
            m_fOrderData = (sOrderAttribute[0] == 'O' || sOrderAttribute[0] == 'D');
            m_fSignatureData = aOrder.OrderSignatures.Count > 0;
            m_fZipped = (sOrderAttribute[1] == 'Z');
            m_fEncrypted = (sOrderAttribute[2] == 'H');

            // An upload that declares order data must supply it, because _InitUploadDataTransfer
            // reads its content and length right away.
            if (m_fUpload && m_fOrderData && aOrder.OrderData == null)
                throw new ArgumentException("OrderData");

            /////////////////////////////////////
            // Initialize request state

            switch (aOrder.OrderType)
            {
                // INI and HIA start with an unsecured request, HPB with a request without public
                // key digests and HSA with an unsigned request; every other order type opens with
                // a standard initialisation request.
                case "INI":
                case "HIA":
                    m_nRequestType = EbicsRequestType.UnsecuredRequest;
                    break;
                case "HPB":
                    m_nRequestType = EbicsRequestType.NoPubKeyDigestsRequest;
                    break;
                case "HSA":
                    m_nRequestType = EbicsRequestType.UnsignedRequest;
                    break;
                default:
                    m_nRequestType = EbicsRequestType.InitialisationRequest;
                    break;
            }

            /////////////////////////////////////
            // Initialize data segmentation

            if (m_fUpload)
                _InitUploadDataTransfer();
            else
                _InitDownloadDataTransfer();
        }

        ///////////////////////////////////////////////////////////////////////
        // EBICS-specified properties

        public string Product
        {
            get { return m_sProduct; }
            set {
                // The value is trimmed first. A null result is accepted, and _BuildHeaderStatic
                // then leaves out the Product element.
                string sProduct = EbicsUtil.Trim(value);

                if (sProduct != null && sProduct.Length > MAXPRODUCTLENGTH)
                    throw new ArgumentException("Product");

                m_sProduct = sProduct;
            }
        }

        public string ProductLanguage
        {
            get { return m_sProductLanguage; }
            set {
                string sProductLanguage = EbicsUtil.Trim(value);

                // A non-null language must be exactly two characters after trimming, such as "en".
                if (sProductLanguage != null && sProductLanguage.Length != 2)
                    throw new ArgumentException("ProductLanguage");

                m_sProductLanguage = sProductLanguage;
            }
        }

        public string ProductInstituteID
        {
            get { return m_sProductInstituteID; }
            set
            {
                string sProductInstituteID = EbicsUtil.Trim(value);

                // A null institute ID is accepted and drops the InstituteID attribute from
                // Product.
                if (sProductInstituteID != null && sProductInstituteID.Length > MAXPRODUCTINSTITUTEIDLENGTH)
                    throw new ArgumentException("ProductInstituteID");

                m_sProductInstituteID = sProductInstituteID;
            }
        }

        public DateTime TimestampBankParameter
        {
            // Meaningful only after a response containing TimestampBankParameter has been
            // processed.
            get { return m_tTimestampBankParameter; }
        }

        ///////////////////////////////////////////////////////////////////////
        // Processing methods

        public EbicsErrorClass Execute()
        {
            // Without a host URL nothing can be sent, so this fails before any request is built.
            if (m_aContact.HostURL == null)
                throw new InvalidOperationException();

            // One transport serves every round trip of the exchange.
            EbicsTransport aTransport = new EbicsTransport();
            EbicsReturnCode aTechnicalReturnCode = null;
            EbicsReturnCode aBusinessReturnCode = null;

            // Each pass builds the request for the current step, sends it and lets ProcessResponse
            // move to the next step. The return codes are then read back from the order, where
            // ProcessResponse stored them.
            do
            {
                XmlDocument xmlRequest = BuildRequest();
                // BuildRequest returns null only when the step is None; a false result from
                // ProcessResponse breaks the loop before that can happen.
                if (xmlRequest == null)
                    throw new EbicsException("EbicsTransaction: No Request?");

                XmlDocument xmlResponse = aTransport.SendRequest(
                    xmlRequest, m_aContact.HostURL, m_aContact.HostTimeout
                );
                if (xmlResponse == null)
                    throw new EbicsException("EbicsTransaction: No Response!");

                // False means the state machine reached None; true means another request is due.
                bool fResult = ProcessResponse(xmlResponse);

                aTechnicalReturnCode = m_aOrder.TechnicalReturnCode;
                // A 061101 technical code with no business error makes the loop send again, using
                // the segment number chosen by _AckUploadDataTransfer. The while condition also
                // ends the loop on any business error.
                aBusinessReturnCode = m_aOrder.BusinessReturnCode;

                // Exit processing loop if we get an error other than 'resend' required.
                
                if (!fResult ||
                    (aTechnicalReturnCode != null && aTechnicalReturnCode.Error
                     && aTechnicalReturnCode.ReturnCode != EbicsReturnCode.EBICS_TX_RECOVERY_SYNC))
                    break;
            }
            while (aBusinessReturnCode == null || !(aBusinessReturnCode.Error));

            // The result is the larger of the two error classes by enum order, and it stays
            // Undefined when no return code was recorded.
            EbicsErrorClass nError = EbicsErrorClass.Undefined;
            if (aTechnicalReturnCode != null)
                nError = aTechnicalReturnCode.ErrorClass;
            if (aBusinessReturnCode != null
                && aBusinessReturnCode.ErrorClass > nError)
                nError = aBusinessReturnCode.ErrorClass;
            return nError;
        }

        public XmlDocument BuildRequest()
        {
            string sRootElementName;
            // The root name follows the request type: the three standard phases share ebicsRequest
            // and differ only in their header and body.
            switch (m_nRequestType)
            {
                // A finished exchange (None) and unknown values produce no request.
                case EbicsRequestType.None:
                    return null;
                case EbicsRequestType.InitialisationRequest:
                case EbicsRequestType.TransferRequest:
                case EbicsRequestType.ReceiptRequest:
                    sRootElementName = "ebicsRequest";
                    break;
                case EbicsRequestType.UnsecuredRequest:
                    sRootElementName = "ebicsUnsecuredRequest";
                    break;
                case EbicsRequestType.UnsignedRequest:
                    sRootElementName = "ebicsUnsignedRequest";
                    break;
                case EbicsRequestType.NoPubKeyDigestsRequest:
                    sRootElementName = "ebicsNoPubKeyDigestsRequest";
                    break;
                default:
                    return null;
            }

            XmlDocument xmlDocument = new XmlDocument();
            // The root is created in m_sEbicsNamespace, so that namespace becomes the message's
            // default namespace for all children created below.
            XmlElement xmlRootElement = xmlDocument.CreateElement(
                sRootElementName,
                m_sEbicsNamespace
            );

            string sVersion = EbicsVersionConverter.ToString(m_nEbicsVersion);
            xmlRootElement.SetAttribute("Version", sVersion);
            // Revision is always sent as 1.
            xmlRootElement.SetAttribute("Revision", "1");

            // Only request types with the AuthSignatureMask bit declare the ds prefix at the root,
            // where the ds elements that _AuthSignature adds later can use it.
            if ((m_nRequestType & EbicsRequestType.AuthSignatureMask) != 0)
            {
                xmlRootElement.SetAttribute("xmlns:ds", "http://www.w3.org/2000/09/xmldsig#");
            }

            // Header and body must both be in the tree before _AuthSignature runs, because it
            // digests every authenticate='true' element, including body elements such as
            // TransferReceipt.
            xmlDocument.AppendChild(xmlRootElement);

            XmlElement xmlHeader = _BuildHeader(xmlDocument);
            xmlRootElement.AppendChild(xmlHeader);

            XmlElement xmlBody = _BuildBody(xmlDocument);
            xmlRootElement.AppendChild(xmlBody);

            // Signing must stay the last step; adding an authenticate='true' element afterwards
            // would leave DigestValue out of date.
            if ((m_nRequestType & EbicsRequestType.AuthSignatureMask) != 0)
                _AuthSignature(xmlDocument, xmlHeader);

            return xmlDocument;
        }

        public bool ProcessResponse(XmlDocument xmlDocument)
        {
            if (xmlDocument == null)
                throw new ArgumentNullException();
            // A finished exchange accepts no further responses.
            if (m_nRequestType == EbicsRequestType.None)
                throw new InvalidOperationException();

            ///////////////////////////////////
            // Process the response header

            XmlElement xmlRoot = xmlDocument.DocumentElement;
            if (xmlRoot == null)
                throw new EbicsException("Response message does not have a root element.");

            // header, static, mutable and, below, ReturnCode, ReportText and body are mandatory;
            // _GetElement throws EbicsException when one is missing.
            XmlElement xmlHeader = _GetElement(xmlRoot, "header");
            XmlElement xmlStatic = _GetElement(xmlHeader, "static");
            XmlElement xmlMutable = _GetElement(xmlHeader, "mutable");

            // The first response with a TransactionID fixes it for the rest of the exchange, and
            // _BuildHeaderStatic sends it in every request without the InitMask bit; any later
            // mismatch aborts.
            XmlElement xmlHeaderTransID = xmlStatic["TransactionID", m_sEbicsNamespace];
            if (xmlHeaderTransID != null)
            {
                string sTransactionID = xmlHeaderTransID.InnerText;
                if (m_sTransactionID == null)
                    m_sTransactionID = sTransactionID;
                else if (!m_sTransactionID.Equals(sTransactionID))
                    throw new EbicsException("TransactionID in response does not match our TransactionID.");
            }

            // special for TRANSFER: get number of segments
            if (m_fOrderData && !m_fUpload && m_nRequestType == EbicsRequestType.InitialisationRequest)
            {
                // Only a download initialisation response is read for NumSegments. If it is
                // absent, the count stays 0, which _ProcessDownloadDataTransfer treats as
                // unsegmented data.
                XmlElement xmlNumSegments = xmlStatic["NumSegments", m_sEbicsNamespace];
                if (xmlNumSegments != null)
                    m_nNumSegments = XmlConvert.ToInt32(xmlNumSegments.InnerText);
            }

            // SegmentNumber and lastSegment
            int nSegmentNumber = 0;
            // A segment number of 0 and a false flag mean "not reported"; _AckUploadDataTransfer
            // relies on 0 meaning that no SegmentNumber was given.
            bool fLastSegment = false;
            XmlElement xmlSegmentNumber = xmlMutable["SegmentNumber", m_sEbicsNamespace];
            if (xmlSegmentNumber != null)
            {
                nSegmentNumber = XmlConvert.ToInt32(xmlSegmentNumber.InnerText);
                // GetAttribute returns an empty string for a missing attribute, so a missing or
                // empty lastSegment leaves fLastSegment false.
                string sLastSegment = xmlSegmentNumber.GetAttribute("lastSegment");
                if (sLastSegment != null && sLastSegment != string.Empty)
                    fLastSegment = XmlConvert.ToBoolean(sLastSegment);
            }

            // special for TRANSFER upload: OrderID
            if (m_fUpload && m_nEbicsVersion >= EbicsVersion.Ebics24)
            {
                // From version 2.4 on, the OrderID of an upload is taken from the response; for
                // older versions _BuildHeaderStatic sends a client-side OrderID instead.
                XmlElement xmlOrderID = xmlMutable["OrderID", m_sEbicsNamespace];
                if (xmlOrderID != null)
                {
                    string sOrderID = xmlOrderID.InnerText;
                    m_aOrder.OrderID = sOrderID;
                }
            }

            // The technical code and its report text come from the mutable header; the business
            // code comes from the body.
            string sTechnicalReturnCode = _GetElement(xmlMutable, "ReturnCode").InnerText;
            string sReportText = _GetElement(xmlMutable, "ReportText").InnerText;
            EbicsReturnCode aTechnicalReturnCode =
                    new EbicsReturnCode(sTechnicalReturnCode, sReportText, false);

            ///////////////////////////////////
            // Process the response body

            XmlElement xmlBody = _GetElement(xmlRoot, "body");
            // Both codes are stored on the order before any data is processed, and Execute reads
            // them from there after this method returns.
            EbicsReturnCode aBusinessReturnCode =
                    new EbicsReturnCode(_GetElement(xmlBody, "ReturnCode").InnerText, true);

            // Propagate all response return codes into the EBICS order object
            m_aOrder.SetReturnCodes(aTechnicalReturnCode, aBusinessReturnCode);

            // memorize the <TimestampBankParameter> for subsequent updates
            XmlElement xmlTimestampBankParameter = xmlBody["TimestampBankParameter", m_sEbicsNamespace];
            if (xmlTimestampBankParameter != null)
            {
                // RoundtripKind keeps the kind written in the text: a trailing Z gives Utc, an
                // offset gives Local, and no zone gives Unspecified.
                m_tTimestampBankParameter = XmlConvert.ToDateTime(
                    xmlTimestampBankParameter.InnerText,
                    XmlDateTimeSerializationMode.RoundtripKind);
            }

            // process <DataTransfer> if present
            XmlElement xmlDataTransfer = xmlBody["DataTransfer", m_sEbicsNamespace];
            if (xmlDataTransfer != null)
            {
                // Only downloads receive DataTransfer, so an upload response that contains one is
                // rejected.
                if (m_fUpload)
                    throw new EbicsException("Unexpected <DataTransfer> in response.");

                // The segment number and lastSegment flag read from the header decide whether this
                // data is stored, appended or ignored.
                _ProcessDownloadDataTransfer(xmlDataTransfer, nSegmentNumber, fLastSegment);
            }

            ///////////////////////////////////
            // UPLOAD: process acknowledgement, prepare next segment

            if (m_fOrderData && m_fUpload && m_nRequestType == EbicsRequestType.TransferRequest)
            {
                // Only upload transfer-phase responses acknowledge a segment. This moves
                // m_nSegmentNumber before the switch below compares it with m_nNumSegments.
                _AckUploadDataTransfer(aTechnicalReturnCode, nSegmentNumber);
            }

            ///////////////////////////////////
            // Select next step

            switch (m_nRequestType)
            {
                // Upload: after initialisation the exchange moves to transfer if there is order
                // data, or ends otherwise. Download: the initialisation response already carries
                // the first segment, so a set lastSegment flag goes straight to receipt.
                case EbicsRequestType.InitialisationRequest:
                    if (m_fUpload)
                    {
                        if (m_fOrderData)
                            m_nRequestType = EbicsRequestType.TransferRequest;
                        else
                            m_nRequestType = EbicsRequestType.None;
                        break;
                    }
                    if (fLastSegment)
                        m_nRequestType = EbicsRequestType.ReceiptRequest;
                    else
                        m_nRequestType = EbicsRequestType.TransferRequest;
                    break;

                case EbicsRequestType.TransferRequest:
                    if (m_fUpload)
                    {
                        // An upload ends once the acknowledged counter passes the last segment:
                        // with 2 segments, success for segment 2 makes the counter 3, and 3 > 2
                        // ends the exchange. A download keeps transferring until a response
                        // reports lastSegment.
                        if (m_nSegmentNumber > m_nNumSegments)
                            m_nRequestType = EbicsRequestType.None;
                        break;
                    }
                    if (fLastSegment)
                        m_nRequestType = EbicsRequestType.ReceiptRequest;
                    break;

                // After the receipt the exchange is over.
                case EbicsRequestType.ReceiptRequest:
                    m_nRequestType = EbicsRequestType.None;
                    break;

                // These request types need only one round trip.
                case EbicsRequestType.UnsecuredRequest:
                case EbicsRequestType.UnsignedRequest:
                case EbicsRequestType.NoPubKeyDigestsRequest:
                    m_nRequestType = EbicsRequestType.None;
                    break;
            }
            // True tells Execute that another request is needed.
            return (m_nRequestType != EbicsRequestType.None);
        }

        ///////////////////////////////////////////////////////////////////////
        // Private methods

        private XmlElement _BuildHeader(XmlDocument xmlDocument)
        {
            XmlElement xmlHeader = xmlDocument.CreateElement("header", m_sEbicsNamespace);
            // This attribute puts the whole header, static and mutable parts alike, into the
            // authentication digest.
            xmlHeader.SetAttribute("authenticate", "true");

            XmlElement xmlHeaderStatic = _BuildHeaderStatic(xmlDocument);
            xmlHeader.AppendChild(xmlHeaderStatic);

            XmlElement xmlHeaderMutable = _BuildHeaderMutable(xmlDocument);
            xmlHeader.AppendChild(xmlHeaderMutable);

            return xmlHeader;
        }

        private XmlElement _BuildHeaderStatic(XmlDocument xmlDocument)
        {
            XmlElement xmlHeaderStatic = xmlDocument.CreateElement("static", m_sEbicsNamespace);

            XmlElement xmlHostID = xmlDocument.CreateElement("HostID", m_sEbicsNamespace);
            // HostID is sent in every request type.
            xmlHostID.InnerText = m_aContact.HostID;
            xmlHeaderStatic.AppendChild(xmlHostID);

            // Request types with the InitMask bit carry the full subscriber and order description;
            // all other types identify the exchange by TransactionID alone.
            if ((m_nRequestType & EbicsRequestType.InitMask) != 0)
            {
                // <NonceElement> & timestamp
                // ONLY FOR STANDARD INITIALIZATION REQUESTS (INSTEAD OF SECURED
                // REQUEST TYPE)

                if ((m_nRequestType & EbicsRequestType.NonceMask) != 0)
                {
                    // Nonce and Timestamp are created anew each time such a request is built, and
                    // the timestamp is taken from the local clock.
                    m_sNonce = _CreateNonce();
                    m_tTimestamp = DateTime.Now;

                    XmlElement xmlHeaderNonce = xmlDocument.CreateElement("Nonce", m_sEbicsNamespace);
                    xmlHeaderNonce.InnerText = m_sNonce;
                    xmlHeaderStatic.AppendChild(xmlHeaderNonce);

                    XmlElement xmlHeaderTimestamp = xmlDocument.CreateElement("Timestamp", m_sEbicsNamespace);
                    // Utc mode converts the local DateTime.Now to UTC before formatting.
                    xmlHeaderTimestamp.InnerText = XmlConvert.ToString(
                        m_tTimestamp,
                        XmlDateTimeSerializationMode.Utc
                    );
                    xmlHeaderStatic.AppendChild(xmlHeaderTimestamp);
                }

                // <PartnerID> element
                XmlElement xmlPartnerID = xmlDocument.CreateElement("PartnerID", m_sEbicsNamespace);
                xmlPartnerID.InnerText = m_aContact.PartnerID;
                xmlHeaderStatic.AppendChild(xmlPartnerID);

                // <UserID> element
                XmlElement xmlUserID = xmlDocument.CreateElement("UserID", m_sEbicsNamespace);
                xmlUserID.InnerText = m_aContact.UserID;
                xmlHeaderStatic.AppendChild(xmlUserID);

                // <SystemID> element
                if (m_aContact.SystemID != null)
                {
                    XmlElement xmlSystemID = xmlDocument.CreateElement("SystemID", m_sEbicsNamespace);
                    xmlSystemID.InnerText = m_aContact.SystemID;
                    xmlHeaderStatic.AppendChild(xmlSystemID);
                }

                // <Product> element
                if (m_sProduct != null)
                {
                    XmlElement xmlProduct = xmlDocument.CreateElement("Product", m_sEbicsNamespace);
                    if (m_sProductInstituteID != null)
                        xmlProduct.SetAttribute("InstituteID", m_sProductInstituteID);
                    xmlProduct.SetAttribute("Language", m_sProductLanguage);
                    xmlProduct.InnerText = m_sProduct;
                    xmlHeaderStatic.AppendChild(xmlProduct);
                }

                // <OrderDetails> element
                XmlElement xmlOrderDetails = xmlDocument.CreateElement("OrderDetails", m_sEbicsNamespace);
                xmlHeaderStatic.AppendChild(xmlOrderDetails);

                // <OrderType> element
                XmlElement xmlOrderType = xmlDocument.CreateElement("OrderType", m_sEbicsNamespace);
                xmlOrderType.InnerText = m_aOrder.OrderType;
                xmlOrderDetails.AppendChild(xmlOrderType);

                // <OrderID> element (only for upload requests of versions before 2.4)
                if (m_fUpload && m_nEbicsVersion < EbicsVersion.Ebics24)
                {
                    // An OrderID already set on the order is kept; otherwise CreateNextOrderID
                    // supplies one and stores it on the order, so a rebuilt request reuses it.
                    if (m_aOrder.OrderID == null)
                        m_aOrder.OrderID = EbicsOrder.CreateNextOrderID();
                    XmlElement xmlOrderID = xmlDocument.CreateElement("OrderID", m_sEbicsNamespace);
                    xmlOrderID.InnerText = m_aOrder.OrderID;
                    xmlOrderDetails.AppendChild(xmlOrderID);
                }

                // <OrderAttribute> element
                XmlElement xmlOrderAttribute = xmlDocument.CreateElement("OrderAttribute", m_sEbicsNamespace);
                xmlOrderAttribute.InnerText = m_aOrder.OrderAttribute;
                xmlOrderDetails.AppendChild(xmlOrderAttribute);

                // <StandardOrderParams> element (FDL, FUL, XDL, XUL, PUB)
                if (m_aOrder.OrderParams != null)
                {
                    // OrderParams builds its own element for the version in use, and that element
                    // goes inside OrderDetails.
                    XmlElement xmlParams = m_aOrder.OrderParams.BuildXml(xmlDocument, m_nEbicsVersion);
                    xmlOrderDetails.AppendChild(xmlParams);
                }

                // <BankPubKeyDigests> element
                if (m_nRequestType == EbicsRequestType.InitialisationRequest)
                {
                    // Only standard initialisation requests list bank key digests, and each digest
                    // is added only if the contact already holds that bank key, so the element may
                    // stay empty.
                    XmlElement xmlBankPubKeyDigests =
                        xmlDocument.CreateElement("BankPubKeyDigests", m_sEbicsNamespace);
                    xmlHeaderStatic.AppendChild(xmlBankPubKeyDigests);

                    EbicsPubKeyInfo aBankPubKey = m_aContact.BankAuthenticationPubKey;
                    if (aBankPubKey != null)
                    {
                        XmlElement xmlAuthenticationPubKeyDigest =
                            aBankPubKey.BuildPubKeyDigestXml(xmlDocument, "Authentication", m_sEbicsNamespace);
                        xmlBankPubKeyDigests.AppendChild(xmlAuthenticationPubKeyDigest);
                    }

                    aBankPubKey = m_aContact.BankEncryptionPubKey;
                    if (aBankPubKey != null)
                    {
                        XmlElement xmlEncryptionPubKeyDigest =
                            aBankPubKey.BuildPubKeyDigestXml(xmlDocument, "Encryption", m_sEbicsNamespace);
                        xmlBankPubKeyDigests.AppendChild(xmlEncryptionPubKeyDigest);
                    }
                }

                // <SecurityMedium> element
                string sSecurityMedium;
                if (m_nRequestType == EbicsRequestType.NoPubKeyDigestsRequest) // '0000' sec. medium
                    sSecurityMedium = "0000";
                else
                    sSecurityMedium = m_aContact.SecurityMedium;

                // Every request type other than NoPubKeyDigestsRequest sends the contact's
                // SecurityMedium value unchanged.
                XmlElement xmlSecurityMedium = xmlDocument.CreateElement("SecurityMedium", m_sEbicsNamespace);
                xmlSecurityMedium.InnerText = sSecurityMedium;
                xmlHeaderStatic.AppendChild(xmlSecurityMedium);

                // <NumSegments> element
                if (m_nRequestType == EbicsRequestType.InitialisationRequest && m_fUpload)
                {
                    // Upload initialisation announces the segment count from
                    // _InitUploadDataTransfer; for example, 1,000,000 bytes of prepared data give
                    // 2.
                    XmlElement xmlNumSegments = xmlDocument.CreateElement("NumSegments", m_sEbicsNamespace);
                    xmlNumSegments.InnerText = XmlConvert.ToString(m_nNumSegments);
                    xmlHeaderStatic.AppendChild(xmlNumSegments);
                }
            }
            else
            {
                // <TransactionID> element
                XmlElement xmlTransactionID = xmlDocument.CreateElement("TransactionID", m_sEbicsNamespace);
                // This value was stored by ProcessResponse from an earlier response.
                xmlTransactionID.InnerText = m_sTransactionID;
                xmlHeaderStatic.AppendChild(xmlTransactionID);
            }

            return xmlHeaderStatic;
        }
        
        private XmlElement _BuildHeaderMutable(XmlDocument xmlDocument)
        {
            XmlElement xmlHeaderMutable = xmlDocument.CreateElement("mutable", m_sEbicsNamespace);

            // TransactionPhase appears only for types with the StandardMask bit, and the switch
            // throws for a type with that bit that is not one of the three phases.
            if ((m_nRequestType & EbicsRequestType.StandardMask) != 0)
            {
                // <TransactionPhase> element
                string sTransactionPhase;
                switch (m_nRequestType)
                {
                    case EbicsRequestType.InitialisationRequest:
                        sTransactionPhase = "Initialisation";
                        break;
                    case EbicsRequestType.TransferRequest:
                        sTransactionPhase = "Transfer";
                        break;
                    case EbicsRequestType.ReceiptRequest:
                        sTransactionPhase = "Receipt";
                        break;
                    default:
                        throw new InvalidOperationException();
                }

                XmlElement xmlTransactionPhase =
                    xmlDocument.CreateElement("TransactionPhase", m_sEbicsNamespace);
                xmlTransactionPhase.InnerText = sTransactionPhase;
                xmlHeaderMutable.AppendChild(xmlTransactionPhase);
            }

            if (m_nRequestType == EbicsRequestType.TransferRequest)
            {
                // <SegmentNumber> element
                XmlElement xmlSegmentNumber = xmlDocument.CreateElement("SegmentNumber", m_sEbicsNamespace);
                // Upload sends the number of the segment carried in this body; download sends the
                // number of the next segment it expects.
                xmlSegmentNumber.InnerText = XmlConvert.ToString(m_nSegmentNumber);
                // lastSegment is true only for the final upload segment (segment 2 of 2, for
                // example), and download transfer requests always send false.
                bool fLastSegment = (m_fUpload && (m_nNumSegments == m_nSegmentNumber));
                xmlSegmentNumber.SetAttribute(
                    "lastSegment",
                    fLastSegment ? "true" : "false"
                );
                xmlHeaderMutable.AppendChild(xmlSegmentNumber);
            }

            // <ReturnCode> element only in response messages
            // <ReportText> element only in response messages

            return xmlHeaderMutable;
        }

        private XmlElement _BuildBody(XmlDocument xmlDocument)
        {
            XmlElement xmlBody = xmlDocument.CreateElement("body", m_sEbicsNamespace);

            switch (m_nRequestType)
            {
                case EbicsRequestType.InitialisationRequest:
                case EbicsRequestType.TransferRequest:
                    // Download initialisation and transfer requests leave the body empty, because
                    // the data comes back in the response.
                    if (!m_fUpload)
                        break;
                    XmlElement xmlBodyDataTransfer = _BuildUploadDataTransfer(xmlDocument);
                    xmlBody.AppendChild(xmlBodyDataTransfer);
                    break;

                case EbicsRequestType.ReceiptRequest:
                    XmlElement xmlTransferReceipt = xmlDocument.CreateElement("TransferReceipt", m_sEbicsNamespace);
                    // Marked for authentication, so the receipt is covered by the AuthSignature
                    // digest.
                    xmlTransferReceipt.SetAttribute("authenticate", "true");
                    xmlBody.AppendChild(xmlTransferReceipt);

                    XmlElement xmlReceiptCode = xmlDocument.CreateElement("ReceiptCode", m_sEbicsNamespace);
                    xmlReceiptCode.InnerText = "0"; // okay
                    xmlTransferReceipt.AppendChild(xmlReceiptCode);
                    break;

                case EbicsRequestType.UnsecuredRequest:
                case EbicsRequestType.UnsignedRequest:
                    // Unsecured and unsigned requests also carry a DataTransfer, whose parts
                    // _BuildUploadDataTransfer chooses from the masks. NoPubKeyDigests requests
                    // get an empty body.
                    XmlElement xmlUnsecuredData =
                        _BuildUploadDataTransfer(xmlDocument);
                    xmlBody.AppendChild(xmlUnsecuredData);
                    break;
            }
            return xmlBody;
        }

        private void _InitUploadDataTransfer()
        {
            if (m_fEncrypted)
            {
                // The contact must already hold the bank encryption key. Its version selects the
                // cipher, which generates one transaction key for both order data and signature
                // data.
                m_aEncryptionPubKey = m_aContact.BankEncryptionPubKey;
                if (m_aEncryptionPubKey == null)
                    throw new InvalidOperationException("BankEncryptionPubKey");
                m_aCipher = EbicsCipherFactory.CreateCipher(m_aEncryptionPubKey.Version);
                if (m_aCipher == null)
                    throw new InvalidOperationException("BankEncryptionPubKey.Version");
                m_vbTransactionKey = m_aCipher.GenerateTransactionKey();
            }

            if (m_fOrderData)
            {
                EbicsDataBuffer aOrderData = m_aOrder.OrderData;
                // Zipping replaces the local reference with Zip's result; without zipping a clone
                // is taken. The encryption below changes the buffer it is given, so it never
                // touches m_aOrder.OrderData.
                if (m_fZipped)
                    aOrderData = EbicsZipper.Zip(aOrderData);
                else
                    aOrderData = aOrderData.Clone();
                // The sequence is zip, then encrypt; _ProcessDownloadDataTransfer applies the
                // reverse sequence to downloaded data.
                if (m_fEncrypted)
                    m_aCipher.Encrypt(m_vbTransactionKey, aOrderData);

                m_dOrderData = aOrderData;
            }

            if (m_fSignatureData)
            {
                // The signature XML for the current version is serialised fresh, so no clone is
                // needed before the same zip-then-encrypt sequence.
                EbicsDataBuffer aSignatureData = EbicsUtil.XmlToData(
                    m_aOrder.BuildUserSignatureDataXml(m_nEbicsVersion)
                );

                if (m_fZipped)
                    aSignatureData = EbicsZipper.Zip(aSignatureData);

                if (m_fEncrypted)
                    m_aCipher.Encrypt(m_vbTransactionKey, aSignatureData);

                m_dSignatureData = aSignatureData;
            }

            if (m_fOrderData)
            {
                // Ceiling division on the prepared (zipped and encrypted) length: 1,000,000 bytes
                // give (1,000,000 + 786,431) / 786,432 = 2 segments, and exactly 786,432 bytes
                // give 1.
                m_nNumSegments = (m_dOrderData.Length + MAXSEGMENTLENGTH - 1) / MAXSEGMENTLENGTH;
                // Counting starts at 1, the number sent with the first transfer request.
                m_nSegmentNumber = 1;
            }
        }

        private XmlElement _BuildUploadDataTransfer(XmlDocument xmlDocument)
        {
            XmlElement xmlDataTransfer =
                xmlDocument.CreateElement("DataTransfer", m_sEbicsNamespace);

            // The transaction key is sent only in the initialisation request: encrypted with the
            // bank's public key, Base64-encoded, and paired with the digest that identifies which
            // bank key was used.
            if (m_fEncrypted && m_nRequestType == EbicsRequestType.InitialisationRequest)
            {
                XmlElement xmlDataEncryptionInfo =
                    xmlDocument.CreateElement("DataEncryptionInfo", m_sEbicsNamespace);
                xmlDataEncryptionInfo.SetAttribute("authenticate", "true");
                xmlDataTransfer.AppendChild(xmlDataEncryptionInfo);

                XmlElement xmlEncryptionPubKeyDigest =
                    m_aEncryptionPubKey.BuildPubKeyDigestXml(
                        xmlDocument, "EncryptionPubKeyDigest", m_sEbicsNamespace
                    );
                xmlDataEncryptionInfo.AppendChild(xmlEncryptionPubKeyDigest);

                EbicsDataBuffer aTransactionKey = new EbicsDataBuffer(m_aEncryptionPubKey.Encrypt(m_vbTransactionKey));
                XmlElement xmlTransactionKey = xmlDocument.CreateElement("TransactionKey", m_sEbicsNamespace);
                xmlTransactionKey.InnerText = aTransactionKey.ToBase64();
                xmlDataEncryptionInfo.AppendChild(xmlTransactionKey);
            }

            // Signature data goes whole into every request type that has the SignatureDataMask
            // bit.
            if (m_fSignatureData &&
                (m_nRequestType & EbicsRequestType.SignatureDataMask) != 0)
            {
                XmlElement xmlSignatureData =
                    xmlDocument.CreateElement("SignatureData", m_sEbicsNamespace);
                xmlSignatureData.SetAttribute("authenticate", "true");
                xmlSignatureData.InnerText = m_dSignatureData.ToBase64();
                xmlDataTransfer.AppendChild(xmlSignatureData);
            }

            if (m_fOrderData &&
                (m_nRequestType & EbicsRequestType.OrderDataUploadMask) != 0)
            {
                // Segment n starts at (n - 1) * MAXSEGMENTLENGTH. For 1,000,000 bytes, segment 1
                // is 786,432 bytes at offset 0 and segment 2 is the remaining 213,568 bytes at
                // offset 786,432.
                int nOffset = 0;
                if (m_nSegmentNumber > 1)
                    nOffset = (m_nSegmentNumber - 1) * MAXSEGMENTLENGTH;
                int nLength = Math.Min(MAXSEGMENTLENGTH, m_dOrderData.Length - nOffset);
                // The segment is described by the prepared buffer's byte array, its own Offset
                // plus nOffset, and nLength, so a buffer that does not start at index 0 is
                // handled.
                EbicsDataBuffer aSegment = new EbicsDataBuffer(m_dOrderData.Bytes, m_dOrderData.Offset + nOffset, nLength);

                XmlElement xmlOrderData = xmlDocument.CreateElement("OrderData", m_sEbicsNamespace);
                xmlOrderData.InnerText = aSegment.ToBase64();
                xmlDataTransfer.AppendChild(xmlOrderData);
            }

            return xmlDataTransfer;
        }

        private void _AckUploadDataTransfer(EbicsReturnCode aReturnCode, int nSegmentNumber)
        {
            // Success moves to the next segment. Any error other than 061101 leaves the counter
            // unchanged, and Execute then leaves its loop.
            if (aReturnCode.Success)
            {
                m_nSegmentNumber++;
                return;
            }
            // For 061101 the bank's SegmentNumber decides where to resume: a reported 3 makes 4
            // the next segment sent, whatever the local counter held. Without a SegmentNumber the
            // exchange cannot resynchronise, so it throws.
            if (aReturnCode.ReturnCode == EbicsReturnCode.EBICS_TX_RECOVERY_SYNC)
            {
                if (nSegmentNumber != 0)
                {
                    m_nSegmentNumber = nSegmentNumber + 1;
                    return;
                }
                throw new EbicsException("Missing SegmentNumber with EBICS_TX_RECOVERY_SYNC.");
            }
        }

        private void _InitDownloadDataTransfer()
        {
            // No segment count is known until the initialisation response, and segment 1 is
            // expected first.
            m_nNumSegments = 0;
            m_nSegmentNumber = 1;
        }

        private void _ProcessDownloadDataTransfer(XmlElement xmlDataTransfer, int nSegmentNumber, bool fLastSegment)
        {
            // DataEncryptionInfo identifies the subscriber key the bank used. That key is fetched
            // from the security medium by the Version attribute and accepted only if both its
            // digest algorithm and its Base64 digest match the response.
            XmlElement xmlDataEncryptionInfo = xmlDataTransfer["DataEncryptionInfo", m_sEbicsNamespace];
            if (xmlDataEncryptionInfo != null)
            {
                XmlElement xmlDigest = _GetElement(xmlDataEncryptionInfo, "EncryptionPubKeyDigest");

                string sDigestAlgorithm = xmlDigest.GetAttribute("Algorithm");
                EbicsSecurityCode nEncryptionVersion =
                        EbicsSecurity.CodeFromString(xmlDigest.GetAttribute("Version"));

                m_aEncryptionPubKey = m_aSecurityMedium.GetPubKey(m_aContact, nEncryptionVersion);
                if (m_aEncryptionPubKey == null)
                    throw new EbicsException("EncryptionPubKeyDigest key not found.");

                if (m_aEncryptionPubKey.PubKeyDigestAlgorithm != sDigestAlgorithm)
                    throw new EbicsException("Unexpected EncryptionPubKeyDigest@Algorithm.");

                string sDigest = m_aEncryptionPubKey.GetPubKeyDigest().ToBase64();
                if (sDigest != xmlDigest.InnerText)
                    throw new EbicsException("Unexpected EncryptionPubKeyDigest.");

                // The cipher is chosen by the same version. The transaction key is then recovered
                // by having the security medium decrypt the TransactionKey text.
                m_aCipher = EbicsCipherFactory.CreateCipher(nEncryptionVersion);
                if (m_aCipher == null)
                    throw new EbicsException("Unexpected EncryptionPubKeyDigest.Version");

                EbicsDataBuffer aEncryptedTransactionKey =
                        new EbicsDataBuffer(_GetElement(xmlDataEncryptionInfo, "TransactionKey").InnerText);

                m_vbTransactionKey = m_aSecurityMedium.Decrypt(
                    m_aContact, nEncryptionVersion, aEncryptedTransactionKey.ToArray()
                );
            }

            XmlElement xmlOrderData = xmlDataTransfer["OrderData", m_sEbicsNamespace];
            if (xmlOrderData != null)
            {
                // The segment buffer is built from the OrderData element's text.
                EbicsDataBuffer aSegment = new EbicsDataBuffer(xmlOrderData.InnerText);

                if (m_nNumSegments == 0) // old protocol, no segmentation
                {
                    // Without an announced segment count the data is taken as complete and decoded
                    // at once, whatever the header said about lastSegment.
                    m_dOrderData = aSegment;
                    fLastSegment = true;
                }
                else
                {
                    // Segments must arrive in order: a number beyond the expected one aborts; the
                    // expected one is stored if it is the first and appended otherwise, and it
                    // advances the counter; a lower number that is already held is ignored.
                    if (nSegmentNumber > m_nSegmentNumber)  // mixed up download
                        throw new EbicsException("Unexpected <SegmentNumber> in response.");
                    if (nSegmentNumber == m_nSegmentNumber)
                    {
                        if (nSegmentNumber == 1)
                        {
                            m_dOrderData = aSegment;
                        }
                        else
                        {
                            m_dOrderData.AppendDataBuffer(aSegment);
                        }
                        m_nSegmentNumber++;
                    }
                }
                // Decoding waits for the last segment and runs decryption before unzipping. The
                // result replaces m_dOrderData and is handed to the order, which processes it for
                // this version.
                if (fLastSegment)
                {
                    if (m_fEncrypted)
                    {
                        m_aCipher.Decrypt(m_vbTransactionKey, m_dOrderData);
                    }
                    if (m_fZipped)
                    {
                        m_dOrderData = EbicsZipper.Unzip(m_dOrderData);
                    }
                    m_aOrder.OrderData = m_dOrderData;
                    m_aOrder.ProcessResponseOrderData(m_nEbicsVersion);
                }
            }
        }

        private void _AuthSignature(XmlDocument xmlDocument, XmlElement xmlHeader)
        {
            // Every element with authenticate='true' (header, and where present
            // DataEncryptionInfo, SignatureData and TransferReceipt) is canonicalised as one set
            // and digested with the algorithm of the contact's authentication version.
            EbicsDataBuffer aAuthenticationDataCanon =
                EbicsCanonicalizer.CanonicalXml(xmlDocument.SelectNodes("//*[@authenticate='true']"));

            EbicsSecurity aSignatureSecurity = new EbicsSecurity(m_aContact.AuthenticationVersion);

            /////////////////////////////////
            // Digest authenticated data

            EbicsDataBuffer aClearedDigest =
                aAuthenticationDataCanon.ComputeDigest(
                    CryDigestFactory.Create(aSignatureSecurity.GetDigestAlgorithm())
                    );

            ////////////////////////////////////////////////////////////
            // create DOM tree of AuthSignature, ds:SignedInfo element

            XmlElement xmlAuthSignature =
                xmlDocument.CreateElement("AuthSignature", m_sEbicsNamespace);
            // AuthSignature goes directly after the header. It has no authenticate attribute and
            // the digest was taken before it existed, so the signature never covers itself.
            xmlHeader.ParentNode.InsertAfter(xmlAuthSignature, xmlHeader);

            // SignedInfo records the canonicalisation, signature and digest algorithms, plus a
            // Reference whose XPointer URI selects the same authenticate='true' elements that were
            // digested.
            XmlElement xmlDsSignedInfo =
                xmlDocument.CreateElement("ds", "SignedInfo", "http://www.w3.org/2000/09/xmldsig#");
            xmlAuthSignature.AppendChild(xmlDsSignedInfo);

            XmlElement xmlDsCanonicalizationMethod =
                xmlDocument.CreateElement("ds", "CanonicalizationMethod", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsCanonicalizationMethod.SetAttribute(
                "Algorithm",
                "http://www.w3.org/TR/2001/REC-xml-c14n-20010315"
            );
            xmlDsSignedInfo.AppendChild(xmlDsCanonicalizationMethod);

            XmlElement xmlDsSignatureMethod =
                xmlDocument.CreateElement("ds", "SignatureMethod", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsSignatureMethod.SetAttribute(
                "Algorithm",
                aSignatureSecurity.GetSignatureAlgorithmUri()
            );
            xmlDsSignedInfo.AppendChild(xmlDsSignatureMethod);

            XmlElement xmlDsReference =
                xmlDocument.CreateElement("ds", "Reference", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsReference.SetAttribute(
                "URI",
                "#xpointer(//*[@authenticate='true'])"
            );
            xmlDsSignedInfo.AppendChild(xmlDsReference);

            XmlElement xmlDsTransforms =
                xmlDocument.CreateElement("ds", "Transforms", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsReference.AppendChild(xmlDsTransforms);

            XmlElement xmlDsTransform =
                xmlDocument.CreateElement("ds", "Transform", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsTransform.SetAttribute(
                "Algorithm",
                "http://www.w3.org/TR/2001/REC-xml-c14n-20010315"
            );
            xmlDsTransforms.AppendChild(xmlDsTransform);

            XmlElement xmlDsDigestMethod =
                xmlDocument.CreateElement("ds", "DigestMethod", "http://www.w3.org/2000/09/xmldsig#");
            xmlDsDigestMethod.SetAttribute(
                "Algorithm",
                aSignatureSecurity.GetDigestAlgorithmUri()
            );
            xmlDsReference.AppendChild(xmlDsDigestMethod);

            XmlElement xmlDsDigestValue =
                xmlDocument.CreateElement("ds", "DigestValue", "http://www.w3.org/2000/09/xmldsig#");
            // DigestValue holds the Base64 form of the digest computed at the start of this
            // method.
            xmlDsDigestValue.InnerText = aClearedDigest.ToBase64();
            xmlDsReference.AppendChild(xmlDsDigestValue);

            /////////////////////////////////
            // sign ds:SignedInfo element

            EbicsDataBuffer aSignedInfoCanonicalized =
                EbicsCanonicalizer.CanonicalXml(xmlDsSignedInfo);

            // SignedInfo is canonicalised and digested with the same algorithm, and the security
            // medium signs that hash for this contact and authentication version.
            EbicsDataBuffer aToBeSignedHash =
                aSignedInfoCanonicalized.ComputeDigest(
                    CryDigestFactory.Create(aSignatureSecurity.GetDigestAlgorithm())
                    );

            EbicsDataBuffer aSignature = new EbicsDataBuffer(
                m_aSecurityMedium.SignHash(m_aContact,
                                           aSignatureSecurity.Code,
                                           aToBeSignedHash.ToArray())
            );

            XmlElement xmlAuthSignatureValue =
                xmlDocument.CreateElement("ds", "SignatureValue", "http://www.w3.org/2000/09/xmldsig#");
            // The Base64 signature follows SignedInfo and completes AuthSignature.
            xmlAuthSignatureValue.InnerText = aSignature.ToBase64();
            xmlAuthSignature.AppendChild(xmlAuthSignatureValue);
        }

        private static string _CreateNonce()
        {
            // Hex text of 16 random bytes, created fresh on every call.
            return CryUtil.HexFromByteArray(CryRandom.GetRandomBytes(16));
        }

        /// <summary>
        /// Finds a direct child in the EBICS namespace. Optional elements elsewhere use the indexer
        /// directly, which yields null; this method throws EbicsException naming the missing
        /// element.
        /// </summary>
        private XmlElement _GetElement(XmlElement xmlParentElement, string sElementName)
        {
            XmlElement xmlElement =
                xmlParentElement[sElementName, m_sEbicsNamespace];
            if (xmlElement == null)
                throw new EbicsException("Required <" + sElementName + "> element missing.");
            return xmlElement;
        }
    }
}
