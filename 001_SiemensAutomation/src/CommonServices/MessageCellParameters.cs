namespace Siemens.Automation.CommonServices
{
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Feedback Parameters passed by a user interface dialog client to a message
    /// cell.
    /// </summary>
    /// <hidden/>
	[PrivateAttribute]
    public class MessageCellParameters
    {
        private readonly ILocationNavigator m_LocationNavigator;
        private readonly string m_UserInput;
        private readonly bool m_DoNotDisplayAgainCheck;
        /// <summary>
        /// The array is stored by reference, not copied, so callers and GetParameters share the
        /// same instance.
        /// </summary>
        private readonly object[] m_Parameters;

        /// <summary>
        /// May be null, if <see cref="SuppressLocationNavigation"> is set to
        /// false.
        /// </summary>
        public ILocationNavigator LocationNavigator
        {
            get { return m_LocationNavigator; }
        }

        /// <summary>
        /// May be null, if the message cell does not contain a user input control.
        /// </summary>
        public string UserInput
        {
            get { return m_UserInput; }
        }

        /// <summary>
        /// May be the default value, if the message cell does not contain a "do not display
        /// again" control.
        /// </summary>
        public bool DoNotDisplayAgainChecked
        {
            get { return m_DoNotDisplayAgainCheck; }
        }

        /// <summary>
        /// If not specified via constructor parameter,
        /// the method returns a zero length array.
        /// </summary>
        public object[] GetParameters()
        {
            // This returns the stored array itself, which may be null if the caller passed null
            // explicitly. Mutating the result changes this object's state.
            return m_Parameters;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="locationNavigator">May be null, if the feedback context has location navigation
        /// suppressed. In all other cases, a navigator must be provided.</param>
        /// <param name="userInput">May be null, if the feedback context has user input suppressed.
        /// In all other cases, user input must be provided.</param>
        /// <param name="doNotDisplayAgainCheck">May be the default value, if the feedback cell message
        /// does not contain a "do not display again" control.</param>
        /// <param name="parameters">May be null or empty, if the feedback contaxt does not offer
        /// returning parameters.</param>
        public MessageCellParameters(ILocationNavigator locationNavigator, string userInput, bool doNotDisplayAgainCheck, params object[] parameters)
        {
            // No value is validated here. The conditions described on the parameters are left to
            // the caller to uphold.
            m_LocationNavigator = locationNavigator;
            m_UserInput = userInput;
            m_DoNotDisplayAgainCheck = doNotDisplayAgainCheck;
            // When the params argument is omitted, C# supplies an empty array. An explicit null is
            // stored as null.
            m_Parameters = parameters;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="locationNavigator">May be null, if the feedback cell does not contain location navigation
        /// controls. In all other cases, a navigator must be provided.</param>
        /// <param name="parameters">May be null or empty, if the feedback cell message does not
        /// offer returning parameters.</param>
        public MessageCellParameters(ILocationNavigator locationNavigator, params object[] parameters)
            : this(locationNavigator, null, false, parameters)
        {
        }
    }
}
