/*
 * Offers a two-choice dialog whose answer the caller reads through UseAddressFile: false for a
 * blank label, true for a label from a file.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LabelDesigner
{
    /// <summary>
    /// Asks whether a new label starts blank or from a label file.
    /// </summary>
    internal class NewPageDialog : DialogBase
    {
        private readonly RadioButton blankRadioButton = new RadioButton { Text = "Blank label", Checked = true, AutoSize = true, Name = "blankRadioButton" };
        private readonly RadioButton fileRadioButton = new RadioButton { Text = "Label from a file", AutoSize = true, Name = "fileRadioButton" };

        /// <summary>
        /// The panel goes to the base as content and to the private constructor, which fills it
        /// with the two radio buttons.
        /// </summary>
        public NewPageDialog() : this(new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, Padding = new Padding(12) })
        {
        }

        private NewPageDialog(FlowLayoutPanel panel) : base("New label", panel, new Size(280, 120))
        {
            panel.Controls.Add(blankRadioButton);
            panel.Controls.Add(fileRadioButton);
        }

        public bool UseAddressFile
        {
            get { return fileRadioButton.Checked; }
            // Both buttons are set, keeping exactly one checked.
            set { fileRadioButton.Checked = value; blankRadioButton.Checked = !value; }
        }
    }
}
