/*
 * Turns variable text into a fixed-size box: AutoSize is switched off, Width and Height are stored
 * rather than measured, and the text is laid out inside them with a chosen horizontal alignment.
 * FromVariableText and Clone both go through the copy constructor, which accepts any
 * CVariableText. Render moves and rotates the shared Graphics, draws a dashed outline and the
 * text, then resets the transform.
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
    [DefaultProperty("DataField")]
    public class CVariableTextBlock : CVariableText, CornerHandleTarget, IRotatable, ILabelComponent, HorizontalHandleTarget, IRenderable
    {
        public CVariableTextBlock()
            : this((CVariableText)null)
        {

        }

        public override int Width { get; set; } = 20;

        public override int Height { get; set; } = 20;

        /// <summary>
        /// Width and Height are taken from any CVariableText, but HorizontalAlignment only when the
        /// source is itself a block; otherwise it keeps its default of Left. AutoSize is set to
        /// false after the base constructor has run, so a block never starts with auto sizing.
        /// </summary>
        protected CVariableTextBlock(CVariableText orig)
            : base(orig)
        {
            CVariableTextBlock origTextBlock = orig as CVariableTextBlock;
            if (origTextBlock != null)
            {
                this.HorizontalAlignment = origTextBlock.HorizontalAlignment;
            }

            if (orig != null)
            {
                this.Width = orig.Width;
                this.Height = orig.Height;
            }

            this.AutoSize = false;
        }

        public static CVariableTextBlock FromVariableText(CVariableText orig)
        {
            return new CVariableTextBlock(orig);
        }

        /// <summary>
        /// When rotated, the width and height swap on the page: Width 100 and Height 20, rotated,
        /// give RenderedWidth 60 and RenderedHeight 300.
        /// </summary>
        internal override int RenderedWidth => (int)System.Math.Round((IsRotated ? Height : Width) * 3f);

        internal override int RenderedHeight => (int)System.Math.Round((IsRotated ? Width : Height) * 3f);

        [Bindable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public Size MinimumSize
        {
            // Fixed at 20 × 20; the setter discards any value.
            get
            {
                return new Size(20, 20);
            }
            set
            {
            }
        }

        [Description("The size of the text block.")]
        [Category("Layout")]
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }

            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        [Category("Layout")]
        [Description("Horizontal alignment of the text inside the text block.")]
        [DefaultValue(HorizontalAlignment.Left)]
        public HorizontalAlignment HorizontalAlignment { get; set; }

        public override object Clone()
        {
            return new CVariableTextBlock(this);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CVariableTextBlock other = obj as CVariableTextBlock;

            if (other != null)
            {
                if (Width != other.Width)
                    return false;

                if (Height != other.Height)
                    return false;

                if (HorizontalAlignment != other.HorizontalAlignment)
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
            return string.Join("", base.GetHashCode(), this.Width, this.Height, this.HorizontalAlignment).GetHashCode();
        }

        /// <summary>
        /// Works entirely through the caller's Graphics transform and resets it to identity at the
        /// end, so the next component the container draws is not shifted, rotated or scaled by this
        /// one. Any transform the caller set beforehand is cleared as well.
        /// </summary>
        internal override void Render(Graphics graphics, Point offset)
        {
            using Font windowsFont = GetWindowsFont(true);

            // Transforms apply in order: first a move to the scaled offset, then a rotation about
            // that point by the whole-degree part of Rotation.
            graphics.TranslateTransform((float)Math.Round(offset.X * 3f), (float)Math.Round(offset.Y * 3f));

            if ((int)Rotation != 0)
                graphics.RotateTransform((int)Rotation);

            // Swapping back undoes the rotation swap in RenderedWidth and RenderedHeight, so the
            // box is always Width × 3 by Height × 3 in the rotated local space, and the rotate
            // transform turns it on the page. For the example above, renderSize is 300 × 60.
            var renderSize = IsRotated ? new Size(RenderedHeight, RenderedWidth) : new Size(RenderedWidth, RenderedHeight);

            // Draw a dashed line around the outside of the text block.
            using (var boxPen = new Pen(Color.DarkGray, 3))
            {
                boxPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
                graphics.DrawRectangle(boxPen, new Rectangle(Point.Empty, renderSize));
            }

            // Scale the graphics horizontally for rendering the variable text
            if (HorizontalScaling != 1.0f)
                graphics.ScaleTransform(HorizontalScaling, 1.0f);

            // A copy of the default format is changed, so the Alignment does not leak into other
            // draws on runtimes where GenericDefault is one shared instance (Mono).
            var textFormat = (StringFormat)StringFormat.GenericDefault.Clone();
            // Right maps to Far and Center to Center; Left and any other value fall to Near.
            switch (HorizontalAlignment)
            {
                case HorizontalAlignment.Right:
                    textFormat.Alignment = StringAlignment.Far;
                    break;
                case HorizontalAlignment.Center:
                    textFormat.Alignment = StringAlignment.Center;
                    break;
                default:
                    textFormat.Alignment = StringAlignment.Near;
                    break;
            }

            // The text is clipped to the box and drawn after the horizontal scale, so the layout
            // width is divided by the scale to keep the text area the size of the drawn box.
            graphics.DrawString(RenderText, windowsFont, RenderBrush, new RectangleF(0, 0, renderSize.Width / HorizontalScaling, renderSize.Height), textFormat);

            // Reset the graphics transformations
            graphics.ResetTransform();
        }

    }
}
