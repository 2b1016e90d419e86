// Stand-in for the host object model's texts (Siemens.Automation.ObjectFrame: CoreTextAttribute, the
// text object's cultures) and its name service (Siemens.Automation.ObjectFrame.NameService, the host DLC
// "Siemens.Automation.ObjectFrame.NameService"): names are checked against the store's objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>A multilingual text value: plain and formatted text per culture, a default, a category.</summary>
    [Serializable]
    public class CoreTextAttribute
    {
        private readonly Dictionary<CultureInfo, string> m_texts = new Dictionary<CultureInfo, string>();
        private readonly Dictionary<CultureInfo, string> m_formatted = new Dictionary<CultureInfo, string>();
        [NonSerialized]
        private ICoreObject m_category;

        public string DefaultText { get; set; }
        public string DefaultFormattedText { get; set; }
        public CultureInfo DefaultCulture { get; set; }

        public string this[CultureInfo culture]
        {
            get { string text; return m_texts.TryGetValue(culture, out text) ? text : null; }
            set { m_texts[culture] = value; }
        }

        public IEnumerable<CultureInfo> GetAllCultures() { return m_texts.Keys.Union(m_formatted.Keys).ToList(); }

        public string GetFormattedText(CultureInfo culture) { string text; return m_formatted.TryGetValue(culture, out text) ? text : null; }

        public void SetFormattedText(CultureInfo culture, string formattedText) { m_formatted[culture] = formattedText; }

        public void UseCategory(ICoreObject category) { m_category = category; }

        /// <summary>A copy of the texts, as an attribute set hands a text value out (set it back to store a change).</summary>
        internal CoreTextAttribute Copy()
        {
            var copy = new CoreTextAttribute { DefaultText = DefaultText, DefaultFormattedText = DefaultFormattedText, DefaultCulture = DefaultCulture, m_category = m_category };
            foreach (var text in m_texts) { copy.m_texts.Add(text.Key, text.Value); }
            foreach (var text in m_formatted) { copy.m_formatted.Add(text.Key, text.Value); }
            return copy;
        }

        /// <summary>The category in use, looked up again in the owner's store when it came from elsewhere.</summary>
        public ICoreObject GetCategory(ICoreObject owner)
        {
            if (m_category == null || owner == null || m_category.Context == owner.Context) { return m_category; }
            return owner.Context.LookupInstance(m_category.Id);
        }
    }
}

namespace Siemens.Automation.ObjectFrame.NameService
{
    public enum ReturnCode
    {
        OK,
        NOT_UNIQUE,
        InvalidName,
        NotManaged,
        Ok = OK,
        NotUnique = NOT_UNIQUE
    }

    /// <summary>How textual references take part in a uniqueness check.</summary>
    public enum TRefBehaviour { AnyThrow, returnFalseOnMissingPermission, TREF_CHECK_UNIQUE_WITHIN_PARENT }

    public class NameServiceResult
    {
        public NameServiceResult(ReturnCode code) { Return = code; }
        public ReturnCode Return { get; private set; }
    }

