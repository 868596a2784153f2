using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using log4net;

namespace LabelDesigner
{
    /// <summary>
    /// Double-buffered control with a zoom factor; a change of zoom repaints it.
    /// </summary>
    internal abstract class ZoomableControl : Control
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private double zoom = 1;

        protected ZoomableControl()
        {
            DoubleBuffered = true;
            SetStyle(ControlStyles.Selectable | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            TabStop = true;
        }

        public virtual double Zoom
        {
            get { return zoom; }
            set
            {
                zoom = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Writes the stopwatch's elapsed time to the debug log; restart starts it again at zero.
        /// </summary>
        protected void LogElapsedTime(string message, Stopwatch stopwatch, bool restart)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug(string.Format("{0} {1} ms", message, stopwatch.ElapsedMilliseconds));
            }
            if (restart)
            {
                stopwatch.Restart();
            }
        }
    }
}
