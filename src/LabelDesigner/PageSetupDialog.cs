/*
 * Builds a form of nine captioned inputs for a new label's name, orientation, unit, size and
 * margins. It exposes them as properties that the caller sets before showing the dialog and reads
 * afterwards. The public constructor creates a two-column table and passes it both to the base
 * dialog as its content and to the private constructor, which fills the lists and adds each
 * caption and input as one row. Numbers live in NumericUpDown controls as decimals. The properties
 * convert them to and from floats and pair the margins into SizeF values.
 */
using System;
using System.Drawing;
using System.Printing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;

namespace LabelDesigner
{
    /// <summary>
    /// Name, size, orientation, unit and margins of a new label. The size is given portrait-first;
    /// a 4 by 6 label is the default.
    /// </summary>
    internal class PageSetupDialog : DialogBase
    {
        private readonly TextBox nameTextBox = new TextBox { Name = "nameTextBox", Dock = DockStyle.Fill };
        private readonly ComboBox orientationComboBox = new ComboBox { Name = "orientationComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox unitComboBox = new ComboBox { Name = "unitComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        /// <summary>
        /// Starting values are a 4 by 6 size and zero margins, in whatever unit is picked.
        /// </summary>
        private readonly NumericUpDown widthUpDown = NewNumber("widthUpDown", 4);
        private readonly NumericUpDown heightUpDown = NewNumber("heightUpDown", 6);
        private readonly NumericUpDown leftUpDown = NewNumber("leftUpDown", 0);
        private readonly NumericUpDown rightUpDown = NewNumber("rightUpDown", 0);
        private readonly NumericUpDown topUpDown = NewNumber("topUpDown", 0);
        private readonly NumericUpDown bottomUpDown = NewNumber("bottomUpDown", 0);

        public PageSetupDialog(string title) : this(title, new TableLayoutPanel { ColumnCount = 2, RowCount = 10, Padding = new Padding(8) })
        {
        }

        /// <summary>
        /// The title fills the Name box; the dialog's own caption is always "Page setup".
        /// </summary>
        private PageSetupDialog(string title, TableLayoutPanel table) : base("Page setup", table, new Size(320, 330))
        {
            nameTextBox.Text = title;
            orientationComboBox.Items.AddRange(new object[] { PageOrientation.Portrait, PageOrientation.Landscape, PageOrientation.ReversePortrait, PageOrientation.ReverseLandscape });
            orientationComboBox.SelectedIndex = 0;
            // Units appear in the enum's declared order, and index 0, its first value, is
            // preselected.
            foreach (CLabel.UomType unit in Enum.GetValues(typeof(CLabel.UomType)))
            {
                unitComboBox.Items.Add(unit);
            }
            unitComboBox.SelectedIndex = 0;
            // Captions take the width they need, and the inputs take the rest.
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Name", nameTextBox);
            AddRow(table, "Orientation", orientationComboBox);
            AddRow(table, "Unit", unitComboBox);
            AddRow(table, "Width", widthUpDown);
            AddRow(table, "Height", heightUpDown);
            AddRow(table, "Left margin", leftUpDown);
            AddRow(table, "Right margin", rightUpDown);
            AddRow(table, "Top margin", topUpDown);
            AddRow(table, "Bottom margin", bottomUpDown);
        }

        private static NumericUpDown NewNumber(string name, decimal value)
        {
            // Each number has three decimals and steps by 0.125, an eighth. Minimum stays at
            // NumericUpDown's default of 0, so values run from 0 to 100.
            return new NumericUpDown { Name = name, DecimalPlaces = 3, Increment = 0.125m, Maximum = 100, Value = value, Dock = DockStyle.Fill };
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            // The table places controls left to right, so the caption lands in column 0 and its
            // input in column 1 of the same row.
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(control);
        }

        public string PageName
        {
            get { return nameTextBox.Text; }
            set { nameTextBox.Text = value; }
        }

        public PageOrientation Orientation
        {
            // The cast unboxes the selected item; the constructor selects index 0, Portrait, so
            // there is one from the start.
            get { return (PageOrientation)orientationComboBox.SelectedItem; }
            set { orientationComboBox.SelectedItem = value; }
        }

        public CLabel.UomType Unit
        {
            get { return (CLabel.UomType)unitComboBox.SelectedItem; }
            set { unitComboBox.SelectedItem = value; }
        }

        /// <summary>
        /// Width and height of the label, portrait-first.
        /// </summary>
        public SizeF PageSize
        {
            get { return new SizeF((float)widthUpDown.Value, (float)heightUpDown.Value); }
            // Floats are cast to decimal. A width or height outside 0 to 100 makes
            // NumericUpDown.Value throw ArgumentOutOfRangeException.
            set { widthUpDown.Value = (decimal)value.Width; heightUpDown.Value = (decimal)value.Height; }
        }

        /// <summary>
        /// Left margin as the width, right margin as the height.
        /// </summary>
        public SizeF HorizontalMargins
        {
            get { return new SizeF((float)leftUpDown.Value, (float)rightUpDown.Value); }
            set { leftUpDown.Value = (decimal)value.Width; rightUpDown.Value = (decimal)value.Height; }
        }

        /// <summary>
        /// Top margin as the width, bottom margin as the height.
        /// </summary>
        public SizeF VerticalMargins
        {
            get { return new SizeF((float)topUpDown.Value, (float)bottomUpDown.Value); }
            set { topUpDown.Value = (decimal)value.Width; bottomUpDown.Value = (decimal)value.Height; }
        }
    }
}
