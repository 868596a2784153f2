using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Printing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
	/// <summary>
	/// A representation of a ZaltaVik label in the C# domain.
	/// </summary>
	[Serializable()]
	public class CLabel : AContainer, ILabel
	{
		/// <summary>
		/// Name for the default layer, or the one used for any LayeredFields that aren't
		/// contained within a layer
		/// </summary>
		public const string DefaultLayerName = "background";

		private readonly int CanvasMargin  = 5;
		private readonly int CanvasCornerRadius = 10;

		/// <summary>
		/// Dictionary of all layers on the label
		/// </summary>
		private readonly Dictionary<string, CLayer> layers = new Dictionary<string, CLayer>();

		/// <summary>
		/// The default label is 4 by 6, portrait, with all margins zero.
		/// </summary>
		public CLabel() : this(4.0f, 6.0f, 0, 0, 0, 0, PageOrientation.Portrait)
		{
		}

		/// <summary>
		/// Defines a new label with the specified characteristics.
		/// </summary>
		/// <param name="width"></param>
		/// <param name="height"></param>
		/// <param name="margin_top"></param>
		/// <param name="margin_left"></param>
		/// <param name="margin_right"></param>
		/// <param name="margin_bottom"></param>
		/// <param name="orientation"></param>
		/// <returns></returns>
		public CLabel(float width, float height, float margin_top, float margin_left, float margin_right, float margin_bottom, PageOrientation orientation)
		{
            // Width and height arrive in label units and are stored as hundredths, truncated
            // toward zero; a 4.0 by 6.0 label becomes 400 by 600, and 4.567 becomes 456.
            Init((int)(width * 100), (int)(height * 100), margin_top, margin_left, margin_right, margin_bottom, orientation);

            // Every label starts with a layer under DefaultLayerName; the copy constructor,
            // MainContainer and Equals all look that key up and would throw or fail without it.
            backgroundLayer = new CLayer(this, DefaultLayerName);
			layers.Add(backgroundLayer.Name, backgroundLayer);
		}

		/// <summary>
		/// Out-of-band copy constructor to duplicate CLabels perfectly
		/// </summary>
		/// <param name="orig">The original to be copied</param>
		private CLabel(CLabel orig) : base(orig)
		{
            // Width and Height are already in hundredths here, so they are passed through without
            // the scaling the public constructor applies.
            Init(orig.Width, orig.Height, orig.Margin.Top, orig.Margin.Left, orig.Margin.Right, orig.Margin.Bottom, orig.Orientation);
            Margin = orig.Margin;
            UOM = orig.UOM;
            Description = orig.Description;
            DataCommand = orig.DataCommand;
			DataCommandLanguage = orig.DataCommandLanguage;
			LabelID = orig.LabelID;
			LabelName = orig.LabelName;
			// Each layer is cloned and pointed back at this label, so the copy shares no layer
			// objects with the original.
			foreach (var item in orig.layers)
			{
				CLayer clone = (CLayer)item.Value.Clone();
				clone.Label = this;

				// The key check lets a layer already present under the same name be replaced
				// instead of throwing on a duplicate key.
				if (layers.ContainsKey(item.Key))
				{
					layers[item.Key] = clone;
				}
				else
				{
					layers.Add(item.Key, clone);
				}
			}

			// This lookup throws KeyNotFoundException if the original has no layer named
			// DefaultLayerName.
			backgroundLayer = layers[DefaultLayerName];
		}

        /// <summary>
        /// Width and height must already be in hundredths; this method does no scaling.
        /// </summary>
        private void Init(int width, int height, 
            float margin_top, float margin_left, float margin_right, float margin_bottom, 
            PageOrientation orientation)
        {
            Width = width;
            Height = height;
            margins = new PageMargins(margin_top, margin_left, margin_right, margin_bottom);
            Orientation = orientation;
        }
		#region ICloneable Implementation

		public override object Clone()
		{
			return new CLabel(this);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			CLabel other = obj as CLabel;
			if (other != null)
			{
				if (DataCommand != other.DataCommand) return false;
				if (DataCommandLanguage != other.DataCommandLanguage) return false;
				if (LabelID != other.LabelID) return false;
				if (LabelName != other.LabelName) return false;
				if (Orientation != other.Orientation) return false;

				// Layers are compared by name and then by value, so insertion order does not
				// affect equality.
				if (this.Layers.Count != other.Layers.Count) return false;
				foreach (var item in this.Layers)
				{
					if (!other.Layers.ContainsKey(item.Key)) return false;
					if (!item.Value.Equals(other.layers[item.Key])) return false;
				}

				return base.Equals(obj);
			}
			else
			{
				return false;
			}
		}

		public override string ToString()
		{
			return base.ToString();
		}

		public override int GetHashCode()
		{
			// The hash joins the values into one string and hashes that. Layers contributes its
			// sorted names, as Equals compares the layers by name whatever their order.
			return String.Join(";",
					base.GetHashCode(),
					DataCommand,
					DataCommandLanguage,
					LabelID,
					LabelName,
					Orientation,
					string.Join(",", new SortedSet<string>(Layers.Keys))
					).GetHashCode();
		}
		#endregion

        [Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public AContainer MainContainer
        {
            get
            {
                // The background layer serves as the main container; this throws if that layer has
                // been removed from the dictionary.
                return layers[DefaultLayerName];
            }
        }

		#region ILabel methods & properties

		private CLayer backgroundLayer;
		private PageMargins margins;

        [Category("Appearance")]
        public System.Windows.Forms.Padding Margin { get; set; }

        public enum UomType
        {
            Inches = 0,
            Centimeters = 1,
            Millimeters = 2
        }

        [Category("Appearance")]
        [DefaultValue(UomType.Inches)]
        public UomType UOM { get; set; } = UomType.Inches;

        /// <summary>
        /// The language of the data retrieval command for the label
        /// </summary>
        [Category("Data")]
        [DefaultValue("MOCA")]
        public string DataCommandLanguage { get; set; } = "MOCA";

        /// <summary>
        /// The data retrieval command for the label
        /// </summary>
        [Category("Data")]
        public string DataCommand { get; set; }

        /// <summary>
        /// Unique identifier for the current label format
        /// </summary>
        [Category("Label")]
        public Guid LabelID { get; set; }

        /// <summary>
        /// Human-readable label name
        /// </summary>
        [Category("Label")]
        public string LabelName { get; set; }

        /// <summary>
        /// Human-readable description of label
        /// </summary>
        [Category("Label")]
        public string Description { get; set; }

		/// <summary>
		/// What orientation the label is to be printed in
		/// </summary>
		[Category("Orientation")]
		public PageOrientation Orientation { get; set; }

		/// <summary>
		/// Whether the label is landscape or portrait
		/// </summary>
		[Category("Orientation")]
		public bool IsLandscape
		{
			get
			{
				return (Orientation == PageOrientation.Landscape || Orientation == PageOrientation.ReverseLandscape);
			}
		}

		/// <summary>
		/// Whether the orientation is inverted
		/// </summary>
		[Category("Orientation")]
		public bool IsInverted
		{
			get
			{
				return (Orientation == PageOrientation.ReversePortrait || Orientation == PageOrientation.ReverseLandscape);
			}
		}

		/// <summary>
		/// Gets <see cref="ILabelComponent"/> representations of all fields uniquely located on the label.
		/// No item can be located in any other place on the label.
		/// </summary>
		/// <returns>See <see cref="IList{ILabelComponent}"/></returns>
		public override IList<ILabelComponent> GetControls()
		{
			// A new list is built on each call, so changes to it do not reach the layers.
			IList<ILabelComponent> ret = new List<ILabelComponent>();

			foreach (KeyValuePair<string, CLayer> pair in layers)
			{
				foreach (AComponent comp in pair.Value.GetControls())
				{
					ret.Add(comp);
				}
			}

			return ret;
		}

		/// <summary>Dictionary of all named layers on the label or any subordinate components</summary>
		[Browsable(false), Bindable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public Dictionary<string, CLayer> Layers
		{
			get
			{
				return layers;
			}
		}
		#endregion

        /// <summary>
        /// The rendered size of the label
        /// </summary>
        internal override int RenderedWidth
		{
			get
			{
				// Canvas pixels are three times the stored hundredths, rounded; a width of 400
				// renders 1200 pixels wide.
				return (int)Math.Round(Width * 3F);
			}
		}

		internal override int RenderedHeight
		{
			get
			{
				return (int)Math.Round(Height * 3F);
			}
		}

		/// <summary>
		/// Renders the label and its layers onto the given <see cref="Graphics"/>
		/// </summary>
		internal override void Render(Graphics g, Point parent_ofs)
		{
			// The whole canvas is filled first so the label shape and the layers draw over it.
			g.FillRectangle(SystemBrushes.Info, new Rectangle(0, 0, RenderedWidth, RenderedHeight));

			// Render the label placeholder
			Rectangle rect = new Rectangle(
				(int)((CanvasMargin + Margin.Left) * 3F),
				(int)((CanvasMargin + Margin.Top) * 3F),
				(int)((Width - (CanvasMargin * 2) - Margin.Left - Margin.Right) * 3F),
				(int)((Height - (CanvasMargin * 2) - Margin.Top - Margin.Bottom) * 3F));

			// Fill the area in white
			RoundedRectangles.FillRoundedRectangle(g, Brushes.White, rect, (int)(CanvasCornerRadius * 3F));

			// And border in black
			using (Pen borderPen = new Pen(Brushes.Black))
			{
				RoundedRectangles.DrawRoundedRectangle(g, borderPen, rect, (int)(CanvasCornerRadius * 3F));
			}

			// Layers draw after the label shape so their fields appear on top; the order among
			// layers follows the dictionary's enumeration order.
			foreach (var item in layers)
			{
				item.Value.Render(g, parent_ofs);
			}
		}

        /// <summary>
        /// Defines base X and Y coordinates
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public new Point Location { get => base.Location; set => base.Location = value; }

        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public string SchemaVersion
        {
            get
            {
                return "1.1";
            }
        }
    }
}
