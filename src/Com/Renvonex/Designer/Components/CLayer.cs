/*
 * A named container layer tied to a label. While Label is set, the layer reports its Width and
 * Height from that label rather than from any value stored on the layer. The copy constructor
 * shares the Label reference, while the base class clones the children, and equality adds Name to
 * the container comparison.
 */
using System;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.Components
{
    [Serializable]
    public class CLayer : AContainer
    {
        /// <summary>
        /// Chains through the parameterless constructor, so the child list starts empty before the
        /// label and name are assigned.
        /// </summary>
        public CLayer(CLabel label, string name)
            : this()
        {
            Label = label;
            Name = name;
        }

        public CLayer()
            : this((CLayer)null)
        {

        }

        protected CLayer(CLayer orig)
            : base(orig)
        {
            if (orig != null)
            {
                Label = orig.Label;
                Name = orig.Name;
            }
        }

        internal CLabel Label { get; set; }

        public string Name { get; set; }

        /// <summary>
        /// Only the getter is overridden. Setting Width still stores the value in the base
        /// property, but reads ignore that value while Label is non-null.
        /// </summary>
        public override int Width
        {
            get
            {
                if (Label != null)
                    return Label.Width;
                return base.Width;
            }
        }

        public override int Height
        {
            get
            {
                if (Label != null)
                    return Label.Height;
                return base.Height;
            }
        }

        internal override int RenderedWidth => (int)System.Math.Round(Width * 3f);

        internal override int RenderedHeight => (int)System.Math.Round(Height * 3f);

        public override object Clone()
        {
            return new CLayer(this);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            CLayer other = obj as CLayer;

            if (other != null)
            {
                if (Name != other.Name)
                    return false;

                return base.Equals(obj);
            }

            return false;
        }

        public override string ToString()
        {
            return base.ToString();
        }

        public override int GetHashCode()
        {
            return string.Join("", base.GetHashCode(), Name).GetHashCode();
        }
    }
}
