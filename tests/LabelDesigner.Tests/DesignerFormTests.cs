/*
 * Tests the designer's main form. Each test gets a new instance, which makes a temporary folder
 * deleted by Dispose, and a recording plug-in installed as the only plug-in. LabelFile writes a
 * serialized one-rectangle label into that folder. Each test builds a DesignerForm on those files,
 * or on none, and reaches private members and handlers by reflection through Dialogs.Field and
 * Dialogs.Call. Modal dialogs are answered through Dialogs.Answer. The tests then check the tabs,
 * the active document, stored settings, the plug-in's records and the requests a TestServer
 * received.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Com.ObneVik.Common.UserInterface;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;
using Com.Renvonex.Designer.Xml;
using Xunit;

namespace LabelDesigner.Tests
{
    public class DesignerFormTests : IDisposable
    {
        /// <summary>
        /// A GUID in the name keeps each instance's folder apart.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "designer-tests-" + Guid.NewGuid().ToString("N"));
        private readonly RecordingPlugin plugin = RecordingPlugin.New();

        public DesignerFormTests()
        {
            Directory.CreateDirectory(folder);
            // Plugins is static, so every test instance installs its own recording plug-in.
            PluginLoader.Plugins = new List<IPlugin> { plugin };
        }

        public void Dispose()
        {
            // The folder is deleted with everything in it, including any files a test wrote.
            Directory.Delete(folder, true);
        }

        private string LabelFile(string name)
        {
            var label = new CLabel { LabelName = name };
            // Every file holds one rectangle at (10,20), and the export test relies on that.
            label.MainContainer.AddControl(new CRectangle { Location = new System.Drawing.Point(10, 20) });
            string path = Path.Combine(folder, name + ".xml");
            File.WriteAllText(path, new LabelSerializer().Serialize(label));
            return path;
        }

        private static TabControl Tabs(DesignerForm form) => Dialogs.Field<TabControl>(form, "bottomTabControl");

        [Fact]
        public void StartOpensTheNamedFilesInTabsAndRegistersThePlugins() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(new[] { LabelFile("first"), LabelFile("second") }))
            {
                Assert.Equal(new[] { "first.xml", "second.xml" }, Tabs(form).TabPages.Cast<TabPage>().Select(p => p.Text));
                // The last file opened becomes the active document.
                Assert.Equal("second", form.GetActiveDocument().Label.LabelName);
                Assert.Same(GlobalGraphicsHost.MainWindow, form);
                var export = Dialogs.Field<ToolStripMenuItem>(form, "exportMenuItem");
                // The export menu has exactly one entry, the one named by the recording plug-in.
                Assert.Equal("Test (.ZPL)", export.DropDownItems.Cast<ToolStripItem>().Single().Text);
            }
        });

        [Fact]
        public void NewBlankLabelCountsTheNameOnlyWhenKept() => Ui.Run(() =>
        {
            int shown = 0;
            using (var form = new DesignerForm(null))
            using (Dialogs.Answer(dialog =>
            {
                var setup = (PageSetupDialog)dialog;
                // The page setup is answered three times, and only the second answer gets a name
                // of its own.
                if (++shown == 2) setup.PageName = "renamed";
                setup.Orientation = PageOrientation.Landscape;
                setup.HorizontalMargins = new System.Drawing.SizeF(0.125f, 0.5f);
                setup.DialogResult = DialogResult.OK;
            }))
            {
                Dialogs.Call(form, "AddPage", false);
                Dialogs.Call(form, "AddPage", false);
                Dialogs.Call(form, "AddPage", false);

                // Each tab's text is cut to its last character, or to its last seven for the
                // renamed one. So default names end with a counter that grows only when a default
                // name is kept: the third blank label is 2, not 3.
                Assert.Equal(new[] { "1", "renamed", "2" }, Tabs(form).TabPages.Cast<TabPage>().Select(p => p.Text.Substring(p.Text.Length - Math.Min(p.Text.Length, p.Text == "renamed" ? 7 : 1))));
                CLabel label = form.GetActiveDocument().Label;
                // A 4 x 6 size in landscape gives a 6 wide, 4 high label.
                Assert.Equal(600, label.Width);
                Assert.Equal(400, label.Height);
                // The margins 0.125 and 0.5 become 12.5 and 50 in label units. They land as 13 on
                // the left and 50 on the right.
                Assert.Equal(new Padding(13, 0, 50, 0), label.Margin);
            }
        });

        [Fact]
        public void NewLabelFromAFileOpensItAndAnUnreadableFileOpensNothing() => Ui.Run(() =>
        {
            string good = LabelFile("source");
            string bad = Path.Combine(folder, "bad.xml");
            File.WriteAllText(bad, "not a label");
            var answered = new List<string>();
            using (var form = new DesignerForm(null))
            using (Dialogs.Answer(dialog =>
            {
                answered.Add(dialog.GetType().Name);
                // The first picker answer is the good file and the second is the unreadable one.
                if (dialog is LabelPickerDialog picker) picker.SelectedFile = answered.Count == 1 ? good : bad;
                dialog.DialogResult = DialogResult.OK;
            }))
            {
                Dialogs.Call(form, "AddPage", true);
                Assert.Equal("source", form.GetActiveDocument().Label.LabelName);

                Dialogs.Call(form, "AddPage", true);
                // The unreadable file adds no tab, so only the first one remains.
                Assert.Equal(1, Tabs(form).TabCount);
                // The picker, then the message that the file was not loaded.
                Assert.Equal(3, answered.Count);
                Assert.NotEqual(nameof(LabelPickerDialog), answered[2]);
            }
        });

        [Fact]
        public void OpenReadsRemoteNamesOrFallsBackToTheFileDialog() => Ui.Run(() =>
        {
            var label = new CLabel { LabelName = "remote" };
            using (var server = new TestServer((request, body, response) => new LabelSerializer().Serialize(label)))
            using (var form = new DesignerForm(null))
            {
                LabelApi.BaseUrl = server.Url;
                GlobalGraphicsHost.SetSetting(StringTable.DecodeString(25966), true);
                var shown = new List<string>();
                using (Dialogs.Answer(dialog =>
                {
                    shown.Add(dialog.GetType().Name);
                    // The first dialog, a PluginSelectionDialog, gets a remote name and OK. Later
                    // plug-in pickers get Abort, and any other dialog gets Cancel.
                    if (dialog is PluginSelectionDialog picker && shown.Count == 1)
                    {
                        picker.Names = "remote.xml";
                        picker.DialogResult = DialogResult.OK;
                    }
                    else
                    {
                        dialog.DialogResult = dialog is PluginSelectionDialog ? DialogResult.Abort : DialogResult.Cancel;
                    }
                }))
                {
                    Dialogs.Call(form, "OnOpenClick", null, EventArgs.Empty);
                    Assert.Equal("remote", form.GetActiveDocument().Label.LabelName);
                    Assert.Equal("cloud://remote.xml", form.GetActiveDocument().UpdateSettings.FilePath);
                    Assert.Equal("GET /remote.xml", server.Requests.Single().Request);

                    // Abort asks for the plain file dialog, cancelled here.
                    Dialogs.Call(form, "OnOpenClick", null, EventArgs.Empty);
                    // The dialogs shown were the first picker, the aborted second picker and the
                    // cancelled file dialog.
                    Assert.Equal(3, shown.Count);
                    Assert.Equal(1, Tabs(form).TabCount);
                }
            }
        });

        [Fact]
        public void SaveWritesTheFileOrUploadsTheRemoteOne() => Ui.Run(() =>
        {
            string path = LabelFile("saved");
            using (var server = new TestServer((request, body, response) => { response.StatusCode = 201; return ""; }))
            using (var form = new DesignerForm(new[] { path }))
            {
                LabelApi.BaseUrl = server.Url;
                var document = form.GetActiveDocument();
                document.Label.Description = "changed";
                Dialogs.Field<ToolStripButton>(form, "saveButton").PerformClick();
                // A local path is saved in place; reading the file back shows the change.
                Assert.Equal("changed", new LabelDeserializer().Deserialize(File.ReadAllText(path)).Description);

                document.UpdateSettings.FilePath = "cloud://up.xml";
                Dialogs.Field<ToolStripButton>(form, "saveButton").PerformClick();
                // The upload runs asynchronously, so the test polls up to 100 times at 20 ms,
                // about 2 s, until the server has seen a request.
                Dialogs.Wait(Task.Run(() => { for (int i = 0; i < 100 && server.Requests.IsEmpty; i++) Thread.Sleep(20); return 0; }));
                var (request, body) = server.Requests.Single();
                // The cloud path is sent as a PUT of the file name. The server answers 201.
                Assert.Equal("PUT /up.xml", request);
                Assert.Contains("description=\"changed\"", body);
            }
        });

        [Fact]
        public void RemoteCheckTellsAMissingFileFromAFailedCheck() => Ui.Run(() =>
        {
            int status = 200;
            using (var server = new TestServer((request, body, response) => { response.StatusCode = status; return ""; }))
            using (var form = new DesignerForm(null))
            {
                LabelApi.BaseUrl = server.Url;
                var document = form.OpenDocumentTab("remote", "cloud://checked.xml", new CLabel());
                var contextType = typeof(DesignerForm).GetNestedType("UpdatePromptContext", System.Reflection.BindingFlags.NonPublic);
                var lockField = Dialogs.Field<SemaphoreSlim>(form, "fileLock");

                // Builds the private UpdatePromptContext by reflection and sets isDialogActive
                // before each check. Then it runs CheckRemoteFileAsync and releases fileLock
                // afterwards, because the check is expected to leave the lock taken.
                bool Check(bool afterDialog)
                {
                    typeof(DesignerForm).GetField("isDialogActive", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).SetValue(form, afterDialog);
                    object context = Activator.CreateInstance(contextType);
                    contextType.GetField("Owner").SetValue(context, form);
                    contextType.GetField("Settings").SetValue(context, document.UpdateSettings);
                    try
                    {
                        return Dialogs.Wait((Task<bool>)contextType.GetMethod("CheckRemoteFileAsync", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(context, null));
                    }
                    finally
                    {
                        lockField.Release();
                    }
                }

                Assert.True(Check(true));
                status = 404;
                // A 404 means the file is missing, so the check gives false instead of throwing.
                Assert.False(Check(true));
                // Without a dialog before the re-activation nothing is asked of the service.
                Assert.True(Check(false));
                status = 500;
                var error = Assert.Throws<ApiRequestException>(() => Check(true));
                Assert.Equal(500, error.StatusCode);
                // Four checks were made but only three HEAD requests arrived, because the one
                // without a preceding dialog skipped the service.
                Assert.Equal(new[] { "HEAD /checked.xml", "HEAD /checked.xml", "HEAD /checked.xml" }, server.Requests.Select(r => r.Request));
            }
        });

        [Fact]
        public void OptionsReflectAndStoreTheirSettings() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(null))
            {
                // InitializeOptions is run first so the menu items match the current settings.
                Dialogs.Call(form, "InitializeOptions", null, EventArgs.Empty);
                var snap = Dialogs.Field<ToolStripMenuItem>(form, "snapToObjectsMenuItem");
                bool before = GlobalGraphicsHost.SnapToObjects;
                snap.PerformClick();
                Assert.Equal(!before, GlobalGraphicsHost.SnapToObjects);
                Assert.Equal(!before, snap.Checked);
                // The stored setting is the new value as text, "True" or "False".
                Assert.Equal((!before).ToString(), GlobalGraphicsHost.GetSetting(StringTable.DecodeString(25595)));

                var suppress = Dialogs.Field<ToolStripMenuItem>(form, "suppressMessagesMenuItem");
                bool suppressed = suppress.Checked;
                suppress.PerformClick();
                Assert.Equal(!suppressed, suppress.Checked);
                Assert.Equal(!suppressed, SuppressibleMessageBox.IsSuppressed(StringTable.DecodeString(21807)));
                // The second click puts the global suppression back as it was before the test.
                suppress.PerformClick();
            }
        });

        [Fact]
        public void LabelEditorWorksOnACopyAndShowsThePreview() => Ui.Run(() =>
        {
            int proxyPort = new Uri(Environment.GetEnvironmentVariable("http_proxy") ?? throw new InvalidOperationException("Run the tests with tests/run.sh")).Port;
            using (var server = new TestServer((request, body, response) =>
            {
                if (request.Url.AbsolutePath.EndsWith("/Url")) return "{\"label\": {}}";
                using (var image = new System.Drawing.Bitmap(40, 60))
                using (var stream = new MemoryStream())
                {
                    image.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                    return stream.ToArray();
                }
            }, proxyPort))
            using (var form = new DesignerForm(new[] { LabelFile("edited") }))
            {
                LabelApi.BaseUrl = server.Url;
                CLabel open = form.GetActiveDocument().Label;
                CLabel copy = (CLabel)open.Clone();
                using (var editor = new LabelEditorDialog(copy))
                {
                    editor.Show();
                    // The preview loads in the background, so events are pumped up to 500 times at
                    // 20 ms, about 10 s, until an image arrives.
                    for (int i = 0; i < 500 && editor.PreviewImage == null; i++)
                    {
                        Application.DoEvents();
                        Thread.Sleep(20);
                    }
                    Assert.Equal(new System.Drawing.Size(40, 60), editor.PreviewImage.Size);
                }
                Assert.NotSame(open, copy);
                // The data editor comes from the plug-in for the label's language, whatever its case.
                Assert.Same(plugin, LabelEditorDialog.FindPlugin("MOCA"));
                Assert.Null(LabelEditorDialog.FindPlugin("SQL"));
            }
        });

        [Fact]
        public void TabUnderTheMouseCloses() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(new[] { LabelFile("one"), LabelFile("two") }))
            {
                form.Show();
                TabControl tabs = Tabs(form);
                var first = tabs.GetTabRect(0);
                // A middle-button release 3 pixels inside the first tab's rectangle closes that
                // tab.
                Dialogs.Call(form, "OnDocumentTabsMouseUp", tabs, new MouseEventArgs(MouseButtons.Middle, 1, first.X + 3, first.Y + 3, 0));
                Assert.Equal("two.xml", tabs.TabPages.Cast<TabPage>().Single().Text);
            }
        });

        [Fact]
        public void UpdateCheckTellsWhetherANewerVersionExists() => Ui.Run(() =>
        {
            string version = "99.0";
            using (var server = new TestServer((request, body, response) => "{\"version\": \"" + version + "\"}"))
            using (var form = new DesignerForm(null))
            {
                LabelApi.BaseUrl = server.Url;
                form.Show();
                var messages = new List<string>();
                using (Dialogs.Answer(dialog => { messages.Add(dialog.Text); dialog.DialogResult = DialogResult.OK; }))
                {
                    Dialogs.Call(form, "OnUpdateClick", null, EventArgs.Empty);
                    // The check runs in the background, so events are pumped up to 150 times at 20
                    // ms, about 3 s, until the message for version 99.0 appears.
                    for (int i = 0; i < 150 && messages.Count == 0; i++) { Application.DoEvents(); Thread.Sleep(20); }
                    version = "0.1";
                    form.HandleLatestVersion(new Version(0, 1), false);
                    // With false, the older version 0.1 adds no message, so only the one for 99.0
                    // was recorded.
                    Assert.Equal(new[] { "Update" }, messages);
                }
            }
        });

        [Fact]
        public void ExportAndConnectionsGoToThePlugin() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(new[] { LabelFile("exported") }))
            {
                Dialogs.Field<ToolStripMenuItem>(form, "exportMenuItem").DropDownItems[0].PerformClick();
                Dialogs.Field<ToolStripMenuItem>(form, "pluginsMenuItem").DropDownItems[0].PerformClick();

                // The recorded export starts with the plug-in's name, then ZPL from ^XA, the label
                // start, and ^PW, the print width.
                Assert.StartsWith("Test (.ZPL)\n^XA\n^PW", plugin.Exports.Single());
                // In ZPL, ^FO sets the field origin and ^GB draws a box of width, height and
                // border thickness; this is the rectangle stored at (10,20).
                Assert.Contains("^FO20,41^GB41,41,4^FS", plugin.Exports.Single());
                Assert.Equal(1, plugin.ConnectionDialogs);
            }
        });

        [Fact]
        public void AboutShowsThePanelWithItsFourLinks() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(null))
            {
                var links = new List<int>();
                using (Dialogs.Answer(dialog =>
                {
                    var panel = dialog.Controls.OfType<AboutPanel>().Single();
                    // The panel's links can sit inside nested controls, so all descendants are
                    // searched.
                    links.Add(Flatten(panel).OfType<UrlLinkLabel>().Count());
                    dialog.Close();
                }))
                {
                    Dialogs.Call(form, "OnAboutClick", null, EventArgs.Empty);
                }
                Assert.Equal(4, links.First());
            }
        });

        [Fact]
        public void ToolboxClickWithoutADragShowsTheHintUntilSuppressed() => Ui.Run(() =>
        {
            string id = SuppressibleMessageBox.GetSettingId(StringTable.DecodeString(25851));
            // The hint's setting starts as true, and ticking the dialog's checkbox stores it as
            // False.
            GlobalGraphicsHost.SetSetting(id, true);
            using (var form = new DesignerForm(null))
            {
                var button = Dialogs.Field<ToolStripButton>(form, "toolboxButton");
                int shown = 0;
                using (Dialogs.Answer(dialog =>
                {
                    shown++;
                    dialog.Controls.OfType<CheckBox>().Single().Checked = true;
                    dialog.DialogResult = DialogResult.OK;
                }))
                {
                    var up = new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0);
                    Dialogs.Call(form, "OnToolButtonMouseDown", button, up);
                    Dialogs.Call(form, "OnToolButtonMouseUp", button, up);
                    // A press and release without a drag shows the hint once. After the checkbox
                    // is ticked, the second release shows nothing.
                    Dialogs.Call(form, "OnToolButtonMouseUp", button, up);
                }
                Assert.Equal(1, shown);
                Assert.Equal("False", GlobalGraphicsHost.GetSetting(id));
            }
        });

        [Fact]
        public void PropertyGridShowsTheSelection() => Ui.Run(() =>
        {
            using (var form = new DesignerForm(new[] { LabelFile("selected") }))
            {
                var document = form.GetActiveDocument();
                var grid = Dialogs.Field<PropertyGrid>(form, "propertyGrid");
                // With nothing selected, the grid shows the label itself.
                Assert.Same(document.Label, grid.SelectedObject);
                var rectangle = (CRectangle)document.Label.GetControls().Single();
                document.Canvas.SelectComponent(rectangle);
                Assert.Same(rectangle, grid.SelectedObject);
            }
        });

        private static IEnumerable<Control> Flatten(Control control)
        {
            // Returns every descendant depth-first, each control before its children, without the
            // starting control.
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Flatten(c)));
        }
    }
}
