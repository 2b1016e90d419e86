// Stand-in for the host object model's query language (Siemens.Automation.ObjectFrame.Filter): iterators,
// filter expressions, sort conditions and queries, evaluated by the store over its objects. An expression
// is evaluated for one selected object; a reference through a relation iterator follows that relation
// from the object its source iterator stands for.
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame
{
    /// <summary>The order of a sort key.</summary>
    public enum SortDirection { Ascending, Descending }
}

namespace Siemens.Automation.ObjectFrame.Filter
{
    /// <summary>Walks the result of a query page by page (the store holds it in memory).</summary>
    public interface IQueryEnumerator : System.Collections.IEnumerator
    {
        LoadParams LoadParams { get; set; }
        int PageSize { get; set; }
    }

    internal class QueryEnumerator : IQueryEnumerator
    {
        private readonly List<ICoreObject> m_result;
        private int m_index = -1;
        public QueryEnumerator(List<ICoreObject> result) { m_result = result; }
        public LoadParams LoadParams { get; set; }
        public int PageSize { get; set; }
        public object Current { get { return m_result[m_index]; } }
        public bool MoveNext() { return ++m_index < m_result.Count; }
        public void Reset() { m_index = -1; }
    }

    public interface IQueryExpression
    {
        IList<ICoreObject> StartObjects { get; set; }
        IDictionary<string, QueryParameter> Parameters { get; }
        FilterExpression Filter { get; }
        IList<Iterator> Iterators { get; }
        bool MatchesFilter(ICoreObject coreObject);
        IEnumerable<ICoreObject> Evaluate(IEnumerable<ICoreObject> objects);
    }

    /// <summary>A named value a query refers to with ##name.</summary>
    public class QueryParameter
    {
        public object Value { get; set; }
    }

    public interface ISortCriteria
    {
        FilterExpression Expression { get; }
        /// <summary>The iterator the sort key is read from; null if the key reads the selected object.</summary>
        Iterator Iterator { get; }
        SortDirection Direction { get; }
    }

    /// <summary>A source of objects within a query.</summary>
    public abstract class Iterator
    {
        internal abstract IEnumerable<ICoreObject> Candidates(IEnumerable<ICoreObject> all);

        /// <summary>The object this iterator stands for while <paramref name="selected"/> is evaluated.</summary>
        internal abstract ICoreObject Bind(ICoreObject selected, Iterator selection);
    }

    public class TypeIterator : Iterator
    {
        private readonly IObjectTypeInfo m_type;
        private readonly bool m_includeDerived;

        public TypeIterator(IObjectTypeInfo typeInfo, bool includeDerived, bool restrictToSpecificTypes)
        {
            m_type = typeInfo;
            m_includeDerived = includeDerived;
        }

        public IObjectTypeInfo TypeInfo { get { return m_type; } }

        internal override IEnumerable<ICoreObject> Candidates(IEnumerable<ICoreObject> all)
        {
            return all.Where(o => m_type == null || (m_includeDerived ? o.IsTypeOf(m_type) : o.GetObjectType().FullName == m_type.FullName));
        }

        internal override ICoreObject Bind(ICoreObject selected, Iterator selection) { return selected; }
    }

    public class DescendantIterator : Iterator
    {
        private readonly IObjectTypeInfo[] m_types;

        public DescendantIterator(IObjectTypeInfo[] types, ICoreContext coreContext) { m_types = types; }

        internal override IEnumerable<ICoreObject> Candidates(IEnumerable<ICoreObject> all)
        {
            return all.Where(o => m_types == null || m_types.Any(o.IsTypeOf));
        }

        internal override ICoreObject Bind(ICoreObject selected, Iterator selection) { return selected; }
    }

    public class RelationIterator : Iterator
    {
        public IRelationInfo Relation { get { return m_relation; } }
        public bool InnerJoin { get; set; } = true;

        private readonly Iterator m_source;
        private readonly IRelationInfo m_relation;
        private readonly IObjectTypeInfo[] m_targets;

        public RelationIterator(Iterator source, IRelationInfo relation) : this(source, relation, (IObjectTypeInfo[])null) { }

        public RelationIterator(Iterator source, IRelationInfo relation, IObjectTypeInfo target) : this(source, relation, target == null ? null : new[] { target }) { }

