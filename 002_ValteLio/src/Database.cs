/*
 * Wraps one OleDb connection and keeps the adapter and table of the most recent read, so
 * UpdateTable or InsertTable writes back exactly that table. Each ReadDBRow or ReadDBTable call
 * replaces this shared state, so pending changes must be saved before the next read. Open errors
 * are shown in a message box; read errors return null.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.OleDb;	// Für ADO.Net und OleDb

public class Database {
    private  OleDbConnection mDb;
    private OleDbDataAdapter mAdapter;
    /// <summary>
    /// Table from the last read; callers edit its rows, and UpdateTable and InsertTable send those
    /// edits.
    /// </summary>
    private DataTable mDt;
    public OleDbConnection Conn {
        get { return mDb; }
    }

    // ************************ Open *************************
    // Datenbank öffnen
    public bool OpenDb(string sConnection) {
        try {
            mDb = new OleDbConnection();
            mDb.ConnectionString = sConnection;
            mDb.Open();
            return true;
        }
        catch (Exception e) {
            MessageBox.Show("Datenbank konnte nicht geöffnet werden.\n" + e.ToString());
            return false;
        }
    } // OpenDb

    // ************************ Close *************************
    // Datenbank schliessen
    public void CloseDb() {
        mDb.Close();
        mDb.Dispose();
        mDb = null;
    } // CloseDb

    // ******************** GetNextId(Table) ***************
    public static int GetNextId(DataTable dt) {
        // Returns one above the largest ID, or 1 for an empty table; e.g. IDs 3, 7, 5 give 8.
        int i = 0;
        foreach (DataRow oRow in dt.Rows) {
            if (oRow["ID"] != null && oRow["ID"] != DBNull.Value) 
            if (Convert.ToInt32(oRow["ID"].ToString()) > i) i = Convert.ToInt32(oRow["ID"].ToString());
        }
        return i + 1;
    } // GetNextId(Table)

    // ******************** GetNextNr(Table) ***************
    public static int GetNextNr(DataTable dt) {
        // Same scan over Nr.
        int i = 0;
        foreach (DataRow oRow in dt.Rows) {
            if (oRow["Nr"] != DBNull.Value)
            if (Convert.ToInt32(oRow["Nr"].ToString()) > i) i = Convert.ToInt32(oRow["Nr"].ToString());
        }
        return i + 1;
    } // GetNextNr(Table)

    // ******************** ReadDBRow  *************************
    public DataRow ReadDBRow(string strSQL) {
        try {
            OleDbCommand cmd1 = new OleDbCommand(strSQL, mDb);
            mAdapter = new OleDbDataAdapter(cmd1);
            mDt= new DataTable();
            mAdapter.Fill(mDt);
            // An empty result returns null, just like a failed query.
            if (mDt.Rows.Count < 1)
                return null;
            return mDt.Rows[0];
        }
        catch (Exception) {
            return null;
        }
    } // ReadDBRow

    // ******************** ReadDBTable *************************
    public DataTable ReadDBTable(string strSQL) {
        try {
            OleDbCommand cmd1 = new OleDbCommand(strSQL, mDb);
            mAdapter = new OleDbDataAdapter(cmd1);
            mDt = new DataTable();
            mAdapter.Fill(mDt);
            return mDt;
        }
        catch  {
            return null;
        }
    } // ReadDBTable

    // ******************** UpdateTable *************************
    // Tabelle zurückschreiben
    public bool UpdateTable() {
        if (mAdapter != null && mDt != null) {
            // Changes in DB zurückschreiben
            OleDbCommandBuilder cb = new OleDbCommandBuilder(mAdapter);
            // The builder derives UPDATE from the adapter's SELECT, which needs a single-table
            // query with a key column.
            mAdapter.UpdateCommand = cb.GetUpdateCommand();
            mAdapter.Update(mDt);

            return true;
        }
        else
            return false;
    } // UpdateTable

    /// <summary>
    /// Inserts the new rows of the last-read table and returns the identity the connection
    /// generated last, or 0 when nothing was read or that lookup fails.
    /// </summary>
    public int InsertTable() {
        if (mAdapter != null && mDt != null) {
            // Changes in DB zurückschreiben
            OleDbCommandBuilder cb = new OleDbCommandBuilder(mAdapter);
            mAdapter.InsertCommand = cb.GetInsertCommand();
            mAdapter.Update(mDt);

            try {
                OleDbCommand cmd1 = new OleDbCommand("SELECT @@IDENTITY", mDb);
                // Read on the same connection right after Update because @@IDENTITY is per
                // connection; the cast expects an Int32 result.
                int lastId =(int) cmd1.ExecuteScalar();

                return lastId;
            }
            catch {
                return 0;
            }
            
        }
        return 0;
    } // InsertTable

} // class Database
