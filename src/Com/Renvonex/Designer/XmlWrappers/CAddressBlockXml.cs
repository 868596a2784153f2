/*
 * Maps the options of a CAddressBlock to XML attributes and its address id field to the element
 * text. On read, the parameterless constructor creates an empty CAddressBlock, which the
 * serializer then fills through the setters.
 */
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using LabelDesigner;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CAddressBlock objects.
	/// </summary>
	[XmlType("addressBlock")]
	public class CAddressBlockXml : AFontComponentXml
	{
		/// <summary>
		/// XmlSerializer uses this constructor on read, so every attribute set afterwards lands in
		/// this new CAddressBlock.
		/// </summary>
		public CAddressBlockXml()
		{
			base.Component = new CAddressBlock();
		}

		public CAddressBlockXml(CAddressBlock obj) : base(obj)
		{
		}

		[XmlAttribute("useLocalizedAddressFormat")]
		public bool UseLocalizedAddressFormat
		{
			get
			{
				return (base.Component as CAddressBlock).UseLocalizedAddressFormat;
			}
			set
			{
				(base.Component as CAddressBlock).UseLocalizedAddressFormat = value;
			}
		}

		[XmlAttribute("staticAddressFormat")]
		public string StaticAddressFormat
		{
			get
			{
				// Returning null makes XmlSerializer omit the attribute when the localized format
				// is used. Otherwise a fixed table string is written. The empty setter discards
				// whatever is read, so this attribute never changes the component.
				if (this.UseLocalizedAddressFormat)
				{
					return null;
				}
				return StringTable.DecodeString(3002);
			}
			set
			{
			}
		}

		[XmlAttribute("showContactName")]
		public bool ShowContactName
		{
			get
			{
				return (base.Component as CAddressBlock).ShowContactName;
			}
			set
			{
				(base.Component as CAddressBlock).ShowContactName = value;
			}
		}

		[XmlAttribute("showCountry")]
		public bool ShowCountry
		{
			get
			{
				return (base.Component as CAddressBlock).ShowCountry;
			}
			set
			{
				(base.Component as CAddressBlock).ShowCountry = value;
			}
		}

		[XmlAttribute("blankWhenNull")]
		public bool BlankWhenNull
		{
			get
			{
				return (base.Component as CAddressBlock).BlankWhenNull;
			}
			set
			{
				(base.Component as CAddressBlock).BlankWhenNull = value;
			}
		}

		/// <summary>
		/// XmlText makes the id field the element's text content rather than an attribute.
		/// </summary>
		[XmlText]
		public string AddressIdField
		{
			get
			{
				return (base.Component as CAddressBlock).AddressIdField;
			}
			set
			{
				(base.Component as CAddressBlock).AddressIdField = value;
			}
		}
	}
}
