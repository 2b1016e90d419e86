using System;
using System.Runtime.Serialization;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.FeedbackService
{
    /// <summary>
    /// Class for providing parameter of for updating a progress dialog.
    /// </summary>
    /// <remarks>
    /// All parameter members set to null won't affect the progress dialog.
    /// </remarks>
    [Serializable]
    [PublicUse]
    public class ProgressUpdateParameters : NotificationUpdateParameters, ISerializable
    {
        /// <summary>
        /// The setter does no range check, so values outside 0 to 100 are stored as given.
        /// </summary>
        private int m_Percentage;

        /// <summary>
        /// Create a instance of this class.
        /// </summary>
        public ProgressUpdateParameters()
        {
        }

        #region Public API

        /// <summary>
        /// Percentage from 0 to 100
        /// </summary>
        public int Percentage
        {
            get { return m_Percentage; }
            set { m_Percentage = value; }
        }

        #endregion

        #region Private API - Serializable

        private const string s_PercentageConst = "Percentage";

        /// <summary>
        /// Initializes a new instance of the <see cref="ProgressUpdateParameters"/> class.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The serialization context.</param>
        protected ProgressUpdateParameters(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // Read back as a short, while GetObjectData stores an int. Both sides must agree on
            // this type for the round trip.
            m_Percentage = (short)info.GetValue(s_PercentageConst, typeof(short));
        }

        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException(nameof(info));
            }

            // The base fields are written first under their own keys, and Percentage is added
            // after them.
            GetObjectData(info, context);
            info.AddValue(s_PercentageConst, m_Percentage);
        }

        #endregion
    }
}
