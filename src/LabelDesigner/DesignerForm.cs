/*
 * The main window of a label designer. The constructor builds the controls, sizes the window,
 * loads the files passed in and then registers each plugin from PluginLoader. The three toolbox
 * mouse handlers share dragSource and dragStartPoint: mouse-down records them, mouse-move starts a
 * drag and drop of a ComponentDescriptor, and mouse-up or a finished drag clears them. New pages
 * come either from an address file or from a page setup dialog, with pageCounter supplying default
 * titles. Opening files goes through a plugin selection dialog when a setting asks for it, and
 * falls back to the standard open dialog.
 */
namespace LabelDesigner {
    using System;
    using System.Threading;
    using System.Reflection;
    using System.Linq;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using Com.Renvonex.Designer;
    using Com.Renvonex.Designer.Components;
    using Com.Renvonex.Designer.Plugins;
    using log4net;
    using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
    using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;
    using DialogResult = System.Windows.Forms.DialogResult;
    using Com.ObneVik.Common.UserInterface;
    using SuppressibleMessageBox = Com.ObneVik.Common.UserInterface.SuppressibleMessageBox;

    internal partial class DesignerForm : UsageTrackingForm
    {
        /// <summary>
        /// Builds default page titles as counter + 1. It only advances when the user accepts the
        /// proposed title unchanged.
        /// </summary>
        private int pageCounter;
        /// <summary>
        /// Button under a left mouse-down that may become a drag. It is null when no drag is
        /// pending.
        /// </summary>
        private ToolStripButton dragSource;
        private Point dragStartPoint;
        /// <summary>
        /// Marked volatile so that a read on another thread sees the latest write. It is set just
        /// before the plugin selection dialog is shown.
        /// </summary>
        private volatile bool isDialogActive;
        private IContainer components;
        private ToolStripContainer toolStripContainer;
        private ToolStrip mainToolStrip;
        private ToolStripButton newButton;
        private ToolStripButton openButton;
        private ToolStripButton saveButton;
        private ToolStripButton printButton;
        private ToolStripSeparator fileSeparator;
        private ToolStripButton undoButton;
        private ToolStripButton redoButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator viewSeparator;
        private ToolStripButton zoomButton;
        private MenuStrip mainMenu;
        private SplitContainer outerSplitContainer;
        private SplitContainer innerSplitContainer;
        private SplitContainer lowerSplitContainer;
        private TabControl leftTabControl;
        private TabPage propertiesTabPage;
        private PropertyGrid propertyGrid;
        private TabControl rightTabControl;
        private TabPage toolboxTabPage;
        private ToolStrip toolboxToolStrip;
        private ToolStripButton toolboxButton;
        private ToolStripLabel titleLabel;
        private ToolStripSeparator titleSeparator;
        private ToolStripLabel sizeLabel;
        private ToolStripSeparator sizeSeparator;
        private ToolStripLabel positionLabel;
        private ToolStripButton alignLeftButton;
        private ToolStripButton alignRightButton;
        private ToolStripButton alignTopButton;
        private ToolStripButton alignBottomButton;
        private ToolStripButton groupButton;
        private ToolStripButton ungroupButton;
        private ToolStripButton bringToFrontButton;
        private ToolStripButton sendToBackButton;
        private ToolStripButton rotateButton;
        private ToolStripButton flipButton;
        private TabControl bottomTabControl;
        private SaveFileDialog saveFileDialog;
        private TabControl pluginTabControl;
        private TabPage pluginTabPage;
        private TableLayoutPanel pluginLayoutPanel;
        private CheckedListBox pluginCheckedListBox;
        private FlowLayoutPanel pluginButtonPanel;
        private Button applyButton;
        private Button cancelButton;
        private ToolStripMenuItem fileMenuItem;
        private ToolStripMenuItem viewMenuItem;
        private ToolStripMenuItem exportMenuItem;
        private ToolStripSeparator exportSeparator;
        private ToolStripMenuItem printMenuItem;
        private ToolStripMenuItem previewMenuItem;
        private ToolStripSeparator previewSeparator;
        private ToolStripMenuItem pageSetupMenuItem;
        private ToolStripMenuItem printPreviewMenuItem;
        private ToolStripSeparator pageSeparator;
        private ToolStripMenuItem gridMenuItem;
        private ToolStripMenuItem rulersMenuItem;
        private ToolStripMenuItem guidesMenuItem;
        private ToolStripMenuItem alignMenuItem;
        private ToolStripSeparator alignSeparator;
        private ToolStripMenuItem zoomInMenuItem;
        private ToolStripMenuItem zoomOutMenuItem;
        private ToolStripMenuItem zoomFitMenuItem;
        private ToolStripSeparator zoomSeparator;
        private ToolStripMenuItem pluginsMenuItem;
        private ToolStripMenuItem helpMenuItem;
        private ToolStripMenuItem aboutMenuItem;
        private ToolStripMenuItem licenseMenuItem;
        private ToolStripMenuItem updateMenuItem;
        private ToolStripSeparator helpSeparator;
        private ToolStripMenuItem exitMenuItem;
        private ToolStripMenuItem recentMenuItem;
        private ToolStripMenuItem optionsMenuItem;
        private ToolStripSeparator optionsSeparator;
        private ToolStripMenuItem undoMenuItem;
        private ToolStripMenuItem redoMenuItem;
        private ToolStripMenuItem copyMenuItem;
        private ToolStripMenuItem pasteMenuItem;
        private ToolStripMenuItem deleteMenuItem;
        private ToolStripMenuItem selectAllMenuItem;
        private ToolStripSeparator editSeparator;
        private ToolStripMenuItem findMenuItem;
        private AboutPanel aboutPanel;
        private ToolStripSeparator findSeparator;
        private ToolStripMenuItem suppressMessagesMenuItem;
        private ToolStripSeparator snapSeparator;
        private ToolStripMenuItem snapToObjectsMenuItem;
        private ToolTip toolTip;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel statusMessageLabel;
        private ToolStripStatusLabel pageLabel;
        private ToolStripStatusLabel cursorLabel;
        private ToolStripStatusLabel zoomLabel;
        private ToolStripStatusLabel selectionLabel;
        private ToolStripStatusLabel dimensionLabel;
        private ToolStripStatusLabel versionLabel;
        private ToolStripMenuItem closeMenuItem;
        private OpenFileDialog openFileDialog;
        /// <summary>
        /// Starts with a count of one, so at most one caller can hold it at a time.
        /// </summary>
        private SemaphoreSlim fileLock = new SemaphoreSlim(1);

