/*
 * A label component that draws a bitmap stretched by separate horizontal and vertical factors;
 * measured and drawn sizes are three times the scaled image size. Setting Width or Height stores
 * no size and instead rescales the matching factor, so layout changes flow into the image's
 * scaling. Clone, equality and hashing cover the image and both factors.
 */
using Com.Renvonex.Designer.Util;
using Com.Renvonex.Designer.Plugins;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    [DefaultProperty("Image")]
    public class CImage : AComponent, HorizontalHandleTarget, IRotatable, ILabelComponent, IRenderable, CornerHandleTarget
    {
        [Description("The image displayed on the label. Images will be converted to 2-color (black and white) at runtime. Remember to use an image with sufficient resolution for the print DPI (most thermal printers print at a resolution of at least 203 DPI).")]
        [Category("Appearance")]
        public Image Image { get; set; } = Image.FromStream(new MemoryStream(Convert.FromBase64String(Properties.Resources.RenvoNex)));

        [Description("Skew the image horizontally (experimental). Values above 1.0 result in a wider image, values below 1.0 will result in skinnier image.")]
        [Category("Transformations")]
        [DefaultValue(1.0f)]
        public float HorizontalScaling { get; set; } = 0.5f;

        [Description("Skew the image vertically (experimental). Values above 1.0 result in a taller image, values below 1.0 will result in shorter image.")]
        [Category("Transformations")]
        [DefaultValue(1.0f)]
        public float VerticalScaling { get; set; } = 0.5f;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Bindable(false)]
        [Browsable(false)]
        public Size MinimumSize { get; set; } = new Size(10, 10);

        public CImage() : this(null) { }

        protected CImage(CImage orig) : base(orig)
        {
            if (orig != null)
            {
                // This assigns the reference, so a clone shares the same Image object with its
                // original.
                Image = orig.Image;
                HorizontalScaling = orig.HorizontalScaling;
                VerticalScaling = orig.VerticalScaling;
            }
        }

        internal override int RenderedWidth => IsRotated ? ImageHeight : ImageWidth;

        internal override int RenderedHeight => IsRotated ? ImageWidth : ImageHeight;

        /// <summary>
        /// For a 100-pixel-wide image at scaling 0.5 this is 100 × 0.5 × 3 = 150.
        /// </summary>
        private int ImageWidth => (int)Math.Round(Image.Width * HorizontalScaling * 3);

        private int ImageHeight => (int)Math.Round(Image.Height * VerticalScaling * 3);


        public override int Width
        {
            get => base.Width;
            // Multiplies the factor by the ratio of requested to current width: going from 50 to
            // 100 doubles HorizontalScaling, and the bitmap itself is never resized.
            set => HorizontalScaling *= value / (float)base.Width;
        }

        public override int Height
        {
            get => base.Height;
            set => VerticalScaling *= value / (float)base.Height;
        }

        public override object Clone()
        {
            return new CImage(this);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            CImage ci = obj as CImage;

            if (ci != null)
            {

                // Image is compared through its own Equals; a clone passes because it holds the
                // same reference.
                if (!Image.Equals(ci.Image))
                {
                    return false;
                }

                if (HorizontalScaling != ci.HorizontalScaling || VerticalScaling != ci.VerticalScaling)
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
            // Hashes the same values Equals compares, joined into one string.
            return string.Join(Literals.HASHCODE_JOIN, base.GetHashCode(), Image.GetHashCode(), HorizontalScaling, VerticalScaling).GetHashCode();
        }

        internal override void Render(Graphics g, Point locationOffset)
        {
            float locationX = (float)Math.Round(locationOffset.X * 3F);
            float locationY = (float)Math.Round(locationOffset.Y * 3F);

            g.TranslateTransform(locationX, locationY);
            if (Rotation != FieldRotation.ROTATION_NONE)
            {
                g.RotateTransform((int)Rotation);
            }

            // The whole source bitmap, in pixels, is mapped onto a destination of the scaled size,
            // so DrawImage stretches it: a 200 by 100 image at 0.5 scaling fills 300 by 150.
            Rectangle sourceRectangle = new Rectangle(Point.Empty, Image.Size);
            Rectangle destinationRectangle = new Rectangle(Point.Empty, new Size(ImageWidth, ImageHeight));

            g.DrawImage(Image, destinationRectangle, sourceRectangle, GraphicsUnit.Pixel);

            // Clears all transforms on g so the next component is not translated or rotated by
            // this one.
            g.ResetTransform();
        }
    }
}
