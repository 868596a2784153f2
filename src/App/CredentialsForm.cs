/*
 * Edits the saved MOCA connections in a split view: the left list picks a connection, and the
 * right panel edits its fields and environment variables. The connections list is the model. List
 * items are built from it, and Selected maps the chosen item back with
 * ServerConnection.FromListViewItem. Each text box and the check box write into the selected
 * connection through StoreSelected. ShowSelected raises isLoading while it fills the fields, so
 * those writes do not fire back. Save builds a new locations document from the list for
 * ConnectionStore.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using LabelDesigner;

namespace App
{
    /// <summary>
    /// Manages the MOCA connections: add, edit and remove them with their environment variables.
    /// OK saves them all with ConnectionStore; Cancel keeps the file as it was.
    /// </summary>
    class CredentialsForm : DialogBase
    {
        /// <summary>
        /// Loaded once in the constructor; every add, remove and edit changes this list, and Save
        /// writes it out whole.
        /// </summary>
        readonly List<ServerConnection> connections;
        readonly ListView connectionList = new ListView { Name = "connectionList", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
        readonly TextBox nameTextBox = new TextBox { Name = "nameTextBox", Dock = DockStyle.Fill };
        readonly TextBox urlTextBox = new TextBox { Name = "urlTextBox", Dock = DockStyle.Fill };
        readonly TextBox userTextBox = new TextBox { Name = "userTextBox", Dock = DockStyle.Fill };
        readonly TextBox passwordTextBox = new TextBox { Name = "passwordTextBox", Dock = DockStyle.Fill, UseSystemPasswordChar = true };
        readonly CheckBox certificateCheckBox = new CheckBox { Name = "certificateCheckBox", Text = "Skip certificate checks", AutoSize = true };
        readonly ListView variableList = new ListView { Name = "variableList", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
        readonly TableLayoutPanel detailPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Enabled = false };
        /// <summary>
        /// True only while ShowSelected fills the controls; StoreSelected ignores change events
        /// while it is set.
        /// </summary>
        bool isLoading;

        public CredentialsForm() : this(new SplitContainer { SplitterDistance = 200 }) {
        }

        CredentialsForm(SplitContainer split) : base("MOCA connections", split, new Size(720, 400)) {
            // Copied into a List so that AddConnection and RemoveConnection can change it.
            connections = LoadEntries().ToList();
            connectionList.Columns.Add("Name", 90);
            connectionList.Columns.Add("URL", 200);
            connectionList.SelectedIndexChanged += (sender, e) => ShowSelected();
            split.Panel1.Controls.Add(connectionList);
            split.Panel1.Controls.Add(ButtonRow(("Add", () => AddConnection()), ("Remove", () => RemoveConnection())));

            detailPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            detailPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow("Name", nameTextBox);
            AddRow("URL", urlTextBox);
            AddRow("User", userTextBox);
            AddRow("Password", passwordTextBox);
            AddRow(string.Empty, certificateCheckBox);
            variableList.Columns.Add("Variable", 120);
            variableList.Columns.Add("Value", 180);
            variableList.DoubleClick += (sender, e) => EditVariable();
            AddRow("Environment", variableList);
            // Replaces the style of the row just added for variableList, so the variable list
            // takes the spare height. It has to follow that AddRow call directly, because it
            // indexes the last row style.
            detailPanel.RowStyles[detailPanel.RowStyles.Count - 1] = new RowStyle(SizeType.Percent, 100);
            AddRow(string.Empty, ButtonRow(("Add", () => AddVariable()), ("Edit", () => EditVariable()), ("Remove", () => RemoveVariable())));
            split.Panel2.Controls.Add(detailPanel);

            foreach (var textBox in new[] { nameTextBox, urlTextBox, userTextBox, passwordTextBox }) {
                // Every keystroke is copied into the selected connection, so there is no separate
                // apply step before OK.
                textBox.TextChanged += (sender, e) => StoreSelected();
            }
            certificateCheckBox.CheckedChanged += (sender, e) => StoreSelected();
            // Save shows its own warning when the file cannot be written.
            okButton.Click += (sender, e) => Save();
            foreach (var connection in connections) {
                connectionList.Items.Add(connection.ToListViewItem());
            }
        }

        void AddRow(string caption, Control control) {
            detailPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            detailPanel.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left | AnchorStyles.Top });
            detailPanel.Controls.Add(control);
        }

        /// <summary>
        /// Each button is named from its text, for example "Add" becomes "addButton", so both
        /// button rows give their Add and Remove buttons the same names.
        /// </summary>
        static FlowLayoutPanel ButtonRow(params (string Text, Action Click)[] buttons) {
            var row = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            foreach (var button in buttons) {
                var control = new Button { Text = button.Text, AutoSize = true, Name = button.Text.ToLower() + "Button" };
                control.Click += (sender, e) => button.Click();
                row.Controls.Add(control);
            }
            return row;
        }

        /// <summary>
        /// The saved connections, or none when there is no settings file yet.
        /// </summary>
        public static IEnumerable<ServerConnection> LoadEntries() {
            var document = ConnectionStore.LoadDocument();
            if (document == null) {
                return Enumerable.Empty<ServerConnection>();
            }
            // Takes every location element at any depth; ToList reads them all at once, so later
            // calls do not touch the document again.
            return document.SelectNodes("//location").Cast<XmlNode>().Select(ServerConnection.FromXmlNode).ToList();
        }

        /// <summary>
        /// Writes every connection to the settings file; false when it could not be written.
        /// </summary>
        public bool Save() {
            // The file is rebuilt from scratch, so a removed connection disappears from it and the
            // order follows the list.
            var document = new XmlDocument();
            var root = document.CreateElement("locations");
            document.AppendChild(root);
            foreach (var connection in connections) {
                root.AppendChild(connection.ToXmlNode(document));
            }
            bool saved = ConnectionStore.SaveDocument(document);
            if (!saved) {
                MessageBox.Show(this, "The connections could not be saved.", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            return saved;
        }

        internal IList<ServerConnection> Connections => connections;

        /// <summary>
        /// Null unless exactly one item is selected, which covers both no selection and the empty
        /// list.
        /// </summary>
        ServerConnection Selected => connectionList.SelectedItems.Count == 1 ? ServerConnection.FromListViewItem(connectionList.SelectedItems[0]) : null;

        /// <summary>
        /// A new connection gets the first free name "Connection N".
        /// </summary>
        internal ServerConnection AddConnection() {
            // Picks the lowest free number: with "Connection 1" and "Connection 3" present, the
            // new one is "Connection 2".
            int number = 1;
            while (connections.Any(c => c.Name == "Connection " + number)) {
                number++;
            }
            var connection = new ServerConnection { Name = "Connection " + number, URL = "http://", UserId = string.Empty, EnvironmentVariables = new SortedDictionary<string, string>() };
            connections.Add(connection);
            var item = connection.ToListViewItem();
            connectionList.Items.Add(item);
            // Selecting the new item raises SelectedIndexChanged, which runs ShowSelected and
            // enables the detail panel for it.
            item.Selected = true;
            return connection;
        }

        void RemoveConnection() {
            var connection = Selected;
            if (connection == null) {
                return;
            }
            connections.Remove(connection);
            // SelectedItems[0] is still the removed connection's item here, because the list
            // selection has not changed yet.
            connectionList.Items.Remove(connectionList.SelectedItems[0]);
        }

        void ShowSelected() {
            var connection = Selected;
            // Each Text assignment below raises TextChanged and so StoreSelected. Without this
            // flag, the first assignment would store the new name with the previous connection's
            // URL and user into the new selection.
            isLoading = true;
            // With no selection the fields are cleared and the panel disabled, so nothing can be
            // typed that StoreSelected would drop.
            detailPanel.Enabled = connection != null;
            nameTextBox.Text = connection?.Name;
            urlTextBox.Text = connection?.URL;
            userTextBox.Text = connection?.UserId;
            passwordTextBox.Text = connection?.Password;
            certificateCheckBox.Checked = connection?.SuppressCertificateValidation ?? false;
            ShowVariables(connection);
            isLoading = false;
        }

        void ShowVariables(ServerConnection connection) {
            variableList.Items.Clear();
            foreach (var variable in connection?.EnvironmentVariables ?? new SortedDictionary<string, string>()) {
                variableList.Items.Add(new ListViewItem(new[] { variable.Key, variable.Value }));
            }
        }

        void StoreSelected() {
            var connection = Selected;
            if (connection == null || isLoading) {
                return;
            }
            connection.Name = nameTextBox.Text;
            connection.URL = urlTextBox.Text;
            connection.UserId = userTextBox.Text;
            connection.Password = passwordTextBox.Text;
            connection.SuppressCertificateValidation = certificateCheckBox.Checked;
            // Updates the visible row too, so the left list follows the name and URL as they are
            // typed.
            var item = connectionList.SelectedItems[0];
            item.Text = connection.Name;
            item.SubItems[1].Text = connection.URL;
        }

        void AddVariable() {
            var connection = Selected;
            if (connection == null) {
                return;
            }
            using (var dialog = new ComboInputDialog()) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SetVariable(connection, dialog.SelectedOption, dialog.EnteredValue);
                }
            }
        }

        void EditVariable() {
            var connection = Selected;
            if (connection == null || variableList.SelectedItems.Count != 1) {
                return;
            }
            var item = variableList.SelectedItems[0];
            // The dialog opens with the selected name and value. SetVariable only adds or
            // overwrites, so a changed name keeps the old entry as well.
            using (var dialog = new ComboInputDialog(item.Text, item.SubItems[1].Text)) {
                if (dialog.ShowDialog(this) == DialogResult.OK) {
                    SetVariable(connection, dialog.SelectedOption, dialog.EnteredValue);
                }
            }
        }

        void RemoveVariable() {
            var connection = Selected;
            if (connection == null || variableList.SelectedItems.Count != 1) {
                return;
            }
            // Removes by the name in the first column, which matches the dictionary key because
            // SetVariable stores names upper case.
            connection.EnvironmentVariables.Remove(variableList.SelectedItems[0].Text);
            ShowVariables(connection);
        }

        /// <summary>
        /// Variable names are kept upper case, as the dialog shows them.
        /// </summary>
        internal void SetVariable(ServerConnection connection, string name, string value) {
            if (connection.EnvironmentVariables == null) {
                connection.EnvironmentVariables = new SortedDictionary<string, string>();
            }
            // For example, "wh_id" is stored as "WH_ID" and replaces an existing WH_ID value
            // rather than adding a second entry.
            connection.EnvironmentVariables[name.ToUpper()] = value;
            ShowVariables(connection);
        }
    }
}
