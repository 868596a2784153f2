using System.Windows.Forms;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CVariableText and CVariableTextBlock objects. A block is
	/// written with autoSize false and its size; reading either of those turns the wrapped text
	/// into a block.
	/// </summary>
	[XmlType("variableText")]
	public class CVariableTextXml : AFontComponentXml
	{
		public CVariableTextXml()
		{
			base.Component = new CVariableText();
		}

		public CVariableTextXml(CVariableText obj) : base(obj)
		{
		}

		[XmlIgnore]
		protected CVariableText Text
		{
			get
			{
				return base.Component as CVariableText;
			}
		}

		/// <summary>
		/// The wrapped component as a block, converting a plain variable text on first use.
		/// </summary>
		[XmlIgnore]
		protected CVariableTextBlock Block
		{
			get
			{
				if (!(base.Component is CVariableTextBlock))
				{
					base.Component = CVariableTextBlock.FromVariableText(this.Text);
				}
				return base.Component as CVariableTextBlock;
			}
		}

		[XmlAttribute("blankWhenNull")]
		public bool BlankWhenNull
		{
			get { return this.Text.BlankWhenNull; }
			set { this.Text.BlankWhenNull = value; }
		}

		[XmlAttribute("autoSize")]
		public bool AutoSize
		{
			get
			{
				return this.Text.AutoSize;
			}
			set
			{
				if (!value)
				{
					this.Block.AutoSize = false;
				}
			}
		}

		[XmlAttribute("width")]
		public int Width
		{
			get { return this.Block.Width; }
			set { this.Block.Width = value; }
		}

		public bool ShouldSerializeWidth()
		{
			return base.Component is CVariableTextBlock;
		}

		[XmlAttribute("height")]
		public int Height
		{
			get { return this.Block.Height; }
			set { this.Block.Height = value; }
		}

		public bool ShouldSerializeHeight()
		{
			return base.Component is CVariableTextBlock;
		}

		[XmlAttribute("alignment")]
		public HorizontalAlignment Alignment
		{
			get { return this.Block.HorizontalAlignment; }
			set { this.Block.HorizontalAlignment = value; }
		}

		public bool ShouldSerializeAlignment()
		{
			return base.Component is CVariableTextBlock;
		}

		[XmlText]
		public string Expression
		{
			get { return this.Text.Expression; }
			set { this.Text.Expression = value; }
		}
	}
}
