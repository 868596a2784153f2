/*
 * Adds Shift-constrained moving to the selection canvas. A press under the move cursor records the
 * primary selected component and its bounds as an anchor. Shift, caught in ProcessCmdKey while
 * mouse editing, raises a flag that only a Shift key-up lowers. While that flag, the button and
 * the move cursor are all present, each move locks the selection to one axis, either through
 * ConstrainDrag or by shifting every selected control back onto the anchor's row or column.
 * Painting adds guide lines wherever the anchor's top or left still matches.
 */
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    internal abstract class DragSelectionCanvas : SelectionCanvas2
    {
        /// <summary>
        /// Reference component for axis locking and its bounds at press time; both are refreshed
        /// only by a press under the move cursor.
        /// </summary>
        private AComponent anchorComponent;

        private Rectangle anchorBounds;

        private bool isShiftDragging = false;

        protected DragSelectionCanvas()
        {
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            // The base handler runs first, so this checks the cursor it leaves; with no primary
            // selection the anchor becomes null and anchorBounds keeps its old value.
            if (Cursor == Cursors.SizeAll)
            {
                anchorComponent = GetPrimarySelection();

                if (anchorComponent != null)
                {
                    anchorBounds = GetComponentBounds(anchorComponent);
                }
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // Only a move under way is constrained: the anchor is set on a SizeAll press, and
            // Shift still held after the button is released must not move the selection.
            if (isShiftDragging && isMouseDown && Cursor == Cursors.SizeAll)
            {
                var bounds = GetComponentBounds(anchorComponent);
                // Example with SnapThreshold taken as 10: moving 30 across and 5 down fails the
                // first test, so Top is pulled back to the anchor's row, and passes the second, so
                // ConstrainDrag handles the horizontal move.
                int distanceX = Distance(dragStartPoint.X, e.X);
                int distanceY = Distance(dragStartPoint.Y, e.Y);

                // When the pointer has moved less than SnapThreshold horizontally, or further
                // vertically than horizontally, the move is locked to the vertical axis;
                // otherwise the selection's Y is pulled back to the anchor's.
                if (distanceX < SnapThreshold || distanceY > distanceX)
                {
                    ConstrainDrag(Orientation.Vertical, e);
                }
                else
                {
                    // The same offset goes to every selected Top, so the anchor returns to its
                    // pressed row and the controls keep their spacing; pressed at Y 40 and now at
                    // 52 gives -12 each.
                    var offset = anchorBounds.Y - bounds.Y;

                    foreach (AComponent control in SelectedControls)
                    {
                        control.Top += offset;
                    }
                }

                // The same test on the other axis, so a small or lesser vertical movement locks the
                // move to horizontal; a tie goes to horizontal.
                if (distanceY < SnapThreshold || distanceX >= distanceY)
                {
                    ConstrainDrag(Orientation.Horizontal, e);
                }
                else
                {
                    var xOffset = anchorBounds.X - bounds.X;

                    foreach (AComponent control in SelectedControls)
                    {
                        control.Left += xOffset;
                    }
                }

                Refresh();
                // The flag is raised only around this base call, after the adjusted positions are
                // repainted, so it affects nothing else.
                isUpdateSuspended = true;
                base.OnMouseMove(e);
                isUpdateSuspended = false;
            }
            else
            {
                base.OnMouseMove(e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);

            if (e.KeyCode == Keys.Shift || e.KeyCode == Keys.ShiftKey)
            {
                isShiftDragging = false;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (IsMouseEditing)
            {
                // While mouse editing, any key combination containing Shift is consumed here and
                // never reaches the base key handling.
                if ((keyData & Keys.Shift) == Keys.Shift)
                {
                    isShiftDragging = true;
                    return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // When the top still equals the anchor's, lines at the top and bottom edges span both
            // rectangles: anchor X 10 to 50 and current 80 to 120 give lines from 10 to 120. The
            // left-edge case works the same way vertically, and both are drawn when neither edge
            // moved.
            if (isShiftDragging)
            {
                var bounds = GetComponentBounds(anchorComponent);

                if (bounds.Top == anchorBounds.Top)
                {
                    var topLeft = new Point(
                        System.Math.Min(bounds.Left, anchorBounds.Left),
                        bounds.Top);

                    var topRight = new Point(
                        System.Math.Max(bounds.Right, anchorBounds.Right),
                        bounds.Top);

                    var bottomLeft = new Point(
                        System.Math.Min(bounds.Left, anchorBounds.Left),
                        bounds.Bottom);

                    var bottomRight = new Point(
                        System.Math.Max(bounds.Right, anchorBounds.Right),
                        bounds.Bottom);

                    e.Graphics.DrawLine(GuidePen, topLeft, topRight);
                    e.Graphics.DrawLine(GuidePen, bottomLeft, bottomRight);
                }

                if (bounds.Left == anchorBounds.Left)
                {
                    var leftTop = new Point(
                        bounds.Left,
                        System.Math.Min(bounds.Top, anchorBounds.Top));

                    var leftBottom = new Point(
                        bounds.Left,
                        System.Math.Max(bounds.Bottom, anchorBounds.Bottom));

                    var rightTop = new Point(
                        bounds.Right,
                        System.Math.Min(bounds.Top, anchorBounds.Top));

                    var rightBottom = new Point(
                        bounds.Right,
                        System.Math.Max(bounds.Bottom, anchorBounds.Bottom));

                    e.Graphics.DrawLine(GuidePen, leftTop, leftBottom);
                    e.Graphics.DrawLine(GuidePen, rightTop, rightBottom);
                }
            }
        }
    }
}
