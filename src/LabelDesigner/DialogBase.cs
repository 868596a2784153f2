/*
 * Builds the frame shared by the designer's modal dialogs, with one content control above a bottom
 * row of OK and Cancel. A subclass hands its content and client size to the constructor. The
 * content then fills the client area left above the row, and both buttons close the dialog with
 * their result. Enter triggers OK and Esc triggers Cancel.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LabelDesigner
{
    /// <summary>
    /// A fixed dialog: the content fills it above a row with OK and Cancel.
    /// </summary>
    internal class DialogBase : Form
    {
        protected readonly Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK, Name = "okButton" };
        protected readonly Button cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Name = "cancelButton" };
        protected readonly FlowLayoutPanel buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };

        protected DialogBase(string title, Control content, Size clientSize)
        {
            Text = title;
            ClientSize = clientSize;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            // A fixed dialog centred on its parent has no minimise or maximise box and gets no
            // taskbar entry.
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            AcceptButton = okButton;
            CancelButton = cancelButton;
            // With right-to-left flow, the first control added sits rightmost, so Cancel ends up
            // to the right of OK.
            buttonPanel.Controls.Add(cancelButton);
            buttonPanel.Controls.Add(okButton);
            content.Dock = DockStyle.Fill;
            // WinForms docks controls in reverse order of addition, so the bottom panel added
            // below is laid out first and the content takes only the space left above it.
            Controls.Add(content);
            Controls.Add(buttonPanel);
        }
    }
}
