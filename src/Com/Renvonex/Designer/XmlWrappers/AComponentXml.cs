/*
 * Base for the XML wrappers of label components. Each attribute property reads or writes straight
 * through to the wrapped AComponent, so XmlSerializer fills in the component itself and
 * GetComponent hands that component back. The XmlInclude list lets the serializer recognise the
 * listed derived wrappers wherever an AComponentXml is expected. A derived constructor must set
 * Component before any attribute is read or set.
 */
using System;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Plugins;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around CComponent objects.
	/// </summary>
	[XmlInclude(typeof(CVariableTextXml))]
	[XmlInclude(typeof(CStaticTextXml))]
	[XmlInclude(typeof(CAddressBlockXml))]
	[XmlInclude(typeof(CImageXml))]
	[XmlInclude(typeof(CLineXml))]
	[XmlInclude(typeof(CBarcodeXml))]
	[XmlInclude(typeof(CRectangleXml))]
	public abstract class AComponentXml : IComparable
	{
		/// <summary>
		/// The wrapped component.
		/// </summary>
		private AComponent _component;

		/// <summary>
		/// Unique component identifier. Used to break ties when sorting XML components.
		/// </summary>
		private readonly Guid _id = Guid.NewGuid();

		/// <summary>
		/// Leaves Component null, so Left or Top throw until a derived constructor assigns it.
		/// </summary>
		public AComponentXml()
		{
		}

		/// <summary>
		/// Wraps the specified object.
		/// </summary>
		public AComponentXml(AComponent component)
		{
			Component = component;
		}

		/// <summary>
		/// Gets or sets the wrapped component.
		/// </summary>
		protected AComponent Component
		{
			get
			{
				return this._component;
			}
			set
			{
				this._component = value;
			}
		}

		[XmlAttribute("x")]
		public int Left
		{
			get
			{
				return this.Component.Left;
			}
			set
			{
				this.Component.Left = value;
			}
		}

		public virtual bool ShouldSerializeLeft()
		{
			return true;
		}

		[XmlAttribute("y")]
		public int Top
		{
			get
			{
				return this.Component.Top;
			}
			set
			{
				this.Component.Top = value;
			}
		}

		public virtual bool ShouldSerializeTop()
		{
			return true;
		}

		[XmlAttribute("rotation")]
		public float Rotation
		{
			get
			{
				return (float)((int)this.Component.Rotation);
			}
			set
			{
				// Each quarter turn is accepted as a positive or a negative angle, so 270 and -90
				// both give BOTTOM_UP_270_DEGREES. Any other value, such as 45 or 360, becomes
				// NORMAL.
				if (value == 90f || value == -270f)
				{
					this.Component.Rotation = FieldRotation.ROTATED_90_DEGREES;
				}
				else if (value == 180f || value == -180f)
				{
					this.Component.Rotation = FieldRotation.INVERTED_180_DEGREES;
				}
				else if (value == 270f || value == -90f)
				{
					this.Component.Rotation = FieldRotation.BOTTOM_UP_270_DEGREES;
				}
				else
				{
					this.Component.Rotation = FieldRotation.NORMAL;
				}
			}
		}

		/// <summary>
		/// XmlSerializer calls ShouldSerializeX to decide whether to write X, so the rotation
		/// attribute is left out when its value is 0.
		/// </summary>
		public bool ShouldSerializeRotation()
		{
			return this.Rotation != 0f;
		}

		/// <summary>
		/// This is never serialized, so each deserialized wrapper gets a new Guid.
		/// </summary>
		[XmlIgnore]
		public Guid ID
		{
			get
			{
				return this._id;
			}
		}

		public AComponent GetComponent()
		{
			return this.Component;
		}

		public int CompareTo(object obj)
		{
			AComponentXml aComponentXml;
			if ((aComponentXml = (obj as AComponentXml)) == null)
			{
				throw new InvalidOperationException();
			}
			// Wrappers sort by Top, then Left, then Guid. For example, y=10, x=50 sorts before
			// y=20, x=0. At equal positions the Guid decides, so two distinct wrappers never
			// compare equal.
			if (this.Top != aComponentXml.Top)
			{
				return this.Top.CompareTo(aComponentXml.Top);
			}
			if (this.Left != aComponentXml.Left)
			{
				return this.Left.CompareTo(aComponentXml.Left);
			}
			return this.ID.CompareTo(aComponentXml.ID);
		}
	}
}
