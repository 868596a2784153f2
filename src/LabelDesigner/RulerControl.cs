/*
 * A strip 18 pixels thick draws tick marks and numbers along one axis, measured from a target
 * control's left or top edge, over a white band that spans the target's extent. Setting Target
 * subscribes to the target's Move event so the ruler repaints when the target moves. Scale and
 * Orientation change the tick spacing and axis. OnPaint draws at the ruler's own origin, while
 * DrawWithUnit draws onto another paint surface at the ruler's Left and Top and stores the unit
 * for later paints.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using UomType = Com.Renvonex.Designer.Components.CLabel.UomType;

namespace LabelDesigner
{
    internal class RulerControl : Control
    {

        /// <summary>
        /// Thickness is the ruler's short side and sets the tick lengths: full 18, half 9, and a
        /// third 6.
        /// </summary>
        public static readonly int Thickness = 18;
        private bool disposed = false;
        private Orientation m_orientation;
        private UomType m_UomType;
        private Control m_refControl;
        private Pen PenCross = new Pen(SystemBrushes.ActiveBorder);
        private Pen PenRuller = new Pen(Brushes.Black, 1);
        private Font Font = new Font(FontFamily.GenericSansSerif, 8);
        /// <summary>
        /// Multiplies the pixel step between ticks; it stays at 1 until Scale is set.
        /// </summary>
        private double uomMultiplier = 1;

        public RulerControl()
        {
            this.Size = new System.Drawing.Size(400, Thickness);
            // The ruler starts as its own target so drawing has a reference before Target is set,
            // though no Move handler is hooked for this default.
            m_refControl = this;
            this.DoubleBuffered = true;
        }

        protected override void Dispose(bool disposing) {
            // The flag keeps a second Dispose call from disposing the pens and font twice.
            if (disposed)
                return;
            if (disposing) {
                if (m_refControl != null)
                    m_refControl.Move -= OnTargetMoved;
                PenCross.Dispose();
                PenRuller.Dispose();
                Font.Dispose();
            }
            disposed = true;
            base.Dispose(disposing);
        }

        public Control Target
        {
            get { return m_refControl; }
            set
            {
                // The old target is unhooked, so a target set again is followed once.
                if (this.m_refControl != null)
                    this.m_refControl.Move -= OnTargetMoved;
                this.m_refControl = value;
                this.m_refControl.Move += OnTargetMoved;
            }
        }

        protected virtual void OnTargetMoved(object sender, EventArgs e)
        {
            Invalidate();
        }

        public double Scale
        {
            get { return uomMultiplier; }
            set
            {
                uomMultiplier = value;
                Invalidate();
            }
        }

        public Orientation Orientation
        {
            get { return m_orientation; }
            set
            {
                if (value != m_orientation)
                {
                    // The limit is cleared before the width and height are swapped so the new size
                    // is not clipped. For example, 400×18 horizontal becomes 18×400, which the old
                    // height cap of 18 would otherwise cut down. The new cap then pins the
                    // thickness. Setting the same orientation again changes nothing.
                    MaximumSize = new Size(0, 0);
                    this.Size = new Size(this.Height, this.Width);
                    if (value == Orientation.Horizontal)
                    {
                        MaximumSize = new Size(0, Thickness);
                    }
                    else
                    {
                        MaximumSize = new Size(Thickness, 0);
                    }
                }
                m_orientation = value;
            }
        }

        void DrawRuller(Point start, Graphics g)
        {
            // The whole control gets the control color first, and only the stretch matching the
            // target's position and size is then painted white.
            g.FillRectangle(SystemBrushes.Control, new Rectangle(start.X, start.Y, this.Width, this.Height));

            if (Orientation == Orientation.Horizontal)
                g.FillRectangle(Brushes.White, new Rectangle(m_refControl.Left, start.Y, m_refControl.Width, Thickness));
            else
                g.FillRectangle(Brushes.White, new Rectangle(start.X, m_refControl.Top, Thickness, m_refControl.Height));

            double mod = uomMultiplier;
            double multiplier;
            if (m_UomType != UomType.Inches)
            {
                multiplier = 9.84251968503937;
            }
            else
            {
                multiplier = 25;
            }

            // Pixel distance between ticks: scale × 25 for inches, scale × 9.8425… for any other
            // unit, so inches at scale 2 gives a 50-pixel step.
            double step = mod * multiplier;
            int stribe;
            int allmost;

            if (Orientation == Orientation.Vertical)
            {
                // Ticks are anchored at the target's top or left edge and run to the ruler's far
                // edge. The counter i numbers ticks from that anchor.
                allmost = m_refControl.Top;
                stribe = Top + Height;
            }
            else
            {
                allmost = m_refControl.Left;
                stribe = Left + Width;
            }
            int i = 0;
            // The forward loop walks from the anchor to the far edge and skips negative positions.
            // The backward loop walks from the anchor down to 0 with negative indices, so the
            // anchor tick is drawn twice. With anchor 30, step 25 and far edge 100, the forward
            // loop draws 30, 55 and 80 (i 0, 1, 2), and the backward loop draws 30 (i 0) and 5 (i
            // −1).
            for (double c = allmost; c <= stribe; c += step)
            {
                if (c >= 0)
                    DrawStepper(c, i, g);
                i++;

            }
            i = 0;
            for (double c = allmost; c >= 0; c -= step)
            {
                DrawStepper(c, i, g);
                i--;
            }

            // Finishing lines run along the inner long edge and across the starting end of the
            // ruler.
            if (Orientation == Orientation.Horizontal)
            {
                g.DrawLine(PenCross, new Point(start.X, start.Y + Thickness), new Point(start.X + Width, start.Y + Thickness));
                g.DrawLine(PenCross, new Point(start.X, start.Y), new Point(start.X, start.Y + Thickness));
            }
            else
            {
                g.DrawLine(PenCross, new Point(start.X + Thickness, start.Y), new Point(start.X + Thickness, start.Y + Height));
                g.DrawLine(PenCross, new Point(start.X, start.Y), new Point(start.X + Thickness, start.Y));
            }

        }


        public void DrawWithUnit(PaintEventArgs e, UomType pUoMType = UomType.Inches)
        {
            // The unit is kept in the field, so later OnPaint calls also use it.
            this.m_UomType = pUoMType;
            this.DrawRuller(new Point(Left, Top), e.Graphics);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            this.DrawRuller(new Point(0, 0), e.Graphics);
        } 

        void DrawStepper(double value, int part, Graphics g)
        {
            // The tick position is rounded to the nearest pixel.
            int c = (int)Math.Round(value);
            int howBig = Thickness / 3;
            // C#'s % keeps the sign, so negative indices follow the same pattern: −4 gets a full
            // tick and the label "−1", and −2 gets a half tick.
            if (part % 4 == 0)
            {
                howBig = Thickness;

            }
            else if (part % 2 == 0)
            {
                howBig = Thickness / 2;
            }
            if (Orientation == Orientation.Horizontal)
                g.DrawLine(PenRuller, new Point(c, 0), new Point(c, howBig));
            else
                g.DrawLine(PenRuller, new Point(0, c), new Point(howBig, c));
            if (part % 4 == 0)
            {
                // The label is the tick index divided by 4, so tick 8 reads "2". Its x is moved
                // left by 7 plus 5 per character; on a horizontal ruler tick 40 at c = 200 draws
                // "10" at x 183.
                var i = (part / 4).ToString();
                if (Orientation == Orientation.Horizontal)
                    g.DrawString(i, Font, Brushes.Black, new Point(c - 7 - 5 * i.Length, Thickness - 15));
                else
                    g.DrawString(i, Font, Brushes.Black, new Point(Thickness - 5 - 5 * i.Length, c - 15));
            }
        }
    }
}
