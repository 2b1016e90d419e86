// Stand-in for the host's secure XML helpers (Siemens.Automation.Basics.Xml): XML documents and
// readers that resolve no external entities and process no DTDs.
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace Siemens.Automation.Basics.Xml
{
    /// <summary>An XML document that resolves no external resources.</summary>
    public class SecureXmlDocument : XmlDocument
    {
        public SecureXmlDocument() { XmlResolver = null; }

        public SecureXmlDocument(XmlNameTable nameTable) : base(nameTable) { XmlResolver = null; }
    }

    /// <summary>Creates reader settings that prohibit DTDs and external resources.</summary>
    public static class SecureXmlReaderSettings
    {
        public static XmlReaderSettings CreateXmlReaderSettings()
        {
            return new XmlReaderSettings { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null };
        }
    }

    /// <summary>Creates secure XML readers.</summary>
    public static class SecureXmlReader
    {
        public static XmlReader Create(Stream stream) => XmlReader.Create(stream, SecureXmlReaderSettings.CreateXmlReaderSettings());

        public static XmlReader Create(Stream stream, XmlReaderSettings settings)
        {
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }
    }

    /// <summary>Loads LINQ XML documents from secure readers.</summary>
    public static class SecureXDocument
    {
        public static XDocument Load(XmlReader reader) => XDocument.Load(reader);
    }

    /// <summary>Replaces the characters that XML can't hold.</summary>
    public static class XmlCharTool
    {
        public static string ReplaceIvalidChars(string text, char replacement)
        {
            if (string.IsNullOrEmpty(text)) return text;
            var builder = new StringBuilder(text.Length);
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (char.IsHighSurrogate(c) && i + 1 < text.Length && char.IsLowSurrogate(text[i + 1]))
                {
                    builder.Append(c).Append(text[++i]);
                }
                else
                {
                    builder.Append(XmlConvert.IsXmlChar(c) ? c : replacement);
                }
            }
            return builder.ToString();
        }
    }
}
