using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using Com.Renvonex.Designer.Plugins;
using LabelDesigner;

namespace Com.Renvonex.Designer.Components
{
    /// <summary>
    /// A representation of a <see cref="CVariableText"/> component.
    /// </summary>
    [Serializable()]
    [DefaultProperty("DataField")]
    public class CVariableText : AFontComponent, IDynamicField
    {
        /// <summary>
        /// AutoSize starts true from its initializer, and the parameterless constructor does not
        /// change it.
        /// </summary>
        public CVariableText() : this(null)
        {
            
        }


        /// <summary>
        /// Specifies whether or not this control automatically sizes itself to match the text content.
        /// </summary>
        [Category("Layout")]
        [DefaultValue(true)]
        [Description("Disable this property to create a fixed-size text block with word wrap.")]
        public bool AutoSize { get; set; } = true;

        /// <summary>
        /// Copy constructor for an existing instance of <see cref="CVariableText"/>
        /// </summary>
        /// <param name="orig">The original <see cref="CVariableText"/> element to be copied</param>
        protected CVariableText(CVariableText orig) : base(orig)
        {
            if (orig != null)
            {
                // AutoSize is copied too, as Equals compares it.
                this.AutoSize = orig.AutoSize;
                this.BlankWhenNull = orig.BlankWhenNull;
                this.Expression = orig.Expression;
            }
        }

        /// <summary>
        /// Creates a new <see cref="CVariableText"/> from an existing <see cref="CVariableTextBlock"/>
        /// </summary>
        /// <param name="orig">The <see cref="CVariableTextBlock"/> to be converted</param>
        /// <returns>A new <see cref="CVariableText"/> element from the original <see cref="CVariableTextBlock"/></returns>
        public static CVariableText FromTextBlock(CVariableTextBlock orig)
        {
            // A CVariableTextBlock is passed to the copy constructor as a CVariableText, so only
            // the fields copied in this class and its bases carry over.
            return new CVariableText(orig);
        }
		#region ILabelComponent methods and properties

		/// <summary>
		/// If true, this control will be blank if the data field is null
		/// </summary>
		[Category("Appearance")]
        [DefaultValue(false)]
        [Description("When this setting is enabled, the element will be completely hidden when the value of the data field is empty/null.")]
        public bool BlankWhenNull { get; set; }

        /// <summary>
        /// Groovy-style expression to be placed in the <see cref="IDynamicField.Expression"/> field 
        /// after the printer API determines the value of <see cref="IDynamicField.DataField"/>.
        /// </summary>
        [Category("Data")]
		[Editor(typeof(ExpressionEditor), typeof(UITypeEditor))]
		[Description("Groovy-style expression to determine what data is displayed in this field.")]
		public string Expression { get; set; }

        #endregion
        #region ICloneable Members
		public override object Clone()
		{
			return new CVariableText(this);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			CVariableText other = obj as CVariableText;
			if (other != null)
			{
				if (this.BlankWhenNull != other.BlankWhenNull) return false;
				if (this.Expression != other.Expression) return false;
				// AutoSize takes part in equality and in the hash below, so both stay consistent
				// with each other.
				if (this.AutoSize != other.AutoSize) return false;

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
			return String.Join(";",
					base.GetHashCode(),
					BlankWhenNull,
					Expression,
					AutoSize
					).GetHashCode();
		}
		#endregion

		/// <summary>
		/// Gets the text to be rendered
		/// </summary>
		protected override string RenderText
		{
			get
			{
				// The canvas shows the expression itself, not any resolved data value.
				return Expression;
			}
		}

		/// <summary>
		/// Gets the color to be rendered
		/// </summary>
		protected override Brush RenderBrush
		{
			get
			{
				// Data-driven text uses the lighter shared brush so it can be told apart from
				// static text.
				return variableTextBrush;
			}
		}
	}
}
