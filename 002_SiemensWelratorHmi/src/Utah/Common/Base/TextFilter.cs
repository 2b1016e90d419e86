/*
 * Abstract filter that matches an object's property text, supplied by a subclass through GetText
 * and PropertyName, against a set of texts, ignoring case by lowercasing with the invariant
 * culture. The texts are kept lowercased and sorted, so AddText and MatchesFilter can use
 * BinarySearch. For queries, GetFilterExpression ORs one COMPARE expression on the named attribute
 * per text. Changes to the texts report a Filter change to the owning MemberSelector, when one has
 * been set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public abstract class TextFilter : IMemberSelectorFilter, ICloneable
    {
        #region Private Members
        /// <summary>
        /// Set by MemberSelector when this filter is added to it, and used to report text changes.
        /// </summary>
        private IHmiObjectMemberSelector m_memberSelector;
        /// <summary>
        /// Invariant: lowercase and sorted by the default string comparer, which BinarySearch also
        /// uses, so order and lookup agree.
        /// </summary>
        private List<string> m_texts;
        #endregion

        public abstract object Clone();
        protected abstract string PropertyName { get; }
        protected abstract string GetText(IHmiObject hmiObject);

        protected TextFilter(string text)
        {
            m_texts = new List<string>();

            // Null or empty text gives an empty list, which matches no object.
            if (text != null && text.Length == 0)
            {
                text = null;
            }

            if (text != null)
            {
                m_texts.Add(text.ToLower(System.Globalization.CultureInfo.InvariantCulture));
            }
        }
        protected TextFilter(IList texts)
        {
            m_texts = this.NormalizeTexts(texts);
        }

        public IList Texts
        {
            get
            {
                return m_texts;
            }
            set
            {
                // Example: current ["a","b"], new value ["B","A"] normalizes to ["a","b"], so
                // nothing changes and no event is raised.
                List<string> texts = this.NormalizeTexts(value);
                bool changed = ((m_texts == null) != (texts == null));
                // Different values are enough to recognize change!
                if (!changed && m_texts != null && texts != null)
                {
                    changed = !(m_texts.Count == texts.Count);
                    for (int i = 0; !changed && i < m_texts.Count; i++)
                    {
                        changed = 0 != String.Compare(m_texts[i], texts[i]);
                    }
                }
                if (changed)
                {
                    m_texts = texts;
                    if (m_memberSelector != null)
                    {
                        m_memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                    }
                }
            }
        }

        public void SetText(string text)
        {
            // With existing texts, the one text replaces all of them through Texts, which keeps a
            // null or empty text as an entry. With no texts, AddText is used, which drops such a
            // text.
            if (m_texts != null && m_texts.Count > 0)
            {
                this.Texts = new string[] { text };
            }
            else
            {
                this.AddText(text);
            }
        }
        public void AddText(string text)
        {
            string lowercaseText = text;
            if (lowercaseText != null && lowercaseText.Length == 0)
            {
                lowercaseText = null;
            }
            if (lowercaseText != null)
            {
                lowercaseText = lowercaseText.ToLower(System.Globalization.CultureInfo.InvariantCulture);
            }
            if (lowercaseText != null)
            {
                if (m_texts == null)
                {
                    m_texts = new List<string>();
                }
                // A negative result is the complement of the insertion point, so inserting there
                // keeps the list sorted. Example: ["alpha","gamma"] plus "Beta" gives "beta",
                // BinarySearch returns -2, ~(-2) = 1, and the list becomes
                // ["alpha","beta","gamma"]. A text already present gives a result of 0 or more, so
                // nothing is inserted and no event is raised.
                int foundInsertionIndex = m_texts.BinarySearch(lowercaseText);
                if (foundInsertionIndex < 0)
                {
                    m_texts.Insert(~foundInsertionIndex, lowercaseText);
                    if (m_memberSelector != null)
                    {
                        m_memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                    }
                }
            }
        }

        public virtual bool Contains(string token)
        {
            // Case-sensitive comparison with PropertyName.
            return (this.PropertyName.Equals(token));
        }

        #region IMemberSelectorFilter Members
        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return m_memberSelector;
            }
            set
            {
                m_memberSelector = value;
            }
        }
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            // False for a null object, a null text or an empty text list. Unlike MemberSelector,
            // having no texts means nothing matches.
            bool result = false;
            if (hmiObject != null && m_texts != null)
            {
                string name = GetText(hmiObject);
                if (name != null)
                {
                    name = name.ToLower(System.Globalization.CultureInfo.InvariantCulture);
                    result = (m_texts.BinarySearch(name) >= 0);
                }
            }
            return result;
        }
        public bool IterateOverSpecificTypes()
        {
            return false;
        }
        public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            FilterExpression result = null;
            IList texts = this.Texts;
            if (texts != null)
            {
                if (manager == null)
                {
                    throw new ArgumentNullException("manager");
                }

                // One COMPARE per non-null text, joined with OR. Example: ["a","b"] gives
                // Or(COMPARE(Name,"a",false), COMPARE(Name,"b",false)). The result is null when no
                // text qualifies.
                for (int i = 0; i < texts.Count; i++)
                {
                    string text = texts[i] as string;
                    if (text != null)
                    {
                        FilterExpression filterExpression =
                            FunctionExpression.Create("COMPARE", new FilterExpression[] {
                                new AttributeReferenceExpression(manager.Context.PeCoreContext, typeof(ICoreAttributes), this.PropertyName, iterator),
                                new ConstantExpression(text),
                                new ConstantExpression(false) });

                        result = (result != null) ? new LogicalOrExpression(result, filterExpression) : filterExpression;
                    }
                }
            }
            return result;
        }
        public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            // These two return null, so this filter contributes no iterators and no start objects.
            return null;
        }
        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }

        protected List<string> NormalizeTexts(IList strings)
        {
            List<string> texts;

            // A null input gives an empty list. Items that are not strings become null entries,
            // which the default comparer sorts first.
            if (null != strings)
            {
                int count = strings.Count;

                texts = new List<string>(count);
                for (int i = 0; i < count; i++)
                {
                    string s = strings[i] as string;
                    texts.Add(s != null ? s.ToLower(System.Globalization.CultureInfo.InvariantCulture) : null);
                }
            }
            else
            {
                texts = new List<string>();
            }

            texts.Sort();
            return texts;
        }

        #endregion
    }
}