        public RelationIterator(Iterator source, IRelationInfo relation, IObjectTypeInfo[] targets)
        {
            m_source = source;
            m_relation = relation;
            m_targets = targets;
        }

        private IEnumerable<ICoreObject> Follow(ICoreObject from)
        {
            if (from == null || m_relation == null) { return Enumerable.Empty<ICoreObject>(); }
            ICoreObjectCollection linked = from.TryGetLinkedObjects(m_relation.Name, GetLinkedObjectsFlags.None);
            return linked == null ? Enumerable.Empty<ICoreObject>() : linked.Cast<ICoreObject>().Where(o => m_targets == null || m_targets.Any(o.IsTypeOf));
        }

        internal override IEnumerable<ICoreObject> Candidates(IEnumerable<ICoreObject> all)
        {
            List<ICoreObject> list = all.ToList();
            return m_source.Candidates(list).SelectMany(Follow).Distinct();
        }

        internal override ICoreObject Bind(ICoreObject selected, Iterator selection)
        {
            return this == selection ? selected : Follow(m_source.Bind(selected, selection)).FirstOrDefault();
        }
    }

    /// <summary>A boolean or value expression of a query.</summary>
    public abstract class FilterExpression
    {
        internal abstract object Value(ICoreObject selected, Iterator selection);

        internal static bool IsTrue(object value) { return value is bool && (bool)value; }
    }

    public class ConstantExpression : FilterExpression
    {
        private readonly object m_value;
        public ConstantExpression(object value) { m_value = value; }
        public object Constant { get { return m_value; } }
        internal override object Value(ICoreObject selected, Iterator selection) { return m_value; }
    }

    public class ObjectReferenceExpression : FilterExpression
    {
        private readonly Iterator m_iterator;
        public ObjectReferenceExpression(Iterator iterator, string alias) { m_iterator = iterator; }
        public Iterator Iterator { get { return m_iterator; } }
        internal override object Value(ICoreObject selected, Iterator selection) { return m_iterator.Bind(selected, selection); }
    }

    public class AttributeReferenceExpression : FilterExpression
    {
        private readonly string m_attributeSet;
        private readonly string m_attribute;
        private readonly Iterator m_iterator;

        public AttributeReferenceExpression(ICoreContext coreContext, Type attributeSetType, string attributeName, Iterator iterator)
            : this(attributeSetType.FullName, attributeName, iterator) { }

        public AttributeReferenceExpression(IAttributeInfo attributeInfo, Iterator iterator)
            : this(attributeInfo.FullName.Substring(0, attributeInfo.FullName.Length - attributeInfo.Name.Length - 1), attributeInfo.Name, iterator) { }

        internal AttributeReferenceExpression(string attributeSet, string attribute, Iterator iterator)
        {
            m_attributeSet = attributeSet;
            m_attribute = attribute;
            m_iterator = iterator;
        }

