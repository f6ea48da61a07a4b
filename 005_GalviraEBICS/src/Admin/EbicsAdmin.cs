/*
 * Wraps the EBICS administration calls of an EbicsContact with dialogs for a Windows Forms caller.
 * The INI, HIA and HPB methods share one sequence: the contact authenticates its security medium,
 * a non-modal progress form opens, the contact call runs, and a finally block releases the medium
 * and closes the form before any result is shown. A null medium from AuthenticateSecurityMedium
 * ends each method quietly. Downloaded bank keys reach the contact only through AcceptBankKeys
 * after the user confirms their fingerprints. The user key letter fills placeholders in an
 * embedded HTML template, is written to the temp folder and is opened with the program registered
 * for it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Galvira.Util;
using Galvira.Windows.Forms;

namespace Galvira.EBICS.Admin
{
   /// <summary>
   /// Provides access to EBICS administration functions.
   ///
   /// Provides public static methods that can be called by applications.
   /// The methods are delegated to the corresponding EbicsContact object.
   /// </summary>
   /// <remarks>
   /// Although it does not fit the class naming conventions, this is the one
   /// and only public class for the Admin DLL. This way we keep the Admin DLL
   /// easily exchangeable.
   /// </remarks>
   ///
   public sealed class EbicsAdmin
   {
      /// <summary>
      /// Returns the order produced by aContact.SendUserKey, or null when no security medium was
      /// authenticated, in which case no progress or result dialog appears.
      /// </summary>
      public static EbicsOrderINI SendUserKey(Form aParentForm, EbicsContact aContact)
      {
         // Both arguments are required, and the exception carries no parameter name.
         if (aParentForm == null || aContact == null)
            throw new ArgumentNullException();

         EbicsOrderINI aIniOrder = null;

                  IEbicsSecurityMedium aSecurityMedium =
                     aContact.AuthenticateSecurityMedium();

                  if (aSecurityMedium != null)
                  {
                     // The progress form is shown before the blocking contact call, so it stays on
                     // screen while the order is sent.
                     ProgressForm aProgressForm =
                        _ShowProgressForm(aParentForm);

                     try
                     {
                        aIniOrder = aContact.SendUserKey(aSecurityMedium);
                     }
                     finally
                     {
                        // Because these calls sit in finally, the medium is released and the
                        // progress form closed even if SendUserKey throws; the exception then
                        // propagates and no result dialog is shown.
                        aSecurityMedium.Release();
                        aProgressForm.Close();
                     }

                     // Runs only after the progress form has closed, and shows nothing if the
                     // order is null.
                     _ShowAdminOrderResult(aParentForm, aIniOrder);
                  }
         return aIniOrder;
      }

      /// <summary>
      /// Sends public EBICS order HIA using participant's security medium.
      /// </summary>
      /// <param name="aParentForm">Parent form.</param>
       public static EbicsOrderHIA SendSystemKeys(Form aParentForm, EbicsContact aContact)
      {
         if (aParentForm == null || aContact == null)
            throw new ArgumentNullException();

         EbicsOrderHIA aHiaOrder = null;

                  IEbicsSecurityMedium aSecurityMedium =
                     aContact.AuthenticateSecurityMedium();

                  if (aSecurityMedium != null)
                  {
                     ProgressForm aProgressForm =
                        _ShowProgressForm(aParentForm);

                     try
                     {
                        // Follows the same authenticate, progress, release and report sequence as
                        // SendUserKey, with the HIA order in place of INI.
                        aHiaOrder = aContact.SendSystemKeys(aSecurityMedium);
                     }
                     finally
                     {
                        aSecurityMedium.Release();
                        aProgressForm.Close();
                     }

                     _ShowAdminOrderResult(aParentForm, aHiaOrder);
                  }
         return aHiaOrder;
      }

      /// <summary>
      /// Downloads public EBICS order HPB from bank system.
      /// </summary>
      /// <param name="aParentForm">Parent window of progress dialog.</param>
      public static void SyncBankKeys(Form aParentForm, EbicsContact aContact)
      {
         if (aParentForm == null || aContact == null)
           throw new ArgumentNullException();

                  IEbicsSecurityMedium aSecurityMedium =
                     aContact.AuthenticateSecurityMedium();

                  if (aSecurityMedium != null)
                  {
                     ProgressForm aProgressForm =
                        _ShowProgressForm(aParentForm);

                     EbicsOrderHPB aHpbOrder = null;

                     try
                     {
                        // The finally below runs before the order is examined, so the medium is
                        // already released when the bank keys are checked.
                        aHpbOrder = aContact.DownloadBankKeys(aSecurityMedium);
                     }
                     finally
                     {
                        aSecurityMedium.Release();
                        aProgressForm.Close();
                     }

                     // The keys are offered for acceptance only if the order succeeded and both
                     // key infos are present. Otherwise the result dialog is shown, and it shows
                     // nothing for a null order.
                     if (
                        aHpbOrder != null &&
                        aHpbOrder.Success &&
                        aHpbOrder.AuthenticationPubKeyInfo != null &&
                        aHpbOrder.EncryptionPubKeyInfo != null
                        )
                     {
                        // The boolean result is not used, and on this path no order result dialog
                        // appears.
                        AcceptBankKeys(
                           aContact,
                           aHpbOrder.AuthenticationPubKeyInfo,
                           aHpbOrder.EncryptionPubKeyInfo
                           );
                     }
                     else
                     {
                           _ShowAdminOrderResult(aParentForm, aHpbOrder);
                     }
                  }
      }

      /// <summary>
      /// Accepts bank authentication and encryption keys after verification.
      /// </summary>
      public static bool AcceptBankKeys(
            EbicsContact aContact,
            EbicsPubKeyInfo aAuthKey, EbicsPubKeyInfo aEncKey
         )
      {
         if (aContact == null || aAuthKey == null || aEncKey == null)
            throw new ArgumentNullException();

         // Both fingerprints are passed to the warning text so that the user confirms exactly
         // these keys.
         string sAuthFp = EbicsUtil.FormatFingerprint(aAuthKey);
         string sEncFp = EbicsUtil.FormatFingerprint(aEncKey);

         // A true return from Txt.ShowWarning stores both keys. A false return leaves the contact
         // unchanged and returns false.
         if (Txt.ShowWarning(
            "EbicsAdmin_VerifyBankKeys",
            sAuthFp, sEncFp
            )
            )
         {
            // BeginUpdate and EndUpdate enclose both assignments, so the two bank keys are changed
            // in a single update of the contact.
            aContact.BeginUpdate();

            aContact.BankAuthenticationPubKey = aAuthKey;
            aContact.BankEncryptionPubKey = aEncKey;

            aContact.EndUpdate();

            return true;
         }
         else
         {
            return false;
         }
      }

      /// <summary>
      /// Generates a .html file for filling an user key initialization letter.
      /// </summary>
      public static void GenerateUserKeysIniLetter(EbicsContact aContact)
      {
        if (aContact == null)
            throw new ArgumentNullException();

         // This overload authenticates the medium and releases it afterwards. The overload that
         // takes a medium leaves its release to the caller.
         IEbicsSecurityMedium aSecurityMedium =
            aContact.AuthenticateSecurityMedium();

         if (aSecurityMedium != null)
         {
            try
            {
               GenerateUserKeysIniLetter(aContact, aSecurityMedium);
            }
            finally
            {
               aSecurityMedium.Release();
            }
         }
      }

      /// <summary>
      /// Generates a .html file with key infos for the user key ini letter.
      /// </summary>
      public static void GenerateUserKeysIniLetter(
         EbicsContact aContact, IEbicsSecurityMedium aSecMedia
         )
      {
         if (aContact == null || aSecMedia == null)
            throw new ArgumentNullException();

         // A null result means at least one user key was missing and the user was already told, so
         // the flag is kept and no file is written.
         string sIniLetter = GenerateUserKeysIniLetter(
            _LoadStringResource("EbicsUserKeysIniLetter.htm"),
            aContact, aSecMedia);

         if (sIniLetter == null)
            return;

         // The flag is cleared once the letter text exists, before the file is written and opened.
         aContact.Parameters["IniLetterNeeded"] = false;

         _ShowDocument("EbicsUserKeysIniLetter.html", sIniLetter);
      }

      /// <summary>
      /// Returns the filled template, or null after an info message when any of the three public
      /// keys cannot be read from the medium.
      /// </summary>
      public static string GenerateUserKeysIniLetter(
         string sIniLetterTemplate,
         EbicsContact aContact, IEbicsSecurityMedium aSecMedia
         )
      {
         if (
            sIniLetterTemplate == null ||
            aContact == null ||
            aSecMedia == null
            )
         {
            throw new ArgumentNullException();
         }

         // Each key is looked up by the version the contact stores for that role: signature,
         // authentication or encryption.
         EbicsPubKeyInfo aSigKey =
            aSecMedia.GetPubKey(aContact, aContact.SignatureVersion);

         EbicsPubKeyInfo aAuthKey =
            aSecMedia.GetPubKey(aContact, aContact.AuthenticationVersion);

         EbicsPubKeyInfo aEncKey =
            aSecMedia.GetPubKey(aContact, aContact.EncryptionVersion);

         if (aSigKey == null || aAuthKey == null || aEncKey == null)
         {
            Txt.ShowInfo("EbicsAdmin_NoUserKeysForIniLetter");
            return null;
         }

         string sSigFp = EbicsUtil.FormatFingerprint(aSigKey);
         string sAuthFp = EbicsUtil.FormatFingerprint(aAuthKey);
         string sEncFp = EbicsUtil.FormatFingerprint(aEncKey);

         // 8000 is only the initial capacity, and the builder grows as needed for larger
         // templates.
         StringBuilder sbIniLetter = new StringBuilder(8000);
         sbIniLetter.Append(sIniLetterTemplate);

         // replace content in template
         sbIniLetter.Replace("<%DATETIME%>", DateTime.Now.ToString());
         // StringBuilder.Replace substitutes every occurrence, so a placeholder may appear several
         // times, and one absent from the template is simply skipped.
         sbIniLetter.Replace("<%USERID%>", aContact.UserID);
         sbIniLetter.Replace("<%PARTNERID%>", aContact.PartnerID);

         // signature key
         sbIniLetter.Replace("<%SIGNATUREVERSION%>",
            EbicsSecurity.CodeToString(aSigKey.Version)
            );
         // The signature key uses the unprefixed names EXPONENT, MODULUS and HASH. Each
         // placeholder begins with "<%", so "<%EXPONENT%>" never matches inside
         // "<%AUTHENTICATIONEXPONENT%>", and the order of the replacements does not matter.
         sbIniLetter.Replace(
            "<%EXPONENT%>",
            EbicsUtil.FormatHex(aSigKey.Exponent.ToArray(), 16)
            );
         sbIniLetter.Replace(
            "<%MODULUS%>",
            EbicsUtil.FormatHex(aSigKey.Modulus.ToArray(), 16)
            );
         sbIniLetter.Replace("<%HASH%>", sSigFp);

         // authentication key
         sbIniLetter.Replace("<%AUTHENTICATIONVERSION%>",
            EbicsSecurity.CodeToString(aAuthKey.Version)
            );
         sbIniLetter.Replace(
            "<%AUTHENTICATIONEXPONENT%>",
            EbicsUtil.FormatHex(aAuthKey.Exponent.ToArray(), 16)
            );
         sbIniLetter.Replace(
            "<%AUTHENTICATIONMODULUS%>",
            EbicsUtil.FormatHex(aAuthKey.Modulus.ToArray(), 16)
            );
         sbIniLetter.Replace("<%AUTHENTICATIONHASH%>", sAuthFp);

         // encryption key
         sbIniLetter.Replace("<%ENCRYPTIONVERSION%>",
            EbicsSecurity.CodeToString(aEncKey.Version)
            );
         sbIniLetter.Replace(
            "<%ENCRYPTIONEXPONENT%>",
            EbicsUtil.FormatHex(aEncKey.Exponent.ToArray(), 16)
            );
         sbIniLetter.Replace(
            "<%ENCRYPTIONMODULUS%>",
            EbicsUtil.FormatHex(aEncKey.Modulus.ToArray(), 16)
            );
         sbIniLetter.Replace("<%ENCRYPTIONHASH%>", sEncFp);

         return sbIniLetter.ToString();
      }

      /// <summary>
      /// Displays an administration window that allows to manage EBICS profiles etc.
      /// </summary>
      ///
      /// <param name="aContactFolder">The storage to administrate.</param>
      /// <param name="aOwner">The parent window.</param>
      /// <param name="aCaptionIcon">The icon to use for the window caption. Or <c>null</c> to use the default.</param>
      /// <param name="sCaptionText">The title to use for the window caption. Or <c>null</c> to use the default.</param>
      ///
      /// <remarks>
      /// The function is blocking, i.e. it does not return until the admin
      /// window is closed again by the user.
      /// </remarks>
      public static void ShowAdmin(
         IEbicsContactFolder aContactFolder,
         IWin32Window aOwner, Icon aCaptionIcon, string sCaptionText
         )
      {
         // create form object
         EbicsAdminForm aForm = new EbicsAdminForm(aContactFolder);

         // set icon, if specified
         if (aCaptionIcon != null)
            aForm.Icon = aCaptionIcon;

         // set caption text, if specified
         if (sCaptionText != null)
            aForm.Text = sCaptionText;

         // show form
         if (aOwner != null)
            aForm.ShowDialog(aOwner);
         else
            aForm.ShowDialog();

         // A form shown with ShowDialog is hidden, not disposed, when it closes, so it is disposed
         // here after the blocking call returns.
         aForm.Dispose();
      }

      /// <summary>
      /// Shows a save dialog when fCreate is true and an open dialog otherwise. Returns the chosen
      /// path, or null when the dialog ends with anything but OK. The caption is required, and
      /// sFileName only pre-fills the dialog.
      /// </summary>
      public static string BrowseForKeyFile(
         string sCaption,
         string sFileName,
         bool fCreate
         )
      {
         if (sCaption == null)
            throw new ArgumentNullException();

         FileDialog aFile;

         if (fCreate)
         {
            aFile = new SaveFileDialog();
            aFile.Filter = Txt.Get("EbicsAdmin_KeyFileSaveFileDialogFilter");
         }
         else
         {
            aFile = new OpenFileDialog();
            aFile.Filter = Txt.Get("EbicsAdmin_KeyFileOpenFileDialogFilter");
         }

         try
         {
            // FilterIndex is 1-based, so this selects the first filter entry.
            aFile.FilterIndex = 1;
            // When the user types a name with no extension, the resource-defined default extension
            // is appended.
            aFile.AddExtension = true;
            aFile.DefaultExt = Txt.Get("EbicsAdmin_KeyFileDefaultExt");
            aFile.Title = sCaption;
            aFile.FileName = sFileName;

            if (aFile.ShowDialog() == DialogResult.OK)
            {
               // In create mode an existing file at the chosen path is deleted, so the caller
               // receives a path with no file behind it.
               if (fCreate && File.Exists(aFile.FileName))
                  File.Delete(aFile.FileName);

               return aFile.FileName;
            }
            else
            {
               return null;
            }
         }
         finally
         {
            // Runs on both return paths, so the dialog is always disposed.
            aFile.Dispose();
            aFile = null;
         }
      }


      /// <summary>
      /// Reads the embedded resource named "Galvira.Admin." followed by sResName, and returns its
      /// full content decoded as UTF-8.
      /// </summary>
      private static string _LoadStringResource(string sResName)
      {
         Stream aStream = Resources.GetStream("Galvira.Admin." + sResName);
         StreamReader aReader = new StreamReader(aStream, Encoding.UTF8);

         string s = aReader.ReadToEnd();

         aReader.Close();

         return s;
      }

      /// <summary>
      /// The file gets a fixed name in the temp folder and is overwritten each time, because the
      /// writer is opened with append set to false.
      /// </summary>
      private static void _ShowDocument(string sFileName, string sContent)
      {
         string sFile = Path.Combine(Path.GetTempPath(), sFileName);

         // write out the temp html file
         using (StreamWriter f = new StreamWriter(sFile, false, Encoding.UTF8))
         {
            f.Write(sContent);
            f.Close();
         }

         // Without a program for the file (e.g. no browser under Mono) the letter stays where it was written.
         try
         {
            // Opens the file with the program registered for it. Only Win32Exception is caught,
            // and the message includes the path so the user can find the written file; other
            // exceptions propagate.
            Process.Start(new ProcessStartInfo(sFile));
         }
         catch (System.ComponentModel.Win32Exception x)
         {
            MsgBox.ShowError(x.Message + Environment.NewLine + sFile);
         }
      }

      /// <summary>
      /// Shows nothing for a null order. If EbicsUtil.ShowOrderResult, given the parent form's
      /// caption, returns true, a success message follows.
      /// </summary>
      private static void _ShowAdminOrderResult(
         Form aParentForm, EbicsOrder aOrder)
      {
         if (
            aOrder != null &&
            EbicsUtil.ShowOrderResult(aParentForm.Text, aOrder)
            )
         {
            Txt.ShowInfo("EbicsAdmin_OrderSucceeded");
         }
      }

      /// <summary>
      /// Shown non-modally so the caller can go on to the blocking order call. The caller owns the
      /// returned form and must close it.
      /// </summary>
      private static ProgressForm _ShowProgressForm(Form aParentForm)
      {
         ProgressForm aProgressForm = new ProgressForm(aParentForm);

         aProgressForm.Heading = Txt.Get("EbicsAdmin_ProgressHeading");
         aProgressForm.BodyText = Txt.Get("EbicsAdmin_ProgressBodyText");

         aProgressForm.Show(aParentForm);

         return aProgressForm;
      }
   }
}
