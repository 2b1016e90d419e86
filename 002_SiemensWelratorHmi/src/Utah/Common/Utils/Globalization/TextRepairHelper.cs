using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FormattedText;
using Siemens.Automation.Basics.FormattedText.Compression;
using Siemens.Automation.CommonServices.ReleaseManagement;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// This class contains helper functions for the text migration / repair tool.
    /// </summary>
    public class TextRepairHelper
    {
        #region private constants

        /// <summary>
        /// The ID of the internal ReleaseManagement service. The loading of the service requires the
        /// knowledge of the exact ID.
        /// </summary>
        private const string s_ReleaseManagementServiceId = "Siemens.Automation.CommonServices.ReleaseManagement.ReleaseManagementService";

        #endregion private constants

        #region public methods

        /// <summary>
        /// Checks if the formatted text given by <paramref name="formattedText"/> is packed depending on the version of the ReleaseManagement
        /// service that belongs to the project that contains the object <paramref name="coreText"/> that requests the check.
        /// </summary>
        /// <param name="formattedText">The formatted text that should be packed.</param>
        /// <param name="coreText">Core object of data model that holds the formatted text. The re-packing of the formatted text
        ///  depends on the version of the ReleaseManagement service that is in the same project as the object <paramref name="coreText"/></param>
        /// <param name="packedFormattedText">Result: The packed formatted text. This may be the same text like the input <paramref name="formattedText"/>.</param>
        /// <returns>true: The text is packed higher than before and there is something to do.
        /// false: The text isn't packed higher than before and nothing was changed.</returns>
        public static bool CheckPackedFormattedText( string formattedText, ICoreText coreText, out string packedFormattedText )
        {
            // The arguments are checked before the service lookup, so a bad call fails before any
            // project access.
            bool textModified = false;

            if (formattedText == null)
            {
                throw new ArgumentNullException("formattedText");
            }
            if (coreText == null)
            {
                throw new ArgumentNullException("coreText");
            }

            var releaseManagementService = GetReleaseManagementService(coreText);

            // The compression strategy depends on the project's compatibility version, so the same
            // text can pack differently in different projects.
            IFtmlCompressionStrategy compressionStrategy = FtmlCompressionFactory.GetStrategy(releaseManagementService.ProjectCompatibilityVersion);

            packedFormattedText = formattedText;

            // Text that does not look like XML is returned unchanged, with false.
            if (ClearTextExtractor.IsLikeXml(formattedText))
            {
                packedFormattedText = compressionStrategy.Pack(formattedText);
                // Only a strictly shorter result counts as a modification. An equal-length or
                // longer result is still returned in packedFormattedText, but with false.
                if ( packedFormattedText.Length < formattedText.Length)
                {
                    textModified = true;
                }            
            }
            
            return textModified;
        }

        #endregion public methods

        #region private helper

        /// <summary>
        /// This helper functions returns the ReleaseManagement service that belongs to the project that contains CoreObject <paramref name="coreText"/>.
        /// The method can only be used if the object that requests the ReleaseManagement service is located in that project.
        /// The <paramref name="coreText"/> object may be located in another project than the one of the object that calls
        /// <see cref="CheckPackedFormattedText(string, ICoreText, out string)" />.
        /// </summary>
        /// <param name="coreText">Core object of data model that holds the formatted text. The returned ReleaseManagement service ist project
        /// dependent. Since the <see cref="CheckPackedFormattedText(string, ICoreText, out string)" /> method when it calls this one 
        /// can be located in another project the relevant <paramref name="coreText"/> is given.</param>
        /// <returns>The referenced ReleaseManagement service in the project of the passed Core object.</returns>
        private static IReleaseManagementService GetReleaseManagementService(ICoreText coreText)
        {
            // The service comes from the working context of coreText itself, which ties it to that
            // object's project. A coreText that is not an IWorkingContextProvider throws
            // NullReferenceException. If Load returns something else, the null result fails in the
            // caller.
            return (coreText as IWorkingContextProvider).WorkingContext.DlcManager.Load(s_ReleaseManagementServiceId) as IReleaseManagementService;
        }
        #endregion private helper methods
    }
}
