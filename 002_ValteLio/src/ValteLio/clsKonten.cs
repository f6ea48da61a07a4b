/*
 * Loads the account list from the Konten table, decrypting every stored text field, and exposes it
 * as a mutable collection. PayPal accounts come straight from their row; other accounts are kept
 * only if their BankID matches a BankDaten row, and only when that bank's Sicherheitsmodus is 30
 * unless all accounts are requested. The bNurEBICS flag sends PayPal accounts into the bank branch
 * instead. Any failure stops loading and shows a message naming the last step reached, leaving the
 * accounts read so far.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;

namespace ValteLio {
    public class clsKonten : System.Collections.Generic.ICollection<clsKontoDaten> {
        #region Properties
        /// <summary>
        /// Accounts in Nr order as read; every collection member delegates to this list.
        /// </summary>
        private List<clsKontoDaten> mKonten;
        #endregion

        #region Konstruktor
        public clsKonten() {
            mKonten = new List<clsKontoDaten>();
        }

        /// <summary>
        /// Reads PayPal accounts and the bank accounts whose bank has Sicherheitsmodus 30.
        /// </summary>
        public clsKonten(OleDbConnection db) {
            mKonten = new List<clsKontoDaten>();
            LeseKonten(db, false, false);
        }

        public clsKonten(OleDbConnection db, bool bNurEBICS, bool bAlleKonten) {
            mKonten = new List<clsKontoDaten>();
            LeseKonten(db, bNurEBICS,bAlleKonten);
        } // Konstruktor
        #endregion

        private void LeseKonten(OleDbConnection db, bool bNurEBICS, bool bAlleKonten) {
            // tryStep records the current step so the error message shows where loading stopped,
            // down to account ID, type and number.
            string tryStep = "Start";
            try {
                // Rows with negative Nr are left out; ORDER BY Nr fixes the list order.
                string Sql = "SELECT * FROM Konten WHERE Nr >= 0 ORDER BY Nr";
                OleDbCommand cmd1 = new OleDbCommand(Sql, db);
                OleDbDataAdapter da1 = new OleDbDataAdapter(cmd1);
                DataTable dt = new DataTable();

                da1.Fill(dt);

                // Banken lesen für Sicherheitsmodus
                tryStep = "LeseBanken";
                // All banks are read once and searched per account below, rather than queried per
                // row.
                Sql = "SELECT * FROM BankDaten";
                OleDbCommand cmd2 = new OleDbCommand(Sql, db);
                OleDbDataAdapter da2 = new OleDbDataAdapter(cmd2);
                DataTable bankTable = new DataTable();
                da2.Fill(bankTable);

                tryStep = "Schleife";
                foreach (DataRow oRow in dt.Rows) {
                    tryStep = "LeseKonto";
                    // Kontotyp, ID, BankID, Flags and the bank's ID are cast straight from the
                    // column value, so each must hold an int-compatible value or the cast throws
                    // and ends the whole load.
                    mibelixKontoTyp Typ = (mibelixKontoTyp)oRow["Kontotyp"];
                    string kto = abCrypt.DeCrypt(oRow["Kontonummer"].ToString());
                    string ktoName = abCrypt.DeCrypt(oRow["Kontoname"].ToString());
                    int ID = (int)oRow["ID"];
                    tryStep = "ID = " + ID.ToString() + " Typ = " + Typ.ToString() + kto;

                    if (!bNurEBICS && Typ == mibelixKontoTyp.mibelixKontoPayPal) {
                        tryStep += " PayPal";
                        clsKontoDaten k = new clsKontoDaten(kto, ktoName, ID);
                        k.KontoTyp = (int)mibelixKontoTyp.mibelixKontoPayPal;
                        k.Inhaber = abCrypt.DeCrypt(oRow["Name"].ToString());
                        // ApiPassword and UnterKonto are both decrypted from the Unterkonto
                        // column, while ApiKey comes from Medien.
                        k.ApiPassword = abCrypt.DeCrypt(oRow["Unterkonto"].ToString());
                        k.ApiKey = abCrypt.DeCrypt(oRow["Medien"].ToString());
                        k.BLZ = abCrypt.DeCrypt(oRow["BLZ_Konto"].ToString());
                        k.UnterKonto = abCrypt.DeCrypt(oRow["Unterkonto"].ToString());
                        mKonten.Add(k);
                    }
                    else {
                        int BankID = 0;
                        // An empty BankID, which ToString gives for DBNull, skips the account
                        // entirely.
                        if (oRow["BankID"].ToString().Length > 0) {
                            BankID = (int)oRow["BankID"];
                            #region Suche Bank
                            // Linear search over all banks; a BankID matching several rows would
                            // add the account once per row.
                            foreach (DataRow bankRow in bankTable.Rows) {
                                if (BankID == (int)bankRow["ID"]) {
                                    int Sicherheitsmodus = int.Parse(bankRow["Sicherheitsmodus"].ToString());

                                    // Example: with bAlleKonten false, an account whose bank is in
                                    // mode 30 is kept and one whose bank is in mode 10 is skipped.
                                    if (bAlleKonten || Sicherheitsmodus == 30) {
                                        tryStep += " EBICS";
                                        clsKontoDaten k = new clsKontoDaten(kto, ktoName, ID);
                                        k.BankID = BankID;
                                        k.Inhaber = abCrypt.DeCrypt(oRow["Name"].ToString());
                                        k.BLZ = abCrypt.DeCrypt(oRow["BLZ_Konto"].ToString());
                                        k.IBAN = abCrypt.DeCrypt(oRow["IBAN"].ToString());
                                        k.BIC = abCrypt.DeCrypt(oRow["BIC"].ToString());
                                        k.UnterKonto = abCrypt.DeCrypt(oRow["Unterkonto"].ToString());
                                        k.Flags = (int)oRow["Flags"];
                                        k.Saldo = abCrypt.DeCrypt(oRow["Saldo"].ToString());
                                        k.SaldoDatum = abCrypt.DeCrypt(oRow["SaldoDatum"].ToString());
                                        k.Waehrung = abCrypt.DeCrypt(oRow["Kontowährung"].ToString());
                                        k.Medien = abCrypt.DeCrypt(oRow["Medien"].ToString());
                                        mKonten.Add(k);
                                    } // Ebics
                                }
                            } // Suche Bank
                            #endregion

                        }
                    } // Konto normal
                } // Rows (Konten)
            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("Pos = " + tryStep + "\r\n"+ ex.ToString(), "LeseKonten");
            }
        } // LeseKonten

        #region IEnumerated<clsKontenDaten> Member

        public clsKontoDaten Item(int Index) {
            return mKonten[Index];
        }

        /// <summary>
        /// Returns the first account with that KontoID, or null when none matches.
        /// </summary>
        public clsKontoDaten ItemById(int KontoID) {
            foreach (clsKontoDaten k in mKonten) {
                if (k.KontoID == KontoID)
                    return k;
            }
            return null;
        }

        #endregion

        #region IEnumerable<clsKontoDaten> Member

        public IEnumerator<clsKontoDaten> GetEnumerator() {
            // List's enumerator already implements IEnumerator<clsKontoDaten>, so the cast just
            // boxes it.
            return (IEnumerator<clsKontoDaten>) mKonten.GetEnumerator();
        }

        #endregion

        #region IEnumerable Member

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return mKonten.GetEnumerator();
        }

        #endregion

        #region ICollection<clsKontoDaten> Member

        public void Add(clsKontoDaten item) {
            mKonten.Add(item);
        }

        public void Clear() {
            mKonten.Clear();
        }

        public bool Contains(clsKontoDaten item) {
            return mKonten.Contains(item);
        }

        public void CopyTo(clsKontoDaten[] array, int arrayIndex) {
            mKonten.CopyTo(array, arrayIndex);
        }

        public int Count {
            get { return mKonten.Count; }
        }

        /// <summary>
        /// Always false: callers may add, remove and clear accounts freely.
        /// </summary>
        public bool IsReadOnly {
            get { return false; }
        }

        public bool Remove(clsKontoDaten item) {
            return mKonten.Remove(item);
        }

        #endregion
    }
}
