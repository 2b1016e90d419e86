// Stand-in for the host object model's query language in its SELECT form (Siemens.Automation.ObjectFrame.Filter),
// as the check-repair code passes it to CreateQuery:
//   {USING <namespace>} SELECT [<alias>.]OBJECTS FROM <type> [<alias>] [WHERE <condition>]
// A condition joins comparisons (=, <>, <, <=, >, >=) with AND, OR, NOT and parentheses; its operands are
// attribute references ([<alias>.]<set>.<attribute>), 'texts', numbers, TRUE/FALSE, parameters ($name, set
// through IQueryExpression.Parameters) and the functions INDEXOF(part, text, start), STARTSWITH(text, prefix)
// and the store's LIKE(text, pattern, caseSensitive) (FunctionExpression).
// Type and attribute set names are looked up under each USING namespace, then as given.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Siemens.Automation.ObjectFrame.Meta;

namespace Siemens.Automation.ObjectFrame.Filter
{
    internal sealed class QueryLanguage
    {
        private static readonly Regex s_Token = new Regex(@"\s*(?:(?<text>'(?:[^']|'')*')|(?<number>-?\d+(?:\.\d+)?)|(?<op><>|<=|>=|[=<>(),])|(?<param>\$\w+)|(?<word>[\w.]+))", RegexOptions.Compiled);
        private readonly List<string> m_Tokens = new List<string>();
        private readonly Dictionary<string, QueryParameter> m_Parameters = new Dictionary<string, QueryParameter>();
        private int m_Position;
        private string m_Alias;
        private TypeIterator m_Iterator;
        private readonly List<string> m_Namespaces = new List<string>();
        private ICoreContext m_Context;

        private QueryLanguage(string text)
        {
            int position = 0;
            while (position < text.Length && text.Substring(position).Trim().Length > 0)
            {
                Match match = s_Token.Match(text, position);
                if (!match.Success || match.Index != position) { throw new ArgumentException("Query syntax error at " + position + ": " + text); }
                m_Tokens.Add(match.Value.Trim());
                position += match.Length;
            }
        }

        public static bool IsSelect(string text) { return Regex.IsMatch(text, @"(^|\s)SELECT\s", RegexOptions.IgnoreCase); }

        public static IQueryExpression Parse(string text, ICoreContext context)
        {
            return new QueryLanguage(text).Query(context);
        }

        private IQueryExpression Query(ICoreContext context)
        {
            m_Context = context;
            List<string> namespaces = m_Namespaces;
            while (Accept("USING")) { namespaces.Add(Next()); }
            Expect("SELECT");
            string selected = Next();
            Expect("FROM");
            string typeName = Next();
            IObjectTypeInfo type = namespaces.Select(n => context.Meta.GetObjectType(n + "." + typeName)).FirstOrDefault(t => t != null) ?? context.Meta.GetObjectType(typeName);
            if (type == null) { throw new ArgumentException("Unknown object type in query: " + typeName); }
            if (Peek() != null && !Is(Peek(), "WHERE")) { m_Alias = Next(); }
            if (selected != "OBJECTS" && selected != m_Alias + ".OBJECTS") { throw new ArgumentException("A query selects OBJECTS of its type: " + selected); }
            m_Iterator = new TypeIterator(type, true, false);
            FilterExpression filter = Accept("WHERE") ? Or() : null;
            if (Peek() != null) { throw new ArgumentException("Unexpected '" + Peek() + "' in query"); }
            var query = new QueryExpression(new ObjectReferenceExpression(m_Iterator, m_Alias), new Iterator[] { m_Iterator }, filter == null ? null : new FilterCondition(context, filter), null);
            foreach (var parameter in m_Parameters) { query.Parameters.Add(parameter.Key, parameter.Value); }
            return query;
        }

        private FilterExpression Or()
        {
            FilterExpression left = And();
            while (Accept("OR")) { left = new LogicalOrExpression(left, And()); }
            return left;
        }

        private FilterExpression And()
        {
            FilterExpression left = Not();
            while (Accept("AND")) { left = new LogicalAndExpression(left, Not()); }
            return left;
        }

        private FilterExpression Not()
        {
            return Accept("NOT") ? new NotExpression(Not()) : Comparison();
        }

        private FilterExpression Comparison()
        {
            FilterExpression left = Operand();
            switch (Peek())
            {
                case "=": Next(); return new EqualExpression(left, Operand());
                case "<>": Next(); return new NotEqualExpression(left, Operand());
                case "<": Next(); return new LessThanExpression(left, Operand());
                case "<=": Next(); return new LessThanOrEqualExpression(left, Operand());
                case ">": Next(); return new GreaterThanExpression(left, Operand());
                case ">=": Next(); return new GreaterThanOrEqualExpression(left, Operand());
                default: return left;
            }
        }

