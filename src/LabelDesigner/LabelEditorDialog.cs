/*
 * Builds a window that pairs a plug-in's data editor with a preview picture of one label and keeps
 * the preview current. The constructor picks the plug-in by the label's data command language. The
 * editor's DataRefresh event, the Refresh button and the first Shown event all lead to
 * RefreshPreview. Each refresh cancels the one before it through the shared cancellation field,
 * reloads the editor's data when asked, sends that data as the request payload and puts the
 * fetched image in the picture box. It reports progress and errors in the status bar. Closing the
 * form cancels any refresh still running.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;
using log4net;
using Newtonsoft.Json.Linq;

namespace LabelDesigner
{
    /// <summary>
    /// Shows a label's data through the data editor of the plug-in for its data command language,
    /// next to a preview image of the label. The label is the caller's copy; nothing here writes
    /// back to an open document.
    /// </summary>
    internal class LabelEditorDialog : UsageTrackingForm
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private readonly CLabel label;
        /// <summary>
        /// Null when no plug-in handles the label's language or the plug-in gives no editor; every
        /// use below checks for that.
        /// </summary>
        private readonly ADataEditor dataEditor;
        private readonly SavablePictureBox previewPictureBox = new SavablePictureBox { Name = "previewPictureBox", Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom, BorderStyle = BorderStyle.FixedSingle };
        private readonly ToolStripStatusLabel statusLabel = new ToolStripStatusLabel { Name = "statusLabel", Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        /// <summary>
        /// Source of the latest refresh, replaced on each RefreshPreview call after the previous
        /// one is cancelled.
        /// </summary>
        private CancellationTokenSource cancellation;

        public LabelEditorDialog(CLabel label)
        {
            this.label = label;
            Name = "LabelEditorDialog";
            Text = "Label editor - " + label.LabelName;
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;

            SplitContainer split = new SplitContainer { Dock = DockStyle.Fill };
            IPlugin plugin = FindPlugin(label.DataCommandLanguage);
            dataEditor = plugin?.GetDataEditor(label);
            if (dataEditor != null)
            {
                dataEditor.Dock = DockStyle.Fill;
                dataEditor.DataRefresh += (sender, e) => RefreshPreview(true);
                split.Panel1.Controls.Add(dataEditor);
            }
            else
            {
                split.Panel1.Controls.Add(new Label { Dock = DockStyle.Fill, Padding = new Padding(8), Text = "No plug-in edits data of the language '" + label.DataCommandLanguage + "'." });
            }
            split.Panel2.Controls.Add(previewPictureBox);

            ToolStrip toolStrip = new ToolStrip();
            toolStrip.Items.Add(new ToolStripButton("Refresh", null, (sender, e) => RefreshPreview(true)) { Name = "refreshButton" });
            StatusStrip statusStrip = new StatusStrip();
            statusStrip.Items.Add(statusLabel);
            Controls.Add(split);
            Controls.Add(toolStrip);
            Controls.Add(statusStrip);
            Load += (sender, e) => split.SplitterDistance = 380;
            // The first preview uses the data the editor already holds, so it passes false.
            Shown += (sender, e) => RefreshPreview(false);
            FormClosed += (sender, e) => cancellation?.Cancel();
        }

        /// <summary>
        /// The first plug-in whose languages hold the label's, ignoring case.
        /// </summary>
        internal static IPlugin FindPlugin(string language)
        {
            // A null plug-in list gives null, and a null language is matched as the empty string.
            return PluginLoader.Plugins?.FirstOrDefault(plugin => plugin.LanguageTypes.Contains(language ?? string.Empty, StringComparer.OrdinalIgnoreCase));
        }

        internal Image PreviewImage
        {
            get { return previewPictureBox.Image; }
        }

        /// <summary>
        /// Loads the data again when asked, then asks the cloud service for the preview of the label
        /// with that data.
        /// </summary>
        internal async void RefreshPreview(bool reloadData)
        {
            cancellation?.Cancel();
            cancellation = new CancellationTokenSource();
            // The token is kept locally, so checks after an await refer to this refresh even after
            // a newer one has replaced the field.
            CancellationToken token = cancellation.Token;
            statusLabel.Text = "Loading the preview...";
            try
            {
                // A false result from the editor ends the refresh without fetching an image.
                if (reloadData && dataEditor != null && !await dataEditor.RefreshDataAsync(token))
                {
                    statusLabel.Text = "Cancelled.";
                    return;
                }
                ILabelRequest request = new LabelRequestBuilder(label);
                string json = dataEditor?.GetDataAsJson();
                if (json != null)
                {
                    JToken data = JToken.Parse(json);
                    // Object data becomes the payload as it is; anything else is wrapped, so an
                    // array [1,2] is sent as {"data":[1,2]}.
                    request = request.WithPayload(data as JObject ?? new JObject { ["data"] = data });
                }
                using (IImageFetcher fetcher = new LabelImageService())
                {
                    ImageResult result = await fetcher.GetLabelImageAsync(request, token);
                    // A newer refresh or the closed form cancelled this one, so its image is
                    // dropped and the newer result stands.
                    if (token.IsCancellationRequested)
                    {
                        return;
                    }
                    previewPictureBox.Image = result.Image;
                }
                statusLabel.Text = string.Format("Preview {0} x {1}", previewPictureBox.Image.Width, previewPictureBox.Image.Height);
            }
            catch (OperationCanceledException) when (token.IsCancellationRequested)
            {
            }
            catch (Exception ex)
            {
                // Cancellation of this refresh's own token is swallowed above. Other errors land
                // here, are logged and, while the form lives, shown by their innermost message.
                log.Warn("The label preview failed.", ex);
                if (!IsDisposed)
                {
                    statusLabel.Text = "Preview failed: " + Program.GetRootException(ex).Message;
                }
            }
        }
    }
}
