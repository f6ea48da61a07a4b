/*
 * The PIN prompt of a bank access: a modal window with a masked field. With ZenriZo's flag for the
 * soft keypad set, the on-screen keyboard alteTix types into the field.
 */
using System.Drawing;
using System.Windows.Forms;
using ZenriZo;

namespace ValteLio
{
    public class clsPIN
    {
        private readonly Form frm;
        private readonly TextBox txtPIN;
        private bool mResult;

        public clsPIN(clsBankDaten Bank, clsMibelixMsgBox amb)
        {
            frm = new Form
            {
                Text = "PIN-Eingabe", ClientSize = new Size(300, 100), FormBorderStyle = FormBorderStyle.FixedDialog,
                MaximizeBox = false, MinimizeBox = false, ShowIcon = false, ShowInTaskbar = false,
                StartPosition = FormStartPosition.CenterScreen
            };
            string bank = string.IsNullOrEmpty(Bank.BankName) ? "den EBICS-Zugang" : Bank.BankName;
            Label lbl = new Label { Text = "PIN für " + bank + ":", Location = new Point(12, 12), Size = new Size(276, 20) };
            txtPIN = new TextBox { UseSystemPasswordChar = true, Location = new Point(12, 36), Width = 276 };
            Button cmdOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(132, 66) };
            Button cmdAbbruch = new Button { Text = "Abbrechen", DialogResult = DialogResult.Cancel, Location = new Point(213, 66) };
            frm.AcceptButton = cmdOK;
            frm.CancelButton = cmdAbbruch;
            frm.Controls.AddRange(new Control[] { lbl, txtPIN, cmdOK, cmdAbbruch });

            mibelixEnFlags flag = mibelixEnFlags.mibelixFlgOnlUseSoftPad;
            if (amb != null && amb.get_MibelixSyleNoGetFlag(ref flag))
            {
                alteTix.alteTix pad = new alteTix.alteTix { Location = new Point(12, 66), Size = new Size(276, 120) };
                pad.mibelixKeyPressEvent += (s, e) => txtPIN.AppendText(e.Key);
                frm.Controls.Add(pad);
                frm.ClientSize = new Size(300, 226);
                cmdOK.Top = cmdAbbruch.Top = 192;
            }
        }

        public DialogResult ShowDialog()
        {
            DialogResult r = frm.ShowDialog();
            mResult = r == DialogResult.OK;
            return r;
        }

        public bool Result()
        {
            return mResult;
        }

        public string PIN()
        {
            return txtPIN.Text;
        }
    }
}
