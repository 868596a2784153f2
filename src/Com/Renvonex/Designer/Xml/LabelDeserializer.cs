using System.IO;
using System.Text;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.XmlWrappers;

namespace Com.Renvonex.Designer.Xml
{
	/// <summary>
	/// Provides convenience methods to convert XML into a CLabel object.
	/// </summary>
	public class LabelDeserializer
	{
		public LabelDeserializer()
		{
		}

		/// <summary>
		/// Deserializes the XML that represents a Label and outputs an actual Label object.
		/// </summary>
		public CLabel Deserialize(string xml)
		{
			// A new serializer is built on every call, so each deserialization repeats the type
			// setup cost.
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(CLabelXml));
			CLabelXml label;
			using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xml)))
			{
				// The input is re-encoded as UTF-8 bytes so the serializer reads a stream, letting
				// the XML declaration's encoding be honored.
				label = (CLabelXml)xmlSerializer.Deserialize(memoryStream);
			}
			// Returns null when the root wrapper's component is not a CLabel.
			return label.GetComponent() as CLabel;
		}
	}
}
