// Stand-in for the HMI formatted text engine (Siemens.Welrator.Hmi.Utah.Globalization.FormattedText): formatted
// texts as XML with a body of text and field references (<field ref="id"/>, keywords as <keyword ref="id"/>)
// and the field infos they refer to (<fieldinfo id="id" name="..."/>); a parser that walks a text and tells a
// generator about its text and fields; the helpers that convert plain and formatted text and find free ids.
// Text that is not such XML counts as plain text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security;
using System.Text;
using System.Xml.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Globalization.FormattedText
{
    /// <summary>A field of a formatted text: its id within the text, whether it is a keyword, and its content.</summary>
    public class FieldInfo : IFieldInfo
    {
        public FieldInfo(int id, bool isKeyword, string name)
        {
            Id = id;
            IsKeyword = isKeyword;
            Name = name;
        }

        public int Id { get; set; }

        public bool IsKeyword { get; set; }

        public string Name { get; set; }

        internal XElement ToElement()
        {
            return new XElement("fieldinfo", new XAttribute("id", Id.ToString(CultureInfo.InvariantCulture)), new XAttribute("keyword", IsKeyword ? "true" : "false"), new XAttribute("name", Name ?? string.Empty));
        }

        internal static FieldInfo FromElement(XElement element)
        {
            int id;
            int.TryParse((string)element.Attribute("id"), NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
            return new FieldInfo(id, (string)element.Attribute("keyword") == "true", (string)element.Attribute("name"));
        }
    }

    /// <summary>A formatted text held as XML, with the edits the field synchronisation makes.</summary>
    public class FormattedTextXml
    {
        private readonly XElement m_root;
        private readonly Dictionary<XElement, string> m_invertedRefs = new Dictionary<XElement, string>();

        public FormattedTextXml(string formattedText)
        {
            m_root = FormattedTextHelper.Parse(formattedText) ?? FormattedTextHelper.Parse(FormattedTextHelper.GenerateFormattedTextFromPlainText(formattedText));
        }

        public string Xml { get { return m_root.ToString(SaveOptions.DisableFormatting); } }

        private XElement FieldInfos
        {
            get
            {
                XElement infos = m_root.Element("fieldinfos");
                if (infos == null) { infos = new XElement("fieldinfos"); m_root.Add(infos); }
                return infos;
            }
        }

        private IEnumerable<XElement> References(bool keywords)
        {
            return m_root.Descendants(keywords ? "keyword" : "field").ToList();
        }

        public void InsertFieldInfo(FieldInfo fieldInfo)
        {
            if (fieldInfo == null) { throw new ArgumentNullException("fieldInfo"); }
            DeleteFieldInfoElement(fieldInfo.Id);
            FieldInfos.Add(fieldInfo.ToElement());
        }

        public void DeleteFieldInfo(int id)
        {
            DeleteFieldInfoElement(id);
            string reference = id.ToString(CultureInfo.InvariantCulture);
            foreach (XElement element in References(false).Concat(References(true)).Where(e => (string)e.Attribute("ref") == reference)) { element.Remove(); }
        }

        private void DeleteFieldInfoElement(int id)
        {
            string reference = id.ToString(CultureInfo.InvariantCulture);
            foreach (XElement info in FieldInfos.Elements("fieldinfo").Where(e => (string)e.Attribute("id") == reference).ToList()) { info.Remove(); }
        }

        public void ReplaceFieldId(string oldId, string newId)
        {
            foreach (XElement info in FieldInfos.Elements("fieldinfo").Where(e => (string)e.Attribute("id") == oldId)) { info.SetAttributeValue("id", newId); }
            foreach (XElement element in References(false).Concat(References(true)).Where(e => (string)e.Attribute("ref") == oldId)) { element.SetAttributeValue("ref", newId); }
        }

        /// <summary>Each field reference refers to "-position" (its place among the field references) until it is replaced or normalised.</summary>
        public void InvertFieldReferenceIndexes() { Invert(false); }

        public void InvertKeywords() { Invert(true); }

        private void Invert(bool keywords)
        {
            int position = 0;
            foreach (XElement element in References(keywords))
            {
                m_invertedRefs[element] = (string)element.Attribute("ref");
                element.SetAttributeValue("ref", "-" + position.ToString(CultureInfo.InvariantCulture));
                position++;
            }
        }

        /// <summary>Points the inverted reference at the field info and puts the field info into the text.</summary>
        public void ReplaceFieldInfoByIndex(string invertedIndex, FieldInfo fieldInfo) { Replace(false, invertedIndex, fieldInfo); }

        public void ReplaceFieldInfoByKeyword(string invertedIndex, FieldInfo fieldInfo) { Replace(true, invertedIndex, fieldInfo); }

        private void Replace(bool keywords, string invertedIndex, FieldInfo fieldInfo)
        {
            if (fieldInfo == null) { throw new ArgumentNullException("fieldInfo"); }
            foreach (XElement element in References(keywords).Where(e => (string)e.Attribute("ref") == invertedIndex))
            {
                element.SetAttributeValue("ref", fieldInfo.Id.ToString(CultureInfo.InvariantCulture));
                m_invertedRefs.Remove(element);
            }
            InsertFieldInfo(fieldInfo);
        }

        /// <summary>References that were inverted and not replaced refer to their field again.</summary>
        public void NormalizeFieldReferenceIndexes() { Normalize(false); }

        public void NormalizeKeywords() { Normalize(true); }

        private void Normalize(bool keywords)
        {
            foreach (XElement element in References(keywords))
            {
                string original;
                if (m_invertedRefs.TryGetValue(element, out original)) { element.SetAttributeValue("ref", original); m_invertedRefs.Remove(element); }
            }
        }
    }

    /// <summary>What a parser tells about a formatted text: its text and its fields, in order.</summary>
    public interface IFormattedTextGenerator
    {
        void AddText(string text);

        /// <param name="fieldInfo">The field the reference refers to (a field without a field info has only its id).</param>
        /// <param name="index">"field:position" or "keyword:position" among the references of its kind.</param>
        void AddField(FieldInfo fieldInfo, string index);
    }

    /// <summary>Walks a formatted text and tells a generator about it.</summary>
    public class FormattedTextParser
    {
        public FormattedTextParser(IWorkingContext workingContext)
        {
            WorkingContext = workingContext;
        }

        public IWorkingContext WorkingContext { get; private set; }

        public void Parse(string formattedText, IFormattedTextGenerator generator)
        {
            if (generator == null) { throw new ArgumentNullException("generator"); }
            XElement root = FormattedTextHelper.Parse(formattedText);
            if (root == null)
            {
                if (!string.IsNullOrEmpty(formattedText)) { generator.AddText(formattedText); }
                return;
            }
            var infos = new Dictionary<string, FieldInfo>();
            XElement fieldInfos = root.Element("fieldinfos");
            if (fieldInfos != null)
            {
                foreach (XElement info in fieldInfos.Elements("fieldinfo")) { infos[(string)info.Attribute("id") ?? string.Empty] = FieldInfo.FromElement(info); }
            }
            int fields = 0, keywords = 0;
            foreach (XNode node in root.DescendantNodes().Where(n => !n.Ancestors("fieldinfos").Any()))
            {
                var text = node as XText;
                if (text != null) { generator.AddText(text.Value); continue; }
                var element = node as XElement;
                if (element == null || (element.Name != "field" && element.Name != "keyword")) { continue; }
                bool keyword = element.Name == "keyword";
                string reference = (string)element.Attribute("ref") ?? string.Empty;
                FieldInfo info;
                if (!infos.TryGetValue(reference, out info))
                {
                    int id;
                    int.TryParse(reference, NumberStyles.Integer, CultureInfo.InvariantCulture, out id);
                    info = new FieldInfo(id, keyword, null);
                }
                string index = (keyword ? "keyword:" : "field:") + (keyword ? keywords++ : fields++).ToString(CultureInfo.InvariantCulture);
                generator.AddField(info, index);
            }
        }
    }

    /// <summary>Collects the fields of a text with their index.</summary>
    public class GetFieldInfoIndexesGenerator : IFormattedTextGenerator
    {
        private readonly List<FieldInfoIndex> m_fieldInfoIndexes = new List<FieldInfoIndex>();

        public IList<FieldInfoIndex> FieldInfoIndexes { get { return m_fieldInfoIndexes; } }

        public void AddText(string text) { }

        public void AddField(FieldInfo fieldInfo, string index) { m_fieldInfoIndexes.Add(new FieldInfoIndex(fieldInfo, index)); }
    }

    /// <summary>Collects the fields of a text.</summary>
    public class GetFieldInfosGenerator : IFormattedTextGenerator
    {
        private readonly List<IFieldInfo> m_fieldInfos = new List<IFieldInfo>();

        public IList<IFieldInfo> FieldInfos { get { return m_fieldInfos; } }

        public void AddText(string text) { }

        public void AddField(FieldInfo fieldInfo, string index) { m_fieldInfos.Add(fieldInfo); }
    }

    /// <summary>The plain text of a formatted text of an object: its text, each field shown by its name.</summary>
    public class MetaBasedPlainTextGenerator : IFormattedTextGenerator
    {
        private readonly StringBuilder m_text = new StringBuilder();

        public MetaBasedPlainTextGenerator(ICoreObject coreObject)
        {
            CoreObject = coreObject;
        }

        public ICoreObject CoreObject { get; private set; }

        public string PlainText { get { return m_text.ToString(); } }

        public void AddText(string text) { m_text.Append(text); }

        public void AddField(FieldInfo fieldInfo, string index) { m_text.Append(fieldInfo == null ? string.Empty : fieldInfo.Name); }
    }

    /// <summary>Conversions between plain and formatted text, and free field ids.</summary>
    public static class FormattedTextHelper
    {
        /// <summary>The formatted text (XML) of a plain text.</summary>
        public static string GenerateFormattedTextFromPlainText(this string plainText)
        {
            if (plainText != null && Parse(plainText) != null) { return plainText; }
            return new XElement("text", new XElement("body", plainText ?? string.Empty)).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>The plain text of a formatted text (the text of its body; fields by name); plain text stays as it is.</summary>
        public static string GeneratePlainTextFromFormattedText(string formattedText)
        {
            var generator = new MetaBasedPlainTextGenerator(null);
            new FormattedTextParser(null).Parse(formattedText, generator);
            return generator.PlainText;
        }

        /// <summary>The smallest non-negative id that is not among the given ones.</summary>
        public static int CreateNewId(ICollection<string> usedIds)
        {
            var used = new HashSet<string>(usedIds ?? new string[0]);
            int id = 0;
            while (used.Contains(id.ToString(CultureInfo.InvariantCulture))) { id++; }
            return id;
        }

        internal static XElement Parse(string formattedText)
        {
            if (string.IsNullOrEmpty(formattedText) || formattedText.TrimStart()[0] != '<') { return null; }
            try
            {
                XElement root = XElement.Parse(formattedText);
                return root.Name == "text" ? root : null;
            }
            catch (System.Xml.XmlException)
            {
                return null;
            }
        }
    }
}
