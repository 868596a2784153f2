using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CStaticText objects; the text is the element's content.
	/// </summary>
	[XmlType("staticText")]
	public class CStaticTextXml : AFontComponentXml
	{
		public CStaticTextXml()
		{
			base.Component = new CStaticText();
		}

		public CStaticTextXml(CStaticText obj) : base(obj)
		{
		}

		[XmlText]
		public string Text
		{
			get
			{
				return (base.Component as CStaticText).Text;
			}
			set
			{
				(base.Component as CStaticText).Text = value;
			}
		}
	}
}
