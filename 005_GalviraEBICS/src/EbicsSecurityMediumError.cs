/*
 * Turns a security medium type plus an error code into a localized message text. GetErrorText
 * picks one of three private mappers by medium type: key file, smart card or void medium. Each
 * mapper maps known codes to text resource keys looked up through Galvira.Util.Txt. For any other
 * code, each one falls back to a formatted generic message that carries the numeric code. Smart
 * card codes also include a range of wrong-PIN values the enum does not name, held as private
 * constants. The class keeps no state and cannot be instantiated.
 */
using System;

namespace Galvira.EBICS
{
	//*************************************************************************
	//  Class: EbicsSecurityMediumError
	//
	/// <summary>
	/// This class contains static members for error handling of security media
	/// <see cref="IEbicsSecurityMedium"/>.
	/// </summary>
	//*************************************************************************

	public sealed class EbicsSecurityMediumError
	{
        // Constants

        private const EbicsSecurityMediumErrorCode SMARTCARD_FATALWRONGPIN =
            (EbicsSecurityMediumErrorCode)0x63C0;
        /// <summary>
        /// These constants are typed as the enum so they can serve as case labels in the smart card
        /// switch. That gives these two numeric codes their own messages even though the enum has
        /// no named members for them.
        /// </summary>
        private const EbicsSecurityMediumErrorCode SMARTCARD_FINALWRONGPIN =
            (EbicsSecurityMediumErrorCode)0x63C1;
        /// <summary>
        /// Inclusive bounds of the wrong-PIN range tested in the default branch of
        /// _GetSmartCardError. The range starts right after the two single codes above, so the
        /// three cases never overlap. The bounds are plain ints because they are compared with the
        /// error code cast to int.
        /// </summary>
        private const int SMARTCARD_WRONGPIN_MIN = 0x63C2;
        private const int SMARTCARD_WRONGPIN_MAX = 0x63CF;

        //---------------------------------------------------------------------
        // Constructor: EbicsSecurityMediumError
        //
        //---------------------------------------------------------------------

        private EbicsSecurityMediumError()
        {
            // Static class.
        }

        //---------------------------------------------------------------------
        // Member: GetErrorText
        //
        /// <summary>
		/// Returns a text string describing an error.
		/// </summary>
		/// <param name="nSecurityMediumType">The type of security medium (file,
		/// smart card etc).</param>
        /// <param name="sSecurityMediumID">The ID of the security medium.</param>
		/// <param name="nErrorCode">Error code of the error. The value can be
		/// retrieved from the <see cref="IEbicsSecurityMedium.LastError"/>
		/// property from an <see cref="IEbicsSecurityMedium"/> object.</param>
		/// <returns>The text describing the error.</returns>
        /// <remarks>
		/// The <paramref name="sSecurityMediumID"/> parameter is only used for
		/// errors originating from the file based security medium.
		/// </remarks>
        //---------------------------------------------------------------------

        public static string GetErrorText(
            EbicsSecurityMediumType nSecurityMediumType,
            string sSecurityMediumID,
            EbicsSecurityMediumErrorCode nErrorCode
            )
        {
            // Only the file branch uses the medium ID; the smart card and void branches ignore it.
            // Any medium type other than these three throws ArgumentException instead of returning
            // a text.
            switch (nSecurityMediumType)
            {
                case EbicsSecurityMediumType.File:

                    return _GetKeyFileError(sSecurityMediumID, nErrorCode);

                case EbicsSecurityMediumType.SmartCard:

                    return _GetSmartCardError(nErrorCode);

                case EbicsSecurityMediumType.Void:

                    return _GetVoidError(nErrorCode);

                default:

                    throw new System.ArgumentException();
            }
        }

        //---------------------------------------------------------------------
        // Member: _GetSmartCardError
        //
        //---------------------------------------------------------------------

