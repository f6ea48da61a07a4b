/*
 * Shows a folder picker with the given prompt and returns the chosen path.
 */
using System.Windows.Forms;

static class BrowseFolder
{
    public static string Browse(string Prompt)
    {
        FolderBrowserDialog oF = new FolderBrowserDialog();
        oF.Description = Prompt;

        oF.ShowDialog();
        return oF.SelectedPath;
    }
}
