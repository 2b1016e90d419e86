using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// The result returned on a command call.
    /// </summary>
    [PublicUse]
    public struct CommandResult
    {
        CommandReturnCodes m_ReturnCode;
        object m_ReturnValue;

        /// <summary>
        /// As a struct, copies share these references but not later assignments to the fields.
        /// </summary>
        Basics.RecoverableException m_Exception;
        private IMessageCell m_ReturnFeedback;

        /// <summary>
        /// The return code of the command.
        /// </summary>
        public CommandReturnCodes ReturnCode
        {
            get { return m_ReturnCode; }
            set { m_ReturnCode = value; }
        }

        /// <summary>
        /// The actual return value of the command.
        /// </summary>
        public object ReturnValue
        {
            get { return m_ReturnValue; }
            set { m_ReturnValue = value; }
        }

        /// <summary>
        /// The exception in case the execution resulted in an exception.
        /// </summary>
        public Basics.RecoverableException Exception
        {
            get { return m_Exception; }
            set { m_Exception = value; }
        }

        /// <summary>
        /// Returns the message of type <c>IMessageCell</c>.
        /// This message will contain the feed back of the execution.
        /// </summary>
        public IMessageCell ReturnFeedback
        {
            get
            {
                return m_ReturnFeedback;
            }
            set
            {
                m_ReturnFeedback = value;
            }
        }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="returnCode">The return code of the command execution.</param>
        public CommandResult(CommandReturnCodes returnCode)
            : this(returnCode, null, null, null)
        { }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="returnCode">The return code of the command execution.</param>
        /// <param name="returnValue">The actual return values.</param>
        public CommandResult(CommandReturnCodes returnCode, object returnValue)
            : this(returnCode, returnValue, null, null)
        { }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="returnCode">The return code of the command execution.</param>
        /// <param name="returnValue">The actual return values.</param>
        /// <param name="returnFeedback">The cell containing the return feedbcak of the command execution.</param>
        public CommandResult(CommandReturnCodes returnCode, object returnValue, IMessageCell returnFeedback)
            : this(returnCode, returnValue, returnFeedback, null)
        { }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="returnCode">The return code of the command execution.</param>
        /// <param name="returnValue">The actual return values.</param>
        /// <param name="exception">The exception, if the result is in a exception.</param>
        public CommandResult(CommandReturnCodes returnCode, object returnValue, Basics.RecoverableException exception)
            : this(returnCode, returnValue, null, exception)
        { }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="source">The source commandResult</param>
        public CommandResult(CommandResult source)
            : this(source.m_ReturnCode, source.m_ReturnValue, source.m_ReturnFeedback, source.m_Exception)
        { }

        /// <summary>
        /// CommandResult constructor
        /// </summary>
        /// <param name="returnCode">The return code of the command execution.</param>
        /// <param name="returnValue">The actual return values.</param>
        /// <param name="returnFeedback">The cell containing the return feedbcak of the command execution.</param>
        /// <param name="exception">The exception, if the result is in a exception.</param>
        public CommandResult(CommandReturnCodes returnCode, object returnValue, IMessageCell returnFeedback, Basics.RecoverableException exception)
        {
            m_ReturnCode = returnCode;
            m_ReturnValue = returnValue;
            m_Exception = exception;
            m_ReturnFeedback = returnFeedback;
        }

        /// <summary>
        /// An exception is reported only when the code carries the Error flag; a stored exception
        /// with a non-error code is ignored.
        /// </summary>
        internal bool IsReturningAnException()
        {
            return IsError() && m_Exception != null;
        }

        /// <summary>
        /// Feedback counts as a message only for error results.
        /// </summary>
        internal bool IsReturningAMessage()
        {
            return IsError() && m_ReturnFeedback != null;
        }

        private bool IsError()
        {
            // Bit test, so any code combining Error with other flags counts as an error.
            return (m_ReturnCode & CommandReturnCodes.Error) != 0;
        }
    }
}
