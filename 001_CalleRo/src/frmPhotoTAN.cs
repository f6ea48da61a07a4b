using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace CalleRo {
  // Zeigt die Grafik einer photoTAN-Challenge. data ist hex: 2 Byte Länge des MIME-Typs (big endian), MIME-Typ,
  // 2 Byte Länge der Grafik (big endian), Grafik.
  public class frmPhotoTAN : Form {
    private PictureBox picPhotoTAN;
    private Button cmdClose;

    public frmPhotoTAN(string data) {
      byte[] bytes = new byte[data.Length / 2];
      for (int i = 0; i < bytes.Length; i++)
        bytes[i] = Convert.ToByte(data.Substring(2 * i, 2), 16);

      int mimeLength = (bytes[0] << 8) | bytes[1];
      int imageLength = (bytes[2 + mimeLength] << 8) | bytes[3 + mimeLength];
      // als 32-Bit-Kopie: Mono zeichnet 24-Bit-Bilder nicht auf den Bildschirm
      Image image = new Bitmap(Image.FromStream(new MemoryStream(bytes, 4 + mimeLength, imageLength)));

      picPhotoTAN = new PictureBox();
      picPhotoTAN.Location = new Point(20, 20);
      picPhotoTAN.Size = image.Size;
      picPhotoTAN.Image = image;

      cmdClose = new Button();
      cmdClose.Size = new Size(163, 30);
      cmdClose.Text = "Fertigstellen";
      cmdClose.UseVisualStyleBackColor = true;
      cmdClose.Click += new EventHandler(cmdClose_Click);

      ClientSize = new Size(Math.Max(image.Width + 40, cmdClose.Width + 40), image.Height + 80);
      picPhotoTAN.Left = (ClientSize.Width - image.Width) / 2;
      cmdClose.Location = new Point((ClientSize.Width - cmdClose.Width) / 2, image.Height + 35);
      Controls.Add(picPhotoTAN);
      Controls.Add(cmdClose);
      FormBorderStyle = FormBorderStyle.FixedDialog;
      MaximizeBox = false;
      MinimizeBox = false;
      StartPosition = FormStartPosition.CenterScreen;
      Text = "photoTAN";
      TopMost = true;
    }

    private void cmdClose_Click(object sender, EventArgs e) {
      Close();
    }
  }
}