        /// <summary>The iterator whose object the attribute is read from; null: the selected object.</summary>
        public Iterator Iterator { get { return m_iterator; } }

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            ICoreObject bound = m_iterator == null ? selected : m_iterator.Bind(selected, selection);
            var set = bound == null ? null : bound.GetAttributeSet(m_attributeSet, false) as IGenericAttributeSet;
            return set == null ? null : set.GetAttribute(m_attribute);
        }
    }

    /// <summary>The object an attribute of the bound object refers to (such as its Target).</summary>
    public class PropertyLinkReferenceExpression : AttributeReferenceExpression
    {
        public PropertyLinkReferenceExpression(ICoreContext coreContext, Type attributeSetType, string attributeName, Iterator iterator)
            : base(attributeSetType.FullName, attributeName, iterator) { }

        internal override object Value(ICoreObject selected, Iterator selection) { return base.Value(selected, selection) as ICoreObject; }
    }

    /// <summary>An element of a structured attribute (the attribute holds the elements by name).</summary>
    public class ElementReferenceExpression : FilterExpression
    {
        private readonly AttributeReferenceExpression m_attribute;
        private readonly IList<IElementInfo> m_elements;

        public ElementReferenceExpression(IAttributeInfo attributeInfo, IList<IElementInfo> elements, Iterator iterator)
        {
            m_attribute = new AttributeReferenceExpression(attributeInfo, iterator);
            m_elements = elements;
        }

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            object value = m_attribute.Value(selected, selection);
            foreach (IElementInfo element in m_elements)
            {
                var structure = value as System.Collections.IDictionary;
                value = structure == null ? null : structure[element.Name];
            }
            return value;
        }
    }

    /// <summary>The default text of the text object a relation iterator leads to.</summary>
    public class CoreTextReferenceExpression : FilterExpression
    {
        private readonly RelationIterator m_iterator;
        public CoreTextReferenceExpression(RelationIterator iterator) { m_iterator = iterator; }

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            var text = m_iterator.Bind(selected, selection) as ICoreText;
            return text == null ? null : text.Text;
        }
    }

    /// <summary>The default text of a text attribute (a CoreTextAttribute value).</summary>
    /// <summary>A text attribute of the bound object, compared and sorted by its default text.</summary>
    public class CoreTextAttributeReferenceExpression : AttributeReferenceExpression
    {
        public CoreTextAttributeReferenceExpression(IAttributeInfo attributeInfo, Iterator iterator) : base(attributeInfo, iterator) { }

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            var text = base.Value(selected, selection) as CoreTextAttribute;
            return text == null ? null : text.DefaultText;
        }
    }

    public abstract class ComparisonExpression : FilterExpression
    {
        private readonly FilterExpression m_left;
        private readonly FilterExpression m_right;

        protected ComparisonExpression(FilterExpression left, FilterExpression right)
        {
            m_left = left;
            m_right = right;
        }

        protected abstract bool Test(int comparison);

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            object left = m_left.Value(selected, selection);
            object right = m_right.Value(selected, selection);
            if (left is ICoreObject) { left = ((ICoreObject)left).Id; }
            if (right is ICoreObject) { right = ((ICoreObject)right).Id; }
            if (left == null || right == null) { return Test(left == null && right == null ? 0 : (left == null ? -1 : 1)) && (left == null) == (right == null); }
            if (left is IComparable && left.GetType() != right.GetType())
            {
                try { right = Convert.ChangeType(right, left.GetType(), System.Globalization.CultureInfo.InvariantCulture); }
                catch (InvalidCastException) { return Test(string.CompareOrdinal(left.ToString(), right.ToString())); }
                catch (FormatException) { return Test(string.CompareOrdinal(left.ToString(), right.ToString())); }
            }
            var comparable = left as IComparable;
            return Test(comparable != null ? comparable.CompareTo(right) : (Equals(left, right) ? 0 : 1));
        }
    }

    public class EqualExpression : ComparisonExpression
    {
        public EqualExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison == 0; }
    }

    public class NotEqualExpression : ComparisonExpression
    {
        public NotEqualExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison != 0; }
    }

    public class LessThanExpression : ComparisonExpression
    {
        public LessThanExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison < 0; }
    }

    public class LessThanOrEqualExpression : ComparisonExpression
    {
        public LessThanOrEqualExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison <= 0; }
    }

    public class GreaterThanExpression : ComparisonExpression
    {
        public GreaterThanExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison > 0; }
    }

    public class GreaterThanOrEqualExpression : ComparisonExpression
    {
        public GreaterThanOrEqualExpression(FilterExpression left, FilterExpression right) : base(left, right) { }
        protected override bool Test(int comparison) { return comparison >= 0; }
    }

    public class LogicalAndExpression : FilterExpression
    {
        private readonly FilterExpression m_left;
        private readonly FilterExpression m_right;
        public LogicalAndExpression(FilterExpression left, FilterExpression right) { m_left = left; m_right = right; }
        internal override object Value(ICoreObject selected, Iterator selection) { return IsTrue(m_left.Value(selected, selection)) && IsTrue(m_right.Value(selected, selection)); }
    }

    public class LogicalOrExpression : FilterExpression
    {
        private readonly FilterExpression m_left;
        private readonly FilterExpression m_right;
        public LogicalOrExpression(FilterExpression left, FilterExpression right) { m_left = left; m_right = right; }
        internal override object Value(ICoreObject selected, Iterator selection) { return IsTrue(m_left.Value(selected, selection)) || IsTrue(m_right.Value(selected, selection)); }
    }

    public class NotExpression : FilterExpression
    {
        private readonly FilterExpression m_operand;
        public NotExpression(FilterExpression operand) { m_operand = operand; }
        internal override object Value(ICoreObject selected, Iterator selection) { return !IsTrue(m_operand.Value(selected, selection)); }
    }

    /// <summary>The functions the queries call: ISTREF(object), COMPARE(a, b[, caseSensitive]): true where the texts are equal (ordinal; case-insensitive unless the third argument is true), and
    /// LIKE(value, pattern, caseSensitive) ('%' any run, '_' one character, '[...]' one of a set).</summary>
    public class FunctionExpression : FilterExpression
    {
        private readonly string m_name;
        private readonly FilterExpression[] m_arguments;

        private FunctionExpression(string name, FilterExpression[] arguments)
        {
            m_name = name;
            m_arguments = arguments;
        }

        public static FunctionExpression Create(string name, FilterExpression[] arguments)
        {
            if (name != "COMPARE" && name != "ISTREF" && name != "LIKE") { throw new ArgumentException("Unknown query function " + name); }
            return new FunctionExpression(name, arguments);
        }

        public static FunctionExpression Create(string name, IList<FilterExpression> arguments) { return Create(name, arguments.ToArray()); }

        public static FunctionExpression CreateISTREF(Iterator iterator) { return new FunctionExpression("ISTREF", new FilterExpression[] { new ObjectReferenceExpression(iterator, null) }); }

        internal override object Value(ICoreObject selected, Iterator selection)
        {
            object[] values = m_arguments.Select(a => a.Value(selected, selection)).ToArray();
            if (m_name == "ISTREF")
            {
                var coreObject = values[0] as ICoreObject;
                return coreObject != null && coreObject.IsTRef;
            }
            if (m_name == "LIKE")
            {
                string pattern = System.Text.RegularExpressions.Regex.Replace(Convert.ToString(values[1], System.Globalization.CultureInfo.InvariantCulture),
                    @"%|_|\[[^\]]*\]|[^%_\[]+|\[", m => m.Value == "%" ? ".*" : m.Value == "_" ? "." : m.Value.Length > 1 && m.Value[0] == '[' ? m.Value : System.Text.RegularExpressions.Regex.Escape(m.Value));
                var options = IsTrue(values[2]) ? System.Text.RegularExpressions.RegexOptions.Singleline : System.Text.RegularExpressions.RegexOptions.Singleline | System.Text.RegularExpressions.RegexOptions.IgnoreCase;
                return System.Text.RegularExpressions.Regex.IsMatch(Convert.ToString(values[0], System.Globalization.CultureInfo.InvariantCulture), "^(?:" + pattern + ")$", options);
            }
            bool caseSensitive = values.Length > 2 && IsTrue(values[2]);
            return string.Equals(Convert.ToString(values[0], System.Globalization.CultureInfo.InvariantCulture), Convert.ToString(values[1], System.Globalization.CultureInfo.InvariantCulture), caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase);
        }
    }

    /// <summary>The where clause of a query.</summary>
    public class FilterCondition
    {
        public FilterCondition(ICoreContext coreContext, FilterExpression expression) { Expression = expression; }
        public FilterExpression Expression { get; private set; }
    }

    /// <summary>The order of a query's result: attribute references, each ascending or descending.</summary>
    public class SortCondition
    {
        private readonly List<KeyValuePair<FilterExpression, bool>> m_keys = new List<KeyValuePair<FilterExpression, bool>>();

        public SortCondition() { }

        public int Count { get { return m_keys.Count; } }

        public IEnumerable<ISortCriteria> Conditions { get { return m_keys.Select(k => (ISortCriteria)new SortCriteria(k.Key, k.Value ? SortDirection.Ascending : SortDirection.Descending)).ToList(); } }

        public void AddCriteria(FilterExpression key, SortDirection direction) { m_keys.Add(new KeyValuePair<FilterExpression, bool>(key, direction == SortDirection.Ascending)); }

        private class SortCriteria : ISortCriteria
        {
            public SortCriteria(FilterExpression expression, SortDirection direction) { Expression = expression; Direction = direction; }
            public FilterExpression Expression { get; private set; }
            public SortDirection Direction { get; private set; }
            public Iterator Iterator { get { var attribute = Expression as AttributeReferenceExpression; return attribute == null ? null : attribute.Iterator; } }
        }

        internal IEnumerable<ICoreObject> Apply(IEnumerable<ICoreObject> objects, Iterator selection)
        {
            IOrderedEnumerable<ICoreObject> ordered = null;
            foreach (var key in m_keys)
            {
                Func<ICoreObject, object> value = o => key.Key.Value(o, selection);
                if (ordered == null) { ordered = key.Value ? objects.OrderBy(value, Comparer<object>.Default) : objects.OrderByDescending(value, Comparer<object>.Default); }
                else { ordered = key.Value ? ordered.ThenBy(value, Comparer<object>.Default) : ordered.ThenByDescending(value, Comparer<object>.Default); }
            }
            return ordered ?? objects;
        }
    }

    /// <summary>A query: the selection's candidates that pass the filter, in sort order.</summary>
    public class QueryExpression : IQueryExpression
    {
        private readonly Iterator m_selection;
        private readonly FilterCondition m_filter;
        private readonly SortCondition m_sort;
        private readonly List<string> m_options = new List<string>();

        public QueryExpression(ObjectReferenceExpression selection, Iterator[] iterators, FilterCondition filter, SortCondition sort)
        {
            m_selection = selection == null ? (iterators != null && iterators.Length > 0 ? iterators[0] : null) : selection.Iterator;
            m_filter = filter;
            m_sort = sort;
            Iterators = new List<Iterator>(iterators ?? new Iterator[0]);
        }

        public FilterExpression Filter { get { return m_filter == null ? null : m_filter.Expression; } }

        public IList<Iterator> Iterators { get; private set; }

        public IList<ICoreObject> StartObjects { get; set; }

        public IDictionary<string, QueryParameter> Parameters { get; } = new Dictionary<string, QueryParameter>();

        public void AddOption(string option) { m_options.Add(option); }

        public bool MatchesFilter(ICoreObject coreObject) { return Evaluate(new[] { coreObject }).Any(); }

        public IEnumerable<ICoreObject> Evaluate(IEnumerable<ICoreObject> objects)
        {
            IEnumerable<ICoreObject> candidates = m_selection == null ? objects : m_selection.Candidates(objects);
            if (!m_options.Contains("TREFS")) { candidates = candidates.Where(o => !o.IsTRef); }
            if (StartObjects != null)
            {
                candidates = candidates.Where(o => { for (ICoreObject p = o; p != null; p = p.GetParent()) { if (StartObjects.Contains(p)) { return true; } } return false; });
            }
            if (m_filter != null) { candidates = candidates.Where(o => FilterExpression.IsTrue(m_filter.Expression.Value(o, m_selection))); }
            return m_sort == null ? candidates : m_sort.Apply(candidates, m_selection);
        }
    }

    /// <summary>Reads the query text form the code passes to CreateQuery: "TYPE &lt;type&gt; [WHERE &lt;set&gt;.&lt;attribute&gt; = '&lt;value&gt;' [AND ...]]".</summary>
    internal static class QueryParser
    {
        public static IQueryExpression Parse(string text, ICoreContext context)
        {
            if (string.IsNullOrEmpty(text)) { throw new ArgumentException("Empty query"); }
            if (QueryLanguage.IsSelect(text)) { return QueryLanguage.Parse(text, context); }
            string[] parts = text.Split(new[] { " WHERE " }, 2, StringSplitOptions.None);
            string typeName = parts[0].Trim();
            if (typeName.StartsWith("TYPE ", StringComparison.OrdinalIgnoreCase)) { typeName = typeName.Substring(5).Trim(); }
            IObjectTypeInfo type = context.Meta.GetObjectType(typeName);
            if (type == null) { throw new ArgumentException("Unknown object type in query: " + typeName); }
            var iterator = new TypeIterator(type, true, false);
            FilterExpression filter = null;
            if (parts.Length > 1)
            {
                foreach (string condition in parts[1].Split(new[] { " AND " }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] sides = condition.Split(new[] { '=' }, 2);
                    string reference = sides[0].Trim();
                    int dot = reference.LastIndexOf('.');
                    var left = new AttributeReferenceExpression(reference.Substring(0, dot), reference.Substring(dot + 1), iterator);
                    FilterExpression test = new EqualExpression(left, new ConstantExpression(sides[1].Trim().Trim('\'')));
                    filter = filter == null ? test : new LogicalAndExpression(filter, test);
                }
            }
            return new QueryExpression(new ObjectReferenceExpression(iterator, null), new Iterator[] { iterator }, filter == null ? null : new FilterCondition(context, filter), null);
        }
    }
}
