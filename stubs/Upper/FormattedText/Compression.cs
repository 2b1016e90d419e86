// Stand-in for the formatted text compression of the host (Siemens.Automation.Basics.FormattedText.Compression):
// the strategy that packs formatted texts (FTML) before they are stored in host text objects (one strategy
// whatever the project's compatibility version: Deflate and base64 behind a marker), and the field info
// index (a field of a text with its index).
using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;

namespace Siemens.Automation.Basics.FormattedText.Compression
{
    /// <summary>Packs a formatted text for storing and unpacks it again.</summary>
    public interface IFtmlCompressionStrategy
    {
        string Pack(string formattedText);

        string Unpack(string packedText);
    }

    /// <summary>Gives the compression strategy; every project compatibility version gets the same one.</summary>
    public static class FtmlCompressionFactory
    {
        public static IFtmlCompressionStrategy GetStrategy(object projectCompatibilityVersion)
        {
            return new DeflateFtmlCompressionStrategy();
        }

        /// <summary>Deflate and base64 behind a marker; a stored text without the marker was stored unpacked.</summary>
        private sealed class DeflateFtmlCompressionStrategy : IFtmlCompressionStrategy
        {
            private const string Marker = "#deflate:";

            public string Pack(string formattedText)
            {
                if (formattedText == null) { return null; }
                using (var buffer = new MemoryStream())
                {
                    using (var deflate = new DeflateStream(buffer, CompressionMode.Compress, true))
                    {
                        byte[] bytes = Encoding.UTF8.GetBytes(formattedText);
                        deflate.Write(bytes, 0, bytes.Length);
                    }
                    return Marker + Convert.ToBase64String(buffer.ToArray());
                }
            }

            public string Unpack(string packedText)
            {
                if (packedText == null || !packedText.StartsWith(Marker, StringComparison.Ordinal)) { return packedText; }
                using (var deflate = new DeflateStream(new MemoryStream(Convert.FromBase64String(packedText.Substring(Marker.Length))), CompressionMode.Decompress))
                using (var reader = new StreamReader(deflate, Encoding.UTF8))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }

    /// <summary>A field of a formatted text and the index it has in the text.</summary>
    public class FieldInfoIndex
    {
        public FieldInfoIndex(FieldInfo fieldInfo, string index)
        {
            FieldInfo = fieldInfo;
            Index = index;
        }

        public FieldInfo FieldInfo { get; set; }

        public string Index { get; set; }
    }
}
