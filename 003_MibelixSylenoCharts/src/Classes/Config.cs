/*
 * Holds settings flags and a currency text as plain properties; ClassInterfaceType.None means COM
 * clients get no generated class interface and reach these settings through IConfig.
 */
namespace Mibelix.Syleno.Charts.Classes
{
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class Config : Mibelix.Syleno.Charts.Interfaces.IConfig
    {
        public bool IsEigennutzung { get; set; }
        public bool OnlyBlackAndWhite { get; set; }
        public bool ShowValuesInGraph { get; set; }
        public bool WithoutFirstYear { get; set; }
        public bool HasModulB { get; set; }
        public bool HasModulZ { get; set; }
        public bool HasModulV { get; set; }
        public bool IsDemo { get; set; }
        public string Currency { get; set; }

        public Config()
        {
        }

    }
}
