// Stand-in for the suite's SelroRix sign-in component (a VB6 COM server outside these parts; a sign-in service, so a
// plain stand-in): LoginUser answers the user configured in the settings file (see Settings): SelroRix_UserID
// (default 1), SelroRix_User, SelroRix_Database (the user's database file) and SelroRix_Key (the key string, at least
// 52 characters, handed out encrypted with the standard key as abCrypt.DeCrypt(key, true) expects it).
using System;
using System.Runtime.InteropServices;
using MibelixConvert6;
using SelroRix;

namespace ComHost
{
    [ComVisible(true), Guid("61320FC4-C396-40BE-88A9-E4379C6FFC0E"), ClassInterface(ClassInterfaceType.None)]
    public class MibelixLoginServer : _MibelixLogin, MibelixLogin
    {
        bool connected;
        static int logins;

        public bool Connect(int hWnd, MibelixProgramm Programm) => connected = true;

        public bool DisConnect()
        {
            connected = false;
            return true;
        }

        public bool LoginUser(ref int UserId, ref string UserName, ref int LoginCount, ref string Pfad, ref string CryptKey)
        {
            string user = Settings.Get("SelroRix_User"), db = Settings.Get("SelroRix_Database"), key = Settings.Get("SelroRix_Key");
            if (!connected || user == "" || db == "") return false;
            UserId = int.TryParse(Settings.Get("SelroRix_UserID"), out int id) ? id : 1;
            UserName = user;
            LoginCount = ++logins;
            Pfad = db;
            CryptKey = new MibelixConvertClass().ConvertEbics(MibelixConvertClass.Encrypt, ref key, true);
            return true;
        }

        public int ChangeUser(ref int UserId, ref string UserName, ref int LoginCount, ref string Pfad, ref string CryptKey) => throw new NotImplementedException();
        public bool DoNotify(MibelixProgramm Receiver, MibelixNotifyEvent EventTyp, string Data = "", bool SaveEvent = false) => throw new NotImplementedException();
        public bool FirstUser(ref int UserId, ref string UserName, ref string Pfad, ref string CryptKey) => throw new NotImplementedException();
        public bool GetUserData(ref int UserId, ref string UserName, ref int LoginCount, ref string Pfad, ref string CryptKey) => throw new NotImplementedException();
        public int GetHandle(MibelixProgramm Programm) => throw new NotImplementedException();
        public bool HasUser() => throw new NotImplementedException();
        public int LoginUserX(ref int UserId, ref string UserName, ref string pwd, ref string Pfad, ref string CryptKey) => throw new NotImplementedException();
        public bool OpenDb(ref int Modus, ref string UserName, ref string Pfad, ref string CryptKey) => throw new NotImplementedException();
        public bool UserLocal(ref string sModus, ref string sName, ref string Pfad) => throw new NotImplementedException();
        public bool UserFirstInitDone(ref int UserId) => throw new NotImplementedException();
        public object LogoutUser() => throw new NotImplementedException();
    }
}
