/*
 * Prompts for the user and password of a MOCA login in a two-column table, pre-filled with the
 * given user, and exposes both typed values as read-only properties.
 */
using System.Drawing;
using System.Windows.Forms;
using LabelDesigner;

namespace App
{
    /// <summary>
    /// Asks for the user and password of a MOCA login.
    /// </summary>
    class LoginForm : DialogBase
    {
        readonly TextBox userTextBox = new TextBox { Name = "userTextBox", Dock = DockStyle.Fill };
        readonly TextBox passwordTextBox = new TextBox { Name = "passwordTextBox", Dock = DockStyle.Fill, UseSystemPasswordChar = true };

        public LoginForm(string userId) : this(userId, new TableLayoutPanel { ColumnCount = 2, Padding = new Padding(8) }) {
        }

        LoginForm(string userId, TableLayoutPanel table) : base("MOCA login", table, new Size(300, 110)) {
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            table.Controls.Add(new Label { Text = "User", AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(userTextBox);
            table.Controls.Add(new Label { Text = "Password", AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(passwordTextBox);
            userTextBox.Text = userId;
            // Focus goes to the field still to fill: the user box when no user was passed,
            // otherwise the password box. It waits for Shown, because a control cannot take focus
            // before the form is visible.
            Shown += (sender, e) => (string.IsNullOrEmpty(userId) ? userTextBox : passwordTextBox).Focus();
        }

        public string UserName => userTextBox.Text;

        public string Password => passwordTextBox.Text;
    }
}