        private FilterExpression Operand()
        {
            string token = Next();
            if (token == "(")
            {
                FilterExpression inner = Or();
                Expect(")");
                return inner;
            }
            if (token.StartsWith("'", StringComparison.Ordinal)) { return new ConstantExpression(token.Substring(1, token.Length - 2).Replace("''", "'")); }
            if (token.StartsWith("$", StringComparison.Ordinal))
            {
                QueryParameter parameter;
                if (!m_Parameters.TryGetValue(token.Substring(1), out parameter)) { parameter = new QueryParameter(); m_Parameters.Add(token.Substring(1), parameter); }
                return new ParameterExpression(parameter);
            }
            int number;
            if (int.TryParse(token, NumberStyles.Integer, CultureInfo.InvariantCulture, out number)) { return new ConstantExpression(number); }
            double real;
            if (double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out real)) { return new ConstantExpression(real); }
            if (Is(token, "TRUE") || Is(token, "FALSE")) { return new ConstantExpression(Is(token, "TRUE")); }
            if (Peek() == "(")
            {
                Next();
                var arguments = new List<FilterExpression>();
                if (Peek() != ")") { do { arguments.Add(Or()); } while (Accept(",")); }
                Expect(")");
                string function = token.ToUpperInvariant();
                return function == "LIKE" ? (FilterExpression)FunctionExpression.Create(function, arguments) : new TextFunctionExpression(function, arguments.ToArray());
            }
            string reference = m_Alias != null && token.StartsWith(m_Alias + ".", StringComparison.Ordinal) ? token.Substring(m_Alias.Length + 1) : token;
            int dot = reference.LastIndexOf('.');
            if (dot <= 0) { throw new ArgumentException("Not an attribute reference (set.attribute): " + token); }
            string set = reference.Substring(0, dot);
            set = m_Namespaces.Select(n => n + "." + set).FirstOrDefault(n => m_Context.Meta.GetAttributeSet(n) != null) ?? set;
            return new AttributeReferenceExpression(set, reference.Substring(dot + 1), m_Iterator);
        }

        private static bool Is(string token, string keyword) { return string.Equals(token, keyword, StringComparison.OrdinalIgnoreCase); }

        private string Peek() { return m_Position < m_Tokens.Count ? m_Tokens[m_Position] : null; }

        private string Next()
        {
            if (m_Position >= m_Tokens.Count) { throw new ArgumentException("The query ends too early."); }
            return m_Tokens[m_Position++];
        }

        private bool Accept(string keyword)
        {
            if (Peek() == null || !Is(Peek(), keyword)) { return false; }
            m_Position++;
            return true;
        }

        private void Expect(string keyword)
        {
            if (!Accept(keyword)) { throw new ArgumentException("'" + keyword + "' expected in query, found '" + Peek() + "'"); }
        }

        /// <summary>The value a parameter of the query has when the query is evaluated.</summary>
        private sealed class ParameterExpression : FilterExpression
        {
            private readonly QueryParameter m_Parameter;
            public ParameterExpression(QueryParameter parameter) { m_Parameter = parameter; }
            internal override object Value(ICoreObject selected, Iterator selection) { return m_Parameter.Value; }
        }

        /// <summary>INDEXOF and STARTSWITH over texts; a missing text gives -1 or false.</summary>
        private sealed class TextFunctionExpression : FilterExpression
        {
            private readonly string m_Name;
            private readonly FilterExpression[] m_Arguments;

            public TextFunctionExpression(string name, FilterExpression[] arguments)
            {
                int count = name == "STARTSWITH" ? 2 : 3;
                if ((name != "INDEXOF" && name != "STARTSWITH") || arguments.Length != count) { throw new ArgumentException("Unknown query function " + name + " with " + arguments.Length + " arguments"); }
                m_Name = name;
                m_Arguments = arguments;
            }

            internal override object Value(ICoreObject selected, Iterator selection)
            {
                object[] values = m_Arguments.Select(a => a.Value(selected, selection)).ToArray();
                switch (m_Name)
                {
                    case "INDEXOF":
                        var text = values[1] as string;
                        return text == null ? -1 : text.IndexOf(Convert.ToString(values[0], CultureInfo.InvariantCulture), Convert.ToInt32(values[2], CultureInfo.InvariantCulture), StringComparison.Ordinal);
                    default:
                        return values[0] is string && ((string)values[0]).StartsWith(Convert.ToString(values[1], CultureInfo.InvariantCulture), StringComparison.Ordinal);
                }
            }
        }
    }
}
