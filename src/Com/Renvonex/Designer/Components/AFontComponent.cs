/*
 * Abstract base for label components that draw one text string with a Zebra font choice, a point
 * size and an optional horizontal stretch. Subclasses supply the text and the brush.
 * GetWindowsFont turns the Zebra font into a GDI+ font, and both Render and the size properties
 * use it at three times the point size, so drawn and measured output agree. Copying, equality and
 * hashing cover the same three font properties on top of the base component.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Com.Renvonex.Designer.Util;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    public abstract class AFontComponent : AComponent
    {

        /// <summary>
        /// ZEBRA_0 is the enum's zero value, so an unset auto-property already holds it and the
        /// DefaultValue attribute matches a new instance.
        /// </summary>
        [Description("The font used to display text on the label. Only Zebra fonts are currently supported.")]
        [Category("Appearance")]
        [DefaultValue(ZebraFont.ZEBRA_0)]
        public ZebraFont FontName { get; set; }

        [Description("The size, in points, of the font.")]
        [Category("Appearance")]
        [DefaultValue(DEFAULT_FONT_SIZE)]
        public float FontSize
        {
            get => fontSize;
            set
            {
                // Zero and negative sizes are rejected with ArgumentException; the copy
                // constructor also goes through this setter.
                if (value <= 0) throw new ArgumentException("A font must have a size greater than 0");
                fontSize = value;
            }
        }

        [Description("Skew the text horizontally (experimental). Values above 1.0 result in wider text, values below 1.0 will result in skinnier text.")]
        [Category("Transformations")]
        [DefaultValue(1.0f)]
        public float HorizontalScaling
        {
            get => horizontalScaling;
            set
            {
                // Rejects zero or negative factors, since a factor of 0 would collapse the text to
                // no width.
                if (value <= 0) throw new ArgumentException("Cannot shrink horizontal size to 0");
                horizontalScaling = value;
            }
        }

        protected const float DEFAULT_FONT_SIZE = 10;

        private float fontSize = DEFAULT_FONT_SIZE;

        private float horizontalScaling = 1;

        protected abstract Brush RenderBrush { get; }

        protected abstract string RenderText { get; }

        /// <summary>
        /// Chains to the copy constructor with null, so a new instance keeps the field initializers
        /// for size and scaling.
        /// </summary>
        protected AFontComponent() : this(null) { }

        /// <summary>
        /// Passes orig on to the base too; the font properties are copied only when there is an
        /// original.
        /// </summary>
        protected AFontComponent(AFontComponent orig) : base(orig)
        {
            if (orig != null)
            {
                FontName = orig.FontName;
                FontSize = orig.FontSize;
                HorizontalScaling = orig.HorizontalScaling;
            }
        }

        /// <summary>
        /// Equal only when the other object is a font component with the same font, size and
        /// scaling (floats compared exactly) and the base comparison also agrees.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            AFontComponent afc = obj as AFontComponent;

            if (afc != null)
            {
                if (FontName != afc.FontName)
                {
                    return false;
                }

                if (FontSize != afc.FontSize)
                {
                    return false;
                }

                if (HorizontalScaling != afc.HorizontalScaling)
                {
                    return false;
                }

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
            // Joins the base hash and the three compared properties into one string and hashes
            // that, so objects Equals treats as equal get the same value as long as their base
            // hashes match.
            return string.Join(Literals.HASHCODE_JOIN, base.GetHashCode(), FontName, FontSize, HorizontalScaling).GetHashCode();
        }

        /// <summary>
        /// With scaled set, the point size is tripled, e.g. FontSize 10 gives a 30-point font,
        /// matching the factor Render applies to positions. Fonts A through H map to the generic
        /// monospace family and every other Zebra font to generic sans-serif. The caller owns the
        /// returned Font and must dispose it.
        /// </summary>
        protected Font GetWindowsFont(bool scaled = false)
        {
            FontFamily fontFamily;
            switch (FontName)
            {
                case ZebraFont.ZEBRA_A:
                case ZebraFont.ZEBRA_B:
                case ZebraFont.ZEBRA_C:
                case ZebraFont.ZEBRA_D:
                case ZebraFont.ZEBRA_E:
                case ZebraFont.ZEBRA_F:
                case ZebraFont.ZEBRA_G:
                case ZebraFont.ZEBRA_H:
                    fontFamily = FontFamily.GenericMonospace;
                    break;
                default:
                    fontFamily = FontFamily.GenericSansSerif;
                    break;
            }

            var result = new Font(fontFamily, FontSize * (scaled ? 3 : 1));

            if (FontName == ZebraFont.ZEBRA_B)
            {
                // Only font B is drawn bold; the regular font it is made from is released.
                using (Font regular = result)
                {
                    result = new Font(regular, FontStyle.Bold);
                }
            }

            return result;
        }

        internal override void Render(Graphics g, Point locationOffset)
        {
            using Font font = GetWindowsFont(true);

            // Offsets are tripled and rounded to match the scaled font, e.g. an offset of (5, 7)
            // moves the origin to (15, 21).
            float locationX = (float)Math.Round(locationOffset.X * 3F);
            float locationY = (float)Math.Round(locationOffset.Y * 3F);

            g.TranslateTransform(locationX, locationY);
            // The rotation enum's integer value is passed as the angle in degrees.
            if (Rotation != Plugins.FieldRotation.ROTATION_NONE)
            {
                g.RotateTransform((int)Rotation);
            }

            // GDI+ prepends each transform by default, so this stretch runs along the text's own
            // rotated baseline; a factor of exactly 1 is skipped.
            if (HorizontalScaling != 1)
            {
                g.ScaleTransform(HorizontalScaling, 1);
            }

            // The string is drawn at the transformed origin, so translation, rotation and stretch
            // all come from the matrix.
            g.DrawString(RenderText, font, RenderBrush, Point.Empty);

            // Clears every transform on g, including any set before this call, so the next
            // component starts from identity.
            g.ResetTransform();
        }

        /// <summary>
        /// When rotated, the text's width and height swap roles.
        /// </summary>
        internal override int RenderedWidth => IsRotated ? TextHeight : TextWidth;

        internal override int RenderedHeight => IsRotated ? TextWidth : TextHeight;

        /// <summary>
        /// Measured with the same tripled font Render uses, then widened by HorizontalScaling and
        /// rounded: a 40.4-unit string at scaling 1.5 gives 60.6, reported as 61.
        /// </summary>
        private int TextWidth
        {
            get
            {
                using (Font font = GetWindowsFont(true))
                    return (int)Math.Round(GlobalGraphicsHost.GlobalGraphics.MeasureString(RenderText, font).Width * HorizontalScaling);
            }
        }

        private int TextHeight
        {
            get
            {
                // Height is not multiplied by HorizontalScaling because the stretch is horizontal
                // only.
                using (Font font = GetWindowsFont(true))
                    return (int)Math.Round(GlobalGraphicsHost.GlobalGraphics.MeasureString(RenderText, font).Height);
            }
        }

        /// <summary>
        /// Members are numbered 0 through 35 in order, digits first and then letters A to Z, so
        /// ZEBRA_A is 10.
        /// </summary>
        public enum ZebraFont : int
        {
            ZEBRA_0,
            ZEBRA_1,
            ZEBRA_2,
            ZEBRA_3,
            ZEBRA_4,
            ZEBRA_5,
            ZEBRA_6,
            ZEBRA_7,
            ZEBRA_8,
            ZEBRA_9,
            ZEBRA_A,
            ZEBRA_B,
            ZEBRA_C,
            ZEBRA_D,
            ZEBRA_E,
            ZEBRA_F,
            ZEBRA_G,
            ZEBRA_H,
            ZEBRA_I,
            ZEBRA_J,
            ZEBRA_K,
            ZEBRA_L,
            ZEBRA_M,
            ZEBRA_N,
            ZEBRA_O,
            ZEBRA_P,
            ZEBRA_Q,
            ZEBRA_R,
            ZEBRA_S,
            ZEBRA_T,
            ZEBRA_U,
            ZEBRA_V,
            ZEBRA_W,
            ZEBRA_X,
            ZEBRA_Y,
            ZEBRA_Z
        }
    }
}
