/*
 * Looks up progress message definitions by service number and message id through a replaceable
 * retriever and turns them into progress start data or update parameters. Callers check CanResolve
 * first, because both resolve methods throw InvalidOperationException when no definition is found.
 * Update conversion picks an alternate message by name when one is given and builds resource-based
 * multilingual texts from the definition's assembly and resource base type. It also turns every
 * text argument into a string-based multilingual text. Registration writes into the process-wide
 * registry rather than through the retriever.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.FeedbackService;
using Siemens.Automation.CommonServices.FeedbackService.Private;
using System;
using System.Linq;

namespace Siemens.Automation.CommonServices.ProgressService
{
    /// <summary>
    /// Resolves registered <see cref="ProgressInfo"/> instances. Internally a
    /// <see cref="ProgressUpdateParameters"/> is converted into an <see cref="UpdateParameters"/>.
    /// </summary>
    internal class LegacyProgressDataResolver
    {
        /// <summary>
        /// Not readonly, because the ProgressInfoRetriever property can replace it after
        /// construction.
        /// </summary>
        private IProgressInfoRetriever m_Retriever;

        public LegacyProgressDataResolver(IProgressInfoRetriever retriever)
        {
            if (retriever == null)
                throw new ArgumentNullException("retriever");

            m_Retriever = retriever;
        }

        public IProgressInfoRetriever ProgressInfoRetriever
        {
            get { return m_Retriever; }
            set { m_Retriever = value; }
        }

        public ProgressData ResolveProgressData(int serviceNumber, int messageId, ProgressParameters parameters)
        {
            // A null result and a result without Info both count as unresolvable.
            var serializableProgressInfo = m_Retriever.GetProgressInfo(serviceNumber, messageId);
            var progressInfo = serializableProgressInfo?.Info;

            if (progressInfo == null)
                throw new InvalidOperationException("Cannot resolve, check first via CanResolve");

            return ProgressData.From(progressInfo, parameters);
        }

        public UpdateParameters ResolveUpdateParameters(int serviceNumber, int messageId, ProgressUpdateParameters parameters)
        {
            var serializableProgressInfo = m_Retriever.GetProgressInfo(serviceNumber, messageId);
            var progressInfo = serializableProgressInfo?.Info;

            if (progressInfo == null)
                throw new InvalidOperationException("Cannot resolve, check first via CanResolve");

            return ConvertUpdateParameters(progressInfo, parameters);
        }

        /// <summary>
        /// Register <see cref="ProgressInfo"/> into <see cref="ProgressInfoRegistry"/>.
        /// </summary>
        /// <param name="progressInfo">the <see cref="ProgressInfo"/> instance to be registered</param>
        /// <exception cref="ArgumentNullException"><paramref name="progressInfo"/> is null</exception>
        public void RegisterProgressInfo(ProgressInfo progressInfo)
        {
            if (progressInfo == null)
                throw new ArgumentNullException("progressInfo");

            // Goes straight to the static registry, so the definition is visible to every
            // retriever that reads that registry, not only to this instance's retriever.
            ProgressInfoRegistry.RegisterProgressInfo(progressInfo);
        }

        public bool CanResolve(int serviceNumber, int messageId)
        {
            // Performs the same lookup as the resolve methods, so true means a following resolve
            // with the same numbers succeeds unless the registry or the retriever changes in
            // between.
            return m_Retriever.GetProgressInfo(serviceNumber, messageId)?.Info != null;
        }

        #region Private Business

        private UpdateParameters ConvertUpdateParameters(ProgressInfo progressInfo, ProgressUpdateParameters parameters)
        {
            var alternateMessageName = parameters.AlternateMessageName;

            SimpleMessage simpleMessage = null;

            // A null or empty name selects the base message. A non-empty name must exist in
            // AlternateMessages, otherwise an ArgumentException is thrown and there is no fallback
            // to the base message.
            if (!string.IsNullOrEmpty(alternateMessageName))
            {
                AlternateMessage alternateMessage;

                if (progressInfo.AlternateMessages.TryGetValue(alternateMessageName, out alternateMessage))
                {
                    // An alternate message is used through its SimpleMessage type, so both kinds
                    // supply CoreText and DetailedText the same way.
                    simpleMessage = alternateMessage;
                }
                else
                {
                    throw new ArgumentException("Unexpected alternate message name: '" + alternateMessageName + "'");
                }
            }

            if (simpleMessage == null)
            {
                simpleMessage = progressInfo;
            }

            // Texts take their keys from the selected message but always use the assembly and
            // resource base type of the main definition.
            var coreText = MultilingualTextFactory.CreateResourceBased(
                simpleMessage.CoreText,
                progressInfo.AssemblyName,
                progressInfo.ResourceBaseTypeName,
                GetMultilingualParameters(parameters.CoreTextParams));

            var detailedText = MultilingualTextFactory.CreateResourceBased(
                simpleMessage.DetailedText,
                progressInfo.AssemblyName,
                progressInfo.ResourceBaseTypeName,
                GetMultilingualParameters(parameters.DetailedTextParams));

            // The Percentage field becomes Step; for example, Percentage 25 gives Step 25.
            return new UpdateParameters
                   {
                       Step = parameters.Percentage,
                       Text = coreText,
                       DetailedText = detailedText
                   };
        }

        /// <summary>
        /// A null array yields an empty array. Each element becomes its ToString value, and null
        /// elements or null ToString results become empty strings; for example, { 3, null } gives
        /// the texts "3" and "".
        /// </summary>
        private static MultilingualText[] GetMultilingualParameters(object[] parameters)
        {
            if (parameters == null)
                return new MultilingualText[] { }; // no parameters

            // construct multilingual parameters (support only strings)
            return parameters.Select(a =>
                                     {
                                         var str = a != null ? a.ToString() : null;
                                         str = str ?? string.Empty;
                                         return MultilingualTextFactory.CreateStringBased(str);
                                     })
                             .ToArray();
        }

        #endregion
    }
}
