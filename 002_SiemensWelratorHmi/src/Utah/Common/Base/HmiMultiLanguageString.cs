using System;
using System.Globalization;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A user interface text of the HMI that remembers where it comes from (its string table and
    /// resource id), so it can be handed on as a multilingual text.
    /// </summary>
    public class HmiMultiLanguageString : MultiLanguageString
    {
        #region Fields
        private readonly string m_Text;
        private readonly string m_ResourceId;
        private readonly Type m_CreatorType;
        private readonly string m_AssemblyName;
        private readonly string m_TypeName;
        private readonly object[] m_Parameters;
        #endregion

        #region Construction
        /// <summary>A fixed text.</summary>
        public HmiMultiLanguageString(string text)
            : base(text)
        {
            m_Text = text;
        }

        /// <summary>A text of the string table that belongs to the creator type.</summary>
        public HmiMultiLanguageString(string resourceId, Type creatorType, params object[] parameters)
            : base(resourceId, creatorType, parameters)
        {
            m_ResourceId = resourceId;
            m_CreatorType = creatorType;
            m_Parameters = parameters;
        }

        /// <summary>A text of the string table named by assembly and type name.</summary>
        public HmiMultiLanguageString(string resourceId, string assemblyName, string typeName, params object[] parameters)
            : base(resourceId, assemblyName, typeName, parameters)
        {
            m_ResourceId = resourceId;
            m_AssemblyName = assemblyName;
            m_TypeName = typeName;
            m_Parameters = parameters;
        }
        #endregion

        #region Interface
        /// <summary>The id of the text in its string table; null for a fixed text.</summary>
        public string ResourceId
        {
            get { return m_ResourceId; }
        }

        /// <summary>
        /// The same text as a multilingual text: from the same string table with the same
        /// parameters, or the fixed text.
        /// </summary>
        public MultilingualText ToMultiLingualText()
        {
            if (m_ResourceId == null)
            {
                return MultilingualTextFactory.CreateStringBased(m_Text ?? string.Empty);
            }

            MultilingualText[] parameters = (m_Parameters ?? new object[0])
                .Select(p => MultilingualTextFactory.CreateStringBased(Convert.ToString(p, CultureInfo.CurrentCulture) ?? string.Empty))
                .ToArray();
            return m_CreatorType != null
                ? MultilingualTextFactory.CreateResourceBased(m_ResourceId, m_CreatorType, parameters)
                : MultilingualTextFactory.CreateResourceBased(m_ResourceId, m_AssemblyName, m_TypeName, parameters);
        }
        #endregion
    }
}
