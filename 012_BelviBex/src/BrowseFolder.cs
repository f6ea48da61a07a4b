using System.Windows.Forms;

static class BrowseFolder
{
    public static string Browse(string Prompt)
    {
        FolderBrowserDialog oF = new FolderBrowserDialog();

        oF.ShowDialog();
        return oF.SelectedPath;
    }
}
