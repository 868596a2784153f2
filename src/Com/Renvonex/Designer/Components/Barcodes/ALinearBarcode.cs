/*
 * Draws a design-time preview of a linear barcode and works out its size from Height, DataSize and
 * the BarcodeSize factor. All of these are logical units, which are multiplied by three whenever
 * they reach the Graphics object. RenderedWidth and RenderedHeight swap the two derived sizes when
 * the component is rotated. Render draws a border, an optional row of digits, a bar pattern and
 * the Expression text, then resets the transform.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;
using static Com.Renvonex.Designer.Components.AComponent;

namespace Com.Renvonex.Designer.Components.Barcodes {
    [Serializable]
    public abstract class ALinearBarcode : ABarcode, IRenderable, IRotatable, ILabelComponent
    {
        public enum HumanReadableStyle
        {
            Above = 0,
            Below = 1,
        }

        /// <summary>
        /// Each value is divided by three wherever it scales a width, so Normal (3) gives a factor
        /// of 1, Smallest gives 1/3 and XXXXXLarge gives 3.
        /// </summary>
        public enum ZebraBarcodeSize
        {
            Smallest = 1,
            Smaller = 2,
            Normal = 3,
            Large = 4,
            XLarge = 5,
            XXLarge = 6,
            XXXLarge = 7,
            XXXXLarge = 8,
            XXXXXLarge = 9,
        }

        private const int BarcodeBaseTextWidth = 52;
        private const float BarcodeDataBytesMultiplier = 16.15f;

        [
        Description("This setting adjusts the module width of the barcode. A larger setting will result in thicker bars."),
        Category("Barcode"),
        DefaultValue(ZebraBarcodeSize.Normal)
        ]
        public ZebraBarcodeSize BarcodeSize { get; set; } = ZebraBarcodeSize.Normal;

        [
        Category("Appearance"),
        Bindable(true),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Visible ),
        EditorBrowsable( EditorBrowsableState.Always ),
        Browsable( true ),
        Description("This setting defines the height of the barcode."),
        DefaultValue(100)
        ]
        public override int Height { get; set; } = 100;

        [
        Category("Barcode"),
        Description("This setting defines whether a human-readable text line (\"print interpretation line\") should be included with the barcode."),
        DefaultValue(true)
        ]
        public bool HumanReadableEnabled { get; set; } = true;

        [
        Category("Barcode"),
        Description("This setting determines whether the human-readable text line (\"print interpretation line\") should be displayed above or below the barcode."),
        DefaultValue(HumanReadableStyle.Below)
        ]
        public HumanReadableStyle HumanReadablePosition { get; set; } = HumanReadableStyle.Below;

        [
        Bindable( false ),
        DesignerSerializationVisibility( DesignerSerializationVisibility.Hidden ),
        EditorBrowsable( EditorBrowsableState.Never ),
        Browsable( false )
        ]
        public Size MinimumSize { get; set; } = new Size(0, 10);

        public ALinearBarcode() : this(null) {
        }

        /// <summary>
        /// Settings are copied only when orig is given; the public constructor passes null, so a
        /// new instance keeps the property defaults.
        /// </summary>
        protected ALinearBarcode(ALinearBarcode orig) : base(orig) {
            if (orig != null) {
                Height = orig.Height;
                BarcodeSize = orig.BarcodeSize;
                HumanReadableEnabled = orig.HumanReadableEnabled;
                HumanReadablePosition = orig.HumanReadablePosition;
                DataSize = orig.DataSize;
            }
        }

        private string humanReadableText = string.Empty;
        /// <summary>
        /// Cached digit string of length DataSize that counts 0 to 9 and repeats, so DataSize 12
        /// gives "012345678901"; it is rebuilt whenever DataSize no longer matches the cached
        /// length.
        /// </summary>
        private string HumanReadableText {
            get {
                if (humanReadableText.Length != DataSize) {
                    StringBuilder stringBuilder = new StringBuilder();
                    for (int i = 0; i < DataSize; i++) {
                        stringBuilder.Append(i % 10);
                    }
                    humanReadableText = stringBuilder.ToString();
                }
                return humanReadableText;
            }
        }

        /// <summary>
        /// On rotation the barcode's width and height trade places, so a 642 by 300 box reports 300
        /// wide and 642 high.
        /// </summary>
        internal override int RenderedWidth {
            get {
                if (!IsRotated) {
                    return BarcodeWidth;
                }
                return BarcodeHeight;
            }
        }

        internal override int RenderedHeight {
            get {
                if (!IsRotated) {
                    return BarcodeHeight;
                }
                return BarcodeWidth;
            }
        }

        private int BarcodeWidth {
            get {
                return (int) Math.Round(DataWidth * 3f);
            }
        }

        private int BarcodeHeight {
            get {
                return (int) Math.Round(Height * 3f);
            }
        }

        public override bool Equals(object obj) {
            if (obj == null) return false;
            if (obj is ALinearBarcode) {
                ALinearBarcode other = obj as ALinearBarcode;

                return
                    BarcodeSize == other.BarcodeSize &&
                    Height == other.Height &&
                    HumanReadableEnabled == other.HumanReadableEnabled &&
                    HumanReadablePosition == other.HumanReadablePosition &&
                    DataSize == other.DataSize &&
                    base.Equals(obj);
            }
            return false;
        }

        public override string ToString() {
            return base.ToString();
        }

        /// <summary>
        /// Joins the base hash and four of the settings into one dash-separated string and hashes
        /// that string.
        /// </summary>
        public override int GetHashCode() {
            return string.Join(
                "-",
                base.GetHashCode(),
                BarcodeSize, Height,
                HumanReadableEnabled, HumanReadablePosition
                ).GetHashCode();
        }

        /// <summary>
        /// Logical width is 52 plus 16.15 per unit of DataSize, scaled by the size factor; DataSize
        /// 10 at Normal gives 213.5, which Math.Round takes to the even value 214.
        /// </summary>
        private int DataWidth {
            get {
                return (int) Math.Round(
                    BarcodeBaseTextWidth +
                    BarcodeDataBytesMultiplier *
                    DataSize *
                    ((int) BarcodeSize / 3f)
                    );
            }
        }
        /// <summary>
        /// Offsets are tripled before translating, so requestedPosition (10, 4) moves the origin to
        /// (30, 12); the rotation is added after that, so the component turns about its own
        /// top-left corner.
        /// </summary>
        internal override void Render(Graphics g, Point requestedPosition) {
            g.TranslateTransform(
                (float) Math.Round(requestedPosition.X * 3f),
                (float) Math.Round(requestedPosition.Y * 3f)
                );
            if (Rotation != FieldRotation.ROTATION_0_DEGREES) {
                g.RotateTransform((int) Rotation);
            }
            using (Pen borderLinePen = new Pen(Color.DarkGray, 3)) {
                Size borderSize = Size.Empty;
                // The rotation is already in the transform, so the box is drawn in unrotated
                // coordinates; for the other rotations the rendered width and height are swapped
                // back to get that frame.
                if (Rotation == FieldRotation.ROTATION_0_DEGREES || Rotation == FieldRotation.INVERTED_180_DEGREES) {
                    borderSize = RenderedSize;
                }
                else {
                    borderSize = new Size(RenderedHeight, RenderedWidth);
                }
                g.DrawRectangle(borderLinePen, new Rectangle(Point.Empty, borderSize));
            }

            // Bars start at top 5 and fill Height minus two 5-unit margins, which is 90 units when
            // Height is 100 and no digits are shown.
            int marginWidth = 5;
            int top = marginWidth;
            int height = Height - marginWidth * 2;
            // One margin is given back and the text height is taken away. At Height 100 with a
            // textHeight of 10, below-style bars run from 5 to 90 with the text at 90. Above-style
            // bars run from 10 to 95 with the text at 0.
            if (HumanReadableEnabled) {
                height += marginWidth;
                float visualDisplayScale = (float) (12d * ((int) BarcodeSize / 3d));
                using (Font font = new Font(FontFamily.GenericMonospace, visualDisplayScale * 3)) {
                    SizeF textSize = g.MeasureString(HumanReadableText, font);
                    int textHeight = (int) ((textSize.Height / 3f) * 0.75);
                    height -= textHeight;
                    int y = 0;
                    if (HumanReadablePosition == HumanReadableStyle.Above) {
                        top -= marginWidth;
                        top += textHeight;
                    }
                    else {
                        y = Height - textHeight;
                    }
                    // Centres the text on the barcode; DataWidth / 2 is integer division, so 214
                    // gives 107 logical units, or 321 pixels, before half the text width is
                    // subtracted.
                    g.DrawString(HumanReadableText, font, Brushes.Gray, DataWidth / 2 * 3f - textSize.Width / 2f, y * 3f);
                }
            }
            // The fixed seed makes the bar pattern the same on every repaint and unrelated to the
            // data; each bar and each gap is 1 to 4 times the size factor, rounded.
            Random r = new Random(0);
            for (int i = marginWidth; i < DataWidth - marginWidth; ) {
                // At Smallest a roll of 1 rounds to zero, so a step can draw nothing and leave i
                // unchanged, though later rolls still move it on.
                int width = (int) Math.Round((r.Next(4) + 1) * ((int) BarcodeSize / 3d));
                g.FillRectangle(Brushes.Gainsboro, new Rectangle((int) (i * 3f), (int) (top * 3f), (int) (width * 3f), (int) (height * 3f)));
                i += width;
                i += (int) Math.Round((r.Next(4) + 1) * ((int) BarcodeSize / 3d));
            }
            using (Font font = new Font(FontFamily.GenericSansSerif, 30)) {
                g.DrawString(Expression, font, variableTextBrush, new PointF(0, 3));
            }
            // Clears the whole transform, not just what was added here, so any later drawing on g
            // starts from identity.
            g.ResetTransform();
        }

    }
}