        /// <summary>
        /// Files are loaded before any plugin is registered, so plugins are not yet registered
        /// while LoadFiles runs.
        /// </summary>
        public DesignerForm(string[] paths) {
            InitializeComponent();
            // In the designer, the method stops after InitializeComponent, so no sizing, file
            // loading or plugin lookup happens there.
            if (this.DesignMode) {return;}
            this.Width = 1208;
            this.Height = 850;
            // Index 0 must exist in the list, or SetItemChecked throws
            // ArgumentOutOfRangeException.
            pluginCheckedListBox.SetItemChecked(0, true);
            LoadFiles(paths);
            foreach (IPlugin plugin in PluginLoader.Plugins) {
                RegisterPlugin(plugin);
            }
        }

        /// <summary>
        /// The logger is named after the declaring type, found through reflection on the current
        /// method.
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Derived from the Enabled state of the selection status label rather than from a separate
        /// field.
        /// </summary>
        bool HasSelection { get { return this.selectionLabel.Enabled; } }

        /// <summary>
        /// Starts with document and selection commands disabled, then mirrors two stored settings
        /// into their menu check marks. Each run adds one more SettingsChanged subscription.
        /// </summary>
        void InitializeOptions(object sender, System.EventArgs e) {
            EnableDocumentCommands(false);
            EnableSelectionCommands(false);
            RefreshMenus();
            GlobalGraphicsHost.SettingsChanged += new System.EventHandler(OnSettingsChanged);
            // If the stored text is not a valid boolean, the FormatException is swallowed.
            // showMessages stays false, so the suppress item ends up checked.
            bool showMessages = false;
            try {
                showMessages = bool.Parse(GlobalGraphicsHost.GetSetting(Com.ObneVik.Common.UserInterface.SuppressibleMessageBox.GetSettingId(StringTable.DecodeString(21807)))); }
            catch (System.FormatException) { }
            suppressMessagesMenuItem.Checked = !showMessages;
            // On a FormatException, SnapToObjects keeps its current value, and the menu item below
            // shows that value.
            try { GlobalGraphicsHost.SnapToObjects = bool.Parse(GlobalGraphicsHost.GetSetting(StringTable.DecodeString(25595))); }
            catch (System.FormatException) { }
            snapToObjectsMenuItem.Checked = GlobalGraphicsHost.SnapToObjects;
        }

