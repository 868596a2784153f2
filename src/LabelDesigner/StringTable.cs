/*
 * Loads a block of string data from an embedded manifest resource through StreamDecompressor. This
 * happens once, in the static constructor, the first time the class is used. It then returns
 * interned strings by their byte offset into that block.
 */
using System;
using System.Reflection;
using System.Text;

namespace LabelDesigner
{
	internal class StringTable
	{
		internal static readonly byte[] encodedData;

		static StringTable()
		{
			if (StringTable.encodedData == null)
			{
				string resourceName = Encoding.UTF8.GetString(Convert.FromBase64String("TGFiZWxab29tU3R1ZGlvJA=="));
				StringTable.encodedData = StreamDecompressor.Decompress(97L, Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName));
			}
		}

		public StringTable()
		{
		}

		internal static string DecodeString(int offset)
		{
			int num = 0;
			// The length prefix is one byte when bit 7 is clear, two bytes when the top bits are
			// 10, and four bytes when they are 11, with those flag bits masked off. For example,
			// prefix bytes 0x80 0x14 give 20 bytes, which are read as 10 UTF-16 characters.
			if ((StringTable.encodedData[offset] & 128) == 0)
			{
				num = (int)StringTable.encodedData[offset++];
			}
			else if ((StringTable.encodedData[offset] & 64) == 0)
			{
				num = ((int)StringTable.encodedData[offset] & -129) << 8;
				num |= (int)StringTable.encodedData[offset + 1];
				offset += 2;
			}
			else
			{
				num = ((int)StringTable.encodedData[offset] & -193) << 24;
				num |= (int)StringTable.encodedData[offset + 1] << 16;
				num |= (int)StringTable.encodedData[offset + 2] << 8;
				num |= (int)StringTable.encodedData[offset + 3];
				offset += 4;
			}
			if (num < 1)
			{
				return string.Empty;
			}
			string value = Encoding.Unicode.GetString(StringTable.encodedData, offset, num);
			// Interning makes repeated lookups of the same offset share one string instance.
			return string.Intern(value);
		}
	}
}
