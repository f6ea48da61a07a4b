namespace Galvira.EBICS
{
    /// <summary>
    /// Specifies a security medium type.
    /// </summary>
    public enum EbicsSecurityMediumType
    {
        Undefined = 0,
        File = 1,
        SmartCard = 2,
        FILE = File,
        CARD = SmartCard,
        Void = 3
    }
}
