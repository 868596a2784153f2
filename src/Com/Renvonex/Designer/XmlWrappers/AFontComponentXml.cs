/*
 * Adds font attributes for wrappers whose component is an AFontComponent. For any other component,
 * each getter returns a fallback (size -1, empty font name, scaling 1) and each setter does
 * nothing, so the same wrapper serializes non-font components without throwing.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using LabelDesigner;
using log4net;

namespace Com.Renvonex.Designer.XmlWrappers
{
	public abstract class AFontComponentXml : AComponentXml
	{
		public AFontComponentXml()
		{
		}

		public AFontComponentXml(AComponent component) : base(component)
		{
		}

		[XmlAttribute("fontSize")]
		public float FontSize
		{
			get
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) == null)
				{
					return -1f;
				}
				return fontComponent.FontSize;
			}
			set
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) != null)
				{
					fontComponent.FontSize = value;
				}
			}
		}

		[XmlAttribute("font")]
		public string Font
		{
			get
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) == null)
				{
					return string.Empty;
				}
				// Writes the ZebraFont name with a fixed table string removed. The setter prepends
				// the same string before Enum.Parse, so the two round-trip. A name not in
				// ZebraFont makes Enum.Parse throw ArgumentException.
				return fontComponent.FontName.ToString().Replace(StringTable.DecodeString(2989), string.Empty);
			}
			set
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) != null)
				{
					fontComponent.FontName = (AFontComponent.ZebraFont)Enum.Parse(typeof(AFontComponent.ZebraFont), StringTable.DecodeString(2989) + value);
				}
			}
		}

		[XmlAttribute("horizontalScaling")]
		[DefaultValue(1f)]
		public float HorizontalScaling
		{
			get
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) == null)
				{
					return 1f;
				}
				return fontComponent.HorizontalScaling;
			}
			set
			{
				AFontComponent fontComponent;
				if ((fontComponent = (this.Component as AFontComponent)) != null)
				{
					fontComponent.HorizontalScaling = value;
				}
			}
		}
	}
}
