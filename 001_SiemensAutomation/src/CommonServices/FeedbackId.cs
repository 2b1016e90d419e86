namespace Siemens.Automation.CommonServices 
{
	using System;

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Identificational objects which uniquely identify a message text.
    /// </summary>
    /// <hidden/>
	[PrivateAttribute]
	public class FeedbackId : IComparable
	{
		private readonly string m_ServiceId;
		private readonly string m_MessageId;

        /// <summary>
        /// Id of the service feedback, responsible for the message collection.
        /// </summary>
		public string ServiceId
		{
			get { return m_ServiceId; }
		}

        /// <summary>
        /// Id of the message within the service feedback's message collection.
        /// </summary>
		public string MessageId
		{
			get { return m_MessageId; }
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="serviceId">Id of the service feedback, responsible for the message collection.</param>
		/// <param name="messageId">Id of the message within the service feedback's message collection.</param>
		public FeedbackId(string serviceId, string messageId )
		{
			m_ServiceId = serviceId;
			m_MessageId = messageId;
		}

        /// <see cref="IComparable"/>
		public int CompareTo(object argument)
		{
			// A null or non-FeedbackId argument sorts as "greater", since -1 places this instance
			// first.
			FeedbackId other = argument as FeedbackId;
			if (other == null)
			{
				return -1;
			}
			// This uses the culture-sensitive string.CompareTo. A null m_ServiceId throws
			// NullReferenceException. Ordering is by service id first, then by message id.
			int serviceIdComparison = m_ServiceId.CompareTo(other.m_ServiceId);
			// Equal service ids fall through to the message id. For example, ("A","2") compared
			// with ("A","10") compares "2" to "10" as text.
			return serviceIdComparison == 0 ? m_MessageId.CompareTo( other.m_MessageId ) : serviceIdComparison;
		}
	}
}
