/*
 * Tracks which components of the current label are selected and draws the selection on top of the
 * label image that the base canvas paints. Screen rectangles come from GetComponentBounds, which
 * turns a component's label coordinates, rendered size and rotation into canvas pixels; GetHandles
 * and OnPaint both build on it. The selected list is shared state: the LabelComponent setter
 * empties it, and the add, select and delete methods replace or empty it and then raise
 * SelectionChanged. Methods that change the label's contents call OnChanging before the change and
 * OnChanged after it, and Refresh in between so the rendered image shows the change.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;

namespace LabelDesigner
{
    internal abstract class SelectionCanvas : ZoomableLabelCanvas
    {
        public event EventHandler SelectionChanged;
        
        private readonly IList<ILabelComponent> selectedControls = new List<ILabelComponent>();
        /// <summary>
        /// One static pen shared by all canvases; the 1,1 pattern alternates one pixel drawn and
        /// one pixel skipped.
        /// </summary>
        protected static readonly Pen DashedPen = new Pen(Color.Black, 1) {DashPattern = new float[]{1,1}} ;
        
        public IList<ILabelComponent> SelectedControls
        {
            get { return selectedControls; }
        }

        public IList<ILabelComponent> UnselectedControls
        {
            // Builds a new list on each call, so callers may change it freely; LINQ Except also
            // drops duplicates.
            get { return LabelComponent.MainContainer.GetControls().Except(SelectedControls).ToList(); }
        }

        public override CLabel LabelComponent
        {
            get { return base.LabelComponent; }
            set
            {
                base.LabelComponent = value;
                // Cleared after the base setter has swapped in the new label, so no selection from
                // the previous label remains.
                SelectedControls.Clear();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Every selected component gets a dashed frame; what is drawn at its edges depends on
            // the selection size.
            foreach (var control in SelectedControls)
            {
                var selectedControl = (AComponent)control;

                /* Skip the label itself. */
                if (selectedControl is CLabel)
                {
                    continue;
                }

                /* Paint selection rectangle. */
                var controlRectangle = GetComponentBounds(selectedControl);
                e.Graphics.DrawRectangle(DashedPen, controlRectangle);

                /* Paint anchor areas. */
                var anchorAreas = new List<Rectangle>();

                /* For a multi selection, the anchors disappear. */
                var rotatable = selectedControl as IRotatable;
                // Handles are drawn only when exactly one rotatable component is selected;
                // otherwise a single small marker shows the component's origin corner.
                if (rotatable != null && SelectedControls.Count == 1)
                {
                    foreach (var handle in GetHandles(rotatable))
                    {
                        anchorAreas.Add(handle.Rectangle);
                    }
                }
                else
                {
                    var anchorPoint = new Point();

                    // The marker goes on the corner that matches the rotation, the same corner
                    // GetComponentBounds shifts the rectangle away from. Any other rotation value
                    // leaves the point at 0,0.
                    switch (selectedControl.Rotation)
                    {
                        case FieldRotation.NORMAL:
                            anchorPoint = new Point(controlRectangle.Left, controlRectangle.Top);
                            break;
                        case FieldRotation.ROTATED_90_DEGREES:
                            anchorPoint = new Point(controlRectangle.Right, controlRectangle.Top);
                            break;
                        case FieldRotation.INVERTED_180_DEGREES:
                            anchorPoint = new Point(controlRectangle.Right, controlRectangle.Bottom);
                            break;
                        case FieldRotation.BOTTOM_UP_270_DEGREES:
                            anchorPoint = new Point(controlRectangle.Left, controlRectangle.Bottom);
                            break;
                    }

                    // Moves the 4 by 4 marker so it starts 3 pixels up and left of the chosen
                    // corner.
                    anchorPoint.Offset(new Point(-3,-3));

                    anchorAreas.Add(new Rectangle(anchorPoint, new Size(4, 4)));
                }

                foreach (var anchorArea in anchorAreas)
                {
                    e.Graphics.FillRectangle(Brushes.White, anchorArea);
                    e.Graphics.DrawRectangle(Pens.Black, anchorArea);
                }
            }
        }

        protected virtual void OnSelectionChanged(EventArgs e)
        {
            SelectionChanged?.Invoke(this, e);
        }

        protected Rectangle GetComponentBounds(ILabelComponent control)
        {
            if (control is AComponent)
            {
                // RenderedWidth and RenderedHeight are divided by 3 to bring them to label units,
                // matching the threefold render in RenderLabel, then scaled by Zoom. Example: Left
                // 50, RenderedWidth 300, Zoom 2 gives x 100 and width 200.
                var rect = new Rectangle(new Point((int)Math.Round(control.Left * Zoom), (int)Math.Round(control.Top * Zoom)), new Size((int)Math.Round(((AComponent)control).RenderedWidth/3.0f * Zoom), (int)Math.Round(((AComponent)control).RenderedHeight / 3.0f * Zoom)));
                // Rotated components grow away from their Left and Top point, so the rectangle is
                // shifted back: left by its width for 90 degrees, up and left for 180, up for 270.
                if (((AComponent)control).Rotation == FieldRotation.ROTATED_90_DEGREES)
                    rect.Offset(-(int)Math.Round(((AComponent)control).RenderedWidth / 3f * Zoom), 0);
                else if (((AComponent)control).Rotation == FieldRotation.INVERTED_180_DEGREES)
                    rect.Offset(-(int)Math.Round(((AComponent)control).RenderedWidth / 3f * Zoom), -(int)Math.Round(((AComponent)control).RenderedHeight / 3f * Zoom));
                else if (((AComponent)control).Rotation == FieldRotation.BOTTOM_UP_270_DEGREES)
                    rect.Offset(0, -(int)Math.Round(((AComponent)control).RenderedHeight / 3f * Zoom));

                /* Add control offset. */
                rect.Offset(LabelWrapper.Location);

                /* If the object is a line, make surrounding rectangle a bit larger so the highlighted area is visible. */
                if (control is CLine)
                {
                    // Inflating by 2 adds 2 pixels on every side, so a thin line still gets a
                    // visible frame.
                    rect.Inflate(new Size(2, 2));
                }

                /* If the object is a barcode, make surrounding rectangle a bit larger so the highlighted area is visible. */
                if (control is ALinearBarcode)
                {
                    // Barcodes get the larger frame only when they are the sole selection.
                    if (SelectedControls.Count == 1)
                    {
                        rect.Inflate(new Size(2, 2));
                    }
                }

                return rect;
            }
            // Anything that is not an AComponent has no screen bounds and gets an empty rectangle.
            return Rectangle.Empty;
        }

        protected ICollection<SelectionHandle> GetHandles(IRotatable control)
        {
            // Each handle is a 6 by 6 square centred on an edge midpoint or a corner of the
            // bounds.
            const int anchorRadius = 3;

            ICollection<SelectionHandle> anchors =  new List<SelectionHandle>();

            var controlRectangle = GetComponentBounds(control);

            // The checks are independent, so a component that implements several of these types
            // collects the handles of each, from two up to eight.
            if (control is IRenderable)
            {
                anchors.Add(new SelectionHandle(AnchorStyles.Top, new Rectangle(controlRectangle.Left + controlRectangle.Width/2 - anchorRadius, controlRectangle.Top - anchorRadius, anchorRadius*2, anchorRadius*2)));
                anchors.Add(new SelectionHandle(AnchorStyles.Bottom, new Rectangle(controlRectangle.Left + controlRectangle.Width / 2 - anchorRadius, controlRectangle.Bottom - anchorRadius, anchorRadius*2, anchorRadius*2)));
            }
            if (control is HorizontalHandleTarget)
            {
                anchors.Add(new SelectionHandle(AnchorStyles.Left, new Rectangle(controlRectangle.Left - anchorRadius, controlRectangle.Top + controlRectangle.Height/2 - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
                anchors.Add(new SelectionHandle(AnchorStyles.Right, new Rectangle(controlRectangle.Right - anchorRadius, controlRectangle.Top + controlRectangle.Height / 2 - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
            }
            if (control is CornerHandleTarget)
            {
                anchors.Add(new SelectionHandle(AnchorStyles.Top | AnchorStyles.Left, new Rectangle(controlRectangle.Left - anchorRadius, controlRectangle.Top - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
                anchors.Add(new SelectionHandle(AnchorStyles.Top | AnchorStyles.Right, new Rectangle(controlRectangle.Right - anchorRadius, controlRectangle.Top - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
                anchors.Add(new SelectionHandle(AnchorStyles.Bottom | AnchorStyles.Left, new Rectangle(controlRectangle.Left - anchorRadius, controlRectangle.Bottom - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
                anchors.Add(new SelectionHandle(AnchorStyles.Bottom | AnchorStyles.Right, new Rectangle(controlRectangle.Right - anchorRadius, controlRectangle.Bottom - anchorRadius, anchorRadius * 2, anchorRadius * 2)));
            }
            return anchors;
        }
        
        protected void AddComponent(AComponent control, Point coordinates)
        {
            // Changing is raised before the component enters the container, so listeners see the
            // label as it was.
            OnChanging(EventArgs.Empty);

            // Refresh follows so the new component is in the rendered image before it is selected
            // and Changed is raised.
            LabelComponent.MainContainer.AddControl(control, coordinates);

            /* Refresh. */
            Refresh();

            /* Set selected. */
            SelectComponent(control);
            
            OnChanged(EventArgs.Empty);
        }

        protected void AddBarcode(ABarcode.ZebraBarcodeStyle preset, Point coordinates)
        {
            OnChanging(EventArgs.Empty);

            // The container builds the barcode from the preset and returns it, so that instance is
            // the one selected.
            var barcode = LabelComponent.MainContainer.AddBarcode(preset, coordinates);

            /* Refresh. */
            Refresh();

            /* Set selected. */
            SelectComponent(barcode);
            
            OnChanged(EventArgs.Empty);
        }

        public void SelectAll()
        {
            SelectedControls.Clear();

            foreach (var control in LabelComponent.MainContainer.GetControls())
            {
                // Every component in the container is cast to AComponent; a component of another
                // type throws here.
                var c = (AComponent)control;
                SelectedControls.Add(c);
            }
            
            Invalidate();
            OnSelectionChanged(EventArgs.Empty);
        }

        public void SelectComponent(AComponent control)
        {
            // Replaces the whole selection with one component; Invalidate only schedules a repaint
            // of the frames, with no re-render of the label.
            SelectedControls.Clear();
            SelectedControls.Add(control);

            Invalidate();
            OnSelectionChanged(EventArgs.Empty);
        }
        
        public void ClearSelection()
        {
            SelectedControls.Clear();

            Invalidate();
            OnSelectionChanged(EventArgs.Empty);
        }

        public void DeleteSelected()
        {
            // Each selected component is removed from the container, then the selection is
            // emptied, so nothing deleted stays selected.
            OnChanging(EventArgs.Empty);

            foreach (var control in SelectedControls)
            {
                LabelComponent.MainContainer.GetControls().Remove((AComponent) control);
            }

            SelectedControls.Clear();

            /* Refresh. */
            Refresh();
            // SelectionChanged is raised before Changed, after the refreshed image no longer shows
            // the removed components.
            OnSelectionChanged(EventArgs.Empty);
            OnChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Pairs a handle's screen square with the edges or corner it stands for; both values are
        /// set once in the constructor.
        /// </summary>
        protected class SelectionHandle
        {
            public SelectionHandle(AnchorStyles anchorStyle, Rectangle rectangle)
            {
                AnchorStyle = anchorStyle;
                Rectangle = rectangle;
            }

            public AnchorStyles AnchorStyle { get; private set; }

            public Rectangle Rectangle { get; private set; }
        }
    }
}
