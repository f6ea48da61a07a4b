-- The user's database (SQLite in place of the Jet .mdb): the tables 002 and the component stand-ins read and write.
-- (e) marks text that is stored encrypted (abCrypt.Crypt, the session key). Create it with:
--   sqlite3 <file> < 002_ValteLio/db/schema.sql
CREATE TABLE Konten (
  ID INTEGER PRIMARY KEY, Nr INT, Kontotyp INT, BankID INT, Flags INT, UmsZeitraum INT, Abruf INT,
  OnlineKonto BIT, NurErlaubteGVs BIT,
  Kontonummer TEXT, Kontoname TEXT, Name TEXT, Unterkonto TEXT, Medien TEXT, BLZ_Konto TEXT, IBAN TEXT, BIC TEXT,
  Saldo TEXT, SaldoDatum TEXT, Kontowährung TEXT, KundenID TEXT, Kontoproduktbezeichnung TEXT, EbicsOrders TEXT,
  GläubigerID TEXT -- (e); GläubigerID: the creditor ID of SEPA direct debits
);
CREATE TABLE BankDaten (
  ID INTEGER PRIMARY KEY, Nr INT, Flags INT, Sicherheitsmedium INT, HbciVersion INT, Port INT, Sicherheitsmodus INT,
  KeyLen INT, BankLand INT,
  Benutzerkennung TEXT, Bankleitzahl TEXT, BankName TEXT, MediumName TEXT, KundenID TEXT, Kommunikationsadresse TEXT,
  EbicsVersion TEXT, SicherheitsDatei TEXT, PIN TEXT, -- (e)
  BankKey1 TEXT, BankKey2 TEXT
);
CREATE TABLE Aufträge (
  ID INTEGER PRIMARY KEY, KontoID INT, Typ INT, Status INT, Kennung TEXT, SammelID INT,
  Memo TEXT, DatumVon TEXT, DatumBis TEXT, -- (e)
  Rückmeldung TEXT, -- the bank's answer, written with the status
  -- a single SEPA transfer (HKCCS, HKCSE): the columns of a SammelEinzel row and the execution date
  Konto_Empf TEXT, BLZ_Empf TEXT, Name TEXT, Währung TEXT, Betrag TEXT, Vwz TEXT,
  AusfDatum TEXT -- (e)
);
CREATE TABLE Sammelaufträge (
  ID INTEGER PRIMARY KEY, KontoID INT, Status INT, Typ INT, Flags INT, Kennung TEXT, Turnus INT, Name TEXT,
  Anzahl INT, Währung TEXT, Betrag TEXT, RefNr TEXT, Datum TEXT, Zeit TEXT,
  AusfDatum TEXT -- (e)
);
-- SammelEinzel: Konto_Empf/BLZ_Empf are account number and bank code (DTAUS) or IBAN and BIC (SEPA); Betrag like
-- 1.234,56; Vwz lines separated by line breaks; TextSchl the DTAUS text key (e.g. 51000), for a SEPA direct debit the
-- mandate: MandatsRef, date of signature (yyyyMMdd), sequence type (FRST, RCUR, OOFF, FNAL), tab separated.
CREATE TABLE SammelEinzel (
  ID INTEGER PRIMARY KEY, SammelID INT, Kennung TEXT, Konto_Empf TEXT, BLZ_Empf TEXT, Name TEXT, Währung TEXT,
  Betrag TEXT, TextSchl TEXT, Vwz TEXT, ZahlID INT, Turnus INT, Kategorie INT
);
CREATE TABLE Daten (
  ID INTEGER PRIMARY KEY, Typ INT, Datum TEXT, Zeit TEXT,
  Daten TEXT -- (e)
);
-- Transactions written by the MT940 parser (stubs/MibelixHbParser6); dates yyyyMMdd, amounts like -12,50.
CREATE TABLE Umsätze (
  ID INTEGER PRIMARY KEY, KontoID INT,
  BuchungsDatum TEXT, ValutaDatum TEXT, Betrag TEXT, Währung TEXT, Name TEXT, Vwz TEXT, GVC TEXT -- (e)
);
