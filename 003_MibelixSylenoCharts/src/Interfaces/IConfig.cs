using System.Runtime.InteropServices;


namespace Mibelix.Syleno.Charts.Interfaces
{
    /// <summary>
    /// Interface for Config-class
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IConfig
    {
        /// <summary>
        /// Eigennutzung type selected?
        /// </summary>
        bool IsEigennutzung { get; set; }

        /// <summary>
        /// Chart should uses colors or gray tones?
        /// </summary>
        bool OnlyBlackAndWhite { get; set; }

        /// <summary>true wenn im Balken selbst die Werte angezeigt werden sollen</summary>
        bool ShowValuesInGraph { get; set; }

        bool WithoutFirstYear { get; set; }

        /// <summary>
        /// are the certain modules available?
        /// </summary>
        bool HasModulB { get; set; }

        /// <summary>
        /// demo version?
        /// </summary>
        bool IsDemo { get; set; }

        /// <summary>
        /// are the certain modules available?
        /// </summary>
        bool HasModulV { get; set; }

        /// <summary>
        /// are the certain modules available?
        /// </summary>
        bool HasModulZ { get; set; }

        /// <summary>
        /// which currency?
        /// </summary>
        string Currency { get; set; }
    }

}
