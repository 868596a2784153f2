/*
 * Holds an ordered list of child label components and draws them onto a shared Graphics. The copy
 * constructor copies children through their Clone methods, and Equals compares the two lists
 * element by element in order. Children are added either as given or with a location shifted 8
 * units up and left; AddBarcode builds a barcode and adds it through that second path. Render
 * gives each child the container's offset plus the child's Left and Top. It draws barcodes, then
 * address blocks, then everything else, so later groups paint over earlier ones.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Com.Renvonex.Designer.Components.Barcodes;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    public abstract class AContainer : AComponent, ILabelContainer
    {
        protected AContainer()
            : this((AContainer)null)
        {

        }

        /// <summary>
        /// GetControls and Elements both return this same list, so any change made through either
        /// one also changes what Render and Equals see. Every entry must be an AComponent, because
        /// the copy constructor and Render cast each entry to it.
        /// </summary>
        protected IList<ILabelComponent> controls = new List<ILabelComponent>();

        /// <summary>
        /// When orig is null, as it is from the parameterless constructor, the list stays empty.
        /// Otherwise each child of orig is added as the result of its own Clone method.
        /// </summary>
        protected AContainer(AContainer orig)
            : base(orig)
        {
            if (orig != null)
            {
                foreach (ILabelComponent orig_child in orig.controls)
                {
                    AComponent orig_child_comp = (AComponent)orig_child;

                    controls.Add(orig_child_comp.Clone() as AComponent);
                }
            }
        }

        [Bindable(false)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Width { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        [Bindable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override int Height { get; set; }

        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }

            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            AContainer other = obj as AContainer;

            if (other != null)
            {

                if (this.controls.Count != other.controls.Count)
                {
                    return false;
                }

                for (int i = 0; i < this.controls.Count; i++)
                {
                    if (!this.controls[i].Equals(other.controls[i]))
                    {
                        return false;
                    }
                }

                if (this.Width != other.Width || this.Height != other.Height)
                {
                    return false;
                }
                return base.Equals(obj);
            }
            else
                return false;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override int GetHashCode()
        {
            // Only Left and Top feed the hash, joined as text with no separator. For example, Left
            // 12 with Top 3 gives "123", the same string as Left 1 with Top 23.
            return string.Join("", Left, Top).GetHashCode();
        }

        internal void AddControl(ILabelComponent component)
        {
            this.controls.Add(component);
        }

        internal void AddControl(ILabelComponent component, Point location)
        {
            // The requested point is moved 8 units left and up before it is stored, so a drop at
            // (50, 30) places the component at (42, 22).
            location.Offset(-8, -8);
            component.Location = location;

            this.AddControl(component);
        }

        internal ABarcode AddBarcode(ABarcode.ZebraBarcodeStyle style, Point location)
        {
            ABarcode barcode;

            // Every style yields a CBarcodeCode128 object. For any style other than Code128 the
            // user is first shown a notice, and the requested style is then set on that object.
            if (style == ABarcode.ZebraBarcodeStyle.Code128)
            {
                barcode = new CBarcodeCode128();
            }
            else
            {
                MessageBox.Show("The .NET rendering engine does not support the currently selected barcode style. If you restart the application it will revert to the default style.", "Unsupported Renderer", MessageBoxButtons.OK, MessageBoxIcon.Information);

                barcode = new CBarcodeCode128();
                barcode.BarcodeStyle = style;
            }

            this.AddControl(barcode, location);
            return barcode;
        }

        public virtual IList<ILabelComponent> GetControls()
        {
            return controls;
        }

        internal override void Render(Graphics graphics, Point offset)
        {
            // Three passes over the same list fix the draw order by type, whatever the list order
            // is: barcodes first, then address blocks in the second loop, then all remaining
            // components. Within each pass, components keep their list order.
            foreach (ILabelComponent childUntyped in this.controls)
            {
                AComponent child = (AComponent)childUntyped;

                if (child is ABarcode)
                {
                    child.Render(graphics, new Point(offset.X + child.Left, offset.Y + child.Top));
                }
            }

            // Render address blocks after barcodes
            foreach (ILabelComponent childUntyped in this.controls)
            {
                AComponent child = (AComponent)childUntyped;

                if (child is CAddressBlock)
                {
                    child.Render(graphics, new Point(offset.X + child.Left, offset.Y + child.Top));
                }
            }

            // Regular components
            foreach (ILabelComponent childUntyped in this.controls)
            {
                AComponent child = (AComponent)childUntyped;

                if (!(child is ABarcode) && !(child is CAddressBlock))
                {
                    child.Render(graphics, new Point(offset.X + child.Left, offset.Y + child.Top));
                }
            }
        }

        [Bindable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public IList<ILabelComponent> Elements
        {
            get { return this.controls; }
        }
    }
}
