/*
 * Draws the rubber band of a drag-select. While mouse editing, and neither moving nor resizing, it
 * outlines with a dashed pen each component lying wholly inside the rectangle between the drag
 * start and current points. It then fills that rectangle half-transparently and borders it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    internal abstract class RubberBandCanvas : DragSelectionCanvas
    {
        protected RubberBandCanvas()
        {
        }

        /// <summary>
        /// Static, so one pen and brush serve every canvas instead of being created per paint.
        /// </summary>
        private static readonly Pen selectionBorderPen = new Pen(Brushes.DodgerBlue, 1f);

        private static readonly Color selectionFillColor = Color.FromArgb(128, Color.AliceBlue);
        private static readonly Brush selectionFillBrush = new SolidBrush(selectionFillColor);

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (IsMouseEditing)
            {
                if (!isMoving && !isResizeStarted)
                {
                    // Draw a selection rectangle
                    var selection = new Rectangle(
                        Math.Min(dragStartPoint.X, dragCurrentPoint.X),
                        Math.Min(dragStartPoint.Y, dragCurrentPoint.Y),
                        Math.Abs(dragStartPoint.X - dragCurrentPoint.X),
                        Math.Abs(dragStartPoint.Y - dragCurrentPoint.Y));

                    // Highlight all components that are within selection rectangle
                    foreach (ILabelComponent ic in LabelComponent.MainContainer.GetControls())
                    {
                        // Every control in the main container must be an AComponent, or this cast
                        // throws.
                        var component = (AComponent)ic;
                        var bounds = GetComponentBounds(component);

                        // Contains needs the whole bounds inside, so a partly covered component is
                        // not highlighted.
                        if (selection.Contains(bounds))
                        {
                            e.Graphics.DrawRectangle(SelectionCanvas.DashedPen, bounds);
                        }
                    }

                    // Draw actual rectangle
                    e.Graphics.FillRectangle(selectionFillBrush, selection);
                    e.Graphics.DrawRectangle(selectionBorderPen, selection);
                }
            }
        }
    }
}
