using System;
using System.IO;

/// <summary>
/// Stand-in for the obfuscator's runtime helper that unpacks the program's hidden string table and
/// embedded assemblies. It decodes nothing: the table's resource is not in the sources, so with no
/// stream it hands back a blank table (64 KiB of zero bytes, where every lookup reads as an empty
/// string), and given a stream it refuses.
/// </summary>
internal static class StreamDecompressor
{
    private const int BlankTableSize = 64 * 1024;

    public static byte[] Decompress(long key, Stream stream)
    {
        if (stream != null)
        {
            throw new NotSupportedException("Packed resources are not decoded by this build.");
        }
        return new byte[BlankTableSize];
    }
}
