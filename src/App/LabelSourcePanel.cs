/*
 * Lets the user choose where label data comes from. Clone is reported as Unspecified, Solid as
 * Library (a document label format stored on the server), and DuctTape as Remote. Setting
 * Connection clears the cached formats and document types, then queries the installed version in
 * the background and shows it through the status icon, tooltip and version text. Checking Solid
 * lists the server's label formats and their document type arguments into two shared collections,
 * which are bound to the combo box and matched against the current label's name. Creating or
 * editing a format opens a dialog, saves the format on the server and reloads the list. Background
 * work runs through Program.ExecuteLongRunningTask, and control updates go through
 * Program.InvokeIfRequired.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Net.Http;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;
using Com.Renvonex.Designer.Plugins.Moca.ORM;
using log4net;
using Newtonsoft.Json.Linq;

namespace App
{
    /// <summary>
    /// Component that allows the management and recovery of values from a form of a document type available in the system.
    /// </summary>
    internal class LabelSourcePanel : UserControl
    {
        /// <summary>
        /// Source of the label data.
        /// </summary>
        public enum LabelSourceMode
        {
            /// <summary>
            /// Reported when Clone is checked, because neither of the other two radio buttons is.
            /// GetParameterNames and DataCommand then fall back to the label itself.
            /// </summary>
            Unspecified = 0,
            /// <summary>
            /// Reported while rdbnSolid is checked. Parameters and the data command then come from
            /// the format selected in cbbLabelFormat.
            /// </summary>
            Library = 1,
            /// <summary>
            /// Reported while rdbnDuctTape is checked. GetParameterNames returns an empty set for
            /// it and DataCommand returns null.
            /// </summary>
            Remote = 2
        }

        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds the formats listed by the server. LoadLabelFormatIfExists fills it and
        /// Completed_LabelInfoRetrieved binds it to cbbLabelFormat. As a sorted set, its order and
        /// its handling of duplicates follow DocumentLabelFormat's own comparison.
        /// </summary>
        private readonly ISet<DocumentLabelFormat> _savedDocumentLabelFormat = new SortedSet<DocumentLabelFormat>();
        /// <summary>
        /// Holds one definition per distinct document type found among the listed formats, keyed by
        /// document type id. GetParameterNames looks up the selected format's type here.
        /// </summary>
        private readonly IDictionary<string, DocumentTypeDefinition> _externalDocTypes = new SortedDictionary<string, DocumentTypeDefinition>();
        /// <summary>
        /// Minimum baseline that the server's installed version is compared against. Loaded_Control
        /// only ever raises it, never lowers it.
        /// </summary>
        private Version availableVersion = Version.Parse(StringTable.DecodeString(5630));
        private Com.Renvonex.Designer.Plugins.ILabel label;
        private ServerConnection serverParameters;

        private IContainer components;
        private ToolTip toolTip;
        private TableLayoutPanel tlbMain;
        private GroupBox grpSourceMode;
        private TableLayoutPanel tlbSourceMode;
        private TableLayoutPanel tlbUserDefinedDocType;
        private ComboBox cbbLabelFormat;
        private Button btnRefreshLabelFormats;
        private RadioButton rdbnClone;
        private RadioButton rdbnSolid;
        private RadioButton rdbnDuctTape;
        private TableLayoutPanel tlbNamePrefix;
        private Button btnRefreshDataCommand;
        private TextBox txtDataCommand;
        private GroupBox grpLabelZoomVersion;
        private TableLayoutPanel tlbLabelZoomVersion;
        private PictureBox pbxLabelZoomStatus;
        private System.Windows.Forms.Label lblLabelZoomVersion;
        private Button btnEditLabelFormat;

        /// <summary>
        /// Builds the panel with no label. label must be assigned before SelectCurrentLabelFormat
        /// or the Solid check reads label.LabelName.
        /// </summary>
        public LabelSourcePanel() : this(null)
        {
        }

        internal LabelSourcePanel(Com.Renvonex.Designer.Plugins.ILabel label)
        {
            InitializeComponent();
            this.label = label;
        }

        /// <summary>
        /// EventHandler to pass events created in this control to its container.
        /// </summary>
        public event EventHandler SelectionChanged;

        /// <summary>
        /// Event to start the querying process when the control is displayed.
        /// </summary>
        private void Loaded_Control(object sender, EventArgs e)
        {
            // Runs the online version lookup off the UI thread. The continuation only logs and
            // updates availableVersion and touches no controls, so it needs no marshalling.
            // Because it completes later, a Connection set before then is compared against the
            // older baseline.
            Task.Run(async () => await CheckVersion())
                .ContinueWith((task) =>
                {
                    try
                    {
                        // Result rethrows a faulted task's exception as an AggregateException,
                        // which the catch below logs. CheckVersion returns null on its own
                        // failures, and a null result is never greater than availableVersion.
                        var result = task.Result;
                        log.Info($"Checking current DordetorLabelZoom version '{result}'.");

                        if (result > availableVersion)
                        {
                            availableVersion = result;
                        }
                    }
                    catch(Exception ex)
                    {
                        log.Warn("Unable to verify current DordetorLabelZoom version.", ex);
                    }
                });
        }

        /// <summary>
        /// Loaded label.
        /// </summary>
        internal Com.Renvonex.Designer.Plugins.ILabel Label
        {
            get
            {
                return label;
            }
            set
            {
                // Check if the label really changed; with no label before, a named label is a change.
                var changed = label?.LabelName != value.LabelName;

                // Stored before SelectCurrentLabelFormat runs, because that method matches formats
                // against label.LabelName.
                label = value;

                if (changed)
                {
                    // New label selected.
                    SelectCurrentLabelFormat();
                }
            }
        }

        /// <summary>
        /// Server connection parameters.
        /// </summary>
        internal ServerConnection Connection
        {
            get
            {
                return serverParameters;
            }
            set
            {
                // ServerConnection.AreEqual decides whether anything changes. Assigning an equal
                // connection keeps the loaded formats and skips the server query.
                if (!ServerConnection.AreEqual(value, Connection))
                {
                    // New server parameters it will invalidate the collections.
                    rdbnClone.Checked = true;
                    // Detaching the data source before clearing the set keeps the combo box from
                    // listing formats of the previous server.
                    cbbLabelFormat.DataSource = null;
                    _savedDocumentLabelFormat.Clear();
            
                    // Parameters changed, clearing existing parameters.
                    _externalDocTypes.Clear();

                    // Assigned before the query starts, because GetServerVersion reads Connection
                    // when the background task runs.
                    serverParameters = value;

                    // With a connection, GetServerVersion runs in the background and
                    // Completed_ServerVersionRetrieved shows its result. With null, only the
                    // offline status is shown.
                    if (Connection != null)
                    {
                        // Query the version installed on the server.
                        Program.ExecuteLongRunningTask<CommandResponse>(this, GetServerVersion, Completed_ServerVersionRetrieved, true);
                    }
                    else
                    {
                        ShowOfflineStatus();
                    }
                }
            }
        }

        /// <summary>
        /// Selected label source.
        /// </summary>
        public LabelSourceMode SourceMode
        {
            get
            {
                // Solid is tested first, then DuctTape. When neither is checked, as with Clone,
                // the mode is Unspecified.
                if (rdbnSolid.Checked)
                {
                    return LabelSourceMode.Library;
                }
                if (rdbnDuctTape.Checked)
                {
                    return LabelSourceMode.Remote;
                }

                return LabelSourceMode.Unspecified;
            }
        }

        /// <summary>
        /// Retrieve a set of all variables associated with the label format.
        /// </summary>
        /// <returns>Set of variables or empty.</returns>
        public ISet<string> GetParameterNames()
        {
            // Library reads the selected format's document type arguments, and Unspecified asks
            // WmsExportPlugin for the label's own parameters. Remote, or Library with nothing
            // selected, falls through to an empty set.
            switch (SourceMode)
            {
                case LabelSourceMode.Library:
                    {
                        // LoadLabelFormatIfExists adds the document type of every listed format to
                        // _externalDocTypes. The lookup below therefore finds the key as long as
                        // both collections come from the same load.
                        var selectedDocumentLabelFormat = cbbLabelFormat.SelectedItem as DocumentLabelFormat;
                        if (selectedDocumentLabelFormat != null)
                        {
                            // Get corresponding document type parameters.
                            ISet<string> arguments = new SortedSet<string>();

                            // Get only argument names.
                            foreach (var parameter in _externalDocTypes[selectedDocumentLabelFormat.DocumentType].Parameters)
                            {
                                // The sorted set returns the names in order, and a name appearing
                                // in two argument definitions is kept once.
                                arguments.Add(parameter.ArgumentName);
                            }

                            return arguments;
                        }
                    }
                    break;
                case LabelSourceMode.Unspecified:
                    {
                        return WmsExportPlugin.Instance.GetLabelParameters(Label);
                    }
            }

            return new SortedSet<string>();
        }

        /// <summary>
        /// Document Label Command.
        /// </summary>
        public string DataCommand
        {
            get
            {
                // Branches the same way as GetParameterNames: Library gives the selected format's
                // command, Unspecified gives the label's own, and everything else gives null.
                switch (SourceMode)
                {
                    case LabelSourceMode.Library:
                        {
                            DocumentLabelFormat selectedDocumentLabelFormat = null;
                            
                            // Only access in the right UI thread.
                            Program.InvokeIfRequired(cbbLabelFormat, () =>
                            {
                                selectedDocumentLabelFormat = (DocumentLabelFormat)cbbLabelFormat.SelectedItem;
                            });

                            // Stays null when nothing is selected, which falls through to return
                            // null.
                            if(selectedDocumentLabelFormat != null)
                            {
                                return selectedDocumentLabelFormat.DataCommand;
                            }
                        }
                        break;
                    case LabelSourceMode.Unspecified:
                        {
                            return Label.DataCommand;
                        }
                }

                return null;
            }
        }

        /// <summary>
        /// Checks if a new version it's available.
        /// </summary>
        /// <returns>New version of the plugin.</returns>
        private async Task<Version> CheckVersion()
        {
            try
            {
                // Fetches a JSON document and parses its version field. Any failure, including a
                // missing or malformed version, is logged and yields null.
                using (var request = new HttpRequestMessage(HttpMethod.Get, "https://updates.example/api/info"))
                using (var response = await Program.HttpRequest(request, false))
                {
                    string responseData = await response.Content.ReadAsStringAsync();

                    var jObject = JObject.Parse(responseData);

                    return Version.Parse(jObject.Value<string>("version"));
                }
            }
            catch (Exception ex)
            {
                log.Warn("Unable to verify current DordetorLabelZoom version.", ex);
            }

            return null;
        }

        /// <summary>
        /// Queries the version installed on the server.
        /// </summary>
        private async Task<CommandResponse> GetServerVersion(CancellationToken cancellationToken)
        {
            // A new ApiClient is created and logged in with the connection's credentials for this
            // one query, and disposed afterward.
            using (ApiClient client = new ApiClient(Connection.URL, Connection.SuppressCertificateValidation))
            {
                await client.LoginAsync(Connection.UserId, Connection.Password, cancellationToken);

                return await client.ExecuteViewAsync(StringTable.DecodeString(12550), cancellationToken, null);
            }
        }

        /// <summary>
        /// Displays the version installed on the server or the reason why it is not available.
        /// </summary>
        private void Completed_ServerVersionRetrieved(Task<CommandResponse> task)
        {
            try
            {
                // Result rethrows failures of GetServerVersion as an AggregateException, handled
                // below. Rows are scanned for the first one whose key column equals a fixed table
                // value, and that row's version column is parsed.
                foreach (DataRow row in task.Result.ResponseData.Rows)
                {
                    if (row.Field<string>(StringTable.DecodeString(5517)).Equals(StringTable.DecodeString(5524)))
                    {
                        var installedVersion = Version.Parse(row.Field<string>(StringTable.DecodeString(4009)));

                        Program.InvokeIfRequired(this, () =>
                        {
                            // Compared against availableVersion as it is at completion time, which
                            // Loaded_Control may already have raised. An older install gets the
                            // update icon and a tooltip naming the available version.
                            if (installedVersion < availableVersion)
                            {
                                // A newer version is available.
                                pbxLabelZoomStatus.Image = ImageResources.StatusUpdate_16x;
                                toolTip.SetToolTip(pbxLabelZoomStatus, StringTable.DecodeString(12517) + availableVersion.ToString());
                            }
                            else
                            {
                                pbxLabelZoomStatus.Image = ImageResources.StatusOK_16x;
                                toolTip.SetToolTip(pbxLabelZoomStatus, null);
                            }

                            lblLabelZoomVersion.Text = installedVersion.ToString();
                        });

                        // Stops at the first matching row. When no row matches, the status
                        // controls keep what they showed before.
                        return;
                    }
                }
            }
            catch (AggregateException ex)
            {
                // The innermost exception decides what is shown: NumberedLabel gets the
                // authentication status, and anything else gets the offline status with its
                // message.
                var error = Program.GetRootException(ex);

                if (error is NumberedLabel)
                {
                    Program.InvokeIfRequired(this, ShowAuthenticationFailure);
                }
                else
                {
                    ShowOfflineStatus(error.Message);

                    // A cancelled query shows the offline status and is logged, but raises no
                    // message box.
                    if (!(error is TaskCanceledException))
                    {
                        Program.InvokeIfRequired(this, () => MessageBox.Show(this, error.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    }

                    log.Warn(StringTable.DecodeString(5575), ex);
                }
            }
        }

        /// <summary>
        /// Loads the label format document if it exists.
        /// </summary>
        private async Task<bool> LoadLabelFormatIfExists(CancellationToken cancellationToken)
        {
            // Runs on a background task. Without a connection it returns false, so
            // Completed_LabelInfoRetrieved binds nothing.
            if (Connection != null)
            {
                // Resetting existing document label formats.
                _savedDocumentLabelFormat.Clear();
                // Document types are cleared together with the formats, so both are rebuilt from
                // the same listing and GetParameterNames finds every format's type.
                _externalDocTypes.Clear();

                using (ApiClient client = new ApiClient(Connection.URL, Connection.SuppressCertificateValidation))
                {
                    await client.LoginAsync(Connection.UserId, Connection.Password, cancellationToken);

                    // Start listing label formats in the server.
                    var response = await client.ExecuteViewAsync("LIST_EXTERNAL_LABEL_FORMATS", cancellationToken, null);

                    // Each row becomes one DocumentLabelFormat. DataRow.Field casts the mode
                    // column straight to ZaltaVikMode.
                    foreach (DataRow labelFormatRow in response.ResponseData.Rows)
                    {
                        DocumentLabelFormat documentLabelFormat = new DocumentLabelFormat()
                        {
                            LabelFormat = labelFormatRow.Field<string>(StringTable.DecodeString(12930)),
                            DocumentType = labelFormatRow.Field<string>(StringTable.DecodeString(12943)),
                            Description = labelFormatRow.Field<string>(StringTable.DecodeString(12958)),
                            Mode = labelFormatRow.Field<DocumentLabelFormat.ZaltaVikMode>(StringTable.DecodeString(12971)),
                            DataCommand = labelFormatRow.Field<string>(StringTable.DecodeString(12986)),
                            CloudLabelId = labelFormatRow.Field<string>(StringTable.DecodeString(13009))
                        };

                        // Arguments are queried once per distinct document type, and later formats
                        // of the same type reuse the entry. Example: formats A and B both of type
                        // T cause a single argument query for T.
                        if (!_externalDocTypes.ContainsKey(documentLabelFormat.DocumentType))
                        {
                            SortedSet<ArgumentDefinition> docTypeParameters = new SortedSet<ArgumentDefinition>();

                            // A NumberedNote from the argument query leaves the type with an empty
                            // parameter set and the load continues. Other exceptions fault the
                            // whole task.
                            try
                            {
                                // New external document type not loaded before.
                                var argumentsResponse = await client.ExecuteViewAsync($"LIST_EXTERNAL_DOC_TYPE_ARGUMENTS {documentLabelFormat.DocumentType}{StringTable.DecodeString(166)}", cancellationToken, null);

                                foreach (DataRow argumentRow in argumentsResponse.ResponseData.Rows)
                                {
                                    // ArgumentRequired is true only when the column holds exactly
                                    // 1. Any other number means optional.
                                    ArgumentDefinition docTypeParameter = new ArgumentDefinition()
                                    {
                                        ArgumentName = argumentRow.Field<string>(StringTable.DecodeString(13133)),
                                        ArgumentRequired = argumentRow.Field<int>(StringTable.DecodeString(13156)) == 1
                                    };

                                    docTypeParameters.Add(docTypeParameter);
                                }
                            }
                            catch (NumberedNote)
                            {
                            }

                            DocumentTypeDefinition externalDocType = new DocumentTypeDefinition()
                            {
                                DocumentTypeId = documentLabelFormat.DocumentType,
                                Parameters = docTypeParameters
                            };

                            _externalDocTypes.Add(documentLabelFormat.DocumentType, externalDocType);
                        }

                        // The format is added whether or not its argument query succeeded.
                        _savedDocumentLabelFormat.Add(documentLabelFormat);
                    }
                }

                // True means the collections were rebuilt, even if the server listed no formats.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Called when the integrator clicks Retrieve Info button.
        /// </summary>
        private void Clicked_GetLabelInfo(object sender, EventArgs e)
        {
            // Calls the parameterless overload, which starts the background load and binds the
            // results when it completes.
            LoadLabelFormatIfExists();
        }

        /// <summary>
        /// Called when the integrator changes the value between Clone, Ducttape or New.
        /// </summary>
        private void Checked_LabelModeChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the radio button being unchecked, so only the newly
            // checked one raises SelectionChanged.
            if (rdbnClone.Checked)
            {
                OnSelectionChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Called when the integrator changes the value between Clone, Ducttape or New.
        /// </summary>
        private void Checked_NewLabelChanged(object sender, EventArgs e)
        {
            // Selecting Solid is vetoed, by checking Clone again, when the displayed version is
            // below the minimum or the label has no name.
            if (rdbnSolid.Checked)
            {
                // Both versions are read from the string table. parsedVersion keeps the second
                // value when the version label text fails to parse.
                var minLabelZoomVersion = Version.Parse(StringTable.DecodeString(5630));
                var parsedVersion = Version.Parse(StringTable.DecodeString(5641));

                try
                {
                    // If the version is missing allow the user to continue anyway.
                    parsedVersion = Version.Parse(lblLabelZoomVersion.Text);
                }
                catch (Exception)
                {
                }

                if (parsedVersion < minLabelZoomVersion)
                {
                    MessageBox.Show(string.Format("You are using LabelZoom version {0}. For the 'Solid' integration option version {0} or higher is required.", minLabelZoomVersion), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    // Checking Clone unchecks Solid, which re-enters this handler with Solid
                    // unchecked and disables the format row there. The return then skips the line
                    // at the end here.
                    rdbnClone.Checked = true;
                    rdbnClone.Focus();
                    return;
                }

                // label must not be null at this point. An empty name blocks Solid because formats
                // are matched by label name.
                if (string.IsNullOrEmpty(label.LabelName))
                {
                    MessageBox.Show("You must have a label specified for the 'Solid' integration option.", null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    rdbnClone.Checked = true;
                    rdbnClone.Focus();
                    return;
                }

                // No document label fromat retrieved do it now.
                if (_savedDocumentLabelFormat.Count == 0)
                {
                    // Start document label format listing.
                    LoadLabelFormatIfExists();
                }
                else
                {
                    // When formats are already cached, only SelectionChanged is raised. On the
                    // first selection of Solid they are loaded instead, and
                    // SelectCurrentLabelFormat runs once they are bound.
                    OnSelectionChanged(EventArgs.Empty);
                }
            }

            // Runs for both checking and unchecking, so the format row is enabled exactly while
            // Solid is checked.
            tlbUserDefinedDocType.Enabled = rdbnSolid.Checked;
        }

        /// <summary>
        /// Called when the integrator changes the value between Clone, Ducttape or New.
        /// </summary>
        private void Checked_DuctTapeLabelChanged(object sender, EventArgs e)
        {
            if (rdbnDuctTape.Checked)
            {
                OnSelectionChanged(EventArgs.Empty);
            }

            // Same pattern as Solid: the data command row is enabled exactly while DuctTape is
            // checked.
            tlbNamePrefix.Enabled = rdbnDuctTape.Checked;
        }

        /// <summary>
        /// Raises the selection changed event.
        /// </summary>
        protected virtual void OnSelectionChanged(EventArgs e)
        {
            // The null-conditional invoke makes raising the event with no subscribers do nothing.
            SelectionChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Starts loading the document label formats in the background.
        /// </summary>
        private void LoadLabelFormatIfExists()
        {
            // The method group resolves to the overload taking a CancellationToken, and its bool
            // result is passed to Completed_LabelInfoRetrieved.
            Program.ExecuteLongRunningTask<bool>(this, LoadLabelFormatIfExists, Completed_LabelInfoRetrieved, false);
        }

        /// <summary>
        /// Binds the loaded document label formats to the selection.
        /// </summary>
        /// <param name="task">Loading task.</param>
        private void Completed_LabelInfoRetrieved(Task<bool> task)
        {
            // A false result, which means no connection, leaves the combo box binding as it was.
            if (task != null)
            {
                if (task.Result)
                {
                    // Populate external document type with the latest results obtained.
                    Program.InvokeIfRequired(cbbLabelFormat, () =>
                    {
                        // A new BindingSource is created over the shared set on each load, so the
                        // list shows its latest contents.
                        cbbLabelFormat.DataSource = new BindingSource(_savedDocumentLabelFormat, null);
                        cbbLabelFormat.ValueMember = StringTable.DecodeString(7772);
                        // An empty DisplayMember makes the combo box show each item's ToString
                        // text.
                        cbbLabelFormat.DisplayMember = string.Empty;
                        // Unhooked first, so a repeated load forwards each change once.
                        cbbLabelFormat.SelectedValueChanged -= Changed_Selection;
                        cbbLabelFormat.SelectedValueChanged += Changed_Selection;
                        // Runs after binding so that the matching format can be assigned to
                        // SelectedItem.
                        SelectCurrentLabelFormat();
                    });
                }
            }
        }

        /// <summary>
        /// Forwards a changed selection to the container.
        /// </summary>
        private void Changed_Selection(object sender, EventArgs e)
        {
            OnSelectionChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Selects the document label format of the current label, or offers to create one.
        /// </summary>
        private void SelectCurrentLabelFormat()
        {
            // Does nothing until formats are loaded, so a label change before the first load
            // selects nothing and asks nothing.
            if (_savedDocumentLabelFormat.Count > 0)
            {
                if (!string.IsNullOrEmpty(label.LabelName))
                {
                    foreach (DocumentLabelFormat documentLabelFormat in _savedDocumentLabelFormat)
                    {
                        // Compares the format name with the label name exactly and
                        // case-sensitively, and the first match wins.
                        if (documentLabelFormat.LabelFormat.Equals(label.LabelName))
                        {
                            cbbLabelFormat.SelectedItem = documentLabelFormat;

                            // Modes below Enterprise are not pass-through, matching the Enterprise-or-Off
                            // value SaveLabelFormat writes. The user is offered to convert the format.
                            if (documentLabelFormat.Mode < DocumentLabelFormat.ZaltaVikMode.Enterprise)
                            {
                                // Accepting opens the dialog with pass-through forced, so saving
                                // writes the Enterprise mode.
                                if (MessageBox.Show(StringTable.DecodeString(5951), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                                {
                                    EditLabelFormat(documentLabelFormat, true);
                                }
                            }

                            // Returns after the first match, so the prompt below appears only when
                            // no format carries this label's name.
                            return;
                        }
                    }

                    if (MessageBox.Show(cbbLabelFormat, StringTable.DecodeString(6203) + label.LabelName + StringTable.DecodeString(6294), null, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                    {
                        // A null format makes EditLabelFormat fill both the document type and the
                        // name from the label.
                        EditLabelFormat(null, true);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the dialog to create or edit a document label format and saves it when accepted.
        /// </summary>
        /// <param name="documentLabelFormat">Format to edit, or null for a new one.</param>
        /// <param name="overrideAccepted">Forces the pass-through mode.</param>
        private void EditLabelFormat(DocumentLabelFormat documentLabelFormat = null, bool overrideAccepted = false)
        {
            // The accepted dialog values are handed to SaveLabelFormat on a background task.
            using (LabelFormatDialog dialog = new LabelFormatDialog())
            {
                if (documentLabelFormat != null)
                {
                    // Display the window and populate it with the loaded values.
                    dialog.DocumentTypeId = documentLabelFormat.DocumentType;
                    dialog.LabelName = documentLabelFormat.LabelFormat;
                    dialog.Description = documentLabelFormat.Description;
                    dialog.DataCommand = documentLabelFormat.DataCommand;
                    // Enterprise and any later mode are treated as pass-through.
                    dialog.IsPassThrough = documentLabelFormat.Mode >= DocumentLabelFormat.ZaltaVikMode.Enterprise;

                    // Check if there's any parameters declared for that document type and populate it in the dialog.
                    foreach (KeyValuePair<string, DocumentTypeDefinition> externalDocType in _externalDocTypes)
                    {
                        // An exact key match finds the document type, whose parameters fill the
                        // dialog's argument list. With no match, AllArguments is not assigned.
                        if (externalDocType.Key.Equals(documentLabelFormat.DocumentType))
                        {
                            dialog.AllArguments = externalDocType.Value.Parameters;
                            break;
                        }
                    }
                }
                else
                {
                    // It's a new document format populate with the values set at the beginning.
                    dialog.DocumentTypeId = dialog.LabelName = label.LabelName;
                }

                // Overriden by user to add new document type.
                if (overrideAccepted)
                {
                    // Applied after the values above, so it overrides a non-pass-through mode read
                    // from the format.
                    dialog.IsPassThrough = true;
                }

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Only OK saves. The save runs in the background, and
                    // Completed_LabelFormatSaved reloads the list afterward.
                    Program.ExecuteLongRunningTask<CommandResponse>(this, cancellationToken => SaveLabelFormat(dialog, cancellationToken), Completed_LabelFormatSaved, false);
                }
            }
        }

        /// <summary>
        /// Stores the document label format defined in the dialog on the server.
        /// </summary>
        private async Task<CommandResponse> SaveLabelFormat(LabelFormatDialog dialog, CancellationToken cancellationToken)
        {
            using (ApiClient client = new ApiClient(Connection.URL, Connection.SuppressCertificateValidation))
            {
                await client.LoginAsync(Connection.UserId, Connection.Password, cancellationToken);

                StringBuilder argNames = new StringBuilder();

                // Arguments are joined as name and Required or Optional pairs, with the same bar
                // separating everything. Example: A required and B optional give
                // A|Required|B|Optional.
                foreach (ArgumentDefinition parameter in dialog.AllArguments)
                {
                    if (argNames.Length > 0)
                    {
                        argNames.Append("|");
                    }

                    argNames.Append(parameter.ArgumentName).Append("|").Append(parameter.ArgumentRequired ? "Required" : "Optional");
                }

                // The keys reuse the table entries read when listing formats, plus one more for
                // the argument string. The mode is sent as the integer of Enterprise when
                // pass-through and of Off otherwise.
                IDictionary<string, object> parameters = new SortedDictionary<string, object>()
                {
                    { StringTable.DecodeString(12930), dialog.LabelName },
                    { StringTable.DecodeString(12943), dialog.DocumentTypeId },
                    { StringTable.DecodeString(12958), dialog.Description },
                    { StringTable.DecodeString(12971), (int)(dialog.IsPassThrough ? DocumentLabelFormat.ZaltaVikMode.Enterprise : DocumentLabelFormat.ZaltaVikMode.Off) },
                    { StringTable.DecodeString(12986), dialog.DataCommand },
                    { StringTable.DecodeString(13178), argNames.ToString() }
                };

                return await client.ExecuteViewAsync(StringTable.DecodeString(13187), cancellationToken, parameters);
            }
        }

        /// <summary>
        /// Reloads the document label formats after saving.
        /// </summary>
        private void Completed_LabelFormatSaved(Task<CommandResponse> task)
        {
            // Reloads without inspecting the task, whether or not the save succeeded.
            LoadLabelFormatIfExists();
        }

        /// <summary>
        /// Called when the integrator clicks the edit button.
        /// </summary>
        private void Clicked_EditLabelFormat(object sender, EventArgs e)
        {
            // Without a selection, a warning is shown instead of the dialog.
            var selectedDocumentLabelFormat = cbbLabelFormat.SelectedItem as DocumentLabelFormat;
            if (selectedDocumentLabelFormat != null)
            {
                EditLabelFormat(selectedDocumentLabelFormat, false);
                return;
            }

            MessageBox.Show(StringTable.DecodeString(6357), null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Displays that the server is not available.
        /// </summary>
        /// <param name="message">UI friendly error message.</param>
        private void ShowOfflineStatus(string message = null)
        {
            // Marshalled onto the UI thread because it is called from a background completion as
            // well as from the Connection setter. A null message leaves the tooltip without text.
            Program.InvokeIfRequired(this, () =>
            {
                pbxLabelZoomStatus.Image = ImageResources.DatabaseOffline_16x;
                toolTip.SetToolTip(pbxLabelZoomStatus, message);
                lblLabelZoomVersion.Text = StringTable.DecodeString(7205);
            });
        }

        /// <summary>
        /// Displays that the login on the server failed.
        /// </summary>
        private void ShowAuthenticationFailure()
        {
            // Sets controls directly, so it must run on the UI thread.
            // Completed_ServerVersionRetrieved calls it through Program.InvokeIfRequired.
            pbxLabelZoomStatus.Image = ImageResources.StatusHelp_16x;
            toolTip.SetToolTip(pbxLabelZoomStatus, StringTable.DecodeString(7483));
            lblLabelZoomVersion.Text = StringTable.DecodeString(7745);
        }

        /// <summary>
        /// Shows the data command of the selected document label format.
        /// </summary>
        private void Changed_LabelFormatIndex(object sender, EventArgs e)
        {
            // Copies the data command into the text box on each selection change. With no
            // selection, the text box keeps its previous text.
            var selectedDocumentLabelFormat = cbbLabelFormat.SelectedItem as DocumentLabelFormat;
            if (selectedDocumentLabelFormat != null)
            {
                txtDataCommand.Text = selectedDocumentLabelFormat.DataCommand;
            }
        }

        /// <summary>
        /// Called when the dispose method is executed by the runtime.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only on explicit disposal, while the base class
            // handles the child controls.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls, with layout suspended while they are added and resumed
        /// at the end. Clone starts checked, the format row and the DuctTape option start disabled,
        /// and the version area shows the offline image and text until a connection is queried.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.toolTip = new ToolTip(this.components);
            this.rdbnClone = new RadioButton();
            this.rdbnSolid = new RadioButton();
            this.btnRefreshLabelFormats = new Button();
            this.btnRefreshDataCommand = new Button();
            this.btnEditLabelFormat = new Button();
            this.grpLabelZoomVersion = new GroupBox();
            this.tlbLabelZoomVersion = new TableLayoutPanel();
            this.lblLabelZoomVersion = new System.Windows.Forms.Label();
            this.pbxLabelZoomStatus = new PictureBox();
            this.tlbMain = new TableLayoutPanel();
            this.grpSourceMode = new GroupBox();
            this.tlbSourceMode = new TableLayoutPanel();
            this.tlbUserDefinedDocType = new TableLayoutPanel();
            this.cbbLabelFormat = new ComboBox();
            this.rdbnDuctTape = new RadioButton();
            this.tlbNamePrefix = new TableLayoutPanel();
            this.txtDataCommand = new TextBox();
            this.grpLabelZoomVersion.SuspendLayout();
            this.tlbLabelZoomVersion.SuspendLayout();
            ((ISupportInitialize)(this.pbxLabelZoomStatus)).BeginInit();
            this.tlbMain.SuspendLayout();
            this.grpSourceMode.SuspendLayout();
            this.tlbSourceMode.SuspendLayout();
            this.tlbUserDefinedDocType.SuspendLayout();
            this.tlbNamePrefix.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolTip
            // 
            this.toolTip.AutoPopDelay = 20000;
            this.toolTip.InitialDelay = 500;
            this.toolTip.IsBalloon = true;
            this.toolTip.ReshowDelay = 100;
            // 
            // rdbnClone
            // 
            this.rdbnClone.AutoSize = true;
            this.rdbnClone.Checked = true;
            this.tlbSourceMode.SetColumnSpan(this.rdbnClone, 2);
            this.rdbnClone.Location = new Point(3, 3);
            this.rdbnClone.Name = StringTable.DecodeString(6406);
            this.rdbnClone.Size = new Size(211, 17);
            this.rdbnClone.TabIndex = 0;
            this.rdbnClone.TabStop = true;
            this.rdbnClone.Text = StringTable.DecodeString(6429);
            this.toolTip.SetToolTip(this.rdbnClone, StringTable.DecodeString(6500));
            this.rdbnClone.UseVisualStyleBackColor = true;
            this.rdbnClone.CheckedChanged += new EventHandler(this.Checked_LabelModeChanged);
            // 
            // rdbnSolid
            // 
            this.rdbnSolid.AutoSize = true;
            this.tlbSourceMode.SetColumnSpan(this.rdbnSolid, 2);
            this.rdbnSolid.Location = new Point(3, 26);
            this.rdbnSolid.Name = StringTable.DecodeString(6638);
            this.rdbnSolid.Size = new Size(152, 17);
            this.rdbnSolid.TabIndex = 1;
            this.rdbnSolid.Text = StringTable.DecodeString(6663);
            this.toolTip.SetToolTip(this.rdbnSolid, StringTable.DecodeString(6712));
            this.rdbnSolid.UseVisualStyleBackColor = true;
            this.rdbnSolid.CheckedChanged += new EventHandler(this.Checked_NewLabelChanged);
            // 
            // btnRefreshLabelFormats
            // 
            this.btnRefreshLabelFormats.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.btnRefreshLabelFormats.AutoSize = true;
            this.btnRefreshLabelFormats.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnRefreshLabelFormats.Image = ImageResources.Refresh_grey_16x;
            this.btnRefreshLabelFormats.Location = new Point(147, 3);
            this.btnRefreshLabelFormats.Name = StringTable.DecodeString(5162);
            this.btnRefreshLabelFormats.Size = new Size(22, 22);
            this.btnRefreshLabelFormats.TabIndex = 3;
            this.toolTip.SetToolTip(this.btnRefreshLabelFormats, StringTable.DecodeString(6848));
            this.btnRefreshLabelFormats.UseVisualStyleBackColor = true;
            this.btnRefreshLabelFormats.Click += new EventHandler(this.Clicked_GetLabelInfo);
            // 
            // btnRefreshDataCommand
            // 
            this.btnRefreshDataCommand.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.btnRefreshDataCommand.AutoSize = true;
            this.btnRefreshDataCommand.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnRefreshDataCommand.Image = ImageResources.Refresh_grey_16x;
            this.btnRefreshDataCommand.Location = new Point(173, 3);
            this.btnRefreshDataCommand.Name = StringTable.DecodeString(6905);
            this.btnRefreshDataCommand.Size = new Size(22, 22);
            this.btnRefreshDataCommand.TabIndex = 7;
            this.toolTip.SetToolTip(this.btnRefreshDataCommand, StringTable.DecodeString(6948));
            this.btnRefreshDataCommand.UseVisualStyleBackColor = true;
            // 
            // btnEditLabelFormat
            // 
            this.btnEditLabelFormat.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.btnEditLabelFormat.AutoSize = true;
            this.btnEditLabelFormat.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnEditLabelFormat.Image = ImageResources.Edit_grey_16x;
            this.btnEditLabelFormat.Location = new Point(175, 3);
            this.btnEditLabelFormat.Name = StringTable.DecodeString(6999);
            this.btnEditLabelFormat.Size = new Size(22, 22);
            this.btnEditLabelFormat.TabIndex = 4;
            this.btnEditLabelFormat.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.toolTip.SetToolTip(this.btnEditLabelFormat, StringTable.DecodeString(7032));
            this.btnEditLabelFormat.UseVisualStyleBackColor = true;
            this.btnEditLabelFormat.Click += new EventHandler(this.Clicked_EditLabelFormat);
            // 
            // grpLabelZoomVersion
            // 
            this.grpLabelZoomVersion.AutoSize = true;
            this.grpLabelZoomVersion.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.grpLabelZoomVersion.Controls.Add(this.tlbLabelZoomVersion);
            this.grpLabelZoomVersion.Dock = DockStyle.Fill;
            this.grpLabelZoomVersion.Location = new Point(3, 3);
            this.grpLabelZoomVersion.MinimumSize = new Size(0, 36);
            this.grpLabelZoomVersion.Name = StringTable.DecodeString(7081);
            this.grpLabelZoomVersion.Size = new Size(224, 36);
            this.grpLabelZoomVersion.TabIndex = 3;
            this.grpLabelZoomVersion.TabStop = false;
            this.grpLabelZoomVersion.Text = StringTable.DecodeString(7116);
            // 
            // tlbLabelZoomVersion
            // 
            this.tlbLabelZoomVersion.ColumnCount = 2;
            this.tlbLabelZoomVersion.ColumnStyles.Add(new ColumnStyle());
            this.tlbLabelZoomVersion.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlbLabelZoomVersion.Controls.Add(this.lblLabelZoomVersion, 1, 0);
            this.tlbLabelZoomVersion.Controls.Add(this.pbxLabelZoomStatus, 0, 0);
            this.tlbLabelZoomVersion.Dock = DockStyle.Fill;
            this.tlbLabelZoomVersion.ForeColor = SystemColors.ControlDarkDark;
            this.tlbLabelZoomVersion.Location = new Point(3, 16);
            this.tlbLabelZoomVersion.MinimumSize = new Size(0, 16);
            this.tlbLabelZoomVersion.Name = StringTable.DecodeString(7147);
            this.tlbLabelZoomVersion.RowCount = 1;
            this.tlbLabelZoomVersion.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlbLabelZoomVersion.Size = new Size(218, 17);
            this.tlbLabelZoomVersion.TabIndex = 0;
            // 
            // lblLabelZoomVersion
            // 
            this.lblLabelZoomVersion.Anchor = AnchorStyles.Left;
            this.lblLabelZoomVersion.AutoSize = true;
            this.lblLabelZoomVersion.ForeColor = SystemColors.ControlText;
            this.lblLabelZoomVersion.Location = new Point(19, 2);
            this.lblLabelZoomVersion.Name = StringTable.DecodeString(7166);
            this.lblLabelZoomVersion.Size = new Size(100, 13);
            this.lblLabelZoomVersion.TabIndex = 3;
            this.lblLabelZoomVersion.Text = StringTable.DecodeString(7205);
            // 
            // pbxLabelZoomStatus
            // 
            this.pbxLabelZoomStatus.Dock = DockStyle.Fill;
            this.pbxLabelZoomStatus.Image = ImageResources.DatabaseOffline_16x;
            this.pbxLabelZoomStatus.Location = new Point(0, 0);
            this.pbxLabelZoomStatus.Margin = new Padding(0);
            this.pbxLabelZoomStatus.MinimumSize = new Size(16, 16);
            this.pbxLabelZoomStatus.Name = StringTable.DecodeString(7232);
            this.pbxLabelZoomStatus.Size = new Size(16, 17);
            this.pbxLabelZoomStatus.SizeMode = PictureBoxSizeMode.CenterImage;
            this.pbxLabelZoomStatus.TabIndex = 0;
            this.pbxLabelZoomStatus.TabStop = false;
            // 
            // tlbMain
            // 
            this.tlbMain.ColumnCount = 1;
            this.tlbMain.ColumnStyles.Add(new ColumnStyle());
            this.tlbMain.Controls.Add(this.grpSourceMode, 0, 1);
            this.tlbMain.Controls.Add(this.grpLabelZoomVersion, 0, 0);
            this.tlbMain.Dock = DockStyle.Fill;
            this.tlbMain.Location = new Point(0, 0);
            this.tlbMain.Name = StringTable.DecodeString(4934);
            this.tlbMain.RowCount = 2;
            this.tlbMain.RowStyles.Add(new RowStyle());
            this.tlbMain.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlbMain.Size = new Size(230, 192);
            this.tlbMain.TabIndex = 0;
            // 
            // grpSourceMode
            // 
            this.grpSourceMode.Controls.Add(this.tlbSourceMode);
            this.grpSourceMode.Dock = DockStyle.Fill;
            this.grpSourceMode.Location = new Point(3, 45);
            this.grpSourceMode.Name = StringTable.DecodeString(7251);
            this.grpSourceMode.Size = new Size(224, 144);
            this.grpSourceMode.TabIndex = 2;
            this.grpSourceMode.TabStop = false;
            this.grpSourceMode.Text = StringTable.DecodeString(7274);
            // 
            // tlbSourceMode
            // 
            this.tlbSourceMode.ColumnCount = 2;
            this.tlbSourceMode.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 20F));
            this.tlbSourceMode.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlbSourceMode.Controls.Add(this.tlbUserDefinedDocType, 1, 2);
            this.tlbSourceMode.Controls.Add(this.rdbnClone, 0, 0);
            this.tlbSourceMode.Controls.Add(this.rdbnSolid, 0, 1);
            this.tlbSourceMode.Controls.Add(this.rdbnDuctTape, 0, 3);
            this.tlbSourceMode.Controls.Add(this.tlbNamePrefix, 1, 4);
            this.tlbSourceMode.Dock = DockStyle.Fill;
            this.tlbSourceMode.Location = new Point(3, 16);
            this.tlbSourceMode.Name = StringTable.DecodeString(7303);
            this.tlbSourceMode.RowCount = 6;
            this.tlbSourceMode.RowStyles.Add(new RowStyle());
            this.tlbSourceMode.RowStyles.Add(new RowStyle());
            this.tlbSourceMode.RowStyles.Add(new RowStyle());
            this.tlbSourceMode.RowStyles.Add(new RowStyle());
            this.tlbSourceMode.RowStyles.Add(new RowStyle());
            this.tlbSourceMode.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlbSourceMode.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tlbSourceMode.Size = new Size(218, 125);
            this.tlbSourceMode.TabIndex = 0;
            // 
            // tlbUserDefinedDocType
            // 
            this.tlbUserDefinedDocType.ColumnCount = 3;
            this.tlbUserDefinedDocType.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlbUserDefinedDocType.ColumnStyles.Add(new ColumnStyle());
            this.tlbUserDefinedDocType.ColumnStyles.Add(new ColumnStyle());
            this.tlbUserDefinedDocType.Controls.Add(this.btnEditLabelFormat, 2, 0);
            this.tlbUserDefinedDocType.Controls.Add(this.cbbLabelFormat, 0, 0);
            this.tlbUserDefinedDocType.Controls.Add(this.btnRefreshLabelFormats, 1, 0);
            this.tlbUserDefinedDocType.Dock = DockStyle.Fill;
            this.tlbUserDefinedDocType.Enabled = false;
            this.tlbUserDefinedDocType.Location = new Point(20, 46);
            this.tlbUserDefinedDocType.Margin = new Padding(0);
            this.tlbUserDefinedDocType.MinimumSize = new Size(200, 28);
            this.tlbUserDefinedDocType.Name = StringTable.DecodeString(5081);
            this.tlbUserDefinedDocType.RowCount = 1;
            this.tlbUserDefinedDocType.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlbUserDefinedDocType.Size = new Size(200, 28);
            this.tlbUserDefinedDocType.TabIndex = 5;
            // 
            // cbbLabelFormat
            // 
            this.cbbLabelFormat.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.cbbLabelFormat.FormattingEnabled = true;
            this.cbbLabelFormat.Location = new Point(3, 3);
            this.cbbLabelFormat.Name = StringTable.DecodeString(5106);
            this.cbbLabelFormat.Size = new Size(138, 21);
            this.cbbLabelFormat.TabIndex = 2;
            this.cbbLabelFormat.SelectedIndexChanged += new EventHandler(this.Changed_LabelFormatIndex);
            this.cbbLabelFormat.SelectedValueChanged += new EventHandler(this.Changed_Selection);
            // 
            // rdbnDuctTape
            // 
            this.rdbnDuctTape.AutoSize = true;
            this.tlbSourceMode.SetColumnSpan(this.rdbnDuctTape, 2);
            this.rdbnDuctTape.Enabled = false;
            this.rdbnDuctTape.Location = new Point(3, 77);
            this.rdbnDuctTape.Name = StringTable.DecodeString(7326);
            this.rdbnDuctTape.Size = new Size(141, 17);
            this.rdbnDuctTape.TabIndex = 5;
            this.rdbnDuctTape.TabStop = true;
            this.rdbnDuctTape.Text = StringTable.DecodeString(7349);
            this.rdbnDuctTape.UseVisualStyleBackColor = true;
            this.rdbnDuctTape.CheckedChanged += new EventHandler(this.Checked_DuctTapeLabelChanged);
            // 
            // tlbNamePrefix
            // 
            this.tlbNamePrefix.AutoSize = true;
            this.tlbNamePrefix.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.tlbNamePrefix.ColumnCount = 2;
            this.tlbNamePrefix.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tlbNamePrefix.ColumnStyles.Add(new ColumnStyle());
            this.tlbNamePrefix.Controls.Add(this.btnRefreshDataCommand, 1, 0);
            this.tlbNamePrefix.Controls.Add(this.txtDataCommand, 0, 0);
            this.tlbNamePrefix.Dock = DockStyle.Fill;
            this.tlbNamePrefix.Enabled = false;
            this.tlbNamePrefix.Location = new Point(20, 97);
            this.tlbNamePrefix.Margin = new Padding(0);
            this.tlbNamePrefix.Name = StringTable.DecodeString(7390);
            this.tlbNamePrefix.RowCount = 1;
            this.tlbNamePrefix.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tlbNamePrefix.Size = new Size(198, 28);
            this.tlbNamePrefix.TabIndex = 6;
            // 
            // txtDataCommand
            // 
            this.txtDataCommand.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this.txtDataCommand.Location = new Point(3, 4);
            this.txtDataCommand.Name = StringTable.DecodeString(7413);
            this.txtDataCommand.Size = new Size(164, 20);
            this.txtDataCommand.TabIndex = 6;
            // 
            // LabelSourcePanel
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.tlbMain);
            this.MinimumSize = new Size(230, 192);
            this.Name = StringTable.DecodeString(7442);
            this.Size = new Size(230, 192);
            this.Load += new EventHandler(this.Loaded_Control);
            this.grpLabelZoomVersion.ResumeLayout(false);
            this.tlbLabelZoomVersion.ResumeLayout(false);
            this.tlbLabelZoomVersion.PerformLayout();
            ((ISupportInitialize)(this.pbxLabelZoomStatus)).EndInit();
            this.tlbMain.ResumeLayout(false);
            this.tlbMain.PerformLayout();
            this.grpSourceMode.ResumeLayout(false);
            this.tlbSourceMode.ResumeLayout(false);
            this.tlbSourceMode.PerformLayout();
            this.tlbUserDefinedDocType.ResumeLayout(false);
            this.tlbUserDefinedDocType.PerformLayout();
            this.tlbNamePrefix.ResumeLayout(false);
            this.tlbNamePrefix.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
