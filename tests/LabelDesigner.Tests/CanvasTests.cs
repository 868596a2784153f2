/*
 * Exercises the label canvas by sending it synthetic input. DrivenCanvas, a subclass of
 * TimedLabelCanvas, calls its protected mouse, drag and key handlers directly. It gives points
 * relative to the label's top-left corner in client coordinates. Each test builds a CLabel, adds
 * components to its main container, and wraps the label in a DrivenCanvas. It then checks the
 * selection, the components' locations and sizes, and the on-screen bounds the canvas computes.
 * Every test body runs through Ui.Run.
 */
using System.Drawing;
using System.Linq;
using System.Printing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;
using Xunit;

namespace LabelDesigner.Tests
{
    /// <summary>
    /// Drives the concrete canvas with the mouse and drag events a window would send it.
    /// </summary>
    internal class DrivenCanvas : TimedLabelCanvas
    {
        public DrivenCanvas(CLabel label)
        {
            // The canvas is never shown on a form, so CreateControl forces its handle into being
            // before any event is fed to it.
            Size = new Size(600, 800);
            LabelComponent = label;
            CreateControl();
        }

        /// <summary>
        /// Origin is the label wrapper's location, in client coordinates. At adds an offset to it
        /// without scaling, so under zoom 2 the point At(240, 160) lands on label point (120, 80).
        /// </summary>
        public Point Origin => LabelWrapper.Location;

        public Point At(int x, int y) => new Point(Origin.X + x, Origin.Y + y);

        public void Drop(string componentType, Point client)
        {
            // Drag-and-drop events carry screen coordinates, so the client point is converted
            // first.
            Point screen = PointToScreen(client);
            var data = new DataObject(new ComponentDescriptor(componentType));
            OnDragDrop(new DragEventArgs(data, 0, screen.X, screen.Y, DragDropEffects.Copy, DragDropEffects.Copy));
        }

