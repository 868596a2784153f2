namespace LabelDesigner {
    using System;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    using Com.Renvonex.Designer.Components;
    using Com.Renvonex.Designer.Plugins;
    using Com.ObneVik.Common.UserInterface;

    internal partial class DesignerForm {
        private readonly IExportHelper exportHelper = new ZplExportHelper();
        private ContextMenuStrip tabContextMenu;
        private ToolStripMenuItem cutMenuItem;

        /// <summary>
        /// Where a document came from: its file path (local or remote) and the text last read or
        /// written there. A document without a path has not been saved.
        /// </summary>
        internal sealed class UpdateSettings {
            public string FilePath { get; set; }

            public string Source { get; private set; }

            public void SetSource(string source) {
                Source = source;
            }
        }

        /// <summary>
        /// An open label: its tab, its canvas and where it is kept.
        /// </summary>
        internal sealed class LabelDocument {
            public TabPage Page { get; set; }

            public TimedLabelCanvas Canvas { get; set; }

            public UpdateSettings UpdateSettings { get; } = new UpdateSettings();

            public CLabel Label => Canvas.LabelComponent;
        }

        /// <summary>
        /// Uploads a document's text under its remote name with PUT.
        /// </summary>
        private sealed partial class UploadHelper {
            public string RemoteName;

            public string Content;

            public Task StartAsync() {
                UploadStateMachine machine = default(UploadStateMachine);
                machine.Owner = this;
                machine.Builder = AsyncTaskMethodBuilder.Create();
                machine.State = -1;
                machine.Builder.Start(ref machine);
                return machine.Builder.Task;
            }
        }

        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            Name = "DesignerForm";
            Text = "Label Designer";
            StartPosition = FormStartPosition.CenterScreen;
            GlobalGraphicsHost.MainWindow = this;

            // Menus.
            mainMenu = new MenuStrip { Name = "mainMenu" };
            fileMenuItem = new ToolStripMenuItem("&File");
            closeMenuItem = new ToolStripMenuItem("&Close", null, (s, e) => CloseActiveDocument());
            exportMenuItem = new ToolStripMenuItem("&Export");
            exportSeparator = new ToolStripSeparator();
            printMenuItem = new ToolStripMenuItem("&Print") { Visible = false };
            previewMenuItem = new ToolStripMenuItem("Label &editor...", null, ShowLabelEditor);
            previewSeparator = new ToolStripSeparator();
            pageSetupMenuItem = new ToolStripMenuItem("Page set&up") { Visible = false };
            printPreviewMenuItem = new ToolStripMenuItem("Print pre&view") { Visible = false };
            pageSeparator = new ToolStripSeparator();
            recentMenuItem = new ToolStripMenuItem("&Recent files") { Visible = false };
            exitMenuItem = new ToolStripMenuItem("E&xit", null, (s, e) => Close());
            fileMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("&New...", null, OnNewPageClick),
                new ToolStripMenuItem("&Open...", null, OnOpenClick),
                new ToolStripMenuItem("&Save", null, OnSaveClick, Keys.Control | Keys.S),
                closeMenuItem, exportSeparator, exportMenuItem, previewMenuItem, previewSeparator,
                printMenuItem, pageSetupMenuItem, printPreviewMenuItem, recentMenuItem, pageSeparator, exitMenuItem });

            ToolStripMenuItem editMenuItem = new ToolStripMenuItem("&Edit");
            undoMenuItem = new ToolStripMenuItem("&Undo") { Visible = false };
            redoMenuItem = new ToolStripMenuItem("&Redo") { Visible = false };
            cutMenuItem = new ToolStripMenuItem("Cu&t", null, (s, e) => ActiveCanvas?.CutSelected());
            copyMenuItem = new ToolStripMenuItem("&Copy", null, (s, e) => ActiveCanvas?.CopySelected());
            pasteMenuItem = new ToolStripMenuItem("&Paste", null, (s, e) => ActiveCanvas?.PasteSelected());
            deleteMenuItem = new ToolStripMenuItem("&Delete", null, (s, e) => ActiveCanvas?.DeleteSelected());
            editSeparator = new ToolStripSeparator();
            selectAllMenuItem = new ToolStripMenuItem("Select &all", null, (s, e) => ActiveCanvas?.SelectAll());
            findSeparator = new ToolStripSeparator { Visible = false };
            findMenuItem = new ToolStripMenuItem("&Find") { Visible = false };
            editMenuItem.DropDownItems.AddRange(new ToolStripItem[] { undoMenuItem, redoMenuItem, cutMenuItem, copyMenuItem, pasteMenuItem, deleteMenuItem, editSeparator, selectAllMenuItem, findSeparator, findMenuItem });

            viewMenuItem = new ToolStripMenuItem("&View");
            zoomInMenuItem = new ToolStripMenuItem("Zoom &in", null, (s, e) => SetZoom(ActiveCanvas?.Zoom * 1.25));
            zoomOutMenuItem = new ToolStripMenuItem("Zoom &out", null, (s, e) => SetZoom(ActiveCanvas?.Zoom / 1.25));
            zoomFitMenuItem = new ToolStripMenuItem("&Actual size", null, (s, e) => SetZoom(1));
            zoomSeparator = new ToolStripSeparator();
            gridMenuItem = new ToolStripMenuItem("&Grid") { Visible = false };
            rulersMenuItem = new ToolStripMenuItem("&Rulers") { Checked = true, Enabled = false };
            guidesMenuItem = new ToolStripMenuItem("G&uides") { Visible = false };
            alignSeparator = new ToolStripSeparator { Visible = false };
            alignMenuItem = new ToolStripMenuItem("A&lign") { Visible = false };
            viewMenuItem.DropDownItems.AddRange(new ToolStripItem[] { zoomInMenuItem, zoomOutMenuItem, zoomFitMenuItem, zoomSeparator, rulersMenuItem, gridMenuItem, guidesMenuItem, alignSeparator, alignMenuItem });

            optionsMenuItem = new ToolStripMenuItem("&Options");
            suppressMessagesMenuItem = new ToolStripMenuItem("&Suppress messages", null, OnSuppressMessagesClick);
            snapSeparator = new ToolStripSeparator();
            snapToObjectsMenuItem = new ToolStripMenuItem("Snap to &objects", null, OnSnapToObjectsClick);
            optionsSeparator = new ToolStripSeparator { Visible = false };
            optionsMenuItem.DropDownItems.AddRange(new ToolStripItem[] { suppressMessagesMenuItem, snapSeparator, snapToObjectsMenuItem, optionsSeparator });

            pluginsMenuItem = new ToolStripMenuItem("&Plug-ins");
            helpMenuItem = new ToolStripMenuItem("&Help");
            updateMenuItem = new ToolStripMenuItem("Check for &updates", null, OnUpdateClick);
            licenseMenuItem = new ToolStripMenuItem("&License") { Visible = false };
            helpSeparator = new ToolStripSeparator();
            aboutMenuItem = new ToolStripMenuItem("&About", null, OnAboutClick);
            helpMenuItem.DropDownItems.AddRange(new ToolStripItem[] { updateMenuItem, licenseMenuItem, helpSeparator, aboutMenuItem });
            mainMenu.Items.AddRange(new ToolStripItem[] { fileMenuItem, editMenuItem, viewMenuItem, optionsMenuItem, pluginsMenuItem, helpMenuItem });

            // Tool strip.
            mainToolStrip = new ToolStrip { Name = "mainToolStrip" };
            newButton = new ToolStripButton("New", null, OnNewPageClick) { Name = "newButton" };
            openButton = new ToolStripButton("Open", null, OnOpenClick) { Name = "openButton" };
            saveButton = new ToolStripButton("Save", null, OnSaveClick) { Name = "saveButton" };
            printButton = new ToolStripButton("Print") { Visible = false };
            fileSeparator = new ToolStripSeparator();
            undoButton = new ToolStripButton("Undo") { Visible = false };
            redoButton = new ToolStripButton("Redo") { Visible = false };
            deleteButton = new ToolStripButton("Delete", null, (s, e) => ActiveCanvas?.DeleteSelected()) { Name = "deleteButton" };
            viewSeparator = new ToolStripSeparator();
            zoomButton = new ToolStripButton("100%", null, (s, e) => SetZoom(1)) { Name = "zoomButton" };
            titleSeparator = new ToolStripSeparator();
            titleLabel = new ToolStripLabel { Name = "titleLabel" };
            sizeSeparator = new ToolStripSeparator();
            sizeLabel = new ToolStripLabel { Name = "sizeLabel" };
            positionLabel = new ToolStripLabel { Name = "positionLabel" };
            alignLeftButton = new ToolStripButton("Align left") { Visible = false };
            alignRightButton = new ToolStripButton("Align right") { Visible = false };
            alignTopButton = new ToolStripButton("Align top") { Visible = false };
            alignBottomButton = new ToolStripButton("Align bottom") { Visible = false };
            groupButton = new ToolStripButton("Group") { Visible = false };
            ungroupButton = new ToolStripButton("Ungroup") { Visible = false };
            bringToFrontButton = new ToolStripButton("Bring to front") { Visible = false };
            sendToBackButton = new ToolStripButton("Send to back") { Visible = false };
            rotateButton = new ToolStripButton("Rotate") { Visible = false };
            flipButton = new ToolStripButton("Flip") { Visible = false };
            mainToolStrip.Items.AddRange(new ToolStripItem[] { newButton, openButton, saveButton, printButton, fileSeparator, undoButton, redoButton, deleteButton, viewSeparator, zoomButton,
                alignLeftButton, alignRightButton, alignTopButton, alignBottomButton, groupButton, ungroupButton, bringToFrontButton, sendToBackButton, rotateButton, flipButton,
                titleSeparator, titleLabel, sizeSeparator, sizeLabel, positionLabel });

            // Left: the property grid.
            leftTabControl = new TabControl { Dock = DockStyle.Fill, Name = "leftTabControl" };
            propertiesTabPage = new TabPage("Properties");
            propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, Name = "propertyGrid" };
            propertyGrid.PropertyValueChanged += (s, e) => ActiveCanvas?.Refresh();
            propertiesTabPage.Controls.Add(propertyGrid);
            leftTabControl.TabPages.Add(propertiesTabPage);

            // Right: the toolbox; each button's tag names the component it drops.
            rightTabControl = new TabControl { Dock = DockStyle.Fill, Name = "rightTabControl" };
            toolboxTabPage = new TabPage("Toolbox");
            toolboxToolStrip = new ToolStrip { Dock = DockStyle.Fill, LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow, GripStyle = ToolStripGripStyle.Hidden, Name = "toolboxToolStrip" };
            toolboxButton = AddToolboxButton("Static text", StringTable.DecodeString(28884));
            AddToolboxButton("Variable text", StringTable.DecodeString(29082));
            AddToolboxButton("Address block", StringTable.DecodeString(29268));
            AddToolboxButton("Barcode", StringTable.DecodeString(29454));
            AddToolboxButton("Line", StringTable.DecodeString(29606));
            AddToolboxButton("Rectangle", StringTable.DecodeString(29766));
            AddToolboxButton("Image", StringTable.DecodeString(30011));
            toolboxTabPage.Controls.Add(toolboxToolStrip);
            rightTabControl.TabPages.Add(toolboxTabPage);

            // Centre: the documents, and below them the plug-ins.
            bottomTabControl = new TabControl { Dock = DockStyle.Fill, Name = "documentTabControl" };
            bottomTabControl.SelectedIndexChanged += (s, e) => OnActiveDocumentChanged();
            bottomTabControl.MouseUp += OnDocumentTabsMouseUp;
            tabContextMenu = new ContextMenuStrip(components);
            tabContextMenu.Items.Add("Close", null, (s, e) => CloseActiveDocument());
            pluginTabControl = new TabControl { Dock = DockStyle.Fill, Name = "pluginTabControl" };
            pluginTabPage = new TabPage("Plug-ins");
            pluginLayoutPanel = new TableLayoutPanel { Dock = DockStyle.Fill, RowCount = 2 };
            pluginCheckedListBox = new CheckedListBox { Dock = DockStyle.Fill, Name = "pluginCheckedListBox" };
            pluginCheckedListBox.Items.Add("Label designer");
            pluginButtonPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            applyButton = new Button { Text = "Apply", Visible = false };
            cancelButton = new Button { Text = "Cancel", Visible = false };
            pluginButtonPanel.Controls.AddRange(new Control[] { cancelButton, applyButton });
            pluginLayoutPanel.Controls.Add(pluginCheckedListBox, 0, 0);
            pluginLayoutPanel.Controls.Add(pluginButtonPanel, 0, 1);
            pluginTabPage.Controls.Add(pluginLayoutPanel);
            pluginTabControl.TabPages.Add(pluginTabPage);

            lowerSplitContainer = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal, Name = "lowerSplitContainer" };
            lowerSplitContainer.Panel1.Controls.Add(bottomTabControl);
            lowerSplitContainer.Panel2.Controls.Add(pluginTabControl);
            innerSplitContainer = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel2, Name = "innerSplitContainer" };
            innerSplitContainer.Panel1.Controls.Add(lowerSplitContainer);
            innerSplitContainer.Panel2.Controls.Add(rightTabControl);
            outerSplitContainer = new SplitContainer { Dock = DockStyle.Fill, FixedPanel = FixedPanel.Panel1, Name = "outerSplitContainer" };
            outerSplitContainer.Panel1.Controls.Add(leftTabControl);
            outerSplitContainer.Panel2.Controls.Add(innerSplitContainer);

            // Status strip.
            statusStrip = new StatusStrip { Name = "statusStrip" };
            statusMessageLabel = new ToolStripStatusLabel { Name = "statusMessageLabel", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
            pageLabel = new ToolStripStatusLabel { Name = "pageLabel" };
            cursorLabel = new ToolStripStatusLabel { Name = "cursorLabel", Visible = false };
            zoomLabel = new ToolStripStatusLabel { Name = "zoomLabel" };
            selectionLabel = new ToolStripStatusLabel { Name = "selectionLabel", Enabled = false };
            dimensionLabel = new ToolStripStatusLabel { Name = "dimensionLabel" };
            versionLabel = new ToolStripStatusLabel(Assembly.GetExecutingAssembly().GetName().Version.ToString()) { Name = "versionLabel" };
            statusStrip.Items.AddRange(new ToolStripItem[] { statusMessageLabel, pageLabel, cursorLabel, selectionLabel, dimensionLabel, zoomLabel, versionLabel });

            toolStripContainer = new ToolStripContainer { Dock = DockStyle.Fill, Name = "toolStripContainer" };
            toolStripContainer.TopToolStripPanel.Controls.Add(mainToolStrip);
            toolStripContainer.ContentPanel.Controls.Add(outerSplitContainer);

            saveFileDialog = new SaveFileDialog { Filter = "Label files (*.xml)|*.xml|All files (*.*)|*.*", DefaultExt = "xml" };
            openFileDialog = new OpenFileDialog { Filter = "Label files (*.xml)|*.xml|All files (*.*)|*.*", Multiselect = true };
            aboutPanel = new AboutPanel { Dock = DockStyle.Fill };

            Controls.Add(toolStripContainer);
            Controls.Add(statusStrip);
            Controls.Add(mainMenu);
            MainMenuStrip = mainMenu;
            Load += InitializeOptions;
            Load += (s, e) => { outerSplitContainer.SplitterDistance = 260; innerSplitContainer.SplitterDistance = Math.Max(100, innerSplitContainer.Width - 150); lowerSplitContainer.SplitterDistance = Math.Max(100, lowerSplitContainer.Height - 110); };
            Activated += OnFormActivated;
        }

        private ToolStripButton AddToolboxButton(string text, string componentType) {
            ToolStripButton button = new ToolStripButton(text) { Tag = componentType, Name = text.Replace(" ", "") + "ToolButton", TextAlign = ContentAlignment.MiddleLeft };
            button.MouseDown += OnToolButtonMouseDown;
            button.MouseMove += OnToolButtonMouseMove;
            button.MouseUp += OnToolButtonMouseUp;
            toolboxToolStrip.Items.Add(button);
            return button;
        }

        /// <summary>
        /// A plug-in's export types go under Export and its connection dialog under Plug-ins.
        /// </summary>
        private void RegisterPlugin(IPlugin plugin) {
            foreach (string exportType in plugin.ExportTypes) {
                exportMenuItem.DropDownItems.Add(exportType, null, (s, e) => ExportActiveLabel(plugin, exportType));
            }
            pluginsMenuItem.DropDownItems.Add(plugin.PluginName + " connections...", null, (s, e) => plugin.ShowConnectionDialog());
            pluginCheckedListBox.Items.Add(plugin.PluginName, true);
        }

        private void ExportActiveLabel(IPlugin plugin, string exportType) {
            LabelDocument document = GetActiveDocument();
            if (document == null) {return;}
            try {
                if (plugin.ProcessExport(exportType, document.Label, exportHelper)) {
                    statusMessageLabel.Text = "Exported " + exportType;
                }
            } catch (Exception ex) {
                log.Error("Export failed", ex);
                MessageBox.Show(this, ex.Message, exportType, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        internal LabelDocument GetActiveDocument() {
            return bottomTabControl.SelectedTab?.Tag as LabelDocument;
        }

        private TimedLabelCanvas ActiveCanvas => GetActiveDocument()?.Canvas;

        /// <summary>
        /// Opens each file in a tab: a remote path is read from the cloud service, any other from
        /// disk. A file that can't be read is reported and skipped.
        /// </summary>
        internal void LoadFiles(string[] paths) {
            if (paths == null) {return;}
            foreach (string path in paths) {
                try {
                    bool remote = LabelApi.IsRemotePath(path);
                    string xml = remote ? LabelApi.GetFileAsync(path).GetAwaiter().GetResult() : File.ReadAllText(path);
                    CLabel label = new Com.Renvonex.Designer.Xml.LabelDeserializer().Deserialize(xml);
                    string title = remote ? path.Substring(LabelApi.RemotePathPrefix.Length) : Path.GetFileName(path);
                    OpenDocumentTab(title, path, label).UpdateSettings.SetSource(xml);
                } catch (Exception ex) {
                    log.Error("Could not open " + path, ex);
                    MessageBox.Show(this, "Could not open " + path + ": " + Program.GetRootException(ex).Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        internal LabelDocument OpenDocumentTab(string title, string path, CLabel label) {
            LabelDocument document = new LabelDocument { Page = new TabPage(title) { Name = title }, Canvas = new TimedLabelCanvas { Dock = DockStyle.Fill, BackColor = SystemColors.AppWorkspace } };
            document.UpdateSettings.FilePath = path;
            document.Page.Tag = document;
            document.Page.Controls.Add(document.Canvas);
            document.Canvas.LabelComponent = label;
            bottomTabControl.TabPages.Add(document.Page);
            document.Canvas.SelectionChanged += (s, e) => OnSelectionChanged(document);
            document.Canvas.Changed += (s, e) => OnSelectionChanged(document);
            document.Canvas.KeyDown += OnCanvasKeyDown;
            // The wheel scrolls the label up and down, with Shift left and right.
            document.Canvas.MouseWheel += (s, e) => document.Canvas.ScrollBy(ModifierKeys == Keys.Shift ? ScrollOrientation.HorizontalScroll : ScrollOrientation.VerticalScroll, -e.Delta / 4);
            bottomTabControl.SelectedTab = document.Page;
            OnActiveDocumentChanged();
            return document;
        }

        /// <summary>
        /// The keys the form passes on: Delete, select all, cut, copy and paste on the canvas.
        /// </summary>
        private void OnCanvasKeyDown(object sender, KeyEventArgs e) {
            TimedLabelCanvas canvas = (TimedLabelCanvas)sender;
            switch (e.KeyData) {
                case Keys.Delete: canvas.DeleteSelected(); break;
                case Keys.Control | Keys.A: canvas.SelectAll(); break;
                case Keys.Control | Keys.X: canvas.CutSelected(); break;
                case Keys.Control | Keys.C: canvas.CopySelected(); break;
                case Keys.Control | Keys.V: canvas.PasteSelected(); break;
                default: return;
            }
            e.Handled = true;
        }

        private void OnSelectionChanged(LabelDocument document) {
            if (document != GetActiveDocument()) {return;}
            object[] selection = document.Canvas.SelectedControls.Cast<object>().ToArray();
            propertyGrid.SelectedObjects = selection.Length > 0 ? selection : new object[] { document.Label };
            ShowSelectionState(document);
        }

        private void ShowSelectionState(LabelDocument document) {
            int count = document.Canvas.SelectedControls.Count;
            EnableSelectionCommands(count > 0);
            selectionLabel.Text = count + " selected";
            AComponent first = document.Canvas.SelectedControls.FirstOrDefault() as AComponent;
            positionLabel.Text = first == null ? string.Empty : string.Format("{0}, {1}", first.Left, first.Top);
        }

        private void OnActiveDocumentChanged() {
            LabelDocument document = GetActiveDocument();
            RefreshMenus();
            propertyGrid.SelectedObject = document?.Label;
            titleLabel.Text = document?.Page.Text ?? string.Empty;
            sizeLabel.Text = document == null ? string.Empty : string.Format("{0} x {1} {2}", document.Label.Width / 100f, document.Label.Height / 100f, document.Label.UOM);
            zoomLabel.Text = document == null ? string.Empty : string.Format("{0}%", (int)Math.Round(document.Canvas.Zoom * 100));
            if (document != null) {ShowSelectionState(document);}
        }

        private void SetZoom(double? zoom) {
            TimedLabelCanvas canvas = ActiveCanvas;
            if (canvas == null || zoom == null) {return;}
            canvas.Zoom = Math.Max(0.1, Math.Min(8, zoom.Value));
            canvas.Refresh();
            zoomLabel.Text = string.Format("{0}%", (int)Math.Round(canvas.Zoom * 100));
        }

        void EnableDocumentCommands(bool enabled) {
            foreach (ToolStripItem item in new ToolStripItem[] { saveButton, closeMenuItem, exportMenuItem, previewMenuItem, zoomButton, zoomInMenuItem, zoomOutMenuItem, zoomFitMenuItem, pasteMenuItem, selectAllMenuItem }) {
                item.Enabled = enabled;
            }
        }

        /// <summary>
        /// The selection label's Enabled is the selection state HasSelection reads.
        /// </summary>
        void EnableSelectionCommands(bool enabled) {
            foreach (ToolStripItem item in new ToolStripItem[] { deleteButton, deleteMenuItem, cutMenuItem, copyMenuItem, selectionLabel }) {
                item.Enabled = enabled;
            }
        }

        void RefreshMenus() {
            LabelDocument document = GetActiveDocument();
            EnableDocumentCommands(document != null);
            EnableSelectionCommands(document != null && document.Canvas.SelectedControls.Count > 0);
        }

        void OnSettingsChanged(object sender, EventArgs e) {
            Program.InvokeIfRequired(this, () => {
                suppressMessagesMenuItem.Checked = !(bool.TryParse(GlobalGraphicsHost.GetSetting(SuppressibleMessageBox.GetSettingId(StringTable.DecodeString(21807))), out bool show) && show);
                snapToObjectsMenuItem.Checked = GlobalGraphicsHost.SnapToObjects;
            });
        }

        /// <summary>
        /// The menu shows the reverse of the stored "show messages" flag, so a click stores the
        /// menu's state from before the click.
        /// </summary>
        void OnSuppressMessagesClick(object sender, EventArgs e) {
            GlobalGraphicsHost.SetSetting(SuppressibleMessageBox.GetSettingId(StringTable.DecodeString(21807)), suppressMessagesMenuItem.Checked);
        }

        void OnSnapToObjectsClick(object sender, EventArgs e) {
            GlobalGraphicsHost.SnapToObjects = !GlobalGraphicsHost.SnapToObjects;
            GlobalGraphicsHost.SetSetting(StringTable.DecodeString(25595), GlobalGraphicsHost.SnapToObjects);
        }

        void CloseActiveDocument() {
            if (bottomTabControl.SelectedTab != null) {CloseTabPage(bottomTabControl.SelectedTab, true);}
        }

        internal void CloseTabPage(TabPage page, bool disposePage) {
            bottomTabControl.TabPages.Remove(page);
            if (disposePage) {page.Dispose();}
            OnActiveDocumentChanged();
        }

        /// <summary>
        /// Middle click closes the tab under the mouse; right click offers to close it.
        /// </summary>
        void OnDocumentTabsMouseUp(object sender, MouseEventArgs e) {
            TabHitTestContext hitTest = new TabHitTestContext { Tabs = bottomTabControl, Mouse = e };
            TabPage page = bottomTabControl.TabPages.Cast<TabPage>().Where(hitTest.IsTabHit).FirstOrDefault();
            if (page == null) {return;}
            if (e.Button == MouseButtons.Middle) {
                CloseTabPage(page, true);
            } else if (e.Button == MouseButtons.Right) {
                bottomTabControl.SelectedTab = page;
                tabContextMenu.Show(bottomTabControl, e.Location);
            }
        }

        /// <summary>
        /// On re-activation the active document's file is checked, unless a check is running.
        /// </summary>
        void OnFormActivated(object sender, EventArgs e) {
            LabelDocument document = GetActiveDocument();
            if (document == null || document.UpdateSettings.FilePath == null || fileLock.CurrentCount == 0) {return;}
            UpdatePromptContext context = new UpdatePromptContext { Owner = this, Settings = document.UpdateSettings, Page = document.Page };
            context.CheckRemoteFileAsync().ContinueWith(task => {
                context.OnRemoteCheckCompleted(task);
                if (task.IsFaulted) {
                    new ErrorDisplayContext { Owner = this, CheckTask = task }.ShowErrorState();
                }
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        void OnUpdateClick(object sender, EventArgs e) {
            VersionCheckContext context = new VersionCheckContext { Owner = this, ShowMessageIfNoUpdate = true };
            LabelApi.GetLatestVersionAsync().ContinueWith(task => {
                if (task.IsFaulted) {
                    log.Warn("The update check failed.", task.Exception);
                    Program.InvokeIfRequired(this, () => MessageBox.Show(this, "The update check failed: " + Program.GetRootException(task.Exception).Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning));
                    return;
                }
                context.OnVersionTaskCompleted(task);
            });
        }

        /// <summary>
        /// Tells the user whether the service offers a newer version than this one.
        /// </summary>
        internal void HandleLatestVersion(Version latest, bool showMessageIfNoUpdateAvailable) {
            if (InvokeRequired) {
                Invoke(new UpdateAvailableHandler(HandleLatestVersion), latest, showMessageIfNoUpdateAvailable);
                return;
            }
            Version current = Assembly.GetExecutingAssembly().GetName().Version;
            if (latest > current) {
                MessageBox.Show(this, string.Format("Version {0} is available; this is version {1}.", latest, current), "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            } else if (showMessageIfNoUpdateAvailable) {
                MessageBox.Show(this, string.Format("Version {0} is the latest version.", current), "Update", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        void OnAboutClick(object sender, EventArgs e) {
            using (Form about = new Form { Text = "About", ClientSize = aboutPanel.Size, StartPosition = FormStartPosition.CenterParent, FormBorderStyle = FormBorderStyle.FixedDialog, MinimizeBox = false, MaximizeBox = false }) {
                about.Controls.Add(aboutPanel);
                about.ShowDialog(this);
                about.Controls.Remove(aboutPanel);
            }
        }

        /// <summary>
        /// Writes the active label to its file; a label without one asks for it first, and a
        /// remote path is uploaded.
        /// </summary>
        async void OnSaveClick(object sender, EventArgs e) {
            LabelDocument document = GetActiveDocument();
            if (document == null) {return;}
            string path = document.UpdateSettings.FilePath ?? AskSavePath();
            if (path == null) {return;}
            try {
                string content = LabelApi.SerializeLabel(document.Label);
                if (LabelApi.IsRemotePath(path)) {
                    await new UploadHelper { RemoteName = LabelApi.GetRemoteName(path), Content = content }.StartAsync();
                } else {
                    File.WriteAllText(path, content);
                }
                document.UpdateSettings.FilePath = path;
                document.UpdateSettings.SetSource(content);
                statusMessageLabel.Text = "Saved " + path;
            } catch (Exception ex) {
                log.Error("Could not save " + path, ex);
                MessageBox.Show(this, "Could not save " + path + ": " + Program.GetRootException(ex).Message, null, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        /// <summary>
        /// As for opening: the cloud dialog when the setting asks, with Abort for the file dialog.
        /// </summary>
        string AskSavePath() {
            if (GlobalGraphicsHost.GetSetting<bool>(StringTable.DecodeString(25966), true)) {
                using (PluginSelectionDialog dialog = new PluginSelectionDialog(HasSelection, PluginSelectionDialog.DialogMode.Save)) {
                    DialogResult result = dialog.ShowDialog(this);
                    if (result == DialogResult.OK) {return dialog.FileNames.FirstOrDefault();}
                    if (result != DialogResult.Abort) {return null;}
                }
            }
            return saveFileDialog.ShowDialog(this) == DialogResult.OK ? saveFileDialog.FileName : null;
        }

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
