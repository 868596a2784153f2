/*
 * Models a straight horizontal or vertical line whose size is kept as Length along its orientation
 * and Thickness across it. The Width and Height setters route into those two values depending on
 * Orientation. RenderedWidth and RenderedHeight turn them back into a box at the 3x drawing scale.
 * Render fills that box in black at the scaled offset, and copying and equality cover Orientation,
 * Length and Thickness on top of the base component state.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    /// <summary>
    /// A line.
    /// </summary>
    [Serializable]
    public class CLine : AComponent, HorizontalHandleTarget, IRotatable, ILabelComponent, IRenderable
    {
        public CLine()
            : this((CLine)null)
        {

        }

        [Category("Appearance")]
        [Description("The thickness of the line.")]
        [DefaultValue(2)]
        public int Thickness { get; set; } = 2;

        [Description("The length of the line. If the orientation is Horizontal, this determines the Width. If the orientation is Vertical, this determines the height.")]
        [Category("Layout")]
        public int Length { get; set; } = 380;

        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(false)]
        public Size MinimumSize { get; set; } = new Size(1, 1);

        /// <summary>
        /// Copies only the orientation and the two size values; Rotation and MinimumSize on the
        /// copy keep their initial values.
        /// </summary>
        protected CLine(CLine orig)
            : base(orig)
        {
            if (orig != null)
            {
                this.Orientation = orig.Orientation;
                this.Length = orig.Length;
                this.Thickness = orig.Thickness;
            }
        }

        [Description("Determines if the line is horizontal or vertical.")]
        [DefaultValue(Orientation.Horizontal)]
        [Category("Layout")]
        public Orientation Orientation
        {
            get;
            set;
        }

        [Bindable(false)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public float Rotation
        {
            get;
            set;
        }

        /// <summary>
        /// With the defaults (horizontal, Length 380, Thickness 2) the box is 1140 wide and 6 high.
        /// </summary>
        internal override int RenderedWidth => (int)System.Math.Round((Orientation == Orientation.Horizontal ? Length : Thickness) * 3f);

        internal override int RenderedHeight => (int)System.Math.Round((Orientation == Orientation.Horizontal ? Thickness : Length) * 3f);

        public override int Width
        {
            get
            {
                return base.Width;
            }

            // Setting Width on a horizontal line changes its Length, on a vertical one its
            // Thickness; the base getter derives the width from those, so it reads back what was
            // set.
            set
            {
                if (Orientation == Orientation.Horizontal)
                {
                    Length = value;
                }
                else
                {
                    Thickness = value;
                }
            }
        }

        public override int Height
        {
            get
            {
                return base.Height;
            }

            // Mirrors the Width setter: on a vertical line Height is the Length, on a horizontal
            // one it is the Thickness. Changing Orientation later does not move values between the
            // two, so a horizontal line of Length 380 that is turned vertical becomes 380 high.
            set
            {
                if (Orientation == Orientation.Vertical)
                {
                    Length = value;
                }
                else
                {
                    Thickness = value;
                }
            }
        }

        public override object Clone()
        {
            return new CLine(this);
        }

        /// <summary>
        /// Compares the line's own orientation and sizes first, then defers to the base class for
        /// the rest.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CLine other = obj as CLine;

            if (other != null)
            {
                if (Orientation != other.Orientation)
                    return false;

                if (Thickness != other.Thickness)
                    return false;

                if (Length != other.Length)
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
            return string.Join("", base.GetHashCode(), Orientation, Thickness, Length).GetHashCode();
        }

        /// <summary>
        /// The offset is scaled by 3 here, while RenderedWidth and RenderedHeight already include
        /// that factor, so the rectangle lands on the same 3x grid as the other components.
        /// </summary>
        internal override void Render(Graphics graphics, Point offset)
        {
            graphics.FillRectangle(Brushes.Black, new Rectangle(
                (int)System.Math.Round(offset.X * 3f),
                (int)System.Math.Round(offset.Y * 3f),
                RenderedWidth,
                RenderedHeight));
        }
    }
}
