using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Filters browsables which fit a SQL-like pattern
    /// with respect to one of its properties.
    /// </summary>
    /// <example>
    /// Good names are "Tom", "Tommy", "Tom_T%" or "T%"
    /// Bad names are "Ann", "Bottom","*Tom_T"
    /// </example>
    public class ExtendedLikeFilter : IBrowsingFilter
    {
        /// <summary>
        /// Constructor for class ExtendedLikeFilter .
        /// </summary>
        /// <param name="propertyName">The property name this filter should preform its filtering.</param>
        /// <param name="pattern">
        /// Specifies the string pattern this property has to match 
        /// in order to be returned by <b>BrowsingManager</b>.
        /// Both, <i>SelectionFilter</i> and <i>CommandFilter</i> are based upon a SQL-like
        /// filter mechanism. For filtering, the property value is compared via <i>LIKE</i> 
        /// operator to the given filter expression.
        /// Additionally, %- and _-placeholders are allowed as usual.  <seealso cref="SimpleLikeFilter"/>
        /// </param>
        /// <param name="device">The Hmi device context that we are browsing in. If world, we can pass null.</param>
        public ExtendedLikeFilter(string propertyName, string pattern, IHmiObject device)
        {
            // Every instance gets a new FilterId, so a clone never shares its id with the
            // original.
            this.m_filterId = Guid.NewGuid();
            this.m_hmiDevice = device;
            this.m_propertyName = propertyName;
            this.m_pattern = pattern;
        }

        /// <summary>
        /// Gets or sets The pattern this filter uses to increase its accuracy.
        /// </summary>
        public string Pattern
        {
            get
            {
                return m_pattern;
            }
            set
            {
                // A null pattern is allowed here. MatchesFilter treats it as empty.
                if (m_pattern != value)
                {
                    m_pattern = value;
                }
            }
        }

        /// <summary>
        /// Gets a value to identify this instance uniquely
        /// </summary>
        public Guid FilterId
        {
            get
            {
                return m_filterId;
            }
        }

        /// <summary>
        /// Gets the property name this filter uses to increase its accuracy
        /// </summary>
        protected string PropertyName
        {
            get
            {
                return m_propertyName;
            }
        }

        #region IBrowsingFilter interface implementation
        /// <summary>
        /// Clones this filter.
        /// </summary>
        /// <returns>A identical clone</returns>
        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return (this.Clone() as IBrowsingFilter);
        }

        /// <summary>
        /// Clones this filter.
        /// </summary>
        /// <returns>A identical clone</returns>
        public virtual object Clone()
        {
            // The clone keeps the property name, pattern and device, but receives a new FilterId.
            return new ExtendedLikeFilter(m_propertyName, m_pattern, m_hmiDevice);
        }

        /// <summary>
        /// Checks whether the index entry/browsable matches the filter. 
        /// </summary>
        /// <param name="browsable">The index entry/browsable</param>
        /// <returns>
        /// True if it matches, otherwise false.
        /// </returns>
        public bool MatchesFilter(IBrowsable browsable)
        {
            object targetObject = browsable;

            string pattern = m_pattern;
            if (null == pattern)
            {
                pattern = string.Empty;
            }

            string text = this.GetText(targetObject);
            if (null == text)
            {
                text = string.Empty;
            }

            // Empty text matches only an empty pattern or "%". For example, "%%" does not match
            // "".
            if (text.Length == 0)
            {
                return 0 == pattern.Length || pattern == "%";
            }

            // s walks through the pattern and t walks through the text. A '%' first matches no
            // text; on a mismatch, or when the pattern is used up before the text, the last '%'
            // takes one more character and the rest of the pattern is matched again from there.
            int s = 0;       // index in s pattern
            int t = 0;       // index in text
            int starS = -1;  // index of the last '%' in pattern, -1 while none
            int starT = 0;   // index in text where the match of that '%' last ended

            bool inList = false;

            while (t < text.Length && (s < pattern.Length || starS >= 0))
            {
                if (s == pattern.Length)
                {
                    s = starS + 1;
                    t = ++starT;
                    inList = false;
                    continue;
                }

                // The opening bracket itself consumes no text. Inside brackets, each character is
                // compared one-to-one with the text, case-insensitively, and '%' and '_' are
                // literal there.
                if (pattern[s] == '[')
                {
                    inList = true;
                    ++s;
                    continue;
                }
                else if (!inList && pattern[s] == '%')
                {
                    // A final '%' moves t to the last character, and the shared ++t below then
                    // reaches the end. For example, "T%" against "Tommy" gives true.
                    if (s + 1 == pattern.Length)
                    {
                        t = text.Length - 1;
                    }
                    else
                    {
                        // A middle '%' matches no text for now. For example, "%T" against "aT"
                        // gives true after the '%' has taken the "a".
                        starS = s;
                        starT = t;
                        ++s;
                        continue;
                    }
                }
                else if (!inList && (pattern[s] == '_' || Char.ToLower(pattern[s], System.Globalization.CultureInfo.InvariantCulture) == Char.ToLower(text[t], System.Globalization.CultureInfo.InvariantCulture)))
                {
                    // nothing
                }
                else if (inList)
                {
                    // The closing bracket leaves list mode and consumes no text.
                    if (pattern[s] == ']')
                    {
                        inList = false;
                        ++s;
                        continue;
                    }

                    if (Char.ToLower(pattern[s], System.Globalization.CultureInfo.InvariantCulture) != Char.ToLower(text[t], System.Globalization.CultureInfo.InvariantCulture))
                    {
                        if (starS < 0)
                        {
                            break;
                        }

                        s = starS + 1;
                        t = ++starT;
                        inList = false;
                        continue;
                    }
                }
                else
                {
                    if (starS < 0)
                    {
                        break;
                    }

                    s = starS + 1;
                    t = ++starT;
                    continue;
                }

                ++t;
                ++s;
            }

            // After all the text is used up, any trailing '%' in the pattern is allowed. For
            // example, "Tom%%" matches "Tom".
            if (t == text.Length)
            {
                for (; s < pattern.Length; ++s)
                {
                    if (pattern[s] != '%')
                    {
                        break;
                    }
                }
            }

            // Both the text and the pattern must be fully consumed. For example, "Tom" against
            // "Tommy" is false.
            bool res = (t == text.Length && s == pattern.Length);

            return res;
        }

        /// <summary>
        /// Gets an expression tree to determine the SQL search arguments.
        /// </summary>
        /// <param name="treeGenerator">implementation of the IExpressionTreeGenerator interface</param>
        /// <returns>SQL search arguments</returns>
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (null == treeGenerator)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            string text = this.Pattern;
            // The database query keeps only the part before the first wildcard ('%', '_' or '[')
            // and asks for a prefix match, so it returns a superset that MatchesFilter then narrows.
            // A null Pattern throws here.
            int wildcardIndex = text.IndexOfAny(new[] { '%', '_', '[' });
            if (wildcardIndex >= 0)
            {
                text = text.Substring(0, wildcardIndex);
            }

            return treeGenerator.StartsWithOperation("Siemens.Automation.ObjectFrame.ICoreText.Text", new BrowsingParameter("NameFilter", text), true);
        }
        #endregion

        /// <summary>
        /// Gets the data source to filter, here the string to compare.
        /// </summary>
        /// <param name="targetObject">The browsable reference we want to check or the compare data source</param>
        /// <returns>The property value as string or null if the PropertyAccess interface is missing.</returns>
        protected string GetText(Object targetObject)
        {
            // This tries the object itself first, then an HMI object resolved in the filter's
            // device context, and finally falls back to a data binding property container.
            IHmiObject o = targetObject as IHmiObject;
            if (o == null)
            {
                HmiObjectHandle handle = HmiObjectConstants.GetHmiObjectHandleFromObject(targetObject, this.m_hmiDevice);
                if (!HmiObjectHandle.IsNullOrEmpty(handle))
                {
                    o = handle.GetHmiBaseObject();
                }
            }

            string ret = null;
            if (o != null)
            {
                IPropertyAccess access = o as IPropertyAccess;
                if (access != null)
                {
                    PropertyResults results;
                    Object value = access.GetProperty(this.m_propertyName, out results);
                    // The value is used only if the read succeeds and the value is a string.
                    // Otherwise null is returned, and the caller treats it as empty text.
                    if (results == PropertyResults.Successfull)
                    {
                        ret = value as string;
                    }
                }
            }
            else
            {
                Automation.Basics.DataBinding.IPropertyContainer propertyContainer = targetObject as Automation.Basics.DataBinding.IPropertyContainer;
                if (propertyContainer != null)
                {
                    Automation.Basics.DataBinding.IPropertyAdapter property = propertyContainer[this.m_propertyName];
                    if (property != null)
                    {
                        ret = property.PropertyValue as string;
                    }
                }
            }
            return ret;
        }

        private string m_propertyName;
        private string m_pattern;
        private Guid m_filterId;
        private IHmiObject m_hmiDevice;
    }
}
