/*
 * Turns mouse input on the label canvas into moving, resizing and selecting components. A press
 * records the start point. While the button is held, the cursor chosen during hover decides the
 * mode: SizeAll moves every selected component, and the four size cursors resize a single
 * IRotatable through activeHandle. Release either raises Changed after a move or resize, or picks
 * components by rubber band or by click and raises SelectionChanged. Changing fires once when a
 * move or resize begins and Changed fires at release, so each edit is wrapped in one pair.
 * Double-click edits the data field or expression of a single selected component.
 */
#pragma warning disable CS1591
#pragma warning disable CS8632
#pragma warning disable IDE0005
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace LabelDesigner
{
	internal abstract class SelectionCanvas2 : DropSurfaceBase
	{
		/// <summary>
		/// Set on a left press and cleared on release; hover logic runs only while it is false.
		/// </summary>
		protected bool isMouseDown;

		/// <summary>
		/// Set at the first move step, so Changing fires once per drag rather than on every mouse
		/// event.
		/// </summary>
		protected bool isMoving;

		/// <summary>
		/// This class only reads isResizing and isRubberBanding and clears them on release; while
		/// either is set, mouse moves only repaint.
		/// </summary>
		protected bool isResizing;

		protected bool isResizeStarted;

		protected bool isRubberBanding;

		/// <summary>
		/// The handle found under the pointer on the last hover; its AnchorStyle decides which
		/// edges a resize moves.
		/// </summary>
		protected SelectionCanvas.SelectionHandle activeHandle;

		/// <summary>
		/// While set, starting a move raises no Changing and no component moves.
		/// </summary>
		protected bool isUpdateSuspended;

		/// <summary>
		/// Resize arithmetic always starts from these bounds captured at the first step, so deltas
		/// are never applied on top of earlier steps.
		/// </summary>
		protected Rectangle initialBounds = Rectangle.Empty;

		protected Point originPoint = Point.Empty;

		protected Point dragStartPoint = Point.Empty;

		/// <summary>
		/// The last pointer position that was processed, in client pixels; it is updated after each
		/// move event.
		/// </summary>
		protected Point dragCurrentPoint = Point.Empty;

		protected SelectionCanvas2()
		{
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			if (!isResizing && !isRubberBanding)
			{
				if (isMouseDown)
				{
					// The cursor set while hovering is the only thing that tells move mode apart
					// from resize mode.
					if (base.Cursor == Cursors.SizeAll)
					{
						if (!isMoving)
						{
							if (!isUpdateSuspended)
							{
								OnChanging(EventArgs.Empty);
							}
							isMoving = true;
						}
						if (!isUpdateSuspended)
						{
							MoveSelectedBy(Orientation.Horizontal, e);
							MoveSelectedBy(Orientation.Vertical, e);
							Refresh();
						}
					}
					else if (base.Cursor == Cursors.SizeNS || base.Cursor == Cursors.SizeWE || base.Cursor == Cursors.SizeNWSE || base.Cursor == Cursors.SizeNESW)
					{
						// Size cursors come only from the handles of a single selected IRotatable,
						// so index 0 is that component.
						IRotatable component = (IRotatable)base.SelectedControls[0];
						if (!isResizeStarted)
						{
							OnChanging(EventArgs.Empty);
							isResizeStarted = true;
							initialBounds = new Rectangle(new Point(component.Left, component.Top), new Size(component.Width, component.Height));
						}
						// The distance from the press point is converted to label units: a
						// 30-pixel drag at Zoom 1.5 gives 20.
						int deltaX = (int)Math.Round((dragCurrentPoint.X - dragStartPoint.X) / Zoom);
						int deltaY = (int)Math.Round((dragCurrentPoint.Y - dragStartPoint.Y) / Zoom);
						// Aspect lock applies only to images, and only when Shift is the sole
						// modifier held.
						bool keepAspect = ModifierKeys == Keys.Shift && component is CImage;
						if (keepAspect)
						{
							// For corners, width and height change by the same amount. At the
							// top-left, deltaX 10 and deltaY 4 both become 10, so the image
							// shrinks 10 each way.
							if (activeHandle.AnchorStyle == (AnchorStyles.Top | AnchorStyles.Left))
							{
								deltaX = (deltaY = Math.Max(deltaX, deltaY));
							}
							else if (activeHandle.AnchorStyle == (AnchorStyles.Bottom | AnchorStyles.Right))
							{
								deltaX = (deltaY = Math.Min(deltaX, deltaY));
							}
							else if (activeHandle.AnchorStyle == (AnchorStyles.Top | AnchorStyles.Right))
							{
								// At the top-right, dragging right 6 and up 10 (deltaY −10) gives
								// deltaX min(6,10)=6 and deltaY −6, so the image grows 6 each way.
								deltaX = Math.Min(deltaX, -deltaY);
								deltaY = -deltaX;
							}
							else if (activeHandle.AnchorStyle == (AnchorStyles.Bottom | AnchorStyles.Left))
							{
								deltaX = -Math.Min(-deltaX, deltaY);
								deltaY = -deltaX;
							}
							else if (activeHandle.AnchorStyle == AnchorStyles.Top)
							{
								// For a lone edge, deltaX mirrors the height change, and the edge
								// branches below move Left by half of it to keep the image
								// centred. At the top, deltaY −10 grows height 10, grows width 10
								// and moves Left by −5.
								deltaX = deltaY;
							}
							else if (activeHandle.AnchorStyle == AnchorStyles.Bottom)
							{
								deltaX = -deltaY;
							}
							else if (activeHandle.AnchorStyle == AnchorStyles.Left)
							{
								deltaY = deltaX;
							}
							else if (activeHandle.AnchorStyle == AnchorStyles.Right)
							{
								deltaY = -deltaX;
							}
						}
						// The clamp keeps the bottom edge fixed. With Top 20, Height 40, minimum
						// 10 and deltaY 35, Top becomes min(55,50)=50 and Height becomes 10, so
						// the bottom stays at 60.
						if ((activeHandle.AnchorStyle & AnchorStyles.Top) == AnchorStyles.Top)
						{
							component.Top = Math.Min(initialBounds.Top + deltaY, initialBounds.Bottom - component.MinimumSize.Height);
							component.Height = Math.Max(initialBounds.Height - deltaY, component.MinimumSize.Height);
							// Width follows only while the height is not yet clamped at its
							// minimum.
							if (keepAspect && activeHandle.AnchorStyle == AnchorStyles.Top && deltaY < initialBounds.Height - component.MinimumSize.Height)
							{
								component.Left = Math.Min(initialBounds.Left + deltaX / 2, initialBounds.Right - component.MinimumSize.Width);
								component.Width = Math.Max(initialBounds.Width - deltaX, component.MinimumSize.Width);
							}
						}
						else if ((activeHandle.AnchorStyle & AnchorStyles.Bottom) == AnchorStyles.Bottom)
						{
							// A bottom handle changes only the height; Top stays where it was.
							component.Height = Math.Max(initialBounds.Height + deltaY, component.MinimumSize.Height);
							if (keepAspect && activeHandle.AnchorStyle == AnchorStyles.Bottom && deltaY > -initialBounds.Height + component.MinimumSize.Height)
							{
								component.Left = Math.Min(initialBounds.Left + deltaX / 2, initialBounds.Right - component.MinimumSize.Width);
								component.Width = Math.Max(initialBounds.Width - deltaX, component.MinimumSize.Width);
							}
						}
						if ((activeHandle.AnchorStyle & AnchorStyles.Left) == AnchorStyles.Left)
						{
							// The left edge works like the top edge, keeping the right edge fixed
							// at initialBounds.Right.
							component.Left = Math.Min(initialBounds.Left + deltaX, initialBounds.Right - component.MinimumSize.Width);
							component.Width = Math.Max(initialBounds.Width - deltaX, component.MinimumSize.Width);
							if (keepAspect && activeHandle.AnchorStyle == AnchorStyles.Left && deltaX < initialBounds.Width - component.MinimumSize.Width)
							{
								component.Top = Math.Min(initialBounds.Top + deltaY / 2, initialBounds.Bottom - component.MinimumSize.Height);
								component.Height = Math.Max(initialBounds.Height - deltaY, component.MinimumSize.Height);
							}
						}
						else if ((activeHandle.AnchorStyle & AnchorStyles.Right) == AnchorStyles.Right)
						{
							component.Width = Math.Max(initialBounds.Width + deltaX, component.MinimumSize.Width);
							if (keepAspect && activeHandle.AnchorStyle == AnchorStyles.Right && deltaX > -initialBounds.Width + component.MinimumSize.Width)
							{
								component.Top = Math.Min(initialBounds.Top + deltaY / 2, initialBounds.Bottom - component.MinimumSize.Height);
								component.Height = Math.Max(initialBounds.Height - deltaY, component.MinimumSize.Height);
							}
						}
						Refresh();
					}
					// Recorded after processing, so MoveSelectedBy could compare the new point
					// with the previous one.
					dragCurrentPoint = e.Location;
				}
				else
				{
					bool isOverHandle = false;
					bool isOverSelection = false;
					if (base.SelectedControls.Count > 0)
					{
						// The first handle whose rectangle contains the pointer wins.
						if (base.SelectedControls.Count == 1 && base.SelectedControls[0] is IRotatable rotatable)
						{
							foreach (SelectionCanvas.SelectionHandle item in GetHandles(rotatable))
							{
								if (item.Rectangle.Contains(e.Location))
								{
									isOverHandle = true;
									activeHandle = item;
									break;
								}
							}
						}
						foreach (ILabelComponent selected in base.SelectedControls)
						{
							AComponent component = (AComponent)selected;
							// CLabel is skipped, so the label itself never offers the move cursor.
							if (!(component is CLabel) && GetComponentBounds(component).Contains(e.Location))
							{
								isOverSelection = true;
								break;
							}
						}
					}
					if (isOverHandle)
					{
						if (activeHandle.AnchorStyle == AnchorStyles.Top || activeHandle.AnchorStyle == AnchorStyles.Bottom)
						{
							base.Cursor = Cursors.SizeNS;
						}
						else if (activeHandle.AnchorStyle == AnchorStyles.Left || activeHandle.AnchorStyle == AnchorStyles.Right)
						{
							base.Cursor = Cursors.SizeWE;
						}
						else if (activeHandle.AnchorStyle == (AnchorStyles.Top | AnchorStyles.Left) || activeHandle.AnchorStyle == (AnchorStyles.Bottom | AnchorStyles.Right))
						{
							base.Cursor = Cursors.SizeNWSE;
						}
						else
						{
							base.Cursor = Cursors.SizeNESW;
						}
					}
					else if (isOverSelection)
					{
						base.Cursor = Cursors.SizeAll;
					}
					else
					{
						base.Cursor = Cursors.Default;
					}
				}
			}
			// Runs on every move, including the resize and rubber-band cases that skip everything
			// above.
			Invalidate();
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			Invalidate();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// Cleared on any button press, so a new drag starts with fresh state.
			isMoving = (isResizeStarted = false);
			if (e.Button == MouseButtons.Left)
			{
				isMouseDown = true;
				dragStartPoint = (dragCurrentPoint = e.Location);
			}
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (isResizing || isRubberBanding)
			{
				OnChanged(EventArgs.Empty);
			}
			else if (isMouseDown)
			{
				isMouseDown = false;
				if (!isMoving && !isResizeStarted)
				{
					if (dragCurrentPoint != dragStartPoint)
					{
						// The rectangle is normalised: start (50,40) and current (10,90) give X
						// 10, Y 40, width 40, height 50; only components lying wholly inside it
						// are selected.
						Rectangle r = new Rectangle(Math.Min(dragStartPoint.X, dragCurrentPoint.X), Math.Min(dragStartPoint.Y, dragCurrentPoint.Y), Math.Abs(dragStartPoint.X - dragCurrentPoint.X), Math.Abs(dragStartPoint.Y - dragCurrentPoint.Y));
						base.SelectedControls.Clear();
						foreach (AComponent item in LabelComponent.MainContainer.GetControls())
						{
							Rectangle rectangle = GetComponentBounds(item);
							if (r.Contains(rectangle))
							{
								base.SelectedControls.Add(item);
							}
						}
					}
					else if (!base.Focused && base.SelectedControls.Count > 0)
					{
						Focus();
					}
					else
					{
						bool found = false;
						foreach (AComponent item in LabelComponent.MainContainer.GetControls())
						{
							Rectangle rectangle = GetComponentBounds(item);
							if (rectangle.Contains(e.Location))
							{
								found = true;
								// Any modifier state other than Ctrl alone takes this path. An
								// item that is already selected keeps the whole selection, so a
								// move can start from it.
								if (ModifierKeys != Keys.Control)
								{
									if (!base.SelectedControls.Contains(item))
									{
										base.SelectedControls.Clear();
										base.SelectedControls.Add(item);
									}
									break;
								}
								else
								{
									// With Ctrl alone, the first hit component is toggled in or
									// out of the selection.
									if (base.SelectedControls.Contains(item))
									{
										base.SelectedControls.Remove(item);
									}
									else
									{
										base.SelectedControls.Add(item);
									}
									break;
								}
							}
						}
						if (!found && ModifierKeys != Keys.Control)
						{
							ClearSelection();
						}
					}
					// Raised for a rubber band, a focus click and a plain click alike, even when
					// the selection did not change.
					OnSelectionChanged(EventArgs.Empty);
					Focus();
				}
				else
				{
					isMoving = (isResizeStarted = false);
					// Pairs with the Changing raised when the move or resize began.
					OnChanged(EventArgs.Empty);
				}
			}
			// Cleared on every release, whichever branch ran.
			isResizing = (isRubberBanding = false);
		}

		/// <summary>
		/// Moves every selected component by one step on one axis. At Zoom 3, press X 100, previous
		/// X 104 and new X 106, the step is round(2) − round(1.33) = 1.
		/// </summary>
		protected void MoveSelectedBy(Orientation orientation, MouseEventArgs mouseArgs)
		{
			foreach (ILabelComponent selected in base.SelectedControls)
			{
				AComponent component = (AComponent)selected;
				if (orientation == Orientation.Horizontal)
				{
					// The step is the change of the rounded distance from the press point, so under
					// zoom above 1 the parts of a unit that single events move add up.
					component.Left += (int)Math.Round((mouseArgs.X - dragStartPoint.X) / Zoom) - (int)Math.Round((dragCurrentPoint.X - dragStartPoint.X) / Zoom);
				}
				else
				{
					component.Top += (int)Math.Round((mouseArgs.Y - dragStartPoint.Y) / Zoom) - (int)Math.Round((dragCurrentPoint.Y - dragStartPoint.Y) / Zoom);
				}
			}
		}

		/// <summary>
		/// Pixels the pointer may stray from the press point on one axis before a Shift move stops
		/// being locked to the other axis.
		/// </summary>
		protected const int SnapThreshold = 8;

		/// <summary>
		/// Pen of the alignment guides drawn while a Shift move keeps an edge in line.
		/// </summary>
		protected static readonly Pen GuidePen = new Pen(Color.Magenta, 1f) { DashStyle = DashStyle.Dash };

		/// <summary>
		/// The canvas is editing a label with the mouse button held down.
		/// </summary>
		protected bool IsMouseEditing
		{
			// Both a loaded label and a held button are required.
			get { return LabelWrapper != null && isMouseDown; }
		}

		/// <summary>
		/// The first selected component, or null with nothing selected.
		/// </summary>
		protected AComponent GetPrimarySelection()
		{
			return base.SelectedControls.FirstOrDefault() as AComponent;
		}

		protected static int Distance(int from, int to)
		{
			// Order does not matter: Distance(10,3) and Distance(3,10) are both 7.
			return Math.Abs(to - from);
		}

		/// <summary>
		/// Moves the selection along one axis only, by the same step a plain move takes, and only
		/// while a move is under way.
		/// </summary>
		protected void ConstrainDrag(Orientation orientation, MouseEventArgs mouseArgs)
		{
			// Does nothing unless the canvas is in move mode with the button held.
			if (isMouseDown && base.Cursor == Cursors.SizeAll)
			{
				MoveSelectedBy(orientation, mouseArgs);
			}
		}

		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// During a resize, Shift key presses are consumed here instead of going to base
			// handling; the aspect lock reads Shift through ModifierKeys.
			if (isResizeStarted && keyData == (Keys.ShiftKey | Keys.Shift))
			{
				return true;
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		protected override void OnDoubleClick(EventArgs e)
		{
			base.OnDoubleClick(e);
			// Only a single selection can be edited this way.
			if (base.SelectedControls.Count != 1)
			{
				return;
			}
			ILabelComponent selected = base.SelectedControls[0];
			// IVariableField is tested first, so a component that implements both interfaces gets
			// the field picker.
			if (selected is IVariableField variableField)
			{
				// The picker is built from the first entry of PluginLoader.Plugins.
				using (FieldPickerDialog fieldPicker = new FieldPickerDialog(PluginLoader.Plugins[0]))
				{
					if (fieldPicker.ShowDialog() == DialogResult.OK)
					{
						// Changing and Changed wrap only an accepted edit; cancelling leaves the
						// value as it was and raises neither.
						OnChanging(EventArgs.Empty);
						variableField.DataField = fieldPicker.SelectedField;
						OnChanged(EventArgs.Empty);
						Refresh();
					}
				}
			}
			else if (selected is IDynamicField dynamicField)
			{
				using (ExpressionDialog expressionDialog = new ExpressionDialog())
				{
					expressionDialog.Expression = dynamicField.Expression;
					if (expressionDialog.ShowDialog() == DialogResult.OK)
					{
						OnChanging(EventArgs.Empty);
						dynamicField.Expression = expressionDialog.Expression;
						OnChanged(EventArgs.Empty);
						Refresh();
					}
				}
			}
		}
	}
}
