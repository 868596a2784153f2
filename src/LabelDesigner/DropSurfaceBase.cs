/*
 * Lets the label canvas accept drags that carry a ComponentDescriptor and create the matching
 * component at the drop point. OnDragOver records the pointer in client pixels and sets the flag
 * that OnPaint reads to draw a 16×16 marker, but only while the pointer is inside the label's
 * bounds. OnDragLeave and OnDragDrop clear that flag. OnDragDrop maps the point into unzoomed
 * label coordinates and builds one component type per branch; the barcode branch asks for a style
 * first.
 */
#pragma warning disable CS1591
#pragma warning disable CS8632
#pragma warning disable IDE0005
using Com.Renvonex.Designer.Components;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;

namespace LabelDesigner
{
	internal abstract class DropSurfaceBase : ClipboardCanvas
	{
		private bool isDropIndicatorVisible;

		private Point dropPoint = Point.Empty;

		protected DropSurfaceBase()
		{
			// Without AllowDrop the control never receives the drag events handled below.
			AllowDrop = true;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (isDropIndicatorVisible)
			{
				Point location = dropPoint;
				// Shifting by −8 on both axes centres the 16×16 square on dropPoint.
				location.Offset(-8, -8);
				Rectangle bounds = new Rectangle(location, new Size(16, 16));
				e.Graphics.FillRectangle(Brushes.WhiteSmoke, bounds);
				e.Graphics.DrawRectangle(Pens.Gray, bounds);
			}
		}

		protected override void OnDragDrop(DragEventArgs drgevent)
		{
			base.OnDragDrop(drgevent);
			isDropIndicatorVisible = false;
			// Screen point to label units: client (250,130), LabelWrapper at (50,30) and Zoom 2
			// give (200,100) and then (100,50).
			Point location = PointToClient(new Point(drgevent.X, drgevent.Y));
			location.Offset(-LabelWrapper.Location.X, -LabelWrapper.Location.Y);
			location.X = (int)Math.Round(location.X / Zoom);
			location.Y = (int)Math.Round(location.Y / Zoom);
			if (drgevent.Data.GetData(typeof(ComponentDescriptor)) is ComponentDescriptor descriptor)
			{
				string componentType = descriptor.ComponentType;
				// Each branch compares against a StringTable entry and creates one kind of
				// component with default content.
				if (componentType == StringTable.DecodeString(28884))
				{
					// The default name counts the controls already on the main container, so three
					// existing controls give "Text_4".
					CStaticText cStaticText = new CStaticText
					{
						Text = $"Text_{LabelComponent.MainContainer.GetControls().Count + 1}"
					};
					AddComponent(cStaticText, location);
				}
				else if (componentType == StringTable.DecodeString(29082))
				{
					CVariableText cVariableText = new CVariableText
					{
						Expression = "<Expression>"
					};
					AddComponent(cVariableText, location);
				}
				else if (componentType == StringTable.DecodeString(29268))
				{
					CAddressBlock cAddressBlock = new CAddressBlock
					{
						AddressIdField = "<IntAddz>"
					};
					AddComponent(cAddressBlock, location);
				}
				else if (componentType == StringTable.DecodeString(29454))
				{
					// The barcode is added only when the dialog returns OK; cancelling adds
					// nothing.
					using (ItemSelectionDialog dialog = new ItemSelectionDialog())
					{
						if (dialog.ShowDialog() == DialogResult.OK)
						{
							AddBarcode(dialog.SelectedStyle, location);
						}
					}
				}
				else if (componentType == StringTable.DecodeString(29606))
				{
					CLine line = new CLine();
					AddComponent(line, location);
				}
				else if (componentType == StringTable.DecodeString(29766))
				{
					CRectangle rectangle = new CRectangle();
					AddComponent(rectangle, location);
				}
				else if (componentType == StringTable.DecodeString(30011))
				{
					CImage image = new CImage();
					AddComponent(image, location);
				}
				else
				{
					// An unmatched type shows a message and adds no component.
					MessageBox.Show("Containertypen er ukendt, kan ikersh fortsätta");
				}
			}
		}

		protected override void OnDragLeave(EventArgs e)
		{
			base.OnDragLeave(e);
			isDropIndicatorVisible = false;
			Invalidate();
		}

		protected override void OnDragOver(DragEventArgs drgevent)
		{
			base.OnDragOver(drgevent);
			// Drags without a ComponentDescriptor keep whatever effect the base handler left.
			if (drgevent.Data.GetDataPresent(typeof(ComponentDescriptor)))
			{
				dropPoint = PointToClient(new Point(drgevent.X, drgevent.Y));
				// Outside the label the effect is None, and the canvas repaints only if the marker
				// was showing, rather than on every move.
				if (GetComponentBounds(LabelComponent).Contains(dropPoint))
				{
					drgevent.Effect = DragDropEffects.Copy;
					isDropIndicatorVisible = true;
					Invalidate();
				}
				else
				{
					drgevent.Effect = DragDropEffects.None;
					if (isDropIndicatorVisible)
					{
						isDropIndicatorVisible = false;
						Invalidate();
					}
				}
			}
		}
	}
}
