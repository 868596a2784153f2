using System.Collections.Generic;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components.Barcodes
{
    public abstract partial class ABarcode
    {
        /// <summary>
        /// Copy constructor; a null orig gives a Code128 barcode with the default data size.
        /// </summary>
        protected ABarcode(ABarcode orig) : base(orig)
        {
            // The linear symbologies with a vertical scan direction, the only ones the designer
            // draws and the BarcodeStyle setter accepts.
            LinearStyles = new SortedSet<ZebraBarcodeStyle>
            {
                ZebraBarcodeStyle.Code11, ZebraBarcodeStyle.Interleaved2of5, ZebraBarcodeStyle.Code39,
                ZebraBarcodeStyle.EAN_8, ZebraBarcodeStyle.UPC_E, ZebraBarcodeStyle.Code93,
                ZebraBarcodeStyle.Code128, ZebraBarcodeStyle.EAN_13, ZebraBarcodeStyle.Industrial2of5,
                ZebraBarcodeStyle.Standard2of5, ZebraBarcodeStyle.ANSICodabar, ZebraBarcodeStyle.LOGMARS,
                ZebraBarcodeStyle.MSI, ZebraBarcodeStyle.Plessey, ZebraBarcodeStyle.UPC_EAN,
                ZebraBarcodeStyle.UPC_A, ZebraBarcodeStyle.PostNet
            };
            barcodeStyle = ZebraBarcodeStyle.Code128;
            dataSize = 20;

            if (orig != null)
            {
                Expression = orig.Expression;
                DataSize = orig.DataSize;
                BlankWhenNull = orig.BlankWhenNull;
                BarcodeStyle = orig.BarcodeStyle;
            }
        }

        /// <summary>
        /// The styles the BarcodeStyle setter accepts, in enum order.
        /// </summary>
        public static IEnumerable<ZebraBarcodeStyle> SupportedStyles => new CBarcodeCode128().LinearStyles;
    }
}
