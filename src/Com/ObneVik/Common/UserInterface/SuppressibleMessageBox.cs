/*
 * Shows a modal message with an OK button and a check box, or skips it when a stored setting says
 * so. IsSuppressed and Show use the same key from GetSettingId. For example, id "Save" gives
 * "ShowMessage.Save".
 */
using System.Drawing;
using System.Windows.Forms;
using LabelDesigner;

namespace Com.ObneVik.Common.UserInterface
{
    /// <summary>
    /// A message box the user can turn off with "Do not show this message again". The choice is
    /// stored as a setting under GetSettingId(id), true while the message is shown.
    /// </summary>
    internal static class SuppressibleMessageBox
    {
        public static string GetSettingId(string id)
        {
            return "ShowMessage." + id;
        }

        public static bool IsSuppressed(string id)
        {
            // Only a stored value that parses as false suppresses the message; a missing or
            // unparsable setting lets it show.
            return bool.TryParse(GlobalGraphicsHost.GetSetting(GetSettingId(id)), out bool show) && !show;
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, string id)
        {
            if (IsSuppressed(id))
            {
                // DialogResult.None tells the caller that no box was shown.
                return DialogResult.None;
            }
            using (Form form = new Form { Text = caption, FormBorderStyle = FormBorderStyle.FixedDialog, StartPosition = FormStartPosition.CenterParent, MinimizeBox = false, MaximizeBox = false, ShowInTaskbar = false, ClientSize = new Size(380, 140) })
            {
                Label message = new Label { Text = text, Dock = DockStyle.Fill, Padding = new Padding(12) };
                CheckBox suppress = new CheckBox { Text = "Do not show this message again", Dock = DockStyle.Bottom, Padding = new Padding(12, 0, 0, 0), Name = "suppressCheckBox" };
                Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(message);
                form.Controls.Add(suppress);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                DialogResult result = form.ShowDialog(owner);
                // The check box is honoured however the form was closed, including by the title
                // bar.
                if (suppress.Checked)
                {
                    // Only false is ever written here; nothing in this class sets the message back
                    // to shown.
                    GlobalGraphicsHost.SetSetting(GetSettingId(id), false);
                }
                return result;
            }
        }
    }
}