    public interface INameService
    {
        NameServiceResult IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase);
        NameServiceResult IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, IAttributeInfo[] additionalAttributes, object[] additionalValues, TRefBehaviour trefBehaviour);
        NameServiceResult IsUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase, TRefBehaviour trefBehaviour);
        NameServiceResult IsValidValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value);
        bool IsAttributeManaged(IAttributeInfo attribute, IObjectTypeInfo type);
        ICoreObject[] Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types);
        NameServiceResult SetUniqueValue(ICoreObject coreObject, string attributeFullName, object value, bool ignoreCase, TRefBehaviour trefBehaviour);
    }

    /// <summary>The name service: a value is unique when no other object of the type below the scope has it.</summary>
    public class CoreNameService : INameService
    {
        private static IEnumerable<ICoreObject> Below(ICoreContext context, ICoreObject scope)
        {
            IEnumerable<ICoreObject> all = ((CoreContext)context).Objects;
            if (scope == null) { return all; }
            return all.Where(o => { for (ICoreObject p = o.GetParent(); p != null; p = p.GetParent()) { if (p == scope) { return true; } } return false; });
        }

        private static object ValueOf(ICoreObject coreObject, IAttributeInfo attribute)
        {
            var set = coreObject.GetAttributeSet(attribute.AttributeSet.FullName, false) as IGenericAttributeSet;
            return set == null ? null : set.GetAttribute(attribute.Name);
        }

        private static bool Same(object a, object b, bool ignoreCase)
        {
            if (a is string && b is string) { return string.Equals((string)a, (string)b, ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal); }
            return Equals(a, b);
        }

        public NameServiceResult IsValidValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value)
        {
            string text = value as string;
            return new NameServiceResult(string.IsNullOrEmpty(text) || text.Trim().Length != text.Length ? ReturnCode.InvalidName : ReturnCode.OK);
        }

        public NameServiceResult IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase)
        {
            return IsUniqueValue(context, scope, type, attribute, value, ignoreCase, null, null, TRefBehaviour.AnyThrow);
        }

        public NameServiceResult IsUniqueValue(ICoreContext context, ICoreObject scope, IObjectTypeInfo type, IAttributeInfo attribute, object value, bool ignoreCase, IAttributeInfo[] additionalAttributes, object[] additionalValues, TRefBehaviour trefBehaviour)
        {
            NameServiceResult valid = IsValidValue(context, scope, type, attribute, value);
            if (valid.Return != ReturnCode.OK) { return valid; }
            bool taken = Lookup(context, scope, attribute, value, type == null ? null : new[] { type }, ignoreCase).Any();
            return new NameServiceResult(taken ? ReturnCode.NOT_UNIQUE : ReturnCode.OK);
        }

        public NameServiceResult IsUniqueValue(ICoreObject coreObject, IAttributeInfo attribute, object value, bool ignoreCase, TRefBehaviour trefBehaviour)
        {
            NameServiceResult valid = IsValidValue(coreObject.Context, null, null, attribute, value);
            if (valid.Return != ReturnCode.OK) { return valid; }
            ICoreObject scope = trefBehaviour == TRefBehaviour.TREF_CHECK_UNIQUE_WITHIN_PARENT ? coreObject.GetParent() : coreObject.GetTarget();
            bool taken = Lookup(coreObject.Context, scope, attribute, value, new[] { coreObject.GetObjectType() }, ignoreCase).Any(o => o != coreObject);
            return new NameServiceResult(taken ? ReturnCode.NOT_UNIQUE : ReturnCode.OK);
        }

        /// <summary>Writes the value; a text value already taken by a sibling of the same type gets a number appended ("Name_1", "Name_2" ...).</summary>
        public NameServiceResult SetUniqueValue(ICoreObject coreObject, string attributeFullName, object value, bool ignoreCase, TRefBehaviour trefBehaviour)
        {
            if (coreObject == null) { throw new ArgumentNullException("coreObject"); }
            int dot = attributeFullName.LastIndexOf('.');
            string setName = attributeFullName.Substring(0, dot);
            string name = attributeFullName.Substring(dot + 1);
            var set = (IGenericAttributeSet)coreObject.GetAttributeSet(setName, true);
            ICoreObject scope = trefBehaviour == TRefBehaviour.TREF_CHECK_UNIQUE_WITHIN_PARENT ? coreObject.GetParent() : coreObject.GetTarget();
            IObjectTypeInfo type = coreObject.GetObjectType();
            Func<object, bool> taken = candidate => Below(coreObject.Context, scope).Any(o => o != coreObject && o.IsTypeOf(type)
                && Same((o.GetAttributeSet(setName, false) as IGenericAttributeSet) == null ? null : ((IGenericAttributeSet)o.GetAttributeSet(setName, false)).GetAttribute(name), candidate, ignoreCase));
            object unique = value;
            string text = value as string;
            for (int i = 1; text != null && taken(unique); i++) { unique = text + "_" + i.ToString(System.Globalization.CultureInfo.InvariantCulture); }
            set.SetAttribute(name, unique);
            return new NameServiceResult(Equals(unique, value) ? ReturnCode.OK : ReturnCode.NOT_UNIQUE);
        }

        /// <summary>
        /// Makes the name of a new object unique (CreateParams.MakeUnique): a name that another object of its type and
        /// subtype with the same target has gets a number appended ("Name_1", "Name_2" ...).
        /// </summary>
        internal static void MakeNameUnique(CoreObject created)
        {
            string name = created.Attributes.Get("Name") as string;
            object subtype = created.Attributes.Get("Subtype");
            ICoreObject target = created.GetTarget();
            Func<string, bool> taken = candidate => ((CoreContext)created.Context).Objects.Any(o => o != created && o.IsTypeOf(created.GetObjectType()) && o.GetTarget() == target
                && Equals(((CoreObject)o).Attributes.Get("Subtype"), subtype) && Equals(((CoreObject)o).Attributes.Get("Name"), candidate));
            string unique = name;
            for (int i = 1; name != null && taken(unique); i++) { unique = name + "_" + i.ToString(CultureInfo.InvariantCulture); }
            if (unique != name) { created.Attributes.Set("Name", unique); }
        }

        public bool IsAttributeManaged(IAttributeInfo attribute, IObjectTypeInfo type)
        {
            return attribute != null && attribute.FullName == typeof(ICoreAttributes).FullName + ".Name";
        }

        public ICoreObject[] Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types)
        {
            return Lookup(context, scope, attribute, value, types, false).ToArray();
        }

        private static IEnumerable<ICoreObject> Lookup(ICoreContext context, ICoreObject scope, IAttributeInfo attribute, object value, IObjectTypeInfo[] types, bool ignoreCase)
        {
            return Below(context, scope).Where(o => (types == null || types.Any(o.IsTypeOf)) && Same(ValueOf(o, attribute), value, ignoreCase));
        }
    }
}

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The texts of a host text object per culture, with its default culture and text.</summary>
    public interface ICoreTextDataAccess
    {
        System.Collections.Generic.IEnumerable<System.Globalization.CultureInfo> GetAllCultures();

        string this[System.Globalization.CultureInfo culture] { get; }

        System.Globalization.CultureInfo DefaultCulture { get; }

        string DefaultText { get; }
    }
}
