/*
 * Draws a design-time placeholder for an address: a dark gray outline, gray bars standing in for
 * the address lines, and the data field name in brackets. GetSampleSize derives the outline size
 * from three things: the font size relative to DEFAULT_FONT_SIZE, the horizontal scaling, and how
 * many rows ShowContactName and ShowCountry add. RenderedWidth and RenderedHeight report that size
 * at the 3x drawing scale. Render steps down the box one row pitch at a time, calling
 * DrawLineElements for each row of bars. Clone, Equals and GetHashCode carry the address options
 * along with the base component state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    [DefaultProperty("AddressIdField")]
    public class CAddressBlock : AFontComponent, IAddressBlock, IVariableField, ILabelComponent
    {
        /// <summary>
        /// Sizes in points at DEFAULT_FONT_SIZE, which CalculateRenderedHeight scales by the font
        /// size ratio: bar height, gap between bars, vertical step between rows, and the outline
        /// size for three rows.
        /// </summary>
        private const int LINE_HEIGHT_PTS = 4;
        private const int LINE_SPACING_PTS = 8;
        private const int LINE_STEP_PTS = 19;
        private const int SAMPLE_WIDTH_PT = 180;
        private const int SAMPLE_HEIGHT_PT = 62;

        public CAddressBlock()
            : this((CAddressBlock)null)
        {

        }

        [Description("The amount of spacing between address lines.")]
        [DefaultValue(1f)]
        [Category("Appearance")]
        public float LineSpacing { get; internal set; } = 1.0f;

        [Description("The name of the field returned from the main data command that will be used to populate the address information")]
        [Editor(typeof(DataFieldEditor), typeof(UITypeEditor))]
        [Category("Data")]
        [DefaultValue("adr_id")]
        public string AddressIdField { get; set; } = "adr_id";

        /// <summary>
        /// When orig is null the property initializers stay in effect, so a new block uses the
        /// field "adr_id" with localized formatting on.
        /// </summary>
        private CAddressBlock(CAddressBlock orig)
            : base(orig)
        {
            if (orig != null)
            {
                this.BlankWhenNull = orig.BlankWhenNull;
                this.LineSpacing = orig.LineSpacing;
                this.AddressIdField = orig.AddressIdField;
                this.ShowContactName = orig.ShowContactName;
                this.ShowCountry = orig.ShowCountry;
                this.UseLocalizedAddressFormat = orig.UseLocalizedAddressFormat;
            }
        }

        [DefaultValue(false)]
        [Category("Appearance")]
        [Description("When this setting is enabled, the element will be completely hidden when the value of the data field is empty/null.")]
        public bool BlankWhenNull { get; set; }

        [Category("Address")]
        [DefaultValue(false)]
        [Description("If enabled, the honorific, first name, and last name will be displayed.")]
        public bool ShowContactName { get; set; }

        [Description("If enabled, the country code will be displayed.")]
        [Category("Address")]
        [DefaultValue(false)]
        public bool ShowCountry { get; set; }

        [DefaultValue(true)]
        [Category("Address")]
        [Description("If disabled, all addresses will be formatted using US-style address formatting. If enabled, the format of the address will match the country of the address.")]
        public bool UseLocalizedAddressFormat { get; set; } = true;

        /// <summary>
        /// Alias that exposes AddressIdField as the data field of IVariableField; reads and writes
        /// go to the same property.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(false)]
        public string DataField
        {
            get { return AddressIdField; }
            set { AddressIdField = value; }
        }

        internal override int RenderedWidth => (int)System.Math.Round(GetSampleSize().Width * 3f);

        internal override int RenderedHeight => (int)System.Math.Round(GetSampleSize().Height * 3f);

        public override object Clone()
        {
            return new CAddressBlock(this);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CAddressBlock other = obj as CAddressBlock;

            if (other != null)
            {
                if (BlankWhenNull != other.BlankWhenNull)
                    return false;
                if (AddressIdField != other.AddressIdField)
                    return false;
                if (LineSpacing != other.LineSpacing)
                    return false;
                if (ShowContactName != other.ShowContactName)
                    return false;
                if (ShowCountry != other.ShowCountry)
                    return false;
                if (UseLocalizedAddressFormat != other.UseLocalizedAddressFormat)
                    return false;

                return base.Equals(obj);
            }

            return false;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override int GetHashCode()
        {
            return string.Join("", base.GetHashCode(), BlankWhenNull, AddressIdField, LineSpacing, ShowContactName, ShowContactName, UseLocalizedAddressFormat).GetHashCode();
        }

        /// <summary>
        /// Width scales with font size and horizontal scaling, height with font size and row count.
        /// For example, with FontSize equal to DEFAULT_FONT_SIZE and scaling 1, both options on
        /// give 5 rows. Height is then round(62 × 5 / 3) = 103 and width is 180, which
        /// RenderedWidth and RenderedHeight turn into 540 × 309.
        /// </summary>
        private Size GetSampleSize()
        {
            var widthPt = (int)System.Math.Round(SAMPLE_WIDTH_PT * (FontSize / DEFAULT_FONT_SIZE) * HorizontalScaling);

            var lineCount = 3;
            if (ShowContactName)
                lineCount += 1;
            if (ShowCountry)
                lineCount += 1;

            var heightPt = (int)System.Math.Round(SAMPLE_HEIGHT_PT * (FontSize / DEFAULT_FONT_SIZE) * (lineCount / 3f));

            return new Size(widthPt, heightPt);
        }

        internal override void Render(Graphics graphics, Point offset)
        {
            var sampleSize = GetSampleSize();

            using (var sampleboxPen = new Pen(Color.DarkGray, 3))
            {
                // Row pitch: at the default font size it is 19 units, so successive rows start at
                // padTop 8, 27, 46 and onward.
                var lineStep = CalculateRenderedHeight(LINE_STEP_PTS);

                // Only the outline is scaled here. The offsets passed to DrawLineElements stay
                // unscaled because that method multiplies by 3 itself.
                graphics.DrawRectangle(sampleboxPen, new Rectangle(new Point(
                    (int)Math.Round(offset.X * 3f),
                    (int)Math.Round(offset.Y * 3f)), new Size(
                    (int)Math.Round(sampleSize.Width * 3f),
                    (int)Math.Round(sampleSize.Height * 3f))));

                int padLeft = 6;
                int padTop = padLeft + 2;

                // Draw elements.
                if (ShowContactName)
                {
                    DrawLineElements(graphics, new Point(offset.X + padLeft, offset.Y + padTop), new int[] { 40, 40 });
                    padTop += lineStep;
                }

                // These three rows are always drawn and match the base row count of 3 in
                // GetSampleSize. The optional rows before and after them follow the same flags
                // that raise that count.
                DrawLineElements(graphics, new Point(offset.X + padLeft, offset.Y + padTop), new int[] { 80, 40 });
                padTop += lineStep;

                DrawLineElements(graphics, new Point(offset.X + padLeft, offset.Y + padTop), new int[] { 30, 50, 10 });
                padTop += lineStep;
                DrawLineElements(graphics, new Point(offset.X + padLeft, offset.Y + padTop), new int[] { 50, 20, 30 });
                padTop += lineStep;

                if (ShowCountry)
                {
                    DrawLineElements(graphics, new Point(offset.X + padLeft, offset.Y + padTop), new int[] { 20 });
                }
            }

            // The caption font size is truncated to a whole number after the 3x scale. The text
            // sits one unit below the outline's top edge and is drawn over the bars.
            using (Font windowsFont = GetWindowsFont(false))
            using (Font f = new Font(windowsFont.FontFamily, (float)(int)(FontSize * 3f)))
                graphics.DrawString(string.Format("[{0}]", AddressIdField), f, variableTextBrush,
                    new Point((int)Math.Round(offset.X * 3f), (int)Math.Round((offset.Y + 1) * 3f)));
        }

        /// <summary>
        /// Lays bars left to right on one row: each bar is piece × HorizontalScaling wide, with a
        /// scaled gap between bars, and everything is multiplied by 3 when drawn. At the default
        /// font size and scaling 1, pieces {30, 50, 10} start at 0, 38 and 96 and are drawn 90, 150
        /// and 30 units wide, each 12 high.
        /// </summary>
        private void DrawLineElements(Graphics graphics, Point offset, int[] pieces)
        {
            var renderedOffset = 0;
            var renderedHeight = CalculateRenderedHeight(LINE_HEIGHT_PTS);
            var renderedMargin = (int)Math.Round(CalculateRenderedHeight(LINE_SPACING_PTS) * HorizontalScaling);

            foreach (var piece in pieces)
            {
                var renderedWidth = Math.Round(piece * HorizontalScaling);
                graphics.FillRectangle(Brushes.Gainsboro, new Rectangle(new Point(
                    (int)Math.Round((offset.X + renderedOffset) * 3f),
                    (int)Math.Round(offset.Y * 3f)),
                    new Size(
                        (int)Math.Round(renderedWidth * 3),
                        (int)Math.Round(renderedHeight * 3f))));

                renderedOffset += (int)renderedWidth + renderedMargin;
            }
        }

        /// <summary>
        /// Converts a size given in points at DEFAULT_FONT_SIZE to the current font size, rounded
        /// to a whole unit.
        /// </summary>
        private int CalculateRenderedHeight(int heightPt)
        {
            return (int)Math.Round(heightPt * (FontSize / DEFAULT_FONT_SIZE));
        }

        protected override System.Drawing.Brush RenderBrush => System.Drawing.Brushes.Black;

        protected override string RenderText => string.Empty;
    }
}
