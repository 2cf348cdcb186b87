/*
 * Builds and shows a modal box in its constructor: a label with the text in a monospace font and
 * an OK button below it, on a fixed dialog centred on the screen. The form sizes itself to fit
 * them. Nothing is left to call afterwards, because the form is closed and disposed before the
 * constructor returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Branetec.Standalone.Formatter
{
    // The usage box: shows its text under the caption, modally, until OK closes it
    public class MessageBoxEx : System.Windows.Forms.Form
    {
        public MessageBoxEx(string text, string caption)
        {
            this.Text = caption;
            this.Font = System.Drawing.SystemFonts.MessageBoxFont;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Padding = new Padding(12);

            Label label = new Label();
            label.AutoSize = true;
            label.Text = text;
            // Monospace keeps every character the same width, so columns made with spaces in the
            // text line up.
            label.Font = new Font(FontFamily.GenericMonospace, 9);
            label.Location = new Point(12, 12);
            this.Controls.Add(label);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.Location = new Point(12, label.Bottom + 12);
            this.Controls.Add(ok);
            // OK is both accept and cancel button, so Enter and Esc both close the box.
            this.AcceptButton = ok;
            this.CancelButton = ok;
            // ShowDialog blocks until the box is closed; the form is then disposed, and the
            // label's font, which this code created, is released separately.
            this.ShowDialog();
            this.Dispose();
            label.Font.Dispose();
        }
    }
}
