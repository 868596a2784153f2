using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CImage objects; the picture is the element's content, a
	/// PNG in base64.
	/// </summary>
	[XmlType("image")]
	public class CImageXml : AComponentXml
	{
		public CImageXml()
		{
			base.Component = new CImage();
		}

		public CImageXml(CImage obj) : base(obj)
		{
		}

		[XmlIgnore]
		protected CImage Image
		{
			get
			{
				return base.Component as CImage;
			}
		}

		[XmlAttribute("horizontalScaling")]
		public float HorizontalScaling
		{
			get { return this.Image.HorizontalScaling; }
			set { this.Image.HorizontalScaling = value; }
		}

		[XmlAttribute("verticalScaling")]
		public float VerticalScaling
		{
			get { return this.Image.VerticalScaling; }
			set { this.Image.VerticalScaling = value; }
		}

		[XmlText]
		public string Data
		{
			get
			{
				using (MemoryStream stream = new MemoryStream())
				{
					this.Image.Image.Save(stream, ImageFormat.Png);
					return Convert.ToBase64String(stream.ToArray());
				}
			}
			set
			{
				// The bitmap is copied so it does not depend on the stream staying open.
				using (MemoryStream stream = new MemoryStream(Convert.FromBase64String(value)))
				using (System.Drawing.Image image = System.Drawing.Image.FromStream(stream))
				{
					this.Image.Image = new Bitmap(image);
				}
			}
		}
	}
}
