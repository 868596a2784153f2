/*
 * Maps a CRectangle to a rectangle element: the width, height and thickness attributes pass
 * straight through to the wrapped rectangle, which the parameterless constructor creates when the
 * XML is read.
 */
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CRectangle objects.
	/// </summary>
	[XmlType("rectangle")]
	public class CRectangleXml : AComponentXml
	{
		public CRectangleXml()
		{
			base.Component = new CRectangle();
		}

		public CRectangleXml(CRectangle obj) : base(obj)
		{
		}

		[XmlIgnore]
		protected CRectangle Rectangle
		{
			get
			{
				// The component must be a CRectangle; with any other type this gives null and
				// every attribute accessor below fails.
				return base.Component as CRectangle;
			}
		}

		[XmlAttribute("width")]
		public int Width
		{
			get { return this.Rectangle.Width; }
			set { this.Rectangle.Width = value; }
		}

		[XmlAttribute("height")]
		public int Height
		{
			get { return this.Rectangle.Height; }
			set { this.Rectangle.Height = value; }
		}

		[XmlAttribute("thickness")]
		public int Thickness
		{
			get { return this.Rectangle.Thickness; }
			set { this.Rectangle.Thickness = value; }
		}
	}
}