        public void Drag(Point from, Point to, bool shift = false)
        {
            // The sequence is a hover, a press, an optional Shift, a move to the midpoint and the
            // final point sent twice, then the release. For example, (70,65) to (100,85) moves
            // through (85,75).
            Hover(from);
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, from.X, from.Y, 0));
            if (shift)
            {
                // Shift pressed once the button is down, and held until the test ends.
                var message = new Message();
                // Shift is sent through ProcessCmdKey with both the key code and the modifier flag
                // set.
                ProcessCmdKey(ref message, Keys.ShiftKey | Keys.Shift);
            }
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, (from.X + to.X) / 2, (from.Y + to.Y) / 2, 0));
            // A resize follows the mouse one event late, so the last point is sent twice.
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, to.X, to.Y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, to.X, to.Y, 0));
        }

        /// <summary>
        /// Unlike PressAndRelease, this still sends a hover and three moves, all at the same point,
        /// around the press.
        /// </summary>
        public void ClickAt(Point at) => Drag(at, at);

        /// <summary>
        /// A click with no mouse move between press and release.
        /// </summary>
        public void PressAndRelease(Point at)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, at.X, at.Y, 0));
        }

        public void Hover(Point at) => OnMouseMove(new MouseEventArgs(MouseButtons.None, 0, at.X, at.Y, 0));

        /// <summary>
        /// Exposes the protected GetComponentBounds, which returns client coordinates that include
        /// the origin, zoom and rotation.
        /// </summary>
        public Rectangle BoundsOf(ILabelComponent component) => GetComponentBounds(component);
    }

    public class CanvasTests
    {
        private static CLabel NewLabel() => new CLabel(4, 6, 0, 0, 0, 0, PageOrientation.Portrait);

        [Fact]
        public void DropAddsTheToolboxComponentAtTheDropPoint() => Ui.Run(() =>
        {
            var canvas = new DrivenCanvas(NewLabel());
            canvas.Drop(StringTable.DecodeString(28884), canvas.At(100, 50));

            var text = Assert.IsType<CStaticText>(canvas.LabelComponent.GetControls().Single());
            // AddControl moves the drop point 8 up and left.
            Assert.Equal(new Point(92, 42), text.Location);
            // The first static text on a label is named Text_1, and the dropped component becomes
            // the only selection.
            Assert.Equal("Text_1", text.Text);
            Assert.Same(text, canvas.SelectedControls.Single());
        });

        [Fact]
        public void ClickRubberBandSelectAllAndDelete() => Ui.Run(() =>
        {
            var label = NewLabel();
            var rectangle = new CRectangle { Location = new Point(50, 50), Width = 40, Height = 30 };
            var line = new CLine { Location = new Point(50, 200), Length = 100 };
            label.MainContainer.AddControl(rectangle);
            label.MainContainer.AddControl(line);
            var canvas = new DrivenCanvas(label);

            // Point (70,65) falls inside the rectangle's area 50..90 by 50..80, and point
            // (300,400) is empty, so the second click clears the selection.
            canvas.ClickAt(canvas.At(70, 65));
            Assert.Same(rectangle, canvas.SelectedControls.Single());
            canvas.ClickAt(canvas.At(300, 400));
            Assert.Empty(canvas.SelectedControls);

            // Only what lies wholly inside the band is selected.
            canvas.Drag(canvas.At(40, 190), canvas.At(200, 220));
            // The band spans 40..200 by 190..220. It holds the 100-long line at (50,200) but
            // misses the rectangle at 50..90 by 50..80.
            Assert.Same(line, canvas.SelectedControls.Single());

            canvas.SelectAll();
            Assert.Equal(2, canvas.SelectedControls.Count);
            canvas.DeleteSelected();
            Assert.Empty(canvas.LabelComponent.GetControls());
        });

        [Fact]
        public void DragMovesTheSelection() => Ui.Run(() =>
        {
            var label = NewLabel();
            var rectangle = new CRectangle { Location = new Point(50, 50), Width = 40, Height = 30 };
            label.MainContainer.AddControl(rectangle);
            var canvas = new DrivenCanvas(label);
            canvas.ClickAt(canvas.At(70, 65));

            canvas.Drag(canvas.At(70, 65), canvas.At(100, 85));

            // The pointer moved by (30,20), so the rectangle goes from (50,50) to (80,70).
            Assert.Equal(new Point(80, 70), rectangle.Location);

            // Shift locks the move to the axis the pointer went further along.
            canvas.Drag(canvas.At(100, 85), canvas.At(130, 105), shift: true);
            // The move was (30,20); x is the larger part, so only x changes, from 80 to 110.
            Assert.Equal(new Point(110, 70), rectangle.Location);
            // Shift still held after the release: hovering moves nothing.
            canvas.Hover(canvas.At(100, 200));
            Assert.Equal(new Point(110, 70), rectangle.Location);
            // Releasing Shift through the protected OnKeyUp ends the axis lock before the zoomed
            // drag.
            Dialogs.Call(canvas, "OnKeyUp", new KeyEventArgs(Keys.ShiftKey));

            // Under zoom, steps of less than a unit add up.
            canvas.Zoom = 2;
            // Refresh lays the canvas out again at the new zoom before any point is computed.
            canvas.Refresh();
            canvas.Drag(canvas.At(240, 160), canvas.At(270, 160));
            // At zoom 2 each 15-pixel step is 7.5 label units, and the two steps add up to 15,
            // giving 110 + 15 = 125.
            Assert.Equal(new Point(125, 70), rectangle.Location);
        });

        [Fact]
        public void ClickOnTheSelectionOverAnotherItemKeepsTheSelection() => Ui.Run(() =>
        {
            var label = NewLabel();
            var selected = new CRectangle { Location = new Point(50, 50), Width = 40, Height = 30 };
            label.MainContainer.AddControl(selected);
            label.MainContainer.AddControl(new CRectangle { Location = new Point(70, 60), Width = 40, Height = 30 });
            var canvas = new DrivenCanvas(label);
            canvas.ClickAt(canvas.At(55, 55));
            Assert.Same(selected, canvas.SelectedControls.Single());

            // Point (80,70) lies in both rectangles, the selected one at 50..90 by 50..80 and the
            // other at 70..110 by 60..90. A press and release with no move leaves the selection
            // alone.
            canvas.PressAndRelease(canvas.At(80, 70));

            Assert.Same(selected, canvas.SelectedControls.Single());
        });

        [Fact]
        public void HandleResizeStopsAtTheMinimumSize() => Ui.Run(() =>
        {
            var label = NewLabel();
            var rectangle = new CRectangle { Location = new Point(50, 50), Width = 40, Height = 30 };
            label.MainContainer.AddControl(rectangle);
            var canvas = new DrivenCanvas(label);
            canvas.ClickAt(canvas.At(70, 65));

            // The bottom-right handle, then the top handle dragged past the bottom edge.
            canvas.Drag(canvas.At(90, 80), canvas.At(120, 100));
            // The handle at (90,80) moved by (30,20), so 40x30 becomes 70x50 and the rectangle
            // spans 50..120 by 50..100.
            Assert.Equal(new Size(70, 50), rectangle.Size);
            // The top handle sits at the middle of the top edge, (85,50). It is dragged to y =
            // 200, well past the bottom edge at 100.
            canvas.Drag(canvas.At(85, 50), canvas.At(85, 200));
            Assert.Equal(1, rectangle.Height);
            // The bottom edge stays at 100, so a one-unit height leaves the top at 99.
            Assert.Equal(99, rectangle.Top);
        });

        [Fact]
        public void BoundsOfARotatedComponentCoverItsDrawing() => Ui.Run(() =>
        {
            var label = NewLabel();
            var rectangle = new CRectangle { Location = new Point(100, 100), Width = 40, Height = 30 };
            label.MainContainer.AddControl(rectangle);
            var canvas = new DrivenCanvas(label);

            Assert.Equal(new Rectangle(canvas.At(100, 100), new Size(40, 30)), canvas.BoundsOf(rectangle));
            rectangle.Rotation = FieldRotation.ROTATED_90_DEGREES;
            // At 90 degrees the bounds shift left by the width, 40, from x = 100 to 60.
            Assert.Equal(new Rectangle(canvas.At(60, 100), new Size(40, 30)), canvas.BoundsOf(rectangle));
            rectangle.Rotation = FieldRotation.INVERTED_180_DEGREES;
            // At 180 degrees they shift left by the width and up by the height, to (60,70).
            Assert.Equal(new Rectangle(canvas.At(60, 70), new Size(40, 30)), canvas.BoundsOf(rectangle));
            rectangle.Rotation = FieldRotation.BOTTOM_UP_270_DEGREES;
            // At 270 degrees they shift only up by the height, 30. The asserted size stays 40x30
            // in every case.
            Assert.Equal(new Rectangle(canvas.At(100, 70), new Size(40, 30)), canvas.BoundsOf(rectangle));
        });

        [Fact]
        public void PasteIntoTheSameLabelIsOffset() => Ui.Run(() =>
        {
            var label = NewLabel();
            label.MainContainer.AddControl(new CRectangle { Location = new Point(50, 50) });
            var canvas = new DrivenCanvas(label);
            canvas.SelectAll();

            canvas.CopySelected();
            // Pasting into the label it was copied from adds 10 to each coordinate, moving (50,50)
            // to (60,60), and selects the pasted copy.
            canvas.PasteSelected();

            var rectangles = canvas.LabelComponent.GetControls().Cast<CRectangle>().ToList();
            Assert.Equal(new[] { new Point(50, 50), new Point(60, 60) }, rectangles.Select(r => r.Location));
            Assert.Same(rectangles[1], canvas.SelectedControls.Single());

            // Into another label the copy keeps its place.
            var other = new DrivenCanvas(NewLabel());
            // This canvas never copied anything itself, so the earlier copy is still available to
            // it.
            other.PasteSelected();
            Assert.Equal(new Point(50, 50), other.LabelComponent.GetControls().Cast<CRectangle>().Single().Location);
        });

        [Fact]
        public void ZoomScalesTheLabelAndTheBounds() => Ui.Run(() =>
        {
            var label = NewLabel();
            var rectangle = new CRectangle { Location = new Point(100, 100), Width = 40, Height = 30 };
            label.MainContainer.AddControl(rectangle);
            var canvas = new DrivenCanvas(label);

            canvas.Zoom = 2;
            canvas.Refresh();

            // Position and size both double: (100,100) 40x30 becomes (200,200) 80x60 past the
            // origin.
            Assert.Equal(new Rectangle(canvas.At(200, 200), new Size(80, 60)), canvas.BoundsOf(rectangle));
            canvas.Zoom = 0.5;
            canvas.Refresh();
            // At zoom 0.5 they halve: (50,50) and 20x15.
            Assert.Equal(new Rectangle(canvas.At(50, 50), new Size(20, 15)), canvas.BoundsOf(rectangle));
        });
    
        [Fact]
        public void DoubleClickEditsTheDataFieldOrTheExpression() => Ui.Run(() =>
        {
            // The plug-in list is static, so it is replaced with a single recording plug-in that
            // supplies the fields the picker shows.
            PluginLoader.Plugins = new System.Collections.Generic.List<IPlugin> { RecordingPlugin.New() };
            var label = NewLabel();
            var address = new CAddressBlock { Location = new Point(20, 20) };
            var text = new CVariableText { Location = new Point(20, 300), Expression = "@old" };
            label.MainContainer.AddControl(address);
            label.MainContainer.AddControl(text);
            var canvas = new DrivenCanvas(label);
            // Every dialog opened inside this block gets the handler, which fills it in and closes
            // it with OK.
            using (Dialogs.Answer(dialog =>
            {
                if (dialog is FieldPickerDialog)
                {
                    var tree = Dialogs.Field<TreeView>(dialog, "fieldTree");
                    // The first child of the first tree node is picked; the test expects that node
                    // to give the field ship_to.
                    tree.SelectedNode = tree.Nodes[0].Nodes[0];
                }
                else
                {
                    ((ExpressionDialog)dialog).Expression = "@new";
                }
                dialog.DialogResult = DialogResult.OK;
            }))
            {
                canvas.SelectComponent(address);
                // OnDoubleClick is protected, so it is reached by reflection. The kind of selected
                // component decides which dialog opens.
                Dialogs.Call(canvas, "OnDoubleClick", System.EventArgs.Empty);
                canvas.SelectComponent(text);
                Dialogs.Call(canvas, "OnDoubleClick", System.EventArgs.Empty);
            }
            Assert.Equal("ship_to", address.AddressIdField);
            Assert.Equal("@new", text.Expression);
        });
    }
}
