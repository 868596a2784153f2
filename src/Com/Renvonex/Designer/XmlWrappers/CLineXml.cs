/*
 * Maps a CLine to a line element for XML serialization: the orientation, length and thickness
 * attributes read and write the wrapped line directly, so reading the XML fills the component as
 * each attribute arrives.
 */
using System.Windows.Forms;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CLine objects.
	/// </summary>
	[XmlType("line")]
	public class CLineXml : AComponentXml
	{
		public CLineXml()
		{
			// The serializer builds the wrapper through this constructor, so a new line is made
			// here for the attributes read next to fill.
			base.Component = new CLine();
		}

		public CLineXml(CLine obj) : base(obj)
		{
		}

		[XmlIgnore]
		protected CLine Line
		{
			get
			{
				return base.Component as CLine;
			}
		}

		[XmlAttribute("orientation")]
		public Orientation Orientation
		{
			get { return this.Line.Orientation; }
			set { this.Line.Orientation = value; }
		}

		[XmlAttribute("length")]
		public int Length
		{
			get { return this.Line.Length; }
			set { this.Line.Length = value; }
		}

		[XmlAttribute("thickness")]
		public int Thickness
		{
			get { return this.Line.Thickness; }
			set { this.Line.Thickness = value; }
		}
	}
}
