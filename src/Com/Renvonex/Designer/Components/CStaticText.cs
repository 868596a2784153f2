using System;
using System.ComponentModel;
using System.Drawing;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components
{
    /// <summary>
    /// Represents a static text field on a <see cref="CLabel"/>
    /// </summary>
    [Serializable()]
    [DefaultProperty("Text")]
    public class CStaticText : AFontComponent
    {
        public CStaticText() : this(null)
        {

        }

        /// <summary>
        /// Copy constructor for an existing <see cref="CStaticText"/> object
        /// </summary>
        /// <param name="orig">The original <see cref="CStaticText"/> to be copied</param>
        protected CStaticText(CStaticText orig) : base(orig)
        {
            if (orig != null)
            {
                // Text is the only field this class adds; the base copy constructor copies the
                // rest.
                this.Text = orig.Text;
            }
        }

		#region ILabelComponent methods and properties

		/// <summary>
		/// The text associated with the control.
		/// </summary>
		[Category("Appearance")]
        [Description("The text associated with the control.")]
        public string Text { get; set; }

		#endregion

		#region ICloneable methods

		public override object Clone()
		{
			return new CStaticText(this);
		}

		public override bool Equals(object obj)
		{
			if (obj == null)
			{
				return false;
			}

			CStaticText other = obj as CStaticText;
			if (other != null)
			{
				// The text is compared with ordinal string equality, so a null and an empty text
				// are not equal.
				if (this.Text != other.Text) return false;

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
			// The base hash goes into the joined string so that position and font differences
			// change this hash too.
			return String.Join(";",
					base.GetHashCode(),
					Text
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
				return Text;
			}
		}

		/// <summary>
		/// Gets the color to be rendered
		/// </summary>
		protected override Brush RenderBrush
		{
			get
			{
				// Static text uses the darker shared brush so it stands apart from data-driven
				// text on the canvas.
				return staticTextBrush;
			}
		}
	}
}
