/*
 * Holds the fields of one label format in a two-column table. Each is exposed as a property that
 * reads or writes its control directly, so the controls are the only storage. The arguments grid
 * is bound to a BindingList of ArgumentDefinition copies. AllArguments copies values in when set,
 * and filters, trims and copies them out when read.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using LabelDesigner;

namespace App
{
    /// <summary>
    /// Edits a document label format: its document type, label, description, data command,
    /// pass-through mode and the arguments of its document type.
    /// </summary>
    class LabelFormatDialog : DialogBase
    {
        readonly TextBox documentTypeTextBox = new TextBox { Name = "documentTypeTextBox", Dock = DockStyle.Fill };
        readonly TextBox labelNameTextBox = new TextBox { Name = "labelNameTextBox", Dock = DockStyle.Fill };
        readonly TextBox descriptionTextBox = new TextBox { Name = "descriptionTextBox", Dock = DockStyle.Fill };
        readonly CodeSyntaxEditor dataCommandEditor = new CodeSyntaxEditor { Name = "dataCommandEditor", Dock = DockStyle.Fill };
        readonly CheckBox passThroughCheckBox = new CheckBox { Name = "passThroughCheckBox", Text = "Pass-through", AutoSize = true };
        readonly BindingList<ArgumentDefinition> arguments = new BindingList<ArgumentDefinition>();
        readonly DataGridView argumentsGrid = new DataGridView { Name = "argumentsGrid", Dock = DockStyle.Fill, AutoGenerateColumns = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };

        public LabelFormatDialog() : this(new TableLayoutPanel { ColumnCount = 2, Padding = new Padding(8) }) {
        }

        LabelFormatDialog(TableLayoutPanel table) : base("Label format", table, new Size(460, 460)) {
            table.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Document type", documentTypeTextBox, SizeType.AutoSize);
            AddRow(table, "Label", labelNameTextBox, SizeType.AutoSize);
            AddRow(table, "Description", descriptionTextBox, SizeType.AutoSize);
            // The data command and arguments rows are the only percent rows; with 50 each they
            // split the spare height equally.
            AddRow(table, "Data command", dataCommandEditor, SizeType.Percent);
            AddRow(table, string.Empty, passThroughCheckBox, SizeType.AutoSize);
            AddRow(table, "Arguments", argumentsGrid, SizeType.Percent);
            argumentsGrid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(ArgumentDefinition.ArgumentName), HeaderText = "Name" });
            argumentsGrid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = nameof(ArgumentDefinition.ArgumentRequired), HeaderText = "Required", FillWeight = 40 });
            argumentsGrid.DataSource = arguments;
            // With no AcceptButton, Enter does not press a default button, so it stays with the
            // data command editor and the grid.
            AcceptButton = null;
        }

        static void AddRow(TableLayoutPanel table, string caption, Control control, SizeType sizeType) {
            // The value 50 counts only for percent rows; auto-size rows ignore it.
            table.RowStyles.Add(new RowStyle(sizeType, 50));
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            table.Controls.Add(control);
        }

        public string DocumentTypeId {
            get { return documentTypeTextBox.Text; }
            set { documentTypeTextBox.Text = value; }
        }

        public string LabelName {
            get { return labelNameTextBox.Text; }
            set { labelNameTextBox.Text = value; }
        }

        public string Description {
            get { return descriptionTextBox.Text; }
            set { descriptionTextBox.Text = value; }
        }

        public string DataCommand {
            get { return dataCommandEditor.SourceText; }
            // A null value is shown as empty text, so the getter returns an empty string after a
            // null was set.
            set { dataCommandEditor.SourceText = value ?? string.Empty; }
        }

        public bool IsPassThrough {
            get { return passThroughCheckBox.Checked; }
            set { passThroughCheckBox.Checked = value; }
        }

        /// <summary>
        /// The arguments with a name, sorted by name; setting it shows copies, so the caller's set
        /// changes only through this property.
        /// </summary>
        public ISet<ArgumentDefinition> AllArguments {
            get {
                // Commits the cell being edited, so a name typed but not yet confirmed is
                // included.
                argumentsGrid.EndEdit();
                // Entries that compare equal under ArgumentDefinition's ordering keep only the
                // first one added. Names that are blank or whitespace only are dropped. For
                // example, " qty " is returned as "qty".
                var result = new SortedSet<ArgumentDefinition>();
                foreach (var argument in arguments.Where(a => !string.IsNullOrWhiteSpace(a.ArgumentName))) {
                    result.Add(new ArgumentDefinition { ArgumentName = argument.ArgumentName.Trim(), ArgumentRequired = argument.ArgumentRequired });
                }
                return result;
            }
            set {
                // Assigning null just empties the grid.
                arguments.Clear();
                foreach (var argument in value ?? Enumerable.Empty<ArgumentDefinition>()) {
                    arguments.Add(new ArgumentDefinition { ArgumentName = argument.ArgumentName, ArgumentRequired = argument.ArgumentRequired });
                }
            }
        }
    }
}
