namespace Siemens.Automation.CommonServices 
{
	using System;

	using Siemens.Automation.Basics;
    using Siemens.Automation.ComponentContracts;


    /// <summary>
    /// The MessageCellUIDlc class provides a UI object that calls the <see cref="FeedbackServiceDlc"/>
    /// to show a list of available feedback messages in a table.
    /// </summary>
    /// <hidden/>
    [PrivateAttribute]
    public class MessageCellUIDlc : MessageCellUI, IMessageCellUIDlc
    {
        private readonly string m_ServiceId;
        /// <summary>
        /// Contains the service Id of a <see cref="FeedbackServiceDlc"/> instance.
        /// </summary>
        string IMessageCellUIDlc.ServiceId { get { return m_ServiceId; } }

        /// <summary>
        /// Ctor.
        /// </summary>
        /// <param name="dataContainer">The Data Container. Not null.</param>
        /// <param name="serviceId">The Service Id. Not null or empty.</param>
        public MessageCellUIDlc(object dataContainer, string serviceId)
            : base(dataContainer)
        {
            // An empty string is rejected too, but it is still reported as ArgumentNullException.
            if (string.IsNullOrEmpty(serviceId))
            {
                throw new ArgumentNullException("serviceId");
            }
            m_ServiceId = serviceId;
        }
    }
}
