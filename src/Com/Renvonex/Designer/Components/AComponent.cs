using System;
using System.ComponentModel;
using System.Drawing;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components
{
    /// <summary>
    /// Abstract base for each component that can be rendered onto a <see cref="CLabel"/>
    /// </summary>
    [Serializable()]
    public abstract class AComponent : ILabelComponent
    {
        protected AComponent() : this(null)
        {

        }

        protected AComponent(AComponent orig)
        {
            // A null original leaves Left, Top and Rotation at their defaults; the parameterless
            // constructors rely on this.
            if (orig != null)
            {
                this.Left = orig.Left;
                this.Top = orig.Top;
                this.Rotation = orig.Rotation;
            }
        }

        /// <summary>
        /// The rendered width of the label; may not be known for all components
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract int RenderedWidth { get; }

        /// <summary>
        /// The rendered height of the label; may not be known for all components
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        internal abstract int RenderedHeight { get; }

		internal abstract void Render(Graphics g, Point parent_ofs);

		#region ILabelComponent methods and properties

		/// <summary>
		/// Coordinates of the upper left corner of the control
		/// </summary>
		[Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public int Left { get; set; }

		/// <summary>
		/// Coordinates of the upper left corner of the control
		/// </summary>
		[Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
		public int Top { get; set; }


		/// <summary>Protected variables</summary>
		protected static readonly Brush staticTextBrush = new SolidBrush(Color.FromArgb(20, 45, 66));
		/// <summary>Protected variables</summary>
		protected static readonly Brush variableTextBrush = new SolidBrush(Color.FromArgb(41, 90, 133));

		/// <summary>
		/// Returns the rendered size of the component.
		/// </summary>
        internal Size RenderedSize
		{
			get
			{
				return new Size(RenderedWidth, RenderedHeight);
			}
		}

        /// <summary>
        /// Returns the rendered width of the component divided by the render scale factor of 3.
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int Width
        {
            get
            {
                // Width is derived from the rendered size by reversing the factor of 3 used in
                // RenderedWidth; 1200 rendered pixels give 400.
                return (int)Math.Round(RenderedWidth / 3.0F);
            }
            set
            {
                // Size is derived from the rendered size only; assigning it always throws.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns the rendered height of the component divided by the render scale factor of 3.
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public virtual int Height
        {
            get
            {
                // The reverse of the factor of 3, as for Width; 1800 rendered pixels give 600.
                return (int)Math.Round(RenderedHeight / 3.0F);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Returns a <see cref="Point"/> representation of the upper-left corner of the label.
        /// </summary>
        [Category("Layout")]
        [Description("The coordinates of the upper-left corner of the control relative to the upper-left corner of its container.")]
        public Point Location {
            get
            {
                return new Point(Left, Top);
            }
            set
            {
                Left = value.X;
                Top = value.Y;
            }
        }


        /// <summary>
        /// Rotation implementation; currently, only 90, 180, and 270 (counter clockwise) are supported.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(Com.Renvonex.Designer.Plugins.FieldRotation.NORMAL)]
        [Description("Rotation of the field. Currently supported values are 0, 90, 180, and 270")]
        public Com.Renvonex.Designer.Plugins.FieldRotation Rotation
        {
            get;
            set;
        }

        /// <summary>
        /// Returns true if the field is rotated, false otherwise.
        /// </summary>
        [Bindable(false), Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public bool IsRotated
        {
            get
            {
                // Only the 90 and 270 cases count as rotated, because they swap the field's width
                // and height; 180 does not.
                return Rotation == Com.Renvonex.Designer.Plugins.FieldRotation.ROTATED_90_DEGREES || Rotation == Com.Renvonex.Designer.Plugins.FieldRotation.BOTTOM_UP_270_DEGREES;
            }
        }
        #endregion

        #region ICloneable Members
        public abstract object Clone();

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            AComponent other = obj as AComponent;
            if (other != null)
            {
                // Equality covers position and rotation. The hash below uses only position, so
                // equal components always hash alike.
                return (Left == other.Left && Top == other.Top && Rotation == other.Rotation);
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
            // Rotation is left out here, so components that differ only in rotation share a hash.
            // That is allowed, since it never breaks equal objects hashing alike.
            return String.Join(";",
                    Left,
                    Top
                    ).GetHashCode();
        }
        #endregion
    }
}
