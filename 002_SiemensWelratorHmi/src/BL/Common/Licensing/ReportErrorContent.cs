namespace Siemens.Welrator.Hmi.BL.Common.Licensing
{
    /// <summary>
    /// Represents  the error-content, which should be reported. 
    /// </summary>
    internal class ReportErrorContent
    {
        #region Construction
        /// <summary>
        /// Initializes a new instance of the class <see cref="ReportErrorContent"/>
        /// </summary>
        public ReportErrorContent()
        {
            // All ids start as empty strings, never null, so readers need no null checks.
            ServiceId = string.Empty;
            MessageTemplateId = string.Empty;
            MessageContentId = string.Empty;
            CaptionId = string.Empty;
            TitleID = string.Empty;
            ReqLicId = string.Empty;
            ReqLicType = string.Empty;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Service ID
        /// </summary>
        public string ServiceId { get; set; }

        /// <summary>
        /// Message-Template-ID
        /// </summary>
        public string MessageTemplateId { get; set; }

        /// <summary>
        /// Content-ID
        /// </summary>
        public string MessageContentId { get; set; }

        /// <summary>
        /// ID of the caption
        /// </summary>
        public string CaptionId { get; set; }

        /// <summary>
        /// ID of the title.
        /// </summary>
        public string TitleID { get; set; }

        /// <summary>
        /// ID of the required license.
        /// </summary>
        public string ReqLicId { get; set; }

        /// <summary>
        /// Type of the required license.
        /// </summary>
        public string ReqLicType { get; set; }
        #endregion
    }
}
