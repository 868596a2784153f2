using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace LabelDesigner
{
    /// <summary>
    /// Draws and fills rectangles whose corners are quarter circles of the given radius.
    /// </summary>
    internal static class RoundedRectangles
    {
        public static void FillRoundedRectangle(Graphics graphics, Brush brush, RectangleF bounds, float radius)
        {
            using (GraphicsPath path = CreatePath(bounds, radius))
            {
                graphics.FillPath(brush, path);
            }
        }

        public static void DrawRoundedRectangle(Graphics graphics, Pen pen, RectangleF bounds, float radius)
        {
            using (GraphicsPath path = CreatePath(bounds, radius))
            {
                graphics.DrawPath(pen, path);
            }
        }

        private static GraphicsPath CreatePath(RectangleF bounds, float radius)
        {
            // The radius can be no more than half the shorter side, or the arcs would overlap.
            float diameter = Math.Max(0, Math.Min(radius * 2, Math.Min(bounds.Width, bounds.Height)));
            GraphicsPath path = new GraphicsPath();
            if (diameter <= 0)
            {
                path.AddRectangle(bounds);
                return path;
            }
            path.AddArc(bounds.Left, bounds.Top, diameter, diameter, 180, 90);
            path.AddArc(bounds.Right - diameter, bounds.Top, diameter, diameter, 270, 90);
            path.AddArc(bounds.Right - diameter, bounds.Bottom - diameter, diameter, diameter, 0, 90);
            path.AddArc(bounds.Left, bounds.Bottom - diameter, diameter, diameter, 90, 90);
            path.CloseFigure();
            return path;
        }
    }

    /// <summary>
    /// The four page margins a label was created with.
    /// </summary>
    [Serializable]
    public class PageMargins
    {
        public PageMargins(float top, float left, float right, float bottom)
        {
            Top = top;
            Left = left;
            Right = right;
            Bottom = bottom;
        }

        public float Top { get; }

        public float Left { get; }

        public float Right { get; }

        public float Bottom { get; }
    }
}
