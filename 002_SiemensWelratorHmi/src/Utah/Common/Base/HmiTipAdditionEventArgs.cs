using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Event for Signaling a composition of the Tooltip for the HMITip
    /// </summary>
    public class HmiTipAdditionEventArgs : EventArgs
    {
        /// <summary>
        /// Contruktor which takes the original Tooltip
        /// </summary>
        /// <param name="originalInfo">The original HmiTipObject</param>
        public HmiTipAdditionEventArgs(string originalInfo)
        {
            // Starts empty rather than null, so handlers can append without a null check.
            m_AdditionalInfo = string.Empty;
            m_OriginalInfo = originalInfo;
        }

        /// <summary>
        /// The original HMITip String
        /// </summary>
        private readonly string m_OriginalInfo;

        /// <summary>
        /// Accessenmethod for the original HMITipp String
        /// </summary>
        public string OriginalInfo
        {
            get
            {
                return this.m_OriginalInfo;
            }
        }

        /// <summary>
        /// The additional information for the Tooltip (set by an event
        /// </summary>
        private string m_AdditionalInfo;

        /// <summary>
        /// Accesseremethod of the Additional Info
        /// </summary>
        public string AdditionalInfo
        {
            get
            {
                return this.m_AdditionalInfo;
            }
            set
            {
                this.m_AdditionalInfo = value;
            }
        }

        /// <summary>
        /// True by default; a handler sets it to false to drop the original text and keep only the
        /// addition.
        /// </summary>
        private bool m_UseOriginalTooltip = true;

        public bool UseOriginalTooltip
        {
            get
            {
                return this.m_UseOriginalTooltip;
            }
            set
            {
                this.m_UseOriginalTooltip = value;
            }
        }
    }
}
