using System;

namespace CalleRo
{
    //OpticTAN 1.3

    public class OpticTanV3
    {
        private int version=3;
        private string startCode="";
        private string bde1 = "";
        private string bde2 = "";

        public OpticTanV3(string aStartCode, string aBde1, string aBde2, int aVersion)
        {
            startCode = aStartCode;
            bde1 = aBde1;
            bde2 = aBde2;
            version = aVersion;
        }

        public virtual string Code
        {
            get
            {
                string upstream = "";
                string bde1 = "";
                string bde2 = "";
                string header = "";
                string checksum = "";
                string lrc = "";

                upstream = toData(startCode, 8);

                bde1 = toData(this.bde1, 12);
                bde2 = toData(this.bde2, 12);

                // Lrc = Error check des Gesamttelegramms

                string daten = upstream + bde1 + bde2;

                if (version == 1)
                    header = Helper.IntToHex(daten.Length / 2);
                else
                    header = Helper.IntToHex((daten.Length / 2) + 1);

                if (header.Length == 1) header = "0" + header;

                lrc = Helper.CompXor(header + daten);

                string checkupstream = upstream.Substring(2, upstream.Length - 2);
                if (bde1.Length > 2)
                    checkupstream += bde1.Substring(2, bde1.Length - 2);
                if (bde2.Length > 2)
                    checkupstream += bde2.Substring(2, bde2.Length - 2);

                checksum = Helper.CompLuhn(checkupstream, version);

                return header + daten + checksum + lrc;
            }
        }

        string toData(string input, int max_length)
        {
            if (input.Length > max_length)
                throw new Exception("'" + input + "' überschreitet die Länge " + max_length + " Zeichen");

            if (input.Length == 0) return "";

            else if (Helper.BcdOk(input)) // BCD in Format 2 ?
                return toBcd(input);

            else // Format 2 not OK ? then Format 13
                return toAscii(input);
        }

        string toAscii(string input)
        {
          
                string datenTag = "1";
                string len = null;
                string data = null;

                data = Helper.ToHex(input);
                len = Helper.IntToHex(input.Length);
                return datenTag + len + data;
           
        }
        
        string toBcd(string input)
        {
                string datenTag = "0";
                string len = null;
                string data = null;

                switch (version)
                {
                    case 1: case 2: //x38 --.. lo nibble wird vor dem value geseztz
                        data = Helper.Lfill(input, "F");
                        break;
                    default:
                        data = Helper.Rfill(input, "F");
                        break;
                }

                len = Helper.IntToHex(data.Length / 2);
                return datenTag + len + data;
        }
    }
}
