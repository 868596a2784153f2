using System.IO;
using System.Xml.Serialization;
using Com.Renvonex.Designer.Components;
using Com.Renvonex.Designer.XmlWrappers;
using LabelDesigner;

namespace Com.Renvonex.Designer.Xml
{
	/// <summary>
	/// Provides convenience methods to serialize a CLabel object as XML.
	/// </summary>
	public class LabelSerializer
	{
		public LabelSerializer()
		{
		}

		/// <summary>
		/// Serializes a Label object and returns its XML representation.
		/// </summary>
		public string Serialize(CLabel label)
		{
			XmlSerializer xmlSerializer = new XmlSerializer(typeof(CLabelXml));
			string result;
			// Utf8StringWriter is used so the XML declaration reports UTF-8 rather than the UTF-16
			// a plain StringWriter would declare.
			using (StringWriter stringWriter = new Utf8StringWriter())
			{
				// The label is wrapped before writing, so only the wrapper's attributed properties
				// reach the XML.
				xmlSerializer.Serialize(stringWriter, new CLabelXml(label));
				result = stringWriter.ToString();
			}
			return result;
		}
	}
}
