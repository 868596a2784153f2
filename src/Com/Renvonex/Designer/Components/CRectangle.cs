/*
 * A label component that draws a black rectangle outline with a set line thickness, keeping its
 * own width and height (20 by 20 by default) instead of deriving them. Size, Width and Height are
 * views of the same two values. Rendering triples size, position and thickness before drawing, and
 * equality and hashing cover width, height and thickness.
 */
using Com.Renvonex.Designer.Plugins;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using Com.Renvonex.Designer.Util;
using System.Xml.Serialization;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    public class CRectangle : AComponent, HorizontalHandleTarget, IRotatable, ILabelComponent, IRenderable, CornerHandleTarget
    {
        [Description("The thickness of the line.")]
        [Category("Appearance")]
        [DefaultValue(2)]
        public int Thickness { get; set; } = 2;

        [Description("The size of the rectangle.")]
        [Category("Layout")]
        public Size Size
        {
            // Size is built from, and written back to, Width and Height, so it has no storage of
            // its own.
            get => new Size(Width, Height);
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        [DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        [Bindable(false)]
        public Size MinimumSize { get; set; } = new Size(1, 1);

        /// <summary>
        /// These overrides keep the size in this class, so the base's Width and Height are not
        /// read.
        /// </summary>
        public override int Width { get; set; } = 20;

        public override int Height { get; set; } = 20;

        public CRectangle() : this(null) { }

        protected CRectangle(CRectangle orig) : base(orig) {
            if (orig != null) {
                Thickness = orig.Thickness;
                Width = orig.Width;
                Height = orig.Height;
            }
        }

        internal override int RenderedWidth => (int)Math.Round(Width * 3F);

        internal override int RenderedHeight => (int)Math.Round(Height * 3F);



        public override object Clone()
        {
            return new CRectangle(this);
        }

        public override bool Equals(object obj)
        {
            // Equal only when width, height and thickness all match and the base comparison
            // agrees.
            if (obj == null) {
                return false;
            }

            CRectangle cr = obj as CRectangle;

            if (cr != null) {
                if (Width != cr.Width) {
                    return false;
                }
                if(Height != cr.Height) {
                    return false;
                }
                if(Thickness != cr.Thickness) {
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
            return string.Join(Literals.HASHCODE_JOIN, base.GetHashCode(), Thickness, Width, Height).GetHashCode();
        }

        internal override void Render(Graphics g, Point locationOffset)
        {
            // The pen is three times Thickness wide and is disposed after the draw.
            using (Pen p = new Pen(Brushes.Black, Thickness * 3)) {

                Rectangle r = new Rectangle((int)Math.Round(locationOffset.X * 3F), (int)Math.Round(locationOffset.Y * 3F), RenderedWidth, RenderedHeight);

                // GDI+ centres the stroke on the outline, so pulling each side in by half the pen
                // width puts the stroke's outer edge on the rendered bounds: Thickness 2 gives a
                // 6-unit pen and an inset of 3, so a 60-unit box is drawn as 54.
                int inflationValue = -(int)Math.Round((Thickness * 3) / 2F);

                r.Inflate(inflationValue, inflationValue);

                g.DrawRectangle(p, r);
            }

        }
    }
}
