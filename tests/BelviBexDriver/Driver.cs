// Test helper: runs the Main of BelviBex.exe in this process and answers its windows from the steps given, as a
// user would, so the tests start BelviBex through its own path. Usage:
//   mono BelviBexDriver.exe <path of BelviBex.exe> <command> [step ...]
// A step "<text>|<action>|..." waits until the top window shows <text> (its title, a control's text, a list item or
// a message box text) and every control it clicks is enabled, prints the window's texts, then acts:
//   set <n> <text>   text of the n-th visible text or combo box (top to bottom)
//   pick <n> <item>  item of the n-th visible text or combo box
//   click <text>     the button or link with that text
//   close            closes the window
// A step that starts with ? is left out when the window of the next step comes first. The exit code is BelviBex's;
// the last line tells how many steps were not used.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

static class Driver
{
    static string[] steps;
    static int next;
    static volatile bool posted;
    static DateTime postedAt;

    [STAThread]
    static int Main(string[] args)
    {
        steps = args.Skip(2).ToArray();
        Assembly program = Assembly.LoadFrom(args[0]);
        new Thread(Poll) { IsBackground = true }.Start();
        program.EntryPoint.Invoke(null, new object[] { new[] { args[1] } });
        Console.WriteLine("steps left: " + (steps.Length - next));
        return Environment.ExitCode;
    }

    // The windows belong to the UI thread: look at them there, whenever its message loop runs.
    static void Poll()
    {
        while (true)
        {
            Thread.Sleep(100);
            if (posted && DateTime.Now - postedAt < TimeSpan.FromSeconds(2)) continue;
            try
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.IsHandleCreated && !f.IsDisposed);
                if (form == null) continue;
                posted = true;
                postedAt = DateTime.Now;
                form.BeginInvoke((Action)Check);
            }
            catch (Exception)
            {
                posted = false;
            }
        }
    }

    static void Check()
    {
        posted = false;
        Form top = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
        if (top == null || next >= steps.Length) return;
        List<Control> controls = All(top).Where(c => c.Visible).ToList();
        if (!Ready(top, controls, steps[next]))
        {
            if (!steps[next].StartsWith("?") || next + 1 >= steps.Length || !Ready(top, controls, steps[next + 1])) return;
            next++;
        }
        string[] actions = steps[next++].Split('|').Skip(1).ToArray();
        Console.WriteLine("[" + top.Text + "] " + string.Join(" / ", Texts(top, controls)));
        foreach (string action in actions)
        {
            string[] a = action.Split(new[] { ' ' }, 3);
            List<Control> edits = controls.Where(c => c is TextBoxBase || c is ComboBox).OrderBy(Top).ToList();
            if (a[0] == "set")
                edits[int.Parse(a[1])].Text = a[2];
            else if (a[0] == "pick")
            {
                var box = (ComboBox)edits[int.Parse(a[1])];
                box.SelectedItem = box.Items.Cast<object>().First(i => i.ToString() == a[2]);
            }
            else if (a[0] == "close")
                top.Close();
            else
                Click(controls.First(c => c.Text == action.Substring(6)));
        }
    }

    static bool Ready(Form top, List<Control> controls, string step)
    {
        string[] parts = step.TrimStart('?').Split('|');
        return Texts(top, controls).Any(t => t.Contains(parts[0])) && parts.Skip(1).Where(a => a.StartsWith("click "))
            .All(a => controls.Any(c => c.Text == a.Substring(6) && c.Enabled));
    }

    static void Click(Control c)
    {
        if (c is Button b)
            b.PerformClick();
        else if (c is LinkLabel l)
            Invoke(l, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(l.Links[0]));
        else
            Invoke(c, "OnClick", EventArgs.Empty);
    }

    static void Invoke(Control c, string method, EventArgs e) =>
        c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e });

    // The title, the controls' texts and list items, and the text of a message box (a field of Mono's form).
    static IEnumerable<string> Texts(Form top, List<Control> controls) =>
        new[] { top.Text }.Concat(top.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(top)))
            .Concat(controls.Select(c => c.Text))
            .Concat(controls.OfType<ListBox>().SelectMany(l => l.Items.Cast<object>().Select(i => i.ToString())))
            .Where(t => !string.IsNullOrEmpty(t));

    static IEnumerable<Control> All(Control parent) =>
        parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

    static int Top(Control c) => c.Parent == null || c is Form ? 0 : c.Top + Top(c.Parent);
}
