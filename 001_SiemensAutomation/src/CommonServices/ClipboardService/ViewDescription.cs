using System;
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
        /// <summary>
        /// The view description structure.
        /// </summary>
        /// <remarks>
        /// <para><see cref="IViewService.GetView"/> accepts a <see cref="IViewDescription"/> as parameter.</para>
        /// @VulcanPublicType
        /// </remarks>
        /// <seealso cref="IViewDescription"/>
        /// <seealso cref="IViewService"/>
        /// <seealso cref="IViewService.GetView"/>
        [PublicUse]
        public sealed class ViewDescription : IViewDescription
        {
        /// <summary>
        /// This shared, read-only empty list is returned while no keyword is defined. Adding to it
        /// throws NotSupportedException, so keywords must go through DefineViewScope.
        /// </summary>
        private static readonly IList<string> s_EmptyScopes = new List<string>(0).AsReadOnly();
        private string m_ViewId;
        /// <summary>
        /// The list stays null until the first keyword is defined; the constructor documentation
        /// treats null as all scopes.
        /// </summary>
        private IList<string> m_ScopeKeywords;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ViewDescription()
            : this("DEFAULT", null as IList<string>)
        { }
        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="other">The view description to be copied.</param>
        public ViewDescription(IViewDescription other)
            : this(GetViewId(other), GetScopeKeywords(other))
        { }
        /// <summary>
        /// Constructor accepts viewId.
        /// </summary>
        /// <param name="viewId">View's name.</param>
        public ViewDescription(string viewId)
            : this(viewId, null as string)
        { }
        /// <summary>
        /// Constructor accepts viewId and a list of scopeKeywords.
        /// </summary>
        /// <param name="viewId">View's name.</param>
        /// <param name="scopeKeywords">List of scope keywords. Null means all scope.</param>
        public ViewDescription(string viewId, IList<string> scopeKeywords)
        {
            // Null or "" becomes "DEFAULT", while whitespace-only ids are kept as given.
            m_ViewId = viewId;
            if (string.IsNullOrEmpty(m_ViewId)) m_ViewId = "DEFAULT";
            // Keywords are copied into a list owned by this instance and duplicates are dropped. A
            // null or empty entry throws.
            if (scopeKeywords != null) { DefineViewScope(scopeKeywords); }
        }
        /// <summary>
        /// Constructor accepts viewId and scopeKeywords.
        /// </summary>
        /// <param name="viewId">View's name.</param>
        /// <param name="scopeKeywords">Scope keyword. Could be null or combination with semicolon.</param>
        public ViewDescription(string viewId, string scopeKeywords)
        {
            m_ViewId = viewId;
            if (string.IsNullOrEmpty(m_ViewId)) m_ViewId = "DEFAULT";
            // Null means no keywords. Strings such as "" or ";;" also end up defining none.
            if (scopeKeywords != null)
            { DefineViewScopes(scopeKeywords); }
        }

        /// <summary>
        /// Defines one scope keyword.
        /// </summary>
        /// <param name="scopeKeyword">
        /// A scope keyword.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="scopeKeyword"/> is null.
        /// </exception>
        /// <exception cref="ArgumentException">
        /// empty scope keyword is not allow.
        /// </exception>
        public void DefineViewScope(string scopeKeyword)
        {
            if (scopeKeyword == null) { throw new ArgumentNullException("scopeKeyword"); }
            else if (scopeKeyword.Length == 0) { throw new ArgumentException("Empty keywords are not allowed", "scopeKeyword"); }
            // The list is created lazily, so ScopeKeywords keeps returning the shared empty list
            // until a keyword is defined.
            if (m_ScopeKeywords == null) { m_ScopeKeywords = new List<string>(3); }
            // The duplicate check is ordinal and case-sensitive, so "Project" and "project" are
            // both kept.
            if (m_ScopeKeywords.Contains(scopeKeyword) == false)
            { m_ScopeKeywords.Add(scopeKeyword); }
        }

        /// <summary>
        /// Defines scope keywords from a list.
        /// </summary>
        /// <param name="scopeKeywords">
        /// A list of scope keywords that defined by this object.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="scopeKeywords"/> is null.
        /// </exception>
        public void DefineViewScope(IList<string> scopeKeywords)
        {
            if (scopeKeywords == null)
            {
                throw new ArgumentNullException("scopeKeywords");
            }
            foreach (string scopeKeyword in scopeKeywords)
            {
                DefineViewScope(scopeKeyword);
            }
        }

        /// <summary>
        /// Defines scope keywords from a separaded list.
        /// </summary>
        /// <param name="scopeKeywords">
        /// A list of scope keyword that defined by this object, separated by semicolon.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="scopeKeywords"/> is null.
        /// </exception>
        public void DefineViewScopes(string scopeKeywords)
        {
            if (scopeKeywords == null) { throw new ArgumentNullException("scopeKeywords"); }
            string[] scopeKeywordsArray = scopeKeywords.Split(new char[] { ';' });
            if (scopeKeywordsArray != null)
            {
                foreach (string scopeKeyword in scopeKeywordsArray)
                {
                    // For example, " Project; Target;;Project" defines Project and Target. Blank
                    // segments are skipped rather than rejected.
                    string keywordTrimmed = scopeKeyword.Trim();
                    if (string.IsNullOrEmpty(keywordTrimmed) == false)
                    { DefineViewScope(keywordTrimmed); }
                }
            }
        }

        /// <summary>
        /// Gets or sets view's name identifier. 
        /// </summary>
        public string ViewId
        {
            get { return m_ViewId; }
            set
            {
                m_ViewId = value;
                if (string.IsNullOrEmpty(m_ViewId)) m_ViewId = "DEFAULT";
            }
        }

        /// <summary>
        /// Gets or sets scope keywords.
        /// </summary>
        public IList<string> ScopeKeywords
        {
            get { return m_ScopeKeywords ?? s_EmptyScopes; }
            // Setting the list replaces the keywords rather than merging them. Null or an empty
            // list leaves no keywords, and the getter then returns the shared empty list.
            set { m_ScopeKeywords = null; if (value != null) { DefineViewScope(value); } }
        }

        private static string GetViewId(IViewDescription viewDescription)
        {
            // The copy constructor calls this in its chained initializer, so a null source throws
            // ArgumentNullException before any field is set.
            if (viewDescription == null) { throw new ArgumentNullException("viewDescription"); }
            return viewDescription.ViewId;
        }
        private static IList<string> GetScopeKeywords(IViewDescription viewDescription)
        {
            if (viewDescription == null) { throw new ArgumentNullException("viewDescription"); }
            return viewDescription.ScopeKeywords;
        }
        }
}
