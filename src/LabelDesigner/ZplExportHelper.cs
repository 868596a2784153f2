using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    /// <summary>
    /// The designer's conversions for plug-in exports: a label as ZPL II for a 203 dpi printer.
    /// Label units are hundredths of an inch.
    /// </summary>
    internal class ZplExportHelper : IExportHelper
    {
        private const double DotsPerInch = 203;

        /// <summary>
        /// Hundredths of an inch to printer dots, rounded.
        /// </summary>
        internal static int ToDots(double hundredths)
        {
            // Math.Round sends midpoints to the even integer; 400 hundredths is 400 * 203 / 100 =
            // 812 dots.
            return (int)Math.Round(hundredths * DotsPerInch / 100);
        }

        /// <summary>
        /// The ZPL field orientation: N normal, R 90, I 180 and B 270 degrees.
        /// </summary>
        internal static char RotationLetter(FieldRotation rotation)
        {
            switch (rotation)
            {
                case FieldRotation.ROTATED_90_DEGREES: return 'R';
                case FieldRotation.INVERTED_180_DEGREES: return 'I';
                case FieldRotation.BOTTOM_UP_270_DEGREES: return 'B';
                default: return 'N';
            }
        }

        /// <summary>
        /// The label with every component; fields names the data fields the caller fills and does
        /// not change what is written, as every field prints what the label holds.
        /// </summary>
        public string LabelToZpl(ILabel label, List<string> fields)
        {
            CLabel cLabel = (CLabel)label;
            StringBuilder zpl = new StringBuilder();
            zpl.Append("^XA\n");
            // A 4 by 6 inch label, 400 by 600 hundredths, gives ^PW812 and ^LL1218.
            zpl.AppendFormat(CultureInfo.InvariantCulture, "^PW{0}\n^LL{1}\n", ToDots(cLabel.Width), ToDots(cLabel.Height));
            // ^POI prints the format turned 180 degrees, and ^PON prints it as designed.
            zpl.Append(cLabel.IsInverted ? "^POI\n" : "^PON\n");
            foreach (ILabelComponent child in cLabel.GetControls())
            {
                AComponent component = (AComponent)child;
                zpl.AppendFormat(CultureInfo.InvariantCulture, "^FO{0},{1}", ToDots(component.Left), ToDots(component.Top));
                AppendComponent(zpl, component);
                zpl.Append("^FS\n");
            }
            zpl.Append("^XZ\n");
            return zpl.ToString();
        }

        private static void AppendComponent(StringBuilder zpl, AComponent component)
        {
            char rotation = RotationLetter(component.Rotation);
            switch (component)
            {
                case CAddressBlock address:
                    AppendFont(zpl, address, rotation);
                    // Three lines always, plus one each for the contact name and the country, so 3
                    // to 5.
                    int lines = 3 + (address.ShowContactName ? 1 : 0) + (address.ShowCountry ? 1 : 0);
                    // The block is the component's width in dots, with zero extra line spacing and
                    // left justification; the data is the address field name in brackets.
                    zpl.AppendFormat(CultureInfo.InvariantCulture, "^FB{0},{1},0,L^FD[{2}]", ToDots(address.Width), lines, address.AddressIdField);
                    break;
                case CVariableTextBlock block:
                    AppendFont(zpl, block, rotation);
                    string alignment = block.HorizontalAlignment == System.Windows.Forms.HorizontalAlignment.Right ? "R" : block.HorizontalAlignment == System.Windows.Forms.HorizontalAlignment.Center ? "C" : "L";
                    // The line count is the block height divided by one line height in hundredths,
                    // FontSize * 100 / 72, and is at least 1. A 12 point font gives 16.67, so a
                    // block 100 high holds 6 lines.
                    zpl.AppendFormat(CultureInfo.InvariantCulture, "^FB{0},{1},0,{2}^FD{3}", ToDots(block.Width), Math.Max(1, (int)(block.Height / (block.FontSize * 100 / 72))), alignment, block.Expression);
                    break;
                case CVariableText variableText:
                    AppendFont(zpl, variableText, rotation);
                    zpl.Append("^FD").Append(variableText.Expression);
                    break;
                case CStaticText staticText:
                    AppendFont(zpl, staticText, rotation);
                    zpl.Append("^FD").Append(staticText.Text);
                    break;
                case ALinearBarcode barcode:
                    // ^BY takes BarcodeSize as the module width. ^BC, a Code 128 field, gets the
                    // orientation, the bar height in dots, whether to print the text line and
                    // whether it goes above.
                    zpl.AppendFormat(CultureInfo.InvariantCulture, "^BY{0}^BC{1},{2},{3},{4}^FD{5}", (int)barcode.BarcodeSize, rotation, ToDots(barcode.Height),
                        barcode.HumanReadableEnabled ? 'Y' : 'N', barcode.HumanReadablePosition == ALinearBarcode.HumanReadableStyle.Above ? 'Y' : 'N', barcode.Expression);
                    break;
                case CLine line:
                    int thickness = Math.Max(1, ToDots(line.Thickness));
                    bool horizontal = line.Orientation == System.Windows.Forms.Orientation.Horizontal;
                    zpl.AppendFormat(CultureInfo.InvariantCulture, "^GB{0},{1},{2}", horizontal ? ToDots(line.Length) : thickness, horizontal ? thickness : ToDots(line.Length), thickness);
                    break;
                case CRectangle rectangle:
                    zpl.AppendFormat(CultureInfo.InvariantCulture, "^GB{0},{1},{2}", ToDots(rectangle.Width), ToDots(rectangle.Height), Math.Max(1, ToDots(rectangle.Thickness)));
                    break;
                case CImage image:
                    AppendGraphic(zpl, image);
                    break;
            }
        }

        /// <summary>
        /// ^A with the font letter, orientation and the height and width in dots of the point size.
        /// </summary>
        private static void AppendFont(StringBuilder zpl, AFontComponent component, char rotation)
        {
            // The font letter is the enum name after its first six characters, the length of
            // "ZEBRA_".
            string letter = component.FontName.ToString().Substring("ZEBRA_".Length);
            // Points become dots at 72 points an inch; 10 points gives 28.19, rounded to 28, and
            // the width scales that height.
            int height = (int)Math.Round(component.FontSize * DotsPerInch / 72);
            int width = (int)Math.Round(height * component.HorizontalScaling);
            zpl.AppendFormat(CultureInfo.InvariantCulture, "^A{0}{1},{2},{3}", letter, rotation, height, width);
        }

        /// <summary>
        /// The image at its printed size as a ^GFA graphic, one bit a dot, dark pixels black.
        /// </summary>
        private static void AppendGraphic(StringBuilder zpl, CImage image)
        {
            int width = Math.Max(1, ToDots(image.Image.Width * image.HorizontalScaling));
            int height = Math.Max(1, ToDots(image.Image.Height * image.VerticalScaling));
            // Rows are padded to whole bytes: 100 dots wide takes 13 bytes, with the last 4 bits
            // white.
            int bytesPerRow = (width + 7) / 8;
            StringBuilder data = new StringBuilder();
            using (Bitmap scaled = new Bitmap(image.Image, width, height))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < bytesPerRow * 8; x += 8)
                    {
                        int bits = 0;
                        for (int bit = 0; bit < 8; bit++)
                        {
                            Color pixel = x + bit < width ? scaled.GetPixel(x + bit, y) : Color.White;
                            // A pixel counts as black only when it is mostly opaque and darker
                            // than half brightness, so transparent pixels print white.
                            bool black = pixel.A > 127 && pixel.GetBrightness() < 0.5f;
                            // Shifting left puts the leftmost pixel in the highest bit of each
                            // byte.
                            bits = (bits << 1) | (black ? 1 : 0);
                        }
                        // Each byte becomes two hex digits, the ASCII form that ^GFA reads.
                        data.Append(bits.ToString("X2", CultureInfo.InvariantCulture));
                    }
                }
            }
            int total = bytesPerRow * height;
            // Both byte counts are the raw size, bytesPerRow * height, as the data is uncompressed
            // hex.
            zpl.AppendFormat(CultureInfo.InvariantCulture, "^GFA,{0},{0},{1},{2}", total, bytesPerRow, data);
        }
    }
}
