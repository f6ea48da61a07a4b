// Stand-in for the suite's ZenriZo component (settings, flags, rights and options; a VB6 COM server outside these
// parts): the members 002 calls, answered from the settings file (see Settings). Settings and flags stand under the
// names of the mibelixEnSettings / mibelixEnFlags members (any alias of the value); a flag is set by 1 or True.
// Rights=KontoID:right+right;KontoID:... lists the rights (mibelixEnRights names or numbers) per account; without a
// Rights line every right is granted.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using VBA;
using ZenriZo;

namespace ComHost
{
    [ComVisible(true), Guid("6502D79D-8574-433B-A03C-7748D0670F35"), ClassInterface(ClassInterfaceType.None)]
    public class MsgBox : _clsMibelixMsgBox, clsMibelixMsgBox
    {
        int kontoID;

        public string MibelixSyleNoGetSetting(ref mibelixEnSettings Setting) => Settings.Get(Setting);

        public bool get_MibelixSyleNoGetFlag(ref mibelixEnFlags Flag)
        {
            string v = Settings.Get(Flag);
            return v == "1" || v == "-1" || v.Equals("True", StringComparison.OrdinalIgnoreCase);
        }

        // BLZ, Konto and UnterKto come in empty under Mono (see README): the rights follow the KontoID.
        public bool MibelixSyleNoRightsSetKontoID(int KontoID, ref string BLZ, ref string Konto, ref string UnterKto)
        {
            kontoID = KontoID;
            return true;
        }

        public bool MibelixSyleNoHasRight(mibelixEnRights recht, int KontoID = 0, bool ShowMsg = false)
            => Rights.FromSettings().HasRight(recht, KontoID != 0 ? KontoID : kontoID);

        public string MibelixSyleNoFuncText(mibelixEnFunctions Funct, ref int RegVer, ref string VerText) => throw new NotImplementedException();
        public void MibelixSyleNoFarbverlauf(ref object picTitel) => throw new NotImplementedException();
        public void MibelixSyleNoGridInit(ref object grd) => throw new NotImplementedException();
        public string MibelixSyleNoReadIni(ref string Section, ref string Key, ref bool AllUser) => throw new NotImplementedException();
        public bool MibelixSyleNoWriteIni(ref string Section, ref string Key, ref string sValue, ref bool AllUser) => throw new NotImplementedException();
        public string MibelixSyleNoReadRegistry(ref string SectionKey, ref string ValueKey) => throw new NotImplementedException();
        public int MibelixSyleNoGetLong(ref mibelixEnSettings Setting) => throw new NotImplementedException();
        public bool MibelixSyleNoSetSetting(ref mibelixEnSettings Setting, ref string Value) => throw new NotImplementedException();
        public void set_MibelixSyleNoSetFlag(ref mibelixEnFlags Flag, ref bool p1) => throw new NotImplementedException();
        public bool MibelixSyleNoIsAllowed(mibelixEnFunctions Funct, bool ShowMsg = true) => throw new NotImplementedException();
        public bool MibelixSyleNoParseRights(string sRights) => throw new NotImplementedException();
        public bool MibelixSyleNoIsInstalledOk(ref string AppPath) => throw new NotImplementedException();
        public VbMsgBoxResult MibelixMsgBox(ref string Prompt, ref VbMsgBoxStyle Buttons, ref string Titel, ref bool Modal, ref mibelixEnFlags Flag) => throw new NotImplementedException();
        public string MibelixInputBox(ref string Prompt, ref string Titel, ref string Default, ref VbMsgBoxStyle Buttons, ref string PwdChar) => throw new NotImplementedException();
    }

    [ComVisible(true), Guid("0ED0B11A-8B8E-40EF-BF46-26F5DA79B357"), ClassInterface(ClassInterfaceType.None)]
    public class Optionen : _clsOptionen, clsOptionen
    {
        public colRights MyRights => Rights.FromSettings();

        public int get_Anzeige() => throw new NotImplementedException();
        public void set_Anzeige(ref int p0) => throw new NotImplementedException();
        public bool get_AuftragNeuAnzeige() => throw new NotImplementedException();
        public void set_AuftragNeuAnzeige(ref bool p0) => throw new NotImplementedException();
        public bool Load() => throw new NotImplementedException();
        public bool Save() => throw new NotImplementedException();
        public bool SetTreeview(ref string SetTo, ref string Item) => throw new NotImplementedException();
        public string get_Toolbar(int Index) => throw new NotImplementedException();
        public void set_Toolbar(int Index, ref string p1) => throw new NotImplementedException();
        public string get_Treeview(int Index) => throw new NotImplementedException();
        public void set_Treeview(int Index, ref string p1) => throw new NotImplementedException();
        public bool zeigeOptionen(ref string sTitel) => throw new NotImplementedException();
    }

    /// <summary>The rights per account (colRights); with no rights set up (konten null) every right is granted.</summary>
    [ComVisible(true), ClassInterface(ClassInterfaceType.None)]
    public class Rights : _colRights, colRights
    {
        SortedDictionary<int, List<mibelixEnRights>> konten;

        public static Rights FromSettings()
        {
            var r = new Rights();
            if (Settings.Read().TryGetValue("Rights", out string s)) r.ParseRightString(ref s);
            return r;
        }

        public bool ParseRightString(ref string sRights)
        {
            konten = new SortedDictionary<int, List<mibelixEnRights>>();
            bool ok = true;
            foreach (string konto in sRights.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] p = konto.Split(':');
                if (p.Length != 2 || !int.TryParse(p[0], out int id)) { ok = false; continue; }
                var list = konten[id] = new List<mibelixEnRights>();
                foreach (string name in p[1].Split('+'))
                    if (Enum.TryParse(name.Trim(), out mibelixEnRights recht)) list.Add(recht);
                    else ok = false;
            }
            return ok;
        }

        public bool HasRight(mibelixEnRights recht, int KontoID)
            => konten == null || konten.TryGetValue(KontoID, out var list) && list.Contains(recht);

        public string MakeRightString()
            => konten == null ? "" : string.Join(";", konten.Select(k => k.Key + ":" + string.Join("+", k.Value.Select(r => (int)r))));

        public int Count() => konten == null ? 0 : konten.Count;

        public void Add(ref clsRight Item) => throw new NotImplementedException();
        public clsRight AddItem(mibelixEnRights recht, int KontoID, bool Value) => throw new NotImplementedException();
        public clsRight AddItemByKonto(mibelixEnRights recht, ref string BLZ, ref string Konto, ref string UnterKto, bool Value) => throw new NotImplementedException();
        public clsRight Item(int Index) => throw new NotImplementedException();
        public clsRight ItemByID(int KontoID) => throw new NotImplementedException();
        public bool SetKontoID(int KontoID, ref string BLZ, ref string Konto, ref string UnterKto, bool bAlways) => throw new NotImplementedException();
    }
}
