// Stand-in for the suite's MT940 parser component MibelixHbParser6 (a VB6 COM server outside these parts): the order
// data 008 hands out (clsAuftragsDaten___v0) and 002 fills for SEPA mandates (clsAuftragsDaten), one type for both.
using System.Runtime.InteropServices;

namespace MibelixHbParser6
{
    [ComImport, Guid("C5E1A7B3-4D29-4F6A-8B0E-7A3D9C1F2E58"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface clsAuftragsDaten___v0
    {
        string MandatsRef { get; set; }
        string DtOfSgntr { get; set; }
        string SequenceTyp { get; set; }
    }

    public class clsAuftragsDaten : clsAuftragsDaten___v0
    {
        public string MandatsRef { get; set; } = "";
        public string DtOfSgntr { get; set; } = "";
        public string SequenceTyp { get; set; } = "";
    }

    public class clsKonto
    {
        public string Nummer { get; set; } = "";
        public string BLZ { get; set; } = "";
        public string Währung { get; set; } = "";
        public string IBAN { get; set; } = "";
        public string BIC { get; set; } = "";
    }
}
