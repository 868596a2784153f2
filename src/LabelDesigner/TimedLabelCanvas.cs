/*
 * The concrete canvas at the end of the layered canvas chain. It times each full paint of the
 * layers below and logs it, and it swaps sets of components in the label's main container between
 * change notifications.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    internal class TimedLabelCanvas : ZoomIndicatorCanvas
    {
        public TimedLabelCanvas()
        {
        }

        public override Com.Renvonex.Designer.Components.CLabel LabelComponent
        {
            get => base.LabelComponent;
            set
            {
                base.LabelComponent = value;
                Refresh();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The stopwatch wraps only the base paint, which covers every layer's drawing.
            var stopwatch = Stopwatch.StartNew();
            base.OnPaint(e);
            stopwatch.Stop();

            LogElapsedTime(StringTable.DecodeString(39953), stopwatch, false);
        }

        public void ReplaceComponents(IList<ILabelComponent> removed, IList<ILabelComponent> added)
        {
            OnChanging(System.EventArgs.Empty);

            // Removals run before additions, so a component in both lists ends up in the
            // container; the selection is then cleared and the canvas repainted.
            foreach (var control in removed)
            {
                LabelComponent.MainContainer.GetControls().Remove(control);
            }

            foreach (var component in added)
            {
                LabelComponent.MainContainer.AddControl(component);
            }

            OnChanged(System.EventArgs.Empty);
            ClearSelection();
            Refresh();
        }
    }
}
