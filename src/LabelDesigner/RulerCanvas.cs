/*
 * Adds rulers along the top and left edges, each offset by the ruler thickness so a square is left
 * in the top-left corner. Each paint draws both rulers in the label's unit, marks the cursor
 * position on them, and then covers that corner. Label, zoom and size changes are passed on to
 * both rulers.
 */
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;

namespace LabelDesigner
{
    internal abstract class RulerCanvas : RubberBandCanvas
    {
        protected readonly RulerControl horizontalRuler
            = new RulerControl
            {
                Orientation = Orientation.Horizontal,
                Location = new Point(RulerControl.Thickness, 0)
            };

        protected readonly RulerControl verticalRuler
            = new RulerControl
            {
                Orientation = Orientation.Vertical,
                Location = new Point(0, RulerControl.Thickness)
            };

        protected RulerCanvas()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            horizontalRuler.DrawWithUnit(e, LabelComponent.UOM);
            verticalRuler.DrawWithUnit(e, LabelComponent.UOM);

            // Cursor.Position is in screen coordinates, so it is converted before the test; the
            // marks are drawn only while the pointer is over the canvas.
            var cursorLocation = PointToClient(Cursor.Position);

            if (ClientRectangle.Contains(cursorLocation))
            {
                e.Graphics.DrawLine(Pens.DarkGray, new Point(cursorLocation.X, 0), new Point(cursorLocation.X, RulerControl.Thickness));
                e.Graphics.DrawLine(Pens.DarkGray, new Point(0, cursorLocation.Y), new Point(RulerControl.Thickness, cursorLocation.Y));
            }

            // Fill UL rectangle with solid color (cover both rulers UL corners)
            e.Graphics.FillRectangle(SystemBrushes.Control, new Rectangle(0, 0, horizontalRuler.Left, verticalRuler.Top));
        }

        public override Com.Renvonex.Designer.Components.CLabel LabelComponent
        {
            get => base.LabelComponent;
            set
            {
                base.LabelComponent = value;

                // LabelWrapper is read after the base setter has run, so both rulers get the value
                // the new label leaves.
                horizontalRuler.Target =
                    verticalRuler.Target = LabelWrapper;
            }
        }

        public override double Zoom
        {
            get => base.Zoom;
            set
            {
                base.Zoom = value;

                horizontalRuler.Scale = value;
                verticalRuler.Scale = value;
            }
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);

            // The rulers fill what is left past their offset: with a thickness of 20, an
            // 800-pixel-wide canvas gets a 780-pixel horizontal ruler.
            horizontalRuler.Width = Width - horizontalRuler.Left;
            verticalRuler.Height = Height - verticalRuler.Top;
        }
    }
}
