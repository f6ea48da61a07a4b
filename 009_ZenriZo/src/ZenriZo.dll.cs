/*
 * Declares the managed side of a COM type library: three dual, dispatchable interfaces whose calls
 * the runtime forwards to an unmanaged implementation, plus four int-based enums that serve as
 * their arguments or as lookup keys. _clsRight exposes an indexed HasRight property keyed by
 * mibelixEnRights. _colRights accepts and returns clsRight interfaces, finds them by KontoID or by
 * Item index, and offers string exchange through ParseRightString and MakeRightString. _clsUms
 * exposes indexed Spalte and DruckSpalte values, a clsFarbe lookup by flag and a LeseFarben call
 * that takes an ADODB connection.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ZenriZo
{
	/// <summary>
	/// Because the interface is ComImport and marked FDual, early-bound calls use vtable slots in
	/// declaration order, so reordering, inserting or removing members shifts the slots and calls
	/// reach the wrong unmanaged method; FDispatchable and the DispIds serve late-bound IDispatch
	/// callers.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("EFA1BCEE-9694-43AF-9E55-7876DACD5FB2")]
	public interface _clsRight
	{
		/// <summary>
		/// get_HasRight and set_HasRight form one indexed COM property: they share a DispId and are
		/// told apart only by invoke kind (property get versus put), so the two DispIds have to
		/// stay identical.
		/// </summary>
		[DispId(1745027075), MethodImpl(MethodImplOptions.InternalCall)]
		bool get_HasRight(mibelixEnRights Index);
		
		/// <summary>
		/// The new value comes last, after the index, as COM property puts require, and is passed
		/// by reference with [In, Out], so the callee can write back into the caller's variable.
		/// </summary>
		[DispId(1745027075), MethodImpl(MethodImplOptions.InternalCall)]
		void set_HasRight(mibelixEnRights Index, [In, Out] ref bool p1);
	}

	/// <summary>
	/// Follows the same dual-interface rule as _clsRight: member order is vtable order, and the
	/// get/set pairs below must keep their shared DispIds.
	/// </summary>
	[ComImport, TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("76A93494-BA74-41CA-A127-487B344759C7")]
	public interface _clsUms
	{
		/// <summary>
		/// DruckSpalte is an indexed bool property keyed by a plain int; no range for Index is
		/// declared here, so valid indexes are decided by the unmanaged side.
		/// </summary>
		[DispId(1745027076), MethodImpl(MethodImplOptions.InternalCall)]
		bool get_DruckSpalte(int Index);
		
		[DispId(1745027076), MethodImpl(MethodImplOptions.InternalCall)]
		void set_DruckSpalte(int Index, [In, Out] ref bool p1);
		
		/// <summary>
		/// Only a getter is declared for FarbeByFlag, so the property is read-only from managed
		/// code; Flag goes by reference, so the caller's int can be changed by the call, and the
		/// result is marshalled as a COM interface pointer to clsFarbe.
		/// </summary>
		[DispId(1745027073), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsFarbe get_FarbeByFlag([In, Out] ref int Flag);
		
		/// <summary>
		/// Spalte is an int-valued indexed property; it uses a different DispId from DruckSpalte,
		/// so the two are separate properties even though both are keyed by an int Index.
		/// </summary>
		[DispId(1745027072), MethodImpl(MethodImplOptions.InternalCall)]
		int get_Spalte(int Index);
		
		[DispId(1745027072), MethodImpl(MethodImplOptions.InternalCall)]
		void set_Spalte(int Index, [In, Out] ref int p1);
		
		/// <summary>
		/// The connection is marshalled as an interface pointer and passed by reference, so the
		/// callee could replace the caller's reference. The same DispId number appears on
		/// _colRights.ParseRightString, which is allowed because DispIds only need to be unique
		/// within one interface.
		/// </summary>
		[DispId(1610809351), MethodImpl(MethodImplOptions.InternalCall)]
		bool LeseFarben([In, Out, MarshalAs(UnmanagedType.Interface)] ref ADODB.Connection dB);
	}

	/// <summary>
	/// DefaultMember("ItemByID") together with DispId(0) on ItemByID makes ItemByID the default
	/// member (DISPID_VALUE). A late-bound caller that indexes the collection object directly
	/// therefore reaches ItemByID with a KontoID, not Item.
	/// </summary>
	[ComImport, DefaultMember("ItemByID"), TypeLibType(TypeLibTypeFlags.FHidden | TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable), Guid("F08619B1-9AEC-4240-A839-F502FC0EB8CE")]
	public interface _colRights
	{
		/// <summary>
		/// Add receives the clsRight by reference as an interface pointer; the declaration does not
		/// say whether duplicates for the same right and KontoID are rejected.
		/// </summary>
		[DispId(1610809344), MethodImpl(MethodImplOptions.InternalCall)]
		void Add([In, Out, MarshalAs(UnmanagedType.Interface)] ref clsRight Item);
		
		/// <summary>
		/// KontoID and Value are [In] by-value arguments; the returned clsRight is a COM interface
		/// reference, not a copy made by this declaration.
		/// </summary>
		[DispId(1610809345), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsRight AddItem(mibelixEnRights recht, [In] int KontoID, [In] bool Value);
		
		/// <summary>
		/// BLZ, Konto and UnterKto are BSTRs passed by reference with [In, Out], so the caller's
		/// string variables may come back with different contents after the call.
		/// </summary>
		[DispId(1610809346), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsRight AddItemByKonto(mibelixEnRights recht, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Konto, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UnterKto, [In] bool Value);
		
		/// <summary>
		/// Count is declared as a method, not a property, so C# callers must write Count() rather
		/// than Count.
		/// </summary>
		[DispId(1610809347), MethodImpl(MethodImplOptions.InternalCall)]
		int Count();
		
		/// <summary>
		/// Item looks up by Index, whereas the default member ItemByID looks up by KontoID; the two
		/// int arguments are not interchangeable.
		/// </summary>
		[DispId(1610809348), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsRight Item([In] int Index);
		
		/// <summary>
		/// DispId 0 is reserved for the default value member; giving it to any other member would
		/// change which method late-bound indexing calls.
		/// </summary>
		[DispId(0), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.Interface)]
		clsRight ItemByID([In] int KontoID);
		
		/// <summary>
		/// sRights goes in and out as a BSTR by reference, so the callee can rewrite the caller's
		/// string; the bool return reports the outcome to the caller.
		/// </summary>
		[DispId(1610809351), MethodImpl(MethodImplOptions.InternalCall)]
		bool ParseRightString([In, Out, MarshalAs(UnmanagedType.BStr)] ref string sRights);
		
		/// <summary>
		/// Unlike _clsRight.get_HasRight, this query takes the KontoID as well as the right, so it
		/// is answered at collection level rather than on one clsRight.
		/// </summary>
		[DispId(1610809352), MethodImpl(MethodImplOptions.InternalCall)]
		bool HasRight(mibelixEnRights recht, [In] int KontoID);
		
		/// <summary>
		/// The returned BSTR is marshalled into a managed string.
		/// </summary>
		[DispId(1610809353), MethodImpl(MethodImplOptions.InternalCall)]
		[return: MarshalAs(UnmanagedType.BStr)]
		string MakeRightString();
		
		/// <summary>
		/// bAlways carries [Optional], so C# callers may leave it out and default(bool), false, is
		/// then passed; the three account strings are by-reference BSTRs like those in
		/// AddItemByKonto.
		/// </summary>
		[DispId(1610809354), MethodImpl(MethodImplOptions.InternalCall)]
		bool SetKontoID([In] int KontoID, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string BLZ, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string Konto, [In, Out, MarshalAs(UnmanagedType.BStr)] ref string UnterKto, [In, Optional] bool bAlways);
	}

	/// <summary>
	/// The values are sparse and grouped in bands (1–20, 30–32, 40–59, 71–77 and so on up to 9999,
	/// then 10001–10003), so code must not assume a contiguous range or use the values as array
	/// indexes.
	/// </summary>
	[Guid("A7C732C2-7B20-4505-B2FD-C2FC7293FE82")]
	public enum mibelixEnFlags {
		mibelixFlgDruckBeleg = 1,
		mibelixFlgDruckSdoUmsDetails = 2,
		mibelixFlgOffAuftrFragen = 3,
		mibelixFlgSendIfOnline = 4,
		mibelixFlgUmsNeuShow = 5,
		mibelixFlgUmsNeuRead = 6,
		mibelixFlgUmsNeuIfExist = 7,
		mibelixFlgShowBannerClose = 8,
		mibelixFlgShowAuftragNeu = 9,
		mibelixFlgShowProfiFunk = 10,
		mibelixFlgGridColsSave = 11,
		mibelixFlgAuszgKundenInfos = 12,
		mibelixFlgSaldoAbrufDatum = 13,
		mibelixFlgDruckBetrFarbig = 14,
		mibelixFlgDruckUmsKatFull = 15,
		mibelixFlgCheckCardInserted = 16,
		mibelixFlgAuszugInDB = 17,
		mibelixFlgBelegSammelDetails = 18,
		mibelixFlgDruckBelegLast = 19,
		mibelixFlgAuszgAbrufEKP = 20,
		mibelixFlgAuswShowNulls = 30,
		mibelixFlgAuswVwzDetails = 31,
		mibelixFlgAuswBuchDetailNotiz = 32,
		mibelixFlgUmsShowOffen = 40,
		mibelixFlgUmsNeueOben = 41,
		mibelixFlgUmsMehrzeilig = 42,
		mibelixFlgUmsAutoResize = 43,
		mibelixFlgUmsReadManual = 44,
		mibelixFlgUmsShowMT942 = 45,
		mibelixFlgUmsCheckLas = 46,
		mibelixFlgUmsShowVorIfExist = 47,
		mibelixFlgUmsShowDetails = 48,
		mibelixFlgUmsVwzJoin = 49,
		mibelixFlgUmsZahlVWZHinzu = 50,
		mibelixFlgUmsZahlBetragAb = 51,
		mibelixFlgUmsDruckSaldo = 52,
		mibelixFlgUmsTooltip = 53,
		mibelixFlgUmsBelegRelativ = 54,
		mibelixFlgUmsPayPalShowAll = 55,
		mibelixFlgUmsRegelAssAuto = 56,
		mibelixFlgUmsVorKalenderMonat = 57,
		mibelixFlgUmsRegelAnwenden = 58,
		mibelixFlgUmsDruckAbsteigend = 59,
		mibelixFlgAnzBanner = 71,
		mibelixFlgAnzTreeHot = 72,
		mibelixFlgAnzToolbarText = 73,
		mibelixFlgAnzTickerFilme = 74,
		mibelixFlgAnzTreeCollapse = 75,
		mibelixFlgAnzTreeAll = 76,
		mibelixFlgAnzAppInfo = 77,
		mibelixFlgAutoClose = 80,
		mibelixFlgAutoDisconnect = 81,
		mibelixFlgShowInsertMedium = 82,
		mibelixFlgSaldoCheck = 83,
		mibelixFlgShowTan = 84,
		mibelixFlgUsePinPad = 85,
		mibelixFlgSendAutoSdo = 86,
		mibelixFlgSendAutoUms = 87,
		mibelixFlgSendAskReq = 88,
		mibelixFlgShowKIM = 89,
		mibelixFlgOnlUseSoftPad = 90,
		mibelixFlgOnlWarnCapsLock = 91,
		mibelixFlgParserLog = 92,
		mibelixFlgOnlAbrufSofortSend = 92,
		mibelixFlgOnlPinPadShift = 93,
		mibelixFlgOnlPinPadNumbers = 94,
		mibelixFlgOnlAbrufSofortSnd = 95,
		mibelixFlgOnlOpticTANUseOld = 96,
		mibelixFlgOnlShowConnWin = 97,
		mibelixFlgOnlNetLog = 98,
		mibelixFlgOnlAbrufAlleKonten = 99,
		mibelixFlgOnlShowMultiMedien = 100,
		mibelixFlgFreischaltData = 120,
		mibelixFlgReminderInTray = 125,
		mibelixFlgBackVertical = 140,
		mibelixFlgDockTitleVertical = 141,
		mibelixFlgBudgetUmsWarnung = 160,
		mibelixFlgBudgetSummeJahr = 161,
		mibelixFlgSammelAssistent = 180,
		mibelixFlgSammelEinzelbuchung = 181,
		mibelixFlgSammelWiederkFaellig = 182,
		mibelixFlgSammelCheckDoppel = 183,
		mibelixFlgAutoAbrufShow = 200,
		mibelixFlgAutoAbrufFirstShown = 201,
		mibelixFlgAutoAbrufAskSend = 202,
		mibelixFlgEbicsMT940Save = 220,
		mibelixFlgEbicsMT940Replace = 221,
		mibelixFlgEbicsTrace = 222,
		mibelixFlgSSCShowBrowser = 240,
		mibelixFlgPayPalFromTimeStamp = 260,
		mibelixFlgVobaHNVersion = 280,
		mibelixFlgZahlAutoComplete = 320,
		mibelixFlgZahlSaveEmpf = 321,
		mibelixFlgZahlEmpfBetrag = 322,
		mibelixFlgZahlShowCtrlWin = 323,
		mibelixFlgZahlUseDefaultKonto = 324,
		mibelixFlgZahlHinwListeGross = 325,
		mibelixFlgZahlCheckKonto = 326,
		mibelixFlgZahlNeuStop = 327,
		mibelixFlgZahlAutoEPay = 328,
		mibelixFlgZahlSaveAllEmpfZahl = 329,
		mibelixFlgZahlFocusHighlight = 330,
		mibelixFlgZahlShowOfflineWin = 331,
		mibelixFlgZahlSkontoInVwz = 332,
		mibelixFlgZahlShowNurEmpf = 333,
		mibelixFlgZahlBigFont = 334,
		mibelixFlgZahlFavRechts = 335,
		mibelixFlgZahlDefaultSEPA = 336,
		mibelixFlgZahlShowSendCtlWin = 337,
		mibelixFlgZahlEmpfVwz = 338,
		mibelixFlgExAutoADO = 401,
		mibelixFlgExAutoPrgEnd = 402,
		mibelixFlgExMT940Warnung = 403,
		mibelixFlgBackupAuto = 501,
		mibelixFlgSyleNoFirstStart = 502,
		mibelixFlgLoginAuto = 503,
		mibelixFlgUSBVersion = 504,
		mibelixFlgUSBShowStart = 505,
		mibelixFlgBackupWarn = 506,
		mibelixFlgBackupZip = 507,
		mibelixFlgBackupUnzipDel = 508,
		mibelixFlgBackupAutoAsk = 509,
		mibelixFlgPlanStartShow = 601,
		mibelixFlgPlanAbrufShow = 605,
		mibelixFlgUpdateSyleNo6Show = 9999,
		/// <summary>
		/// These aliases reuse existing values (220 and 221), so at run time they cannot be told
		/// apart from mibelixFlgEbicsMT940Save and mibelixFlgEbicsMT940Replace; a switch cannot
		/// list an alias and its target as separate case labels, and ToString may return either
		/// name.
		/// </summary>
		mibelix_MibelixSyleNoFlag_Ebics_MT940_Write = mibelixFlgEbicsMT940Save,
		mibelix_MibelixSyleNoFlag_Ebics_MT940_Replace = mibelixFlgEbicsMT940Replace,
		/// <summary>
		/// 10001–10003 also occur in mibelixEnSettings, but the two enums are distinct types, so
		/// the values only collide if both are converted to int and compared.
		/// </summary>
		mibelix_MibelixSyleNo_flag_HBCI_BankLog = 10001,
		mibelix_MibelixSyleNoFlag_DialogsInParent = 10002,
		mibelix_MibelixSyleNoFlag_LogPromptedSepa = 10003
	}

	/// <summary>
	/// Declaration order differs from numeric order: mibelixFunKontenFull = 4 follows the value 12,
	/// mibelixFunPlanEingang = 226 follows 308, and mibelixFunEBICS = 400 follows 1001.
	/// Enum.GetValues returns members sorted by value, so it lists KontenFull between KatEdit (3)
	/// and KontenOffl (5).
	/// </summary>
	[Guid("0DBCD6D0-B297-4B10-A876-0579B5941639")]
	public enum mibelixEnFunctions {
		mibelixFunDoRefresh = 0,
		mibelixFunEPay = 1,
		mibelixFunExportAll = 2,
		mibelixFunKatEdit = 3,
		mibelixFunKontenOffl = 5,
		mibelixFunOnlTermin = 6,
		mibelixFunPrintAll = 7,
		mibelixFunUmsShowFull = 8,
		mibelixFunUmsLayout = 9,
		mibelixFunDBPath = 10,
		mibelixFunEmpfSuche = 11,
		mibelixFunKontenEasy = 12,
		/// <summary>
		/// Placed after the value 12 although its value is 4, which fills the gap between 3 and 5.
		/// </summary>
		mibelixFunKontenFull = 4,
		mibelixFunKontoauszug = 101,
		mibelixFunAuswertung = 102,
		mibelixFunDepotShow = 103,
		mibelixFunLayout = 104,
		mibelixFunOnlKDM = 105,
		mibelixFunOnlAusland = 106,
		mibelixFunUserFull = 107,
		mibelixFunUmsEdit = 108,
		mibelixFunBannerClose = 109,
		mibelixFunGeldcard = 110,
		mibelixFunPlanung = 111,
		mibelixFunLastCheck = 112,
		mibelixFunExpSpezial = 113,
		mibelixFunZahlPlatzhalter = 114,
		mibelixFunLastTermin = 115,
		mibelixFunZahlVorlagen = 116,
		mibelixFunAutoAbruf = 117,
		mibelixFunTicker = 118,
		mibelixFunRegelEdit = 119,
		mibelixFunTerminManuel = 120,
		mibelixFunUmsVorschau = 121,
		mibelixFunBaufi = 201,
		mibelixFunDepotFull = 202,
		mibelixFunSammel = 203,
		mibelixFunExpAutoADO = 204,
		mibelixFunExpAZV = 205,
		mibelixFunShowMT942 = 206,
		mibelixFunUSBVersion = 207,
		mibelixFunBudget = 208,
		mibelixFunExpAuswCSV = 209,
		mibelixFunArchiv = 210,
		mibelixFunBudgetHN = 211,
		mibelixFunKontoMedien = 212,
		mibelixFunDTAAssistent = 213,
		mibelixFunTagesgeld = 214,
		mibelixFunFarben = 215,
		mibelixFunEmpfSkonto = 216,
		mibelixFunLastschrift = 217,
		mibelixFunExpTANListe = 218,
		mibelixFunUmsDateiZuor = 219,
		mibelixFunExpQIF_OFX = 220,
		mibelixFunFestgeld = 221,
		mibelixFunKontenPayPal = 222,
		mibelixFunFreistell = 223,
		mibelixFunLBSBauspar = 224,
		mibelixFunSSC_DKB = 225,
		mibelixFunPlanZahl = 227,
		mibelixFunZahlOffSplit = 228,
		mibelixFunPicIt = 229,
		mibelixFunRechte = 301,
		mibelixFunSammelZahl = 302,
		mibelixFunActiveX = 303,
		mibelixFunRechnungen = 304,
		mibelixFunSammelRueck = 305,
		mibelixFunSammelSuche = 306,
		mibelixFunGlaeubigerID = 307,
		mibelixFunMedienSave = 308,
		/// <summary>
		/// Value 226 fills the gap between mibelixFunSSC_DKB (225) and mibelixFunPlanZahl (227)
		/// despite being declared later.
		/// </summary>
		mibelixFunPlanEingang = 226,
		mibelixFunUmsDruckAbsteigend = 309,
		mibelixFunIsInTest = 1000,
		mibelixFunOnline = 1001,
		mibelixFunEBICS = 400
	}

	/// <summary>
	/// These values are passed as the Index of _clsRight.get_HasRight and as recht in _colRights;
	/// defined values are 1–8 and 99, and any other int cast to this type passes the compiler
	/// unchecked.
	/// </summary>
	[Guid("97653401-52EC-40CB-9DDD-928C4C016B2A")]
	public enum mibelixEnRights {
		mibelixRigSicht = 1,
		mibelixRigBuch = 2,
		mibelixRigUms = 3,
		mibelixRigSend = 4,
		mibelixRigKonten = 5,
		mibelixRigAdmin = 6,
		mibelixRigSaldo = 7,
		mibelixRigAbruf = 8,
		mibelixRigDBAdmin = 99,
		/// <summary>
		/// Both aliases share values with earlier members (8 and 4), so a right held under one name
		/// is the same right under the other.
		/// </summary>
		mibelixSyleNoRightUmsatzAbruf = mibelixRigAbruf,
		mibelixSyleNoRightLastschriften = mibelixRigSend
	}

	/// <summary>
	/// Settings are grouped in numeric bands (paths 1–8, colours 10–23, grid 40–49, backup 111–117,
	/// export 600–617, proxy 701–708, images 1001–1022) with gaps between them, so the members
	/// cannot be enumerated as a dense range.
	/// </summary>
	[Guid("A3E66383-4D3E-47FA-809A-794F5544AEB8")]
	public enum mibelixEnSettings {
		mibelixSetPathRoot = 1,
		mibelixSetPathSkin = 2,
		mibelixSetPathFixData = 3,
		mibelixSetPathAppData = 4,
		mibelixSetPathAllUser = 5,
		mibelixSetPathLayout = 6,
		mibelixSetPathLogfile = 7,
		mibelixSetPathUserData = 8,
		mibelixSetBackColor = 10,
		mibelixSetBackColorHb = 11,
		mibelixSetBackColorControls = 12,
		mibelixSetBackColorTree = 13,
		mibelixSetBackColorVerlauf1 = 14,
		mibelixSetBackColorVerlauf2 = 15,
		mibelixSetBackColorGrafik = 16,
		mibelixSetBackColorHot = 17,
		mibelixSetBackColorMenu = 18,
		mibelixSetForeColor = 20,
		mibelixSetForeColorHb = 21,
		mibelixSetForeColorGrafik = 22,
		mibelixSetForeColorHighlight = 23,
		mibelixSetSkin = 30,
		mibelixSetColSchema = 31,
		mibelixSetGridColorTitel = 40,
		mibelixSetGridColorText = 41,
		mibelixSetGridColorBack1 = 42,
		mibelixSetGridColorBack2 = 43,
		mibelixSetGridColorSelBack1 = 44,
		mibelixSetGridColorSelBack2 = 45,
		mibelixSetGridColorSelText = 46,
		mibelixSetGridLines = 47,
		mibelixSetGridFontSize = 48,
		mibelixSetGridColorLasWarn = 49,
		mibelixSetIniDatei = 60,
		mibelixSetSyleNoName = 61,
		mibelixSetAktivUser = 62,
		mibelixSetUmsBereich = 71,
		mibelixSetDefaultBLZ = 72,
		mibelixSetStartSeite = 73,
		mibelixSetLetzteSeite = 74,
		mibelixSetStartMonate = 75,
		mibelixSetAktivKontoID = 76,
		mibelixSetUmsAbfrageAb = 77,
		mibelixSetMwSt = 78,
		mibelixSetPdfPath = 79,
		mibelixSetUmsZeilen = 80,
		mibelixSetUmsVorZeitraum = 81,
		mibelixSetZahlUebTabelle = 82,
		mibelixSetSkonto = 83,
		mibelixSetMultiPaySuche = 84,
		mibelixSetTreeFontSize = 85,
		mibelixSetZahlTabZusatz = 86,
		mibelixSetZahlSplitPos = 87,
		mibelixSetZahlSEPATyp = 88,
		mibelixSetPathBackup = 111,
		mibelixSetBackupNr = 112,
		mibelixSetBackupAnz = 113,
		mibelixSetBackupManLast = 114,
		mibelixSetBackupWarn = 115,
		mibelixSetPathBackupMan = 116,
		mibelixSetBackupPathKompl = 117,
		mibelixSetRegBLZ = 120,
		mibelixSetRegVer = 121,
		mibelixSetDockBackColor = 140,
		mibelixSetDockBackStart = 141,
		mibelixSetDockBackEnd = 142,
		mibelixSetDockTitleBackStart = 143,
		mibelixSetDockTitleBackEnd = 144,
		mibelixSetDockTitleFore = 150,
		mibelixSetDockTitleOver = 151,
		mibelixSetDockItemColor = 152,
		mibelixSetDockItemOver = 153,
		mibelixSetOptTANSize = 160,
		mibelixSetOptTANType = 161,
		mibelixSetLogZeitraum = 162,
		mibelixSetOptTANSpeed = 163,
		mibelixSetOptTANSizeOld = 164,
		mibelixSetUmsZahlVWZHinzu = 180,
		mibelixSetUmsZahlBetragAb = 181,
		mibelixSetUmsRegelAnwAuf = 182,
		mibelixSetLayTreeWidth = 190,
		mibelixSetBudSollIstZeitraum = 200,
		mibelixSetBudSollIstAbweichung = 201,
		mibelixSetBudSollIstAnzeige = 202,
		mibelixSetBudDiagZeitraumArt = 210,
		mibelixSetBudDiagZeitraum = 211,
		mibelixSetBudDiagDarstellung = 212,
		mibelixSetBudDiagAnzeigeTyp = 213,
		mibelixSetBudLangformZeitraum = 214,
		mibelixSetBudLangformZeitVon = 215,
		mibelixSetBudLangformZeitBis = 216,
		mibelixSetBudProjektZeitraumArt = 217,
		mibelixSetBudProjektZeitraum = 218,
		mibelixSetBudSollIstFilter = 219,
		mibelixSetBudAktuellerMonat = 220,
		mibelixSetBudStichtag = 221,
		mibelixSetDruckBereich = 250,
		mibelixSetDruckDarst = 251,
		mibelixSetDruckOrient = 252,
		mibelixSetDruckEinz = 253,
		mibelixSetDruckZoom = 254,
		mibelixSetAktAnzeige = 300,
		mibelixSetAktLetztes = 301,
		mibelixSetAktAbrufDatum = 302,
		mibelixSetVersion = 351,
		mibelixSetVersionBeta = 352,
		mibelixSetVersionReal = 353,
		mibelixSetUpdateDate = 354,
		mibelixSetUpdateInterval = 355,
		mibelixSetUpdateLastCheck = 356,
		mibelixSetUpdateMsgDate = 357,
		mibelixSetUpdateCheckAt = 358,
		mibelixSetDBKomprimier = 400,
		mibelixSetSyleNoKurzName = 410,
		mibelixSetAutoAbrufArt = 450,
		mibelixSetAutoAbrufTurnus = 451,
		mibelixSetAutoAbrufDatum = 452,
		mibelixSetSammelSEPALastTyp = 470,
		/// <summary>
		/// The alfset prefix differs from the rest, but these members belong to the same enum and
		/// continue the numbering at 490–493.
		/// </summary>
		alfsetDepotChartMarkierung = 490,
		alfsetDepotChartZeitraum = 491,
		alfsetDepotChartAbweichung = 492,
		alfsetDepotChartAnzeigeTyp = 493,
		mibelixSetEbicsMT940Pfad = 510,
		mibelixSetEbicsMT940Format = 511,
		mibelixSetExQIFPath = 600,
		mibelixSetExDTAPathEx = 601,
		mibelixSetExDTAPathIm = 602,
		mibelixSetExADOPath = 603,
		mibelixSetExADOAutoPath = 604,
		mibelixSetExUmsCSVPathEx = 605,
		mibelixSetExUmsCSVPathIm = 606,
		mibelixSetExKontoKompl = 607,
		mibelixSetExMT940Path = 608,
		mibelixSetExCSVPath = 609,
		mibelixSetExDepotPath = 610,
		mibelixSetExPathArchiv = 611,
		mibelixSetExPathTAN = 612,
		mibelixSetExXMLPath = 613,
		mibelixSetExOFXPath = 614,
		mibelixSetExDATEVPath = 615,
		mibelixSetExCSVTrennz = 616,
		mibelixSetExDTIPathIm = 617,
		mibelixSetProxyType = 701,
		mibelixSetProxyHost = 702,
		mibelixSetProxyPort = 703,
		mibelixSetProxyUsername = 704,
		mibelixSetProxyPassword = 705,
		mibelixSetProxyAuth = 706,
		mibelixSetProxyLog = 707,
		mibelixSetProxyUseIESet = 708,
		mibelixSetImgAssBackg = 1001,
		mibelixSetImgAssButtn = 1002,
		mibelixSetImgAssFocus = 1003,
		mibelixSetImgBackVerlauf = 1010,
		mibelixSetImgDlgBackg = 1011,
		mibelixSetImgBackAll = 1012,
		mibelixSetImgStart = 1013,
		mibelixSetImgLogo = 1020,
		mibelixSetImgCover = 1021,
		mibelixSetImgLogoKlein = 1022,
		/// <summary>
		/// Most entries from here on are aliases that equal earlier members (for example
		/// mibelix_HBCI_Log_Path equals mibelixSetPathLogfile, 7), so reading or writing through
		/// either name addresses the same setting.
		/// </summary>
		mibelix_MibelixSyleNo_RootPath = mibelixSetPathRoot,
		mibelix_MibelixSyleNo_App_Data_Path = mibelixSetPathAppData,
		mibelix_HBCI_Log_Path = mibelixSetPathLogfile,
		mibelix_MibelixSyleNo_NetLog_Days = mibelixSetLogZeitraum,
		mibelix_MibelixSyleNo_Ebics_MT940_Path = mibelixSetEbicsMT940Pfad,
		mibelix_MibelixSyleNo_Ebics_MT940_Format = mibelixSetEbicsMT940Format,
		mibelix_MibelixSyleNo_Config_2_ProxyType = mibelixSetProxyType,
		mibelix_MibelixSyleNo_Config_2_ProxyHost = mibelixSetProxyHost,
		mibelix_MibelixSyleNo_Config_2_ProxyPort = mibelixSetProxyPort,
		mibelix_MibelixSyleNo_Config_2_UserName = mibelixSetProxyUsername,
		mibelix_MibelixSyleNo_Config_2_Password = mibelixSetProxyPassword,
		mibelix_MibelixSyleNo_Config_2_AuthenticationType = mibelixSetProxyAuth,
		/// <summary>
		/// Unlike the aliases above, 10001 and 10002 are new values that do not match any earlier
		/// member of this enum.
		/// </summary>
		mibelix_ArchiveDB_A_UploadFolder = 10001,
		mibelix_MibelixSyleNo_PermanentLog_Path = 10002
	}
}
