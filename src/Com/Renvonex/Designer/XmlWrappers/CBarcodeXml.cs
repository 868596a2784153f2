/*
 * Exposes the style, data size and expression of an ABarcode as XML, plus options that exist only
 * on ALinearBarcode. For other barcodes those linear options return defaults (height -1, false,
 * the enum default) and ignore values read from XML. The expression is written as a CDATA section.
 * On read it accepts either CDATA or plain text.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;
using LabelDesigner;
using log4net;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CBarcode objects.
	/// </summary>
	[XmlType("barcode")]
	public class CBarcodeXml : AComponentXml
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		/// <summary>
		/// A new wrapper starts from a Code 128 barcode, so a style that fails to apply on read
		/// leaves it as Code 128.
		/// </summary>
		public CBarcodeXml() : base(new CBarcodeCode128())
		{
		}

		public CBarcodeXml(ABarcode ctl) : base(ctl)
		{
		}

		[XmlAttribute("barcodeStyle")]
		public ABarcode.ZebraBarcodeStyle BarcodeStyle
		{
			get
			{
				return this.Barcode.BarcodeStyle;
			}
			set
			{
				// A style the barcode rejects is logged as a warning instead of aborting the label
				// load.
				try
				{
					this.Barcode.BarcodeStyle = value;
				}
				catch (Exception exception)
				{
					log.Warn("Can not set Component property 'BarcodeStyle' on label. In version 1.2 the unsupported value maxicode was technically possible. In 2.0 this type of barcode is no longer supported. Using the Code 128 Barcode instead.", exception);
				}
			}
		}

		[XmlAttribute("size")]
		public ALinearBarcode.ZebraBarcodeSize BarcodeSize
		{
			get
			{
				// As for Height, a barcode that is not linear has no size: the default is
				// written and a read value is ignored.
				return (this.Barcode as ALinearBarcode)?.BarcodeSize ?? default(ALinearBarcode.ZebraBarcodeSize);
			}
			set
			{
				if (this.Barcode is ALinearBarcode linearBarcode)
				{
					linearBarcode.BarcodeSize = value;
				}
			}
		}

		[XmlAttribute("height")]
		public int Height
		{
			get
			{
				ALinearBarcode linearBarcode;
				// Height -1 marks a barcode that is not linear. On read, any height is dropped for
				// such barcodes.
				if ((linearBarcode = (this.Barcode as ALinearBarcode)) == null)
				{
					return -1;
				}
				return linearBarcode.Height;
			}
			set
			{
				ALinearBarcode linearBarcode;
				if ((linearBarcode = (this.Barcode as ALinearBarcode)) != null)
				{
					linearBarcode.Height = value;
				}
			}
		}

		[XmlAttribute("humanReadableEnabled")]
		public bool HumanReadableEnabled
		{
			get
			{
				return (this.Barcode as ALinearBarcode)?.HumanReadableEnabled ?? false;
			}
			set
			{
				if (this.Barcode is ALinearBarcode linearBarcode)
				{
					linearBarcode.HumanReadableEnabled = value;
				}
			}
		}

		[XmlAttribute("humanReadablePosition")]
		public ALinearBarcode.HumanReadableStyle HumanReadablePosition
		{
			get
			{
				return (this.Barcode as ALinearBarcode)?.HumanReadablePosition ?? default(ALinearBarcode.HumanReadableStyle);
			}
			set
			{
				if (this.Barcode is ALinearBarcode linearBarcode)
				{
					linearBarcode.HumanReadablePosition = value;
				}
			}
		}

		[XmlAttribute("blankWhenNull")]
		public bool BlankWhenNull
		{
			get
			{
				return this.Barcode.BlankWhenNull;
			}
			set
			{
				this.Barcode.BlankWhenNull = value;
			}
		}

		[XmlAttribute("dataSize")]
		public int DataSize
		{
			get
			{
				return this.Barcode.DataSize;
			}
			set
			{
				this.Barcode.DataSize = value;
			}
		}

		/// <summary>
		/// XmlSerializer writes these nodes as element content. The single CDATA node lets markup
		/// characters in the expression pass through unescaped.
		/// </summary>
		[XmlText]
		public XmlNode[] Expression
		{
			get
			{
				XmlDocument xmlDocument = new XmlDocument();
				return new XmlNode[]
				{
					xmlDocument.CreateCDataSection(this.Barcode.Expression)
				};
			}
			set
			{
				// A null or empty node array leaves the expression unchanged. Only the first node
				// is used, and CDATA content is taken verbatim.
				if (value != null && value.Length != 0)
				{
					XmlNode xmlNode = value[0];
					XmlCDataSection xmlCDataSection;
					if ((xmlCDataSection = (xmlNode as XmlCDataSection)) != null)
					{
						this.Barcode.Expression = xmlCDataSection.Value;
						return;
					}
					// Any first node that is neither CDATA nor XmlText makes this cast throw
					// InvalidCastException.
					string text = ((XmlText)xmlNode).Value;
					// Text that already starts with a fixed table prefix is stored as is. Any
					// other text is wrapped between two other fixed table strings.
					if (text.StartsWith(StringTable.DecodeString(3110)))
					{
						this.Barcode.Expression = text;
						return;
					}
					this.Barcode.Expression = StringTable.DecodeString(3113) + text + StringTable.DecodeString(3120);
				}
			}
		}

		[XmlIgnore]
		protected ABarcode Barcode
		{
			get
			{
				// Both constructors pass an ABarcode, so for wrappers built here this cast is not
				// null.
				return base.Component as ABarcode;
			}
		}
	}
}
