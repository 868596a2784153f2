using System;
using System.Collections.Generic;
using System.Printing;
using System.Windows.Forms;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents the XML root wrapped around a CLabel: the label's settings as attributes and the
	/// components of every layer as child elements, sorted top to bottom, then left to right.
	/// </summary>
	[XmlRoot("label")]
	[XmlType("label")]
	public class CLabelXml : AContainerXml
	{
		public CLabelXml()
		{
			base.Component = new CLabel();
		}

		public CLabelXml(CLabel label) : base(label)
		{
			foreach (CLayer layer in label.Layers.Values)
			{
				foreach (ILabelComponent child in layer.GetControls())
				{
					Children.Add(Wrap((AComponent)child));
				}
			}
			Children.Sort();
		}

		/// <summary>
		/// Picks the wrapper for a component; a variable text block shares the variable text one.
		/// </summary>
		internal static AComponentXml Wrap(AComponent component)
		{
			switch (component)
			{
				case CStaticText staticText: return new CStaticTextXml(staticText);
				case CVariableText variableText: return new CVariableTextXml(variableText);
				case CAddressBlock addressBlock: return new CAddressBlockXml(addressBlock);
				case ABarcode barcode: return new CBarcodeXml(barcode);
				case CImage image: return new CImageXml(image);
				case CLine line: return new CLineXml(line);
				case CRectangle rectangle: return new CRectangleXml(rectangle);
			}
			throw new NotSupportedException(component.GetType().Name);
		}

		[XmlIgnore]
		protected CLabel Label
		{
			get
			{
				return base.Component as CLabel;
			}
		}

		[XmlAttribute("version")]
		public string SchemaVersion
		{
			get
			{
				return this.Label.SchemaVersion;
			}
			// The version is fixed by the model; a read value is only checked by the serializer.
			set
			{
			}
		}

		[XmlAttribute("id")]
		public Guid LabelID
		{
			get { return this.Label.LabelID; }
			set { this.Label.LabelID = value; }
		}

		[XmlAttribute("name")]
		public string LabelName
		{
			get { return this.Label.LabelName; }
			set { this.Label.LabelName = value; }
		}

		[XmlAttribute("description")]
		public string Description
		{
			get { return this.Label.Description; }
			set { this.Label.Description = value; }
		}

		/// <summary>
		/// Width and height are kept in hundredths of the label unit, as the model holds them.
		/// </summary>
		[XmlAttribute("width")]
		public int Width
		{
			get { return this.Label.Width; }
			set { this.Label.Width = value; }
		}

		[XmlAttribute("height")]
		public int Height
		{
			get { return this.Label.Height; }
			set { this.Label.Height = value; }
		}

		[XmlAttribute("orientation")]
		public PageOrientation Orientation
		{
			get { return this.Label.Orientation; }
			set { this.Label.Orientation = value; }
		}

		[XmlAttribute("unit")]
		public CLabel.UomType Unit
		{
			get { return this.Label.UOM; }
			set { this.Label.UOM = value; }
		}

		[XmlAttribute("marginLeft")]
		public int MarginLeft
		{
			get { return this.Label.Margin.Left; }
			set { Padding margin = this.Label.Margin; margin.Left = value; this.Label.Margin = margin; }
		}

		[XmlAttribute("marginTop")]
		public int MarginTop
		{
			get { return this.Label.Margin.Top; }
			set { Padding margin = this.Label.Margin; margin.Top = value; this.Label.Margin = margin; }
		}

		[XmlAttribute("marginRight")]
		public int MarginRight
		{
			get { return this.Label.Margin.Right; }
			set { Padding margin = this.Label.Margin; margin.Right = value; this.Label.Margin = margin; }
		}

		[XmlAttribute("marginBottom")]
		public int MarginBottom
		{
			get { return this.Label.Margin.Bottom; }
			set { Padding margin = this.Label.Margin; margin.Bottom = value; this.Label.Margin = margin; }
		}

		[XmlAttribute("dataCommandLanguage")]
		public string DataCommandLanguage
		{
			get { return this.Label.DataCommandLanguage; }
			set { this.Label.DataCommandLanguage = value; }
		}

		[XmlElement("dataCommand")]
		public string DataCommand
		{
			get { return this.Label.DataCommand; }
			set { this.Label.DataCommand = value; }
		}

		/// <summary>
		/// The serializer sets the whole array once the children are read; they all go into the
		/// label's main container.
		/// </summary>
		[XmlElement(typeof(CStaticTextXml))]
		[XmlElement(typeof(CVariableTextXml))]
		[XmlElement(typeof(CAddressBlockXml))]
		[XmlElement(typeof(CBarcodeXml))]
		[XmlElement(typeof(CImageXml))]
		[XmlElement(typeof(CLineXml))]
		[XmlElement(typeof(CRectangleXml))]
		public AComponentXml[] Components
		{
			get
			{
				return Children.ToArray();
			}
			set
			{
				Children = new List<AComponentXml>(value ?? new AComponentXml[0]);
				foreach (AComponentXml child in Children)
				{
					this.Label.MainContainer.AddControl(child.GetComponent());
				}
			}
		}
	}
}
