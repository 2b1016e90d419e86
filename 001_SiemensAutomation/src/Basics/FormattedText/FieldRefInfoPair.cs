using System.Xml;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    /// <summary>
    /// Represents a pair of a field reference in a body section and the corresponding fieldinfo
    /// in the head section. Such a pair is described by attribute values for the name.
    /// Both nodes of the pair can be null.
    /// </summary>
    [PublicUse]
    public struct FieldRefInfoPair
    {
        public FieldRefInfoPair(XmlNode fieldRef, XmlNode fieldInfo)
            : this()
        {
            this.Ref = fieldRef;
            this.Info = fieldInfo;
        }

        public XmlNode Ref { get; set; }
        public XmlNode Info { get; set; }

        /// <summary>
        /// The Info must exist, or this throws the missing-fieldinfo error. That error message
        /// reads the name from Ref. The Ref is optional and is renamed only when present, so the
        /// pair keeps matching.
        /// </summary>
        public void Rename(string name)
        {
            if (this.Info == null) FieldInfoHelper.ThrowMissingFieldInfoException(this.Ref.Attributes["ref"].Value);
            // Info is renamed before Ref, so a failure in the Ref update leaves only the info
            // renamed.
            this.Info.Attributes["name"].Value = name;
            if (this.Ref != null) this.Ref.Attributes["ref"].Value = name;
        }
    }
}
