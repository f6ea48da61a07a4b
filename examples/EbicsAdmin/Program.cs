/*
 * Example host of 005's EBICS admin window, doing what a program that uses Galvira.EBICS does:
 *   EbicsAdminExample.exe [contact folder]
 * opens (or creates) the contact folder on disk (default ~/.config/EbicsAdminExample, one XML file per contact)
 * and shows the admin window over it until it is closed.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Galvira.EBICS;
using Galvira.EBICS.Admin;

static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        string path = args.Length > 0 ? args[0]
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "EbicsAdminExample");
        Directory.CreateDirectory(path);
        // Mono: Application.MessageLoop is false in a modal window, so 005's transport waits without pumping messages
        // while HttpWebRequest would complete through the window's synchronization context; without one it completes
        // on the thread pool.
        WindowsFormsSynchronizationContext.AutoInstall = false;
        EbicsAdmin.ShowAdmin(new EbicsContactFolder(path, null), null, null, null);
    }
}
