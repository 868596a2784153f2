/*
 * Provides an editor that lets the user pick a saved server connection, fill in command
 * parameters, run the command over an API client, and keep the result for JSON export. OnLoad
 * fills the connection list and builds the parameter rows. Picking a connection in the combobox
 * passes it to the source panel, and a selection change in that panel rebuilds the parameter rows.
 * RefreshDataAsync logs in, sends either the command or its "export schema" form with the
 * parameters whose boxes are unchecked, and stores a DataTable or a JToken in _data. String
 * columns bound to address blocks on the label are converted value by value into Address objects,
 * and GetDataAsJson serializes whatever _data holds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using log4net;
using Newtonsoft.Json.Linq;

namespace App
{
    /// <summary>
    /// The layout has three rows: a combobox with a settings button, the source panel, and a
    /// parameter group. In the parameter panel, each parameter takes one row, with the label in
    /// column 0, the value box in column 1 and the checkbox in column 2.
    /// </summary>
    internal class AddressDataEditor : ADataEditor
    {
        #region Private members
        private TableLayoutPanel _wrapper;
        private readonly TableLayoutPanel _controlPanel;
        private readonly LabelSourcePanel _callingMocaCommandWeb;
        private readonly TableLayoutPanel _parameterPanel;
        private readonly BindingSource _bindingSourceCollectionMocaCommands;
        /// <summary>
        /// LoadingSetting clears and refills this list in place. The binding source keeps the same
        /// list object, so ResetBindings is needed to show the new contents.
        /// </summary>
        private readonly ICollection<ServerConnection> _collectionMocaCommands = new List<ServerConnection>();
        private static readonly ILog Log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// Holds a DataTable or a JToken after a successful refresh and stays null before one;
        /// GetDataAsJson branches on which of the two it is.
        /// </summary>
        private object _data;
        #endregion

        #region Constructors
        /// <summary>
        /// Chains to the label constructor with a null label.
        /// </summary>
        public AddressDataEditor() : this(default) { }

        public AddressDataEditor(ILabel label) : base(label)
        {
            _bindingSourceCollectionMocaCommands = new BindingSource { DataSource = _collectionMocaCommands };
            // Selecting an item in the combobox moves Current, and this handler then passes the
            // chosen connection on to the source panel.
            _bindingSourceCollectionMocaCommands.CurrentChanged += BindingSource_CurrentChanged;

            // The first two rows size to their content and the third row takes all the remaining
            // height, which lets the parameter group stretch.
            _wrapper = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 3 };
            _wrapper.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            _wrapper.RowStyles.Add(new RowStyle { SizeType = SizeType.AutoSize });
            _wrapper.RowStyles.Add(new RowStyle { SizeType = SizeType.Percent, Height = 100 });

            #region First control row with the MOCA command combobox including the settings button
            _controlPanel = new TableLayoutPanel
            {
                Dock = DockStyle.Fill,
                ColumnCount = 2,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            _controlPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.Percent, Width = 100 });
            _controlPanel.ColumnStyles.Add(new ColumnStyle { SizeType = SizeType.AutoSize });

            // DropDownList stops free text, so Current is always one of the loaded connections or
            // null when the list is empty.
            var comboBoxMocasCommands = new ComboBox
            {
                DropDownStyle = ComboBoxStyle.DropDownList,
                Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right,
                DataSource = _bindingSourceCollectionMocaCommands,
                DisplayMember = nameof(ServerConnection.Name),
                ValueMember = nameof(ServerConnection.Name)
            };
            _controlPanel.Controls.Add(comboBoxMocasCommands);

            var buttonSettings = new Button
            {
                Image = ImageResources.Settings_16x,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink
            };
            buttonSettings.Click += Settings_Click;
            _controlPanel.Controls.Add(buttonSettings);
            #endregion
            #region Second control row with the parameter table
            _callingMocaCommandWeb = new LabelSourcePanel(label) { Dock = DockStyle.Fill };
            // A selection change in the panel rebuilds the parameter rows through
            // ReloadParameters.
            _callingMocaCommandWeb.SelectionChanged += ExecuteMocaCommandWeb_Click;

            var groupBoxParameter = new GroupBox { Text = "Parameter", Dock = DockStyle.Fill };

            // The three columns hold the label, the value box and the checkbox. GetNextControl in
            // the handlers and the column 1 check in ReloadParameters both rely on this order.
            _parameterPanel = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3 };

            groupBoxParameter.Controls.Add(_parameterPanel);
            #endregion
            // Children are added in the same order as the three row styles declared above.
            Controls.Add(_wrapper);
            _wrapper.Controls.Add(_controlPanel);
            _wrapper.Controls.Add(_callingMocaCommandWeb);
            _wrapper.Controls.Add(groupBoxParameter);
        }
        #endregion
        #region Base class overrides
        public override ILabel Label
        {
            get => base.Label;
            set
            {
                base.Label = value;
                // The guard leaves the panel untouched while the field is still unassigned.
                if (_callingMocaCommandWeb != default) _callingMocaCommandWeb.Label = value;
            }
        }

        #region Event handlers
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // The connections are loaded before the parameters are built, so the panel can have a
            // connection when ReloadParameters asks for parameter names.
            LoadingSetting();
            ReloadParameters();
        }

        private void BindingSource_CurrentChanged(object sender, EventArgs e)
        {
            // A non-null Current that is not a ServerConnection leaves the panel's connection
            // unchanged.
            if (_bindingSourceCollectionMocaCommands.Current is ServerConnection callingMocaCommand)
            {
                _callingMocaCommandWeb.Connection = callingMocaCommand;
            }
            else if (_bindingSourceCollectionMocaCommands.Current == default)
            {
                _callingMocaCommandWeb.Connection = default;
            }
        }

        private void ExecuteMocaCommandWeb_Click(object sender, EventArgs e)
        {
            ReloadParameters();
        }

        private void Settings_Click(object sender, EventArgs e)
        {
            var wizardCallingMocaCommand = new CredentialsForm();
            try
            {
                wizardCallingMocaCommand.ShowDialog();
            }
            finally
            {
                if (wizardCallingMocaCommand != default) wizardCallingMocaCommand.Dispose();
            }
            // The credentials dialog may have changed the stored entries. The panel's connection
            // is cleared first, and then the list is reloaded from storage.
            _callingMocaCommandWeb.Connection = default;
            LoadingSetting();
        }

        private void ParameterValue_TextChanged(object sender, EventArgs e)
        {
            if (sender is Control control)
            {
                // The next control in tab order after a value box is its row's checkbox. This
                // holds because ReloadParameters adds label, box and checkbox in that order.
                if (_parameterPanel.GetNextControl(control, forward: true) is CheckBox checkBox)
                {
                    if (control is CueBannerTextBox textBoxParameterValue)
                    {
                        // Typing a value unchecks the box, so the value is sent. Clearing the text
                        // leaves the box as it is.
                        if (!string.IsNullOrEmpty(textBoxParameterValue.Text)) checkBox.Checked = false;
                    }
                }
            }
        }

        private void ParameterValue_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Return)
            {
                // Enter in a value box asks for a data refresh. SuppressKeyPress keeps the key
                // from reaching the text box.
                OnDataRefresh(EventArgs.Empty);
                e.SuppressKeyPress = true;
            }
        }
        #endregion

        /// <summary>
        /// Loading the settings of all commands
        /// </summary>
        private void LoadingSetting()
        {
            _collectionMocaCommands.Clear();
            foreach (var mocaCommand in CredentialsForm.LoadEntries())
            {
                _collectionMocaCommands.Add(mocaCommand);
            }
            // metadataChanged is false because only the list contents changed, not the shape of
            // its items.
            _bindingSourceCollectionMocaCommands.ResetBindings(metadataChanged: false);
        }

        /// <summary>
        /// Clears the value of the parameter, when its checkbox is checked
        /// </summary>
        private void CheckBoxParameter_Checked(object sender, EventArgs e)
        {
            if (sender is CheckBox checkBox)
            {
                if (checkBox.Checked)
                {
                    // Looking backward from a checkbox finds the value box in the same row, so
                    // checking the box drops that parameter's typed value.
                    if (_parameterPanel.GetNextControl(checkBox, forward: false) is CueBannerTextBox textBox)
                    {
                        textBox.Text = string.Empty;        //  clear the text of value, which will be used as parameter
                    }
                }
            }
        }

        /// <summary>
        /// Generate dictionary of all parameters
        ///  - not contain checked controls
        /// </summary>
        private IDictionary<string, object> CreateDictionaryFromParameter()
        {
            // The keys are parameter names taken from the box Tag, in sorted order. Add throws if
            // two rows share a name. For example, row "a" unchecked with value "x" and row "b"
            // checked gives {a: "x"}.
            IDictionary<string, object> keyValueDictionary = new SortedDictionary<string, object>();

            foreach (Control control in _parameterPanel.Controls)
            {
                if (control is CheckBox checkBox)
                {
                    if (!checkBox.Checked)  //  use the value as parameter, when the checkbox is not checked
                    {
                        if (_parameterPanel.GetNextControl(control, forward: false) is CueBannerTextBox textBoxControl)
                        {
                            // Tag holds the parameter name set in ReloadParameters. The value is
                            // the raw text and may be empty.
                            keyValueDictionary.Add(textBoxControl.Tag.ToString(), textBoxControl.Text);
                        }
                    }
                }
            }
            return keyValueDictionary;
        }

        /// <summary>
        /// Reloads the data of the selected MOCA command
        /// </summary>
        /// <returns>True, if success</returns>
        public override async Task<bool> RefreshDataAsync(CancellationToken cancellationToken)
        {
            // With nothing selected, the method skips to the ArgumentException at the end.
            if (_bindingSourceCollectionMocaCommands.Current is ServerConnection mocaCommand)
            {
                using (var httpClientMoca = new ApiClient(mocaCommand.URL, mocaCommand.SuppressCertificateValidation))
                {
                    #region Login to MOCA
                    var userId = mocaCommand.UserId;
                    var password = mocaCommand.Password;
                    // A blank stored password opens a login prompt. Cancelling returns false
                    // before any request is sent.
                    if (string.IsNullOrWhiteSpace(mocaCommand.Password))
                    {
                        using (var dialogLoginMoca = new LoginForm(mocaCommand.UserId))
                        {
                            if (dialogLoginMoca.ShowDialog() != DialogResult.OK) return false;
                            userId = dialogLoginMoca.UserName;
                            password = dialogLoginMoca.Password;
                        }
                    }
                    // ConfigureAwait(true) resumes on the UI thread, which the later code needs
                    // because it reads controls and the label.
                    await httpClientMoca.LoginAsync(userId, password, cancellationToken).ConfigureAwait(continueOnCapturedContext: true);
                    // The credentials are written back to the connection object only after
                    // LoginAsync returns without throwing.
                    mocaCommand.UserId = userId;
                    mocaCommand.Password = password;
                    #endregion
                    httpClientMoca.AddEnvironmentVariables(mocaCommand.EnvironmentVariables);
                    var command = _callingMocaCommandWeb.DataCommand;
                    // A blank command falls back to a fixed default command.
                    if (string.IsNullOrWhiteSpace(command)) command = "list format where type=csv";
                    // The default SourceMode runs the command itself. Any other mode wraps it in
                    // "export schema" and keeps the JSON it returns.
                    if (_callingMocaCommandWeb.SourceMode == default)
                    {
                        #region Executing command
                        var response = await httpClientMoca.ExecuteCommandAsync(command, cancellationToken, CreateDictionaryFromParameter()).ConfigureAwait(continueOnCapturedContext: true);
                        _data = await ReadFieldsFromDataTable(httpClientMoca, response.ResponseData).ConfigureAwait(continueOnCapturedContext: true);
                        #endregion
                    }
                    else
                    {
                        #region Export schema of query
                        var response = await httpClientMoca.ExecuteCommandAsync($"export schema {command}", cancellationToken, CreateDictionaryFromParameter()).ConfigureAwait(continueOnCapturedContext: true);
                        // Parses the first cell of the first row as JSON. This throws if the
                        // response has no rows.
                        _data = JToken.Parse(response.ResponseData.Rows[0].Field<string>(0));
                        #endregion
                    }
                }
                return true;
            }
            throw new ArgumentException("No MOCA command for executing selected.");
        }

        private async Task<DataTable> ReadFieldsFromDataTable(ApiClient httpClientMoca, DataTable origin)
        {
            // Clone copies only the schema, and column types can be changed here because the clone
            // has no rows yet.
            var dataTable = origin.Clone();
            var existsAddressColumn = false;
            // Label must be an ILabelContainer, or the cast throws. Only address blocks whose
            // DataField names a string column are retyped.
            foreach (var control in ((ILabelContainer)Label).GetControls())
            {
                if (control is IAddressBlock addressBlock)
                {
                    string dataField = addressBlock.DataField;
                    if (dataTable.Columns.Contains(dataField))
                    {
                        if (dataTable.Columns[dataField].DataType == typeof(string))
                        {
                            existsAddressColumn = true;
                            // For example, a string column "addr" bound to an address block
                            // becomes an Address column, while an int column with the same binding
                            // is left unchanged.
                            dataTable.Columns[dataField].DataType = typeof(Address);
                        }
                    }
                }
            }
            // If no column was retyped, origin is returned as it is and the empty clone is
            // discarded.
            if (existsAddressColumn)
            {
                // The cache lives only for one call. It maps each raw position string to its
                // converted Address, or to null.
                var wgsAddresses = new SortedDictionary<string, Address>();
                foreach (DataRow row in origin.Rows)
                {
                    var newRow = dataTable.NewRow();
                    
                    // Column indexes match between origin and the clone, because Clone keeps the
                    // column order.
                    for (var i=0 ; i< dataTable.Columns.Count; i++)
                    {
                        if (dataTable.Columns[i].DataType == typeof(Address) && !row.IsNull(i))    //  convert only the not null values of the columns Address
                        {
                            string valueAddressLambert = row.Field<string>(i);    //  get the value of column as string
                            if (!wgsAddresses.ContainsKey(valueAddressLambert))     //  avoid duplicate queries, when already converted
                            {
                                try
                                {
                                    // Single quotes are doubled before the value is embedded in
                                    // the command text, so O'Neil becomes 'O''Neil'. The request
                                    // passes no cancellation token and no parameters.
                                    var dataResult = await httpClientMoca.ExecuteCommandAsync($"transform geo_position from source system 'lambert93' where position = '{valueAddressLambert.Replace("'", "''")}' and into target system 'wgs84'", default(IDictionary<string, object>)).ConfigureAwait(continueOnCapturedContext: true);
                                    wgsAddresses.Add(valueAddressLambert, Address.FromDataTable(dataResult.ResponseData));
                                }
                                catch (CodedException)
                                {
                                    // A CodedException caches null so that the same value is not
                                    // sent again. Any other exception propagates out of the
                                    // refresh.
                                    wgsAddresses.Add(valueAddressLambert, default);
                                }
                            }
                            newRow.SetField(i, wgsAddresses[valueAddressLambert]);   //  set the converted value in newRow, the value is null when the conversion failed
                        }
                        else
                        {
                            // Columns that are not Address are copied as they are. Null cells in
                            // Address columns also come through here and stay null.
                            newRow[i] = row[i];     //  shift value to clone
                        }
                    }
                    dataTable.Rows.Add(newRow);
                }
                return dataTable;
            }
            return origin;
        }

        /// <summary>
        /// Refresh the parameters, after the selection changed in <see cref="LabelSourcePanel"/>
        /// </summary>
        public override void ReloadParameters()
        {
            // The current values are read before the rows are destroyed, so a typed value survives
            // the rebuild when its parameter name still exists.
            var dictionaryParameter = CreateDictionaryFromParameter();
            // The old row controls are disposed, so their handles do not pile up over reloads.
            var oldControls = _parameterPanel.Controls.Cast<Control>().ToList();
            _parameterPanel.Controls.Clear();
            oldControls.ForEach(control => control.Dispose());
            // RowCount is reset so the loop below counts exactly one row per parameter.
            _parameterPanel.RowCount = 0;
            // Without a label, the panel is left empty and nothing is restored.
            if (Label != default)
            {
                foreach (var parameterMoca in _callingMocaCommandWeb.GetParameterNames())
                {
                    _parameterPanel.RowCount++;
                    var labelParameterMoca = new Label { Text = parameterMoca, Anchor = AnchorStyles.Right, AutoSize = true };
                    _parameterPanel.Controls.Add(labelParameterMoca);
                    var textBoxParameterValue = new CueBannerTextBox { CueBanner = parameterMoca, Anchor = AnchorStyles.Left | AnchorStyles.Right, Tag = parameterMoca };
                    textBoxParameterValue.TextChanged += ParameterValue_TextChanged;
                    textBoxParameterValue.KeyDown += ParameterValue_KeyDown;
                    _parameterPanel.Controls.Add(textBoxParameterValue);
                    // New rows start checked, so a parameter is left out until a value is typed
                    // for it.
                    var checkBoxPickupAll = new CheckBox { Anchor = AnchorStyles.Left, Text = "Pickup for available elements", Checked = true };
                    checkBoxPickupAll.CheckedChanged += CheckBoxParameter_Checked;
                    _parameterPanel.Controls.Add(checkBoxPickupAll);
                }
                // A RowCount still at 0 after the loop means the panel returned no names.
                if (_parameterPanel.RowCount == 0)  //  no parameter
                {
                    _parameterPanel.Controls.Add(new Label { Text = "(No parameters defined in MOCA command.)" });
                }
                // One more row is added after the content and is held for a spacer.
                _parameterPanel.RowCount++; //  reserve for the spacer 
            }
            foreach (Control control in _parameterPanel.Controls)
            {
                // Only column 1 holds value boxes with a Tag. The placeholder label sits in column
                // 0 and is skipped.
                if (_parameterPanel.GetPositionFromControl(control).Column == 1)
                {
                    if (dictionaryParameter.ContainsKey(control.Tag.ToString()))
                    {
                        if (dictionaryParameter[control.Tag.ToString()] is string parameterValue)
                        {
                            if (control is CueBannerTextBox textBoxParameterValue)
                            {
                                // Setting Text raises ParameterValue_TextChanged. A restored
                                // non-empty value therefore unchecks its new checkbox again.
                                textBoxParameterValue.Text = parameterValue;
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Converts the loaded data to json
        /// </summary>
        /// <returns>String of the json data</returns>
        public override string GetDataAsJson()
        {
            // DataTableToJson comes from the base class. A JToken is written without indentation.
            if (_data is DataTable dataTable) return DataTableToJson(dataTable);
            if (_data is JToken jToken) return jToken.ToString(Newtonsoft.Json.Formatting.None);
            // Returns null until a refresh has stored data.
            return default;     //   _data was not initialized
        }
        #endregion
    }
}