        //For shortcut keys
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // Only these exact combinations match; for example, Ctrl+Shift+A does not. Returning
            // false means the form does not handle them as command keys, so they go on to the
            // focused control. Every other key goes to the base implementation.
            switch (keyData) {
                case Keys.Delete:
                case Keys.Control | Keys.A:
                case Keys.Control | Keys.X:
                case Keys.Control | Keys.Y:
                case Keys.Control | Keys.Z:
                case Keys.Control | Keys.C:
                case Keys.Control | Keys.V://Suppress nested Cut,Copy,Paste short keys.
                    return false;
            }return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Does nothing when editing is not allowed. The dialog gets a clone of the active label,
        /// so changes made in it do not touch the document's label directly. If the clone is not a
        /// CLabel, the as-cast passes null.
        /// </summary>
        void ShowLabelEditor(object sender, System.EventArgs e) {
            if (!GlobalGraphicsHost.IsEditingAllowed()) {return;}
            using (var labelEditorDialog = new LabelEditorDialog(GetActiveDocument().Label.Clone() as Com.Renvonex.Designer.Components.CLabel)) {
                labelEditorDialog.ShowDialog();
            }
        }

        void OnToolButtonMouseDown(object sender, System.Windows.Forms.MouseEventArgs e) {
            // Only a left press arms a drag; other buttons leave any earlier state as it was.
            if (e.Button != System.Windows.Forms.MouseButtons.Left) {return;}
            dragSource = sender as System.Windows.Forms.ToolStripButton;
            dragStartPoint = e.Location;
        }

