// Stand-in for the HMI globalization contract (Siemens.Welrator.Hmi.Utah.Globalization.ITextDataAccess):
// named text properties of an object, read and set by name.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    public interface ITextDataAccess
    {
        object this[string propertyName] { get; set; }
    }
}

// Stand-in for the HMI formatted text domain types (Siemens.Welrator.Hmi.Utah.Globalization.FormattedText):
// the domain types a text output field supports and the base of the text character restriction attributes.
namespace Siemens.Welrator.Hmi.Utah.Globalization.FormattedText
{
    public enum DomainType
    {
        Unknown
    }

    /// <summary>A field of a formatted text (stand-in).</summary>
    public interface IFieldInfo
    {
    }

    /// <summary>Base of the attributes that restrict the characters of a text category's texts.</summary>
    [System.AttributeUsage(System.AttributeTargets.Class | System.AttributeTargets.Property)]
    public class HmiTextCharacterRestrictionAttribute : System.Attribute
    {
    }
}

// Stand-in for the HMI general text data access (Siemens.Welrator.Hmi.Utah.Globalization.GeneralTextDataAccess):
// the text objects of a parent host object by property name. The texts are kept per parent, so every
// access object of the same parent sees them; a text that is replaced or cleared is handed to
// DeleteTextObject.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using Siemens.Automation.ObjectFrame;

    public abstract class GeneralTextDataAccess : ITextDataAccess
    {
        private static readonly ConditionalWeakTable<ICoreObject, Dictionary<string, ICoreTextDataAccess>> s_texts = new ConditionalWeakTable<ICoreObject, Dictionary<string, ICoreTextDataAccess>>();
        private readonly ICoreObject m_textParent;

        protected GeneralTextDataAccess(ICoreObject textParent)
        {
            if (textParent == null) { throw new System.ArgumentNullException("textParent"); }
            m_textParent = textParent;
        }

        object ITextDataAccess.this[string propertyName]
        {
            get
            {
                ICoreTextDataAccess text;
                var texts = s_texts.GetOrCreateValue(m_textParent);
                lock (texts) { return texts.TryGetValue(propertyName, out text) ? text : null; }
            }
            set
            {
                ICoreTextDataAccess old;
                var texts = s_texts.GetOrCreateValue(m_textParent);
                lock (texts)
                {
                    texts.TryGetValue(propertyName, out old);
                    if (value == null) { texts.Remove(propertyName); }
                    else { texts[propertyName] = (ICoreTextDataAccess)value; }
                }
                if (old != null && !ReferenceEquals(old, value)) { DeleteTextObject(old); }
            }
        }

        /// <summary>Called for a text object that no property of its parent holds any more.</summary>
        protected abstract void DeleteTextObject(ICoreTextDataAccess textObject);
    }
}

// Stand-in for the HMI language DLC contract (Siemens.Welrator.Hmi.Utah.Globalization.Dlc.ILanguageDlc):
// the project languages.
namespace Siemens.Welrator.Hmi.Utah.Globalization.Dlc
{
    public interface ILanguageDlc
    {
        System.Collections.Generic.IEnumerable<System.Globalization.CultureInfo> ProjectLanguages { get; }
    }
}
