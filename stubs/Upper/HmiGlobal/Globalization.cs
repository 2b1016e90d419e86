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

// Stand-in for the HMI text data access configuration (Siemens.Welrator.Hmi.Utah.Globalization.TextDataAccessConfiguration):
// which relation of an object holds the text object of a text property.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    public static class TextDataAccessConfiguration
    {
        /// <summary>The fixed text attributes whose texts were moved to expando relations (none in this store).</summary>
        public static readonly System.Collections.Generic.ICollection<string> FixedAttributesMovedToExpando = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[0]);

        /// <summary>The relation that holds the text of a property: the relation named like the property.</summary>
        public static string GetRelationNameByPropertyName(string propertyName, int objectTypeId)
        {
            if (string.IsNullOrEmpty(propertyName)) { throw new System.ArgumentNullException("propertyName"); }
            return propertyName;
        }
    }
}

namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    /// <summary>The host type of the HMI text data objects.</summary>
    public static class HmiTextData
    {
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Globalization.HmiTextData";
        public static readonly int TypeId = Siemens.Automation.ObjectFrame.Meta.MetaSystem.TypeIdOf(FullName);
    }
}

// Stand-in for the HMI language DLC, loaded by its class name "Siemens.Welrator.Hmi.Utah.Globalization.Dlc.LanguageDlc":
// the project languages, here one: the current UI culture at the DLC's creation.
namespace Siemens.Welrator.Hmi.Utah.Globalization.Dlc
{
    using Siemens.Automation.Basics;

    /// <summary>The DLC of the project languages: the languages the project's texts are kept in.</summary>
    public class LanguageDlc : Siemens.Stubs.Upper.StandInDlc, ILanguageDlc
    {
        private readonly System.Collections.Generic.List<System.Globalization.CultureInfo> m_languages = new System.Collections.Generic.List<System.Globalization.CultureInfo> { System.Globalization.CultureInfo.CurrentUICulture };

        public System.Collections.Generic.IEnumerable<System.Globalization.CultureInfo> ProjectLanguages { get { return m_languages; } }
    }
}

// Stand-in for the HMI's manual text category class of comments (Siemens.Welrator.Hmi.Utah.Globalization.HMICommentTC):
// the settings of the comment text category that the text category reader takes by reflection.
namespace Siemens.Welrator.Hmi.Utah.Globalization
{
    [Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction.UserRestrictions(IsMultiline = true)]
    public class HMICommentTC
    {
        public static bool IsFormatted { get { return false; } }

        public static bool IsCapitalLetters { get { return false; } }

        public static short MaxFieldInfoCount { get { return 0; } }

        public static string FontStyles { get { return string.Empty; } }

        public static string FieldInfos { get { return string.Empty; } }
    }
}

// Stand-in for the HMI global text checks (Siemens.Welrator.Hmi.Global.Globalization.RuntimeTextCheckHelper).
namespace Siemens.Welrator.Hmi.Global.Globalization
{
    public static class RuntimeTextCheckHelper
    {
        /// <summary>True for the runtime text category: its host category name is "HMI runtime".</summary>
        public static bool IsRuntimeTextCategory(string categoryName, string categorySubtype)
        {
            return string.Equals(categoryName, "HMI runtime", System.StringComparison.Ordinal);
        }
    }
}

// Stand-in for the HMI device DLC helpers (Siemens.Welrator.Hmi.Utah.Device.Dlc.Common.DlcCommon): the manual
// classes of a device (types found by full name among the loaded assemblies) and the device proxy type of a
// device object (its host type), and a property value of the device proxy (a stored attribute).
namespace Siemens.Welrator.Hmi.Utah.Device.Dlc.Common
{
    using System;
    using System.Linq;
    using Siemens.Automation.ObjectFrame;

    public static class DlcCommon
    {
        public static Type GetManualClass(this ICoreObject device, string manualClassFullName)
        {
            if (device == null) { throw new ArgumentNullException("device"); }
            if (string.IsNullOrEmpty(manualClassFullName)) { return null; }
            return AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(manualClassFullName, false)).FirstOrDefault(t => t != null);
        }

        public static string GetResolvedDeviceProxyType(ICoreObject device, bool throwOnError)
        {
            if (device == null)
            {
                if (throwOnError) { throw new ArgumentNullException("device"); }
                return null;
            }
            return device.GetObjectType().FullName;
        }

        /// <summary>The value of a property of the object's device proxy: the stored attribute of that name.</summary>
        public static object GetPropertyValue(ICoreObject device, string propertyName)
        {
            if (device == null) { throw new ArgumentNullException("device"); }
            var coreObject = device as CoreObject;
            if (coreObject == null || string.IsNullOrEmpty(propertyName)) { return null; }
            string name = coreObject.Attributes.Names.FirstOrDefault(n => n == propertyName || n.EndsWith("." + propertyName, StringComparison.Ordinal));
            return name == null ? null : coreObject.Attributes.Get(name);
        }
    }
}