        /// <summary>
        /// Generate a new type of label when the user clicks and drags an icon from the sidebar.
        /// </summary>
        void OnToolButtonMouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) {return;}
            if (dragSource == null) {return;}
            // Any move away from the press point starts the drag, even a single pixel, because
            // there is no drag threshold.
            if (e.Location == dragStartPoint) {return;}
            // DoDragDrop does not return until the drop ends. The descriptor is built from the
            // button's Tag text, so every toolbox button needs a non-null Tag. Clearing dragSource
            // afterwards stops further moves from starting a second drag.
            this.DoDragDrop(new ComponentDescriptor(dragSource.Tag.ToString()), System.Windows.Forms.DragDropEffects.Copy | System.Windows.Forms.DragDropEffects.Link);
            dragSource = null;
        }

        void OnToolButtonMouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
            // A left release shows a suppressible message built from three table strings. The
            // pending drag is cleared for any button.
            if (e.Button == MouseButtons.Left) {
                Com.ObneVik.Common.UserInterface.SuppressibleMessageBox.Show(GlobalGraphicsHost.MessageOwner, StringTable.DecodeString(25646), StringTable.DecodeString(25673), StringTable.DecodeString(25851));
            }
            dragSource = null;
        }

        void OnNewPageClick(object sender, System.EventArgs e) {
            using (var newPageDialog = new NewPageDialog()) {
                // Cancelling creates nothing; with OK, UseAddressFile chooses between the
                // address-file path and the blank-page path.
                if (newPageDialog.ShowDialog() != DialogResult.OK) {return;}
                AddPage(newPageDialog.UseAddressFile);return;
            }
        }

        void AddPage(bool loadAddress) {
            // The title is a table prefix plus the next number; with pageCounter at 2 the suffix
            // is 3. It is computed even when the address path is chosen.
            string newTitle = StringTable.DecodeString(25874) + (pageCounter + 1).ToString();
            if (loadAddress) {
                // Load the Address panel
                using (var labelPickerDialog = new LabelPickerDialog()) {
                    // Cancelling the picker returns with no tab, and pageCounter is unchanged on
                    // this path.
                    if (labelPickerDialog.ShowDialog() != DialogResult.OK) {return;}
                    try {
                        // Any exception while loading is logged with a fixed message and shown in
                        // an exclamation box. No tab is opened in that case.
                        var newLabel = GlobalGraphicsHost.LoadAddressPanel(labelPickerDialog.SelectedFile);
                        // Create new tab for the newly created Address Panel
                        OpenDocumentTab(newTitle, null, newLabel);
                    } catch (Exception ex) {
                        const string m = "File not loaded, cannot create new label";
                        log.Error(m, ex);
                        System.Windows.Forms.MessageBox.Show(m, null, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }
                }
            } else {
                using (var newLabelForm = new PageSetupDialog(newTitle)) {
                    // Do nothing if users press the cancel button
                    if (newLabelForm.ShowDialog() != System.Windows.Forms.DialogResult.OK) {return;}
                    string fileName = newLabelForm.PageName;
                    // A renamed page does not use up the number, so the same default title is
                    // offered next time. Accepting "prefix3" moves the counter from 2 to 3.
                    if (fileName.Equals(newTitle)) {
                        pageCounter += 1;
                    }
                    System.Printing.PageOrientation orientation = newLabelForm.Orientation;
                    float width = newLabelForm.PageSize.Width;
                    float height = newLabelForm.PageSize.Height;
                    // The page size is given portrait-first, so both landscape orientations swap
                    // it. A 4 by 6 size in Landscape gives width 6 and height 4.
                    if (orientation == System.Printing.PageOrientation.Landscape || orientation == System.Printing.PageOrientation.ReverseLandscape) {
                        width = newLabelForm.PageSize.Height;
                        height = newLabelForm.PageSize.Width;
                    }
                    var newPage = new Com.Renvonex.Designer.Components.CLabel(width, height, 0, 0, 0, 0, orientation);
                    newPage.UOM = newLabelForm.Unit;
                    // The Padding order is left, top, right, bottom, so left and right come from
                    // HorizontalMargins.Width and .Height, and top and bottom from
                    // VerticalMargins.Width and .Height. Each is scaled by 100 and rounded away
                    // from zero: 0.125 becomes 12.5, then 13.
                    newPage.Margin = new System.Windows.Forms.Padding(
                            (int)Math.Round(newLabelForm.HorizontalMargins.Width * 100f, MidpointRounding.AwayFromZero),
                            (int)Math.Round(newLabelForm.VerticalMargins.Width * 100f, MidpointRounding.AwayFromZero),
                            (int)Math.Round(newLabelForm.HorizontalMargins.Height * 100f, MidpointRounding.AwayFromZero),
                            (int)Math.Round(newLabelForm.VerticalMargins.Height * 100f, MidpointRounding.AwayFromZero));

                    // The null path argument marks the new tab as not yet tied to a file.
                    OpenDocumentTab(fileName, null, newPage);
                }
            }
        }

        /// <summary>
        /// The stored setting defaults to true when absent. An OK from the plugin dialog loads its
        /// files and returns. An Abort falls through to the standard open dialog, and any other
        /// result, such as Cancel, opens nothing. When the setting is false, only the standard
        /// dialog is used.
        /// </summary>
        void OnOpenClick(object sender, System.EventArgs e) {
            var showDialogReturn = System.Windows.Forms.DialogResult.None;
            bool askNewFormat = GlobalGraphicsHost.GetSetting<bool>(StringTable.DecodeString(25966), true);
            if (askNewFormat) {
                using (var pluginSelectionDialog = new PluginSelectionDialog(HasSelection, PluginSelectionDialog.DialogMode.Open)) {
                    // Set before the modal dialog is shown.
                    this.isDialogActive = true;
                    showDialogReturn = pluginSelectionDialog.ShowDialog();
                    if (showDialogReturn == System.Windows.Forms.DialogResult.OK) {
                        this.LoadFiles(pluginSelectionDialog.FileNames);
                        return;
                    }
                }
            }
            if (showDialogReturn == System.Windows.Forms.DialogResult.Abort || !askNewFormat) {//else open file
                // With multiple selection, every chosen path goes to LoadFiles in one call.
                if (this.openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK) {this.LoadFiles(this.openFileDialog.FileNames);}
            }
        }
    }
}
