/*
 * Shows a label as a cached bitmap on a scrollable, zoomable surface. A hidden child control
 * carries the label in its Tag and holds its on-screen position and size; painting draws the
 * cached image at that position with a black border. The image is rebuilt whenever the label or
 * the zoom is set and on each Refresh: the label is rendered at three times its size, then scaled
 * down to the zoom. Changing and Changed let derived classes announce edits around changes to the
 * label.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;

namespace LabelDesigner
{
    internal abstract class ZoomableLabelCanvas : ZoomableControl
    {
        public event EventHandler Changing;
        public event EventHandler Changed;

        private Image labelImage;

        protected Control LabelWrapper { get; private set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var labelRectangle = new Rectangle(LabelWrapper.Left, LabelWrapper.Top, LabelWrapper.Width, LabelWrapper.Height);
            // The image is drawn at its own pixel size at the wrapper's location; the border uses
            // the wrapper's size.
            e.Graphics.DrawImageUnscaled(labelImage, labelRectangle);
            e.Graphics.DrawRectangle(Pens.Black, labelRectangle);
        }

        public virtual CLabel LabelComponent
        {
            get { return LabelWrapper.Tag as CLabel; }
            set
            {
                if (LabelWrapper != null)
                {
                    Controls.Remove(LabelWrapper);
                    LabelWrapper.Dispose();
                }

                // The wrapper is never visible and serves only to store the label and its bounds.
                // It is centred with integer division, e.g. canvas width 800 and label width 400
                // give Left 200, and sized unzoomed until Refresh applies Zoom.
                LabelWrapper = new Control
                {
                    Tag = value,
                    Left = Width / 2 - value.Width / 2,
                    Top = Height / 2 - value.Height / 2,
                    Width = value.Width,
                    Height = value.Height,
                    Visible = false
                };
                Controls.Add(LabelWrapper);

                RenderLabel();
            }
        }

        public override double Zoom
        {
            get { return base.Zoom; }
            set
            {
                // Only the image is rebuilt here; the wrapper keeps its size until Refresh.
                base.Zoom = value;
                RenderLabel();
            }
        }

        protected virtual void OnChanging(EventArgs e)
        {
            Changing?.Invoke(this, e);
        }

        protected virtual void OnChanged(EventArgs e)
        {
            Changed?.Invoke(this, e);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);

            /* Keep the label centred. */
            if (LabelWrapper != null)
            {
                // Re-centring on each resize also discards any offset made by ScrollBy.
                LabelWrapper.Left = Width / 2 - LabelWrapper.Width / 2;
                LabelWrapper.Top = Height / 2 - LabelWrapper.Height / 2;
            }
        }

        public override void Refresh()
        {
            // The wrapper is resized to the zoomed label before re-rendering, so the border and
            // selection frames match the new image.
            LabelWrapper.Width = (int)Math.Round(LabelComponent.Width * Zoom);
            LabelWrapper.Height = (int)Math.Round(LabelComponent.Height * Zoom);

            RenderLabel();

            base.Refresh();
        }

        /// <summary>
        /// Renders the label at full size and scales it to the current zoom.
        /// </summary>
        private void RenderLabel()
        {
            if (labelImage != null)
            {
                labelImage.Dispose();
            }

            var stopwatch = Stopwatch.StartNew();

            // Rendering at three times the label size, e.g. 200 units giving 600 pixels, is what
            // GetComponentBounds undoes by dividing rendered sizes by 3.
            var fullSizeImage = new Bitmap((int)Math.Round(LabelComponent.Width * 3f), (int)Math.Round(LabelComponent.Height * 3f));
            using (var graphics = Graphics.FromImage(fullSizeImage))
            {
                LabelComponent.Render(graphics, Point.Empty);
            }

            stopwatch.Stop();
            LogElapsedTime(StringTable.DecodeString(39698), stopwatch, false);
            stopwatch.Restart();

            // The zoomed size is cast, not rounded, so width 200 at zoom 1.5 gives a 300 pixel
            // image.
            labelImage = new Bitmap((int)(LabelComponent.Width * Zoom), (int)(LabelComponent.Height * Zoom));
            using (var graphics = Graphics.FromImage(labelImage))
            {
                graphics.InterpolationMode = InterpolationMode.Low;
                graphics.DrawImage(fullSizeImage, new Rectangle(Point.Empty, labelImage.Size), new Rectangle(Point.Empty, fullSizeImage.Size), GraphicsUnit.Pixel);
            }

            fullSizeImage.Dispose();

            stopwatch.Stop();
            LogElapsedTime(StringTable.DecodeString(39733), stopwatch, false);
        }

        public void ScrollBy(ScrollOrientation orientation, int amount)
        {
            if (orientation == ScrollOrientation.HorizontalScroll)
            {
                // A positive amount moves the label left or up; Invalidate repaints, and selection
                // frames follow because they add LabelWrapper.Location.
                LabelWrapper.Left -= amount;
            }
            else
            {
                LabelWrapper.Top -= amount;
            }

            Invalidate();
        }
    }
}
