using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LabelDesigner
{
    /// <summary>
    /// Names labels kept by the label cloud service, to open or to save to. "Local file..." ends
    /// the dialog with Abort, so the caller shows its plain file dialog instead.
    /// </summary>
    internal class PluginSelectionDialog : DialogBase
    {
        public enum DialogMode
        {
            Open,
            Save
        }

        private readonly TextBox namesTextBox = new TextBox { Name = "namesTextBox", Dock = DockStyle.Fill };
        private readonly Button localButton = new Button { Text = "Local file...", DialogResult = DialogResult.Abort, AutoSize = true, Name = "localButton" };

        /// <summary>
        /// hasSelection is the main window's selection state; the dialog looks the same either way.
        /// </summary>
        public PluginSelectionDialog(bool hasSelection, DialogMode mode) : this(mode, new TableLayoutPanel { RowCount = 2, Padding = new Padding(8) })
        {
        }

        private PluginSelectionDialog(DialogMode mode, TableLayoutPanel panel) : base(mode == DialogMode.Open ? "Open from the label cloud" : "Save to the label cloud", panel, new Size(380, mode == DialogMode.Open ? 200 : 110))
        {
            namesTextBox.Multiline = mode == DialogMode.Open;
            panel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            panel.Controls.Add(new Label { Text = mode == DialogMode.Open ? "Label names, one a line:" : "Label name:", AutoSize = true });
            panel.Controls.Add(namesTextBox);
            buttonPanel.Controls.Add(localButton);
            AcceptButton = mode == DialogMode.Open ? null : okButton;
        }

        /// <summary>
        /// The remote paths of the names entered.
        /// </summary>
        public string[] FileNames
        {
            get
            {
                return namesTextBox.Lines.Select(name => name.Trim()).Where(name => name.Length > 0)
                    .Select(name => LabelApi.RemotePathPrefix + name).ToArray();
            }
        }

        public string Names
        {
            get { return namesTextBox.Text; }
            set { namesTextBox.Text = value; }
        }
    }
}
