/*
 * Pairs a browsing expression with a sort direction, built from either an attribute name or any
 * expression. Equality and hashing look only at the expression's Name and the direction, so
 * different expressions sharing a name count as equal.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Browsing
{
    [PublicUse]
    public struct SortOrder
    {
        private IBrowsingExpression m_Expression;
        private SortDirection m_Direction;

        public SortOrder(string attributeName, SortDirection direction)
        {
            m_Expression = new BrowsingAttributeReference(attributeName, true);
            m_Direction = direction;
        }

        public SortOrder(IBrowsingExpression expression, SortDirection direction)
        {
            // Only this constructor rejects null; the default struct value and SetExpression can
            // still leave the expression null, and AttributeName then returns null.
            if (expression == null)
            {
                throw new ArgumentNullException("expression");
            }
            m_Expression = expression;
            m_Direction = direction;
        }

        public string AttributeName
        {
            get
            {
                if (m_Expression == null) return null;
                return m_Expression.Name;
            }
            set { m_Expression = new BrowsingAttributeReference(value, true); }
        }

        public SortDirection Direction
        {
            get { return m_Direction; }
            set { m_Direction = value; }
        }

        public void SetExpression(IBrowsingExpression expression)
        {
            m_Expression = expression;
        }

        public IBrowsingExpression GetExpression()
        {
            return m_Expression;
        }

        public override int GetHashCode()
        {
            string attributeName = AttributeName;
            // A null name hashes as 0, so a default SortOrder hashes to its direction's hash
            // alone, consistent with Equals.
            return (attributeName == null ? 0 : attributeName.GetHashCode()) ^ Direction.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is SortOrder && Equals((SortOrder)obj);
        }

        public bool Equals(SortOrder other)
        {
            // string.Equals is ordinal and null-safe, so two orders with null names and equal
            // directions are equal.
            return string.Equals(AttributeName, other.AttributeName) && Direction == other.Direction;
        }

        public static bool operator ==(SortOrder left, SortOrder right)
        {
            return left.Equals(right);

        }

        public static bool operator !=(SortOrder left, SortOrder right)
        {
            return !left.Equals(right);
        }
    }
}