        private static string _GetSmartCardError(EbicsSecurityMediumErrorCode nError)
        {
            switch (nError)
            {
                case EbicsSecurityMediumErrorCode.WrongSecurityMedia:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardWrongSecurityMedia");

                case EbicsSecurityMediumErrorCode.NoSecurityMedia:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardNoSecurityMedia");

                case EbicsSecurityMediumErrorCode.BadSecurityMediaID:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardBadSecurityMediaID");

                case EbicsSecurityMediumErrorCode.BlockedSecurityMedium:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardBlockedSecurityMedium");

                case EbicsSecurityMediumErrorCode.NoPIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardNoPIN");

                // BadPIN and WrongPIN share one message for smart cards.
                case EbicsSecurityMediumErrorCode.BadPIN:
                case EbicsSecurityMediumErrorCode.WrongPIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardBadPIN");

                case EbicsSecurityMediumErrorCode.MustChangePIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardMustChangePIN");

                case EbicsSecurityMediumErrorCode.Cancelled:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardCancelled");

                // Matched before the default branch, so these two codes never reach the range test
                // below.
                case SMARTCARD_FATALWRONGPIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardFatalWrongPIN");

                case SMARTCARD_FINALWRONGPIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_SmartCardFinalWrongPIN");

                default:

                    // Codes not matched by any case are examined as plain integers.
                    int iCode = (int)nError;

                    // Example: 0x63C5 lies within 0x63C2..0x63CF, so iCode & 0x0F gives 5, and
                    // that 5 is inserted into the wrong-PIN message. 0x63C0 and 0x63C1 never get
                    // here because their own cases match first.
                    if (iCode >= SMARTCARD_WRONGPIN_MIN &&
                        iCode <= SMARTCARD_WRONGPIN_MAX)
                    {
                        return Galvira.Util.Txt.Format(
                            "EbicsSecurityMediumError_SmartCardWrongPIN",
                            (iCode & 0x0F)
                            );
                    }

                    // Any other code, including ones just outside the wrong-PIN range, yields the
                    // generic smart card message with the full integer code.
                    return Galvira.Util.Txt.Format(
                        "EbicsSecurityMediumError_SmartCardError",
                        iCode
                        );
            }
        }

        //---------------------------------------------------------------------
        // Member: _GetKeyFileError
        //
        //---------------------------------------------------------------------

        private static string _GetKeyFileError(
            string sFileName,
            EbicsSecurityMediumErrorCode nError
            )
        {
            switch (nError)
            {
                case EbicsSecurityMediumErrorCode.Cancelled:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_KeyFileCancelled");

                case EbicsSecurityMediumErrorCode.BlockedSecurityMedium:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_KeyFileBlockedSecurityMedium");

                case EbicsSecurityMediumErrorCode.BadSecurityMediaID:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_KeyFileBadSecurityMediaID");

                case EbicsSecurityMediumErrorCode.NoSecurityMedia:

                    return Galvira.Util.Txt.Format(
                        "EbicsSecurityMediumError_KeyFileNoSecurityMedia", sFileName
                        );

                case EbicsSecurityMediumErrorCode.WrongSecurityMedia:

                    return Galvira.Util.Txt.Format(
                        "EbicsSecurityMediumError_KeyFileWrongSecurityMedia", sFileName
                        );

                // All four PIN-related codes collapse into one wrong-PIN message for key files, so
                // NoPIN and MustChangePIN read the same as a bad PIN.
                case EbicsSecurityMediumErrorCode.BadPIN:
                case EbicsSecurityMediumErrorCode.NoPIN:
                case EbicsSecurityMediumErrorCode.WrongPIN:
                case EbicsSecurityMediumErrorCode.MustChangePIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_KeyFileWrongPIN");

                default:

                    // Unlisted codes, including smart-card-only values, produce the generic key
                    // file message with the code as an integer.
                    return Galvira.Util.Txt.Format(
                        "EbicsSecurityMediumError_KeyFileError",
                        (int)nError
                        );
            }
        }

        //---------------------------------------------------------------------
        // Member: _GetVoidError
        //
        //---------------------------------------------------------------------

        private static string _GetVoidError(EbicsSecurityMediumErrorCode nError)
        {
            // The void medium distinguishes only cancellation and a bad or wrong PIN. Everything
            // else gets the generic message with the numeric code.
            switch (nError)
            {
                case EbicsSecurityMediumErrorCode.Cancelled:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_VoidCancelled");

                case EbicsSecurityMediumErrorCode.BadPIN:
                case EbicsSecurityMediumErrorCode.WrongPIN:

                    return Galvira.Util.Txt.Get("EbicsSecurityMediumError_VoidWrongPIN");

                default:

                    return Galvira.Util.Txt.Format(
                        "EbicsSecurityMediumError_VoidError",
                        (int)nError
                        );
            }
        }
	}
}
