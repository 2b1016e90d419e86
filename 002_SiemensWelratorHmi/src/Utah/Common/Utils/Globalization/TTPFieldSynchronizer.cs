using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.NameService;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Welrator.Hmi.Utah.Globalization;
using Siemens.Welrator.Hmi.Utah.Globalization.FormattedText;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// creates a formatted default text. encapsulate classes here only and not in the outer code
    /// </summary>
    internal class TTPFieldSynchronizer
    {
        #region Constants
        /// <summary>
        /// mudi ID of the release manager service
        /// </summary>
        private const string s_ReleaseManagementServiceId = "Siemens.Automation.CommonServices.ReleaseManagement.ReleaseManagementService";

        /// <summary>
        /// String, which is used to create xml structure from the outer format
        /// </summary>
        private const string s_XmlFrame = @"<?xml version='1.0' encoding='utf-8'?>
            <ProjectText xmlns='http://www.vendor.example/Industry/2009/10/01/Automation/FormattedText'>{0}
            </ProjectText>";
        #endregion

        /// <summary>
        /// Updates texts in 3 formats with fields and create related FieldInfoIndexes
        /// </summary>
        /// <param name="texts">Texts with field infos</param>
        /// <param name="workingContext">current working context</param>
        /// <returns>Created Indexes</returns>
        internal IList<FieldInfoIndex> SynchronizeFieldInfos(ref List<KeyValuePair<CultureInfo, string>> texts, IWorkingContext workingContext)
        {
            // Each fragment is wrapped in a ProjectText root so it parses as a full document.
            // Duplicate cultures throw on Add.
            var innerTexts = new Dictionary<CultureInfo, string>();
            foreach (var text in texts)
            {
                innerTexts.Add(text.Key, OuterToInnerFormat(text.Value));
            }
            IList<FieldInfoIndex> fieldInfoIndexes;
            IDictionary<CultureInfo, bool> isProperTexts;
            // The synchronizer edits innerTexts in place, and the ref list is then rebuilt from
            // it. Output order follows the dictionary and not the input, and isProperTexts is
            // discarded.
            FormattedTextFieldSynchronizer.SynchronizeFields(innerTexts, out fieldInfoIndexes, out isProperTexts, workingContext);

            texts = new List<KeyValuePair<CultureInfo, string>>();
            foreach (CultureInfo key in innerTexts.Keys)
            {
                texts.Add(new KeyValuePair<CultureInfo, string>(key, this.InnerToOuterFormat(innerTexts[key])));
            }

            return fieldInfoIndexes;
        }

        /// <summary>
        /// Calls configure default text in case there is an easy way 
        /// </summary>
        /// <param name="browsable">Browsable which should be updated with help of the fields</param>
        /// <param name="fields">list of the updated fields</param>
        /// <param name="workingContext">workingContext</param>
        internal void ConfigureDefaultText(IBrowsable browsable, IList<FieldInfoIndex> fields, IWorkingContext workingContext)
        {
            if (browsable != null)
            {
                HmiObjectHandle handle = browsable.GetHandleFromCoreObject();
                if (!HmiObjectHandle.IsNullOrEmpty(handle))
                {
                    ICoreText coreText = handle.CoreObject as ICoreText;
                    if (coreText != null)
                    {
                        IFtmlCompressionStrategy compressionStrategy = GetFtmlCompressionStrategy(workingContext);
                        string result;
                        // Nothing is written if the project has no release management service, or
                        // if the synchronizer reports no change.
                        if (compressionStrategy != null && FormattedTextFieldSynchronizer.ConfigureDefaultText(compressionStrategy.Unpack(coreText.FormattedDefaultText), out result, fields))
                        {
                            coreText.FormattedDefaultText = compressionStrategy.Pack(result.GenerateFormattedTextFromPlainText());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Calls configure default text in case there is an easy way 
        /// </summary>
        /// <param name="coreTextAttribute">Texts which should be updated with help of the fields</param>
        /// <param name="fields">List of the updated fields</param>
        /// <param name="workingContext">working context</param>
        internal bool ConfigureDefaultText(CoreTextAttribute coreTextAttribute, IList<FieldInfoIndex> fields, IWorkingContext workingContext)
        {
            bool isDefaultTextUpdated = false;
            if (coreTextAttribute != null)
            {
                IFtmlCompressionStrategy compressionStrategy = GetFtmlCompressionStrategy(workingContext);

                if (compressionStrategy != null)
                {
                    string decompressedFtml = compressionStrategy.Unpack(coreTextAttribute.DefaultFormattedText);
                    string ftmlResult;
                    if (FormattedTextFieldSynchronizer.ConfigureDefaultText(decompressedFtml, out ftmlResult, fields))
                    {
                        // This skips repacking and the update flag when synchronization left the
                        // text unchanged.
                        if (decompressedFtml != ftmlResult)
                        {
                            coreTextAttribute.DefaultFormattedText = compressionStrategy.Pack(ftmlResult.GenerateFormattedTextFromPlainText());
                            isDefaultTextUpdated = true;
                        }
                    }
                }
            }
            return isDefaultTextUpdated;
        }

        internal IList<FieldInfoIndex> GetFields(IEnumerable<KeyValuePair<CultureInfo, string>> texts, IWorkingContext workingContext)
        {
            IList<FieldInfoIndex> result = null;
            FormattedTextParser textParser = new FormattedTextParser(workingContext);

            foreach (KeyValuePair<CultureInfo, string> text in texts)
            {
                // A fresh generator is used for each text. The fields come from the first text
                // that has any; otherwise they come from the last text, and the result is null if
                // texts is empty.
                var selector = new GetFieldInfoIndexesGenerator();
                textParser.Parse(OuterToInnerFormat(text.Value), selector);
                result = selector.FieldInfoIndexes;
                if (result.Count > 0)
                {
                    break;
                }
            }
            return result;
        }

        #region Private methods
        /// <summary>
        /// returns the compression strategy depending on the compatibility version
        /// </summary>
        /// <param name="workingContext">working context</param>
        /// <returns>The compression strategy in case there is applicable for the current compatibility version. Otherwise null</returns>
        private static IFtmlCompressionStrategy GetFtmlCompressionStrategy(IWorkingContext workingContext)
        {
            IFtmlCompressionStrategy compressionStrategy = null;
            //get the release management of the target project in case it is a device project
            IReleaseManagementService realeaseManagementService = workingContext.DlcManager.Load(s_ReleaseManagementServiceId) as IReleaseManagementService;

            //get the psetting of the local project. In offline there is a local project
            if (realeaseManagementService != null)
            {
                compressionStrategy = FtmlCompressionFactory.GetStrategy(realeaseManagementService.ProjectCompatibilityVersion);
            }
            return compressionStrategy;
        }
        /// <summary>
        /// Adds necessary information to the outer format to make it a valid ProjectText
        /// </summary>
        /// <param name="formattedTextWithoutHeader">ProjectText inner XML </param>
        /// <returns>Updated text</returns>
        private static string OuterToInnerFormat(string formattedTextWithoutHeader)
        {
            // The fragment is inserted as raw XML, so it must be well-formed markup. Literal
            // braces are fine because they are in the argument, not in the format.
            return string.Format(s_XmlFrame, formattedTextWithoutHeader);
        }

        /// <summary>
        /// removes the necessary information from the inner format to make it available for the outside world
        /// </summary>
        /// <param name="value">Text to update</param>
        /// <returns>Updated Text</returns>
        private string InnerToOuterFormat(string value)
        {
            string stringValue = value;
            StringReader stringReader = null;
            try
            {
                stringReader = new StringReader(value);
                using (XmlTextReader xmlReader = new XmlTextReader(stringReader))
                {
                    // Ownership passes to the XmlTextReader, which disposes the StringReader.
                    // Clearing it prevents a second dispose in finally, while keeping disposal
                    // when the reader constructor throws.
                    stringReader = null;
                    // No resolver means external entities and DTDs in the text are not fetched.
                    xmlReader.XmlResolver = null;
                    while (xmlReader.Read())
                    {
                        if (xmlReader.Name == "ProjectText")
                        {
                            // If no ProjectText element is found, the input is returned unchanged,
                            // apart from the namespace removal below.
                            stringValue = xmlReader.ReadInnerXml();
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (stringReader != null)
                {
                    stringReader.Dispose();
                }
            }
            // ReadInnerXml repeats the default namespace on child elements; removing it restores
            // the bare fragment form accepted by OuterToInnerFormat.
            return stringValue.Replace(" xmlns=\"http://www.vendor.example/Industry/2009/10/01/Automation/FormattedText\"", string.Empty);
        }
        #endregion
    }
}
