/*
 * Shows the supported barcode styles in a list filling a 260 by 340 dialog, with Code128 selected
 * at the start. OK or a double-click accepts the choice, which SelectedStyle returns.
 */
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components.Barcodes;

namespace LabelDesigner
{
    /// <summary>
    /// Lets the user pick the style of a new barcode; Code128 is chosen to start with.
    /// </summary>
    internal class ItemSelectionDialog : DialogBase
    {
        private readonly ListBox styleList;

        /// <summary>
        /// IntegralHeight is off so the docked list can fill the dialog exactly instead of
        /// shrinking to whole rows.
        /// </summary>
        public ItemSelectionDialog() : this(new ListBox { Name = "styleList", IntegralHeight = false })
        {
        }

        private ItemSelectionDialog(ListBox styleList) : base("Barcode style", styleList, new Size(260, 340))
        {
            this.styleList = styleList;
            foreach (ABarcode.ZebraBarcodeStyle style in ABarcode.SupportedStyles)
            {
                styleList.Items.Add(style);
            }
            styleList.SelectedItem = ABarcode.ZebraBarcodeStyle.Code128;
            // A double-click closes the dialog with OK, just as the OK button does.
            styleList.DoubleClick += (sender, e) => DialogResult = DialogResult.OK;
        }

        public ABarcode.ZebraBarcodeStyle SelectedStyle
        {
            // Unboxes the selected list item back to the style enum.
            get { return (ABarcode.ZebraBarcodeStyle)styleList.SelectedItem; }
            set { styleList.SelectedItem = value; }
        }
    }
}
