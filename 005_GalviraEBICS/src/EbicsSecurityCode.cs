using System;

namespace Galvira.EBICS
{
   /// <summary>
   /// Specifies the security options of the signature keys that the bank host system requests.
   /// </summary>
   [Flags]
   public enum EbicsSecurityCode
   {
      None = 0,
      NONE = None,
      Unspecified = None,
      A004 = 0x00000001,
      A005 = 0x00000002,
      A006 = 0x00000004,
      X001 = 0x00000100,
      X002 = 0x00000200,
      E001 = 0x00010000,
      E002 = 0x00020000,

      // Masks:
      SignatureMask = 0x00000007,
      AuthenticationMask = 0x00000300,
      EncryptionMask = 0x00030000
   }
}
