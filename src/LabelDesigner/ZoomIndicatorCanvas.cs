/*
 * Shows the zoom percentage as a fading badge after each zoom change. The Zoom setter stamps the
 * time and starts a 50 ms timer whose ticks repaint the canvas. Each paint within two seconds of
 * the stamp draws the badge, with opacity falling linearly to none. The timer stops itself once
 * the two seconds have passed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace LabelDesigner
{
    internal abstract class ZoomIndicatorCanvas : RulerCanvas
    {
        /// <summary>
        /// MinValue makes the elapsed time huge at start, so no badge shows before the first zoom
        /// change.
        /// </summary>
        private DateTime lastZoomChange = DateTime.MinValue;

        private readonly TimeSpan indicatorDuration = TimeSpan.FromSeconds(2);

        private readonly Timer fadeTimer
            = new Timer
            {
                Interval = 50,
                Enabled = false
            };

        protected ZoomIndicatorCanvas()
        {
            fadeTimer.Tick += FadeTimer_Tick;
        }

        private void FadeTimer_Tick(object sender, EventArgs e)
        {
            // Refresh comes before the stop test, so the last tick repaints once after the two
            // seconds, and that paint leaves the badge out.
            Refresh();

            if (DateTime.Now - lastZoomChange > indicatorDuration)
            {
                fadeTimer.Enabled = false;
            }
        }

        public override double Zoom
        {
            get => base.Zoom;
            set
            {
                base.Zoom = value;

                lastZoomChange = DateTime.Now;
                fadeTimer.Enabled = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            var elapsed = DateTime.Now - lastZoomChange;

            if (elapsed < indicatorDuration)
            {
                const int margin = 10;
                // Zoom 1.25 gives 125 for the format from the string table.
                var text = string.Format(StringTable.DecodeString(39932), (int)System.Math.Round(Zoom * 100));
                using var font = new Font(Font.FontFamily, 16f);
                var textSize = e.Graphics.MeasureString(text, font);

                var location = new PointF(
                    e.Graphics.ClipBounds.Width - textSize.Width - margin,
                    RulerControl.Thickness + margin);

                // Alpha falls from 255 at zero elapsed time; at 500 ms it is (1 - 0.25) * 255 =
                // 191.25, rounded to 191.
                var alpha = (int)Math.Round((1 - elapsed.TotalMilliseconds / indicatorDuration.TotalMilliseconds) * 255);

                using (var brush = new SolidBrush(Color.FromArgb(alpha, SystemColors.Info)))
                {
                    RoundedRectangles.FillRoundedRectangle(
                        e.Graphics, brush,
                        new RectangleF(location.X, location.Y, textSize.Width, textSize.Height), 5);
                }

                using (var brush = new SolidBrush(Color.FromArgb(alpha, SystemColors.InfoText)))
                using (var pen = new Pen(brush))
                {
                    RoundedRectangles.DrawRoundedRectangle(
                        e.Graphics, pen,
                        new RectangleF(location.X, location.Y, textSize.Width, textSize.Height), 5);

                    e.Graphics.DrawString(text, font, brush, location);
                }
            }
        }
    }
}
