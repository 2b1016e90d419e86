using System;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace Siemens.Welrator.Hmi.BL.Common.Licensing
{
    /// <summary>
    ///  Helper class for the Licensing. 
    /// </summary>
    public static class LicensingHelper
    {
        #region Constants

        internal const string VersionNumberRegExPattern = @"\:(\d{2})\.(\d{2})\.(\d{2})\.(\d{2})";
        
        internal const string DefaultEdition = "Siemens.Simatic.Hmi.Professional";

        #endregion

        #region Methods

        /// <summary>
        /// Gets the actual edition of the given product id.
        /// </summary>
        public static string GetRealEditionName(string edition)
        {
            edition = ClearHmiPrefix(edition);
            edition = ClearVersionNumber(edition);
            // Editions not listed come back stripped but not renamed.
            switch (edition)
            {
                case "UA.Professional":
                    edition = "Unified PC ES";
                    break;
                case "UA.ComfortAdvancedProfessional":
                    edition = "Unified Comfort ES";
                    break;
            }
            return edition;
        }

        /// <summary>
        /// Extracts the product name of the given product ID. 
        /// For example the Product ID "Siemens.Simatic.Hmi.Professional:12.00.01.00"
        /// will result in "Siemens.Simatic.Hmi.Professional" 
        /// </summary>
        /// <param name="productId">Name of the product.</param>        
        public static string GetPureProductName(string productId)
        {
            string returnValue = string.Empty;
            // Empty parts are dropped, so ":12.00" gives "12.00", not an empty name; an empty
            // input gives an empty string. Null throws.
            var productIdParts = productId.Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (productIdParts.Length > 0)
            {
                returnValue = productIdParts[0];
            }
            return returnValue;
        }

        /// <summary>
        /// Gets the default edition, if the given string is empty.
        /// </summary>
        /// <param name="edition">Edition, which should be checked. </param>
        /// <returns>Edition or, if the given edition is empty, the default edition.</returns>
        public static string ReplaceWithDefaultIfEmpty(string edition)
        {
            if (string.IsNullOrEmpty(edition))
            {
                return DefaultEdition;
            }
            return edition;
        }
        #endregion

        #region Implementation
        /// <summary>
        /// Builds a licensing trace message; only compiled in debug builds.
        /// </summary>
        /// <param name="infoToWrite"> InfoString to write with trace module.</param>
        [Conditional("DEBUG")]
        public static void WriteTraceInfo(string infoToWrite, bool fail = true)
        {
            // The message is built and not written anywhere; in release builds the call is removed
            // completely.
            string prefix = "[Licensing] ";
            string messageToWrite = prefix + infoToWrite;
        }

        private static string ClearVersionNumber(string edition)
        {
            return Regex.Replace(edition, VersionNumberRegExPattern, string.Empty);
        }

        private static string ClearHmiPrefix(string edition)
        {
            // Replace removes every occurrence, not just the leading one.
            if (edition.StartsWith("Siemens.Simatic.Hmi."))
            {
                edition = edition.Replace("Siemens.Simatic.Hmi.", string.Empty);
            }
            return edition;
        }
        #endregion
    }
}
