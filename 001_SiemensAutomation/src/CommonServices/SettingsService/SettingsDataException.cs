/*
 * Exception for settings data problems, derived from the automation exception type, and the
 * writing-failure exception above derives from it. Its constructors forward the message, inner
 * exception or serialization state to the base, and one of them also attaches a message cell.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.SettingsService
{
    [Serializable]
    [PublicUse]
    public class SettingsDataException : AutomationException
    {
        #region Constructors and Destructors


        /// <summary>
        /// This is the only overload that takes a message cell; the other constructors never call
        /// SetMessageCell.
        /// </summary>
        public SettingsDataException(string message, Exception innerException, IMessageCell messageCell)
            : base(message, innerException)
        {
            // Setting message cell after we set the message -> we override the message from the message cell.
            SetMessageCell(messageCell);
        }

        public SettingsDataException()
        {
        }

        public SettingsDataException(string message)
            : base(message)
        {
        }

        public SettingsDataException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected SettingsDataException(SerializationInfo serializationInfo, StreamingContext streamingContext)
            : base(serializationInfo, streamingContext)
        {
        }
        #endregion
    }
}
