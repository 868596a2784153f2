using System.Collections.Generic;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.Components.Barcodes;

namespace Com.Renvonex.Designer.XmlWrappers
{
	/// <summary>
	/// Represents an XML wrapper around AContainer objects.
	/// </summary>
	public abstract class AContainerXml : AComponentXml
	{
		/// <summary>
		/// The list of child AComponentXml objects.
		/// </summary>
		protected List<AComponentXml> Children = new List<AComponentXml>();

		/// <summary>
		/// The children list starts empty and is never null for a freshly built container wrapper.
		/// </summary>
		public AContainerXml()
		{
		}

		/// <summary>
		/// Wraps the specified object.
		/// </summary>
		public AContainerXml(AComponent component) : base(component)
		{
		}
	}
}
