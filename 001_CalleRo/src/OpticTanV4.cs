using System;

namespace CalleRo
{
    //OpticTAN 1.4

    public class OpticTanV4 : OpticTanV3
    {
        private string startCode = "";
        private string[] bdes;

        public OpticTanV4(string aStartCode, string aBde1, string aBde2, string aBde3)
            : base(aStartCode, aBde1, aBde2, 4)
        {
            startCode = aStartCode;
            bdes = new string[] { aBde1, aBde2, aBde3 };
        }

        public override string Code
        {
            get
            {
                // LS + Steuerungsbyte 01 + Startcode
                string upstream = toData(startCode, 0x80);
                string daten = upstream.Substring(0, 2) + "01" + upstream.Substring(2);

                // Luhn über Steuerungsbyte, Startcode und Daten der BDEs ohne Längen
                string checkupstream = "01" + upstream.Substring(2);

                foreach (string bde in bdes)
                {
                    string de = toData(bde, 0);
                    daten += de;
                    if (de.Length > 2)
                        checkupstream += de.Substring(2);
                }

                string header = Helper.IntToHex((daten.Length / 2) + 1, true);

                return header + daten + Helper.CompLuhn(checkupstream) + Helper.CompXor(header + daten);
            }
        }

        // Länge (Bit 6 gesetzt bei ASCII, dazu flags) + Daten in BCD (rechts mit F aufgefüllt) oder ASCII
        string toData(string input, int flags)
        {
            if (input.Length > 12)
                throw new Exception("'" + input + "' überschreitet die Länge 12 Zeichen");

            if (input.Length == 0) return "";

            string data;
            if (Helper.BcdOk(input))
                data = Helper.Rfill(input, "F");
            else
            {
                data = Helper.ToHex(input);
                flags |= 0x40;
            }
            return Helper.IntToHex((data.Length / 2) | flags, true) + data;
        }
    }
}
