using System.IO;
using System.Text;

namespace LabelDesigner
{
	/// <summary>
	/// A StringWriter that reports UTF-8, so the XML declaration written through it says UTF-8.
	/// </summary>
	internal class Utf8StringWriter : StringWriter
	{
		public override Encoding Encoding
		{
			get
			{
				return Encoding.UTF8;
			}
		}
	}
}
