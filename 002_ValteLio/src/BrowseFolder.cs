/*
 * Lets the user pick a folder in the standard dialog and returns the path.
 */
using System.Windows.Forms;


internal static class BrowseFolder
{
    
    /// <summary>
    /// Shows a dialog to select a folder 
    /// </summary>
    /// <returns>Empty or fully qualified path to selected folder</returns>
    public static string Browse( string Prompt)
    {
        string Result;

        FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
        folderBrowserDialog.ShowDialog();

        // SelectedPath is read no matter how the dialog was closed.
        Result = folderBrowserDialog.SelectedPath;
        return Result;
    }    
}
