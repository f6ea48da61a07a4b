/*
 * Logs the user in through the SelroRix component and copies the returned user ID, name and path
 * into properties. It then passes the decrypted stored key to abCrypt.ExtractAndSetKey. Login must
 * run before Logout, because only Login assigns the component that Logout disconnects.
 */
using System;
using ZenriZo;
namespace ValteLio
{
    public class clsUser
    {
        private clsMibelixMsgBox amb;
        private SelroRix.MibelixLogin login;

        private string mUserName;
        private string mPath;
        private long mUserID;

        

        public string UserName { get => mUserName; set => mUserName = value; }
        public string Pfad { get => mPath; set => mPath = value; }
        public long UserID { get => mUserID; set => mUserID = value; }

        private bool mbLoggedIn = false;
        string gsPathSyleNoRoot = "";

        public clsUser(clsMibelixMsgBox mb, string SyleNoPath)
        {
            amb = mb;
            gsPathSyleNoRoot = SyleNoPath;
        }
        /// <summary>
        /// Appends a marker to log before each step, so after a failure log shows how far the
        /// sequence got. Any exception is caught, its message is appended, and false is returned.
        /// </summary>
        public bool Login(out string log)
        {
            log = "";
            if (mbLoggedIn)
                return true;
            try
            {
                int i = 0;
                int UID = 0;
                string UserName = "";
                string Pfad = "";
                string Schluessel = "";

                // Changes the process-wide current directory to the root path before the component
                // connects.
                System.IO.Directory.SetCurrentDirectory(gsPathSyleNoRoot);

                log += " Login Start ";

                login = new SelroRix.MibelixLoginClass();
                log += " Connect";

                login.Connect(0, SelroRix.MibelixProgramm.alPgmQuavaVel);
                log += " LoginUser";
                // LoginUser fills the ref arguments; they are copied and the key is set only when
                // it returns true.
                if (login.LoginUser(ref UID, ref UserName, ref i, ref Pfad, ref Schluessel))
                {
                    this.UserID = UID;
                    this.Pfad = Pfad;
                    this.UserName = UserName;
                    log += " SetKey";
                    
                    abCrypt.ExtractAndSetKey(abCrypt.DeCrypt(Schluessel, true));
                    mbLoggedIn = true;
                    return true;
                }
                else
                {
                    login.DisConnect();
                    return false;
                }
            }
            catch (Exception ex)
            {
                log += "\n Fehler: " + ex.Message;
                return false;
            }

        }
        public void Logout()
        {
            login.DisConnect();
            mbLoggedIn = false;
        }


    }

}
