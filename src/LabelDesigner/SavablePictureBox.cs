/*
 * A PictureBox carries a context menu with one "Export as..." item that saves the current image as
 * BMP or PNG. The item is enabled at each popup only when an image is present and the border is
 * FixedSingle. Choosing it opens a save dialog, and the dialog's selected filter picks the format.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace LabelDesigner
{
    internal class SavablePictureBox : PictureBox
    {
        private readonly MenuItem m_exportAltAsItem = new MenuItem("Export as...");
        private readonly string m_exportAsFilters = String.Join("|", new[]
        {
            "Bitmap files (*.bmp)|*.bmp",
            "PNG files (*.png)|*.png",
        });
        public SavablePictureBox()
        {
            m_exportAltAsItem.Click += LinkClickedExport;
            this.ContextMenu = new ContextMenu(new[] { this.m_exportAltAsItem });
            this.ContextMenu.Popup += Popup;
        }

        private void Popup(object sender, EventArgs e)
        {
            // This is evaluated every time the menu opens, so it follows later changes to Image or
            // BorderStyle.
            this.m_exportAltAsItem.Enabled = this.Image != null && this.BorderStyle == BorderStyle.FixedSingle;
            
        }
        private void LinkClickedExport(object sender, EventArgs e)
        {
            using (var dlg = new SaveFileDialog()
                   { Filter = this.m_exportAsFilters })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // FilterIndex is 1-based and follows the order of m_exportAsFilters. The
                    // format comes from the chosen filter, not from the typed extension, so
                    // "a.png" saved with filter 1 is written as BMP.
                    switch (dlg.FilterIndex)
                    {
                        case 1:
                            this.Image.Save(dlg.FileName, ImageFormat.Bmp);
                            break;
                        case 2:
                            this.Image.Save(dlg.FileName, ImageFormat.Png);
                            break;
                    }
                }
            }
        }
    }
}
