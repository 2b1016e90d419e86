namespace Siemens.Automation.CommonServices {

    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// MessageClass Class
    /// </summary>
    /// <remarks>
    /// Defines the classification of a message. This information is used to determine
    /// whether the message should be displayed to the user and which message should be displayed 
    /// if multiple messages exist. This classification also indirectly determines the display 
    /// mode of the message, i.e. the application may decide to display the text in a message box 
    /// or any other device. Fatal messages that require a Yes, No or Cancel button 
    /// reaction to continue will typically be displayed in a message box, other messages may be displayed in
    /// any other display device available to the user.  
    /// </remarks>
    [Private]
    public enum MessageClass {

        /// <summary>
        /// The message class is undefined. This is typically the case for constants that were not specified in 
        /// the constructor.
        /// </summary>
        Undefined	    = 0,

        /// <summary>
        /// A critical error is a problem the user cannot proceed from without getting the problem fixed.
        /// Attention: Critical error messages may cannot be displayed!
        /// </summary>
        CriticalError   = 1,

        /// <summary>
        /// A critical error decision is a critical error the user can proceed from without fixing it. If there are Yes/No messages in the Feedback, 
        /// yet there exists no YesShortCut button, the CriticalErrorDecision will be replaced with a critical error Feedback for safety reasons.
        /// </summary>
        CriticalErrorDecision = 2,

        /// <summary>
        /// Error messages are messages that represent a wrong user input that has already 
        /// been applied. Hence, they further prevent any proceeding by the user. 
        /// </summary>
        Error           = 3,
        
        /// <summary>
        /// A normal error is a problem the user can proceed from without fixing it. If there are Yes/No messages in the Feedback, 
        /// yet there exists no YesShortCut button, the ErrorDecision will be replaced with a critical error Feedback for safety reasons.
        /// </summary>
        ErrorDecision   = 4,
        
        /// <summary>
        /// A critical decision tells the user about something serious that has happened, yet still asks him if he wants to proceed.
        /// The consequences are similar to the CriticalError cases, while in this case the user can continue with the intended operation. If there are Yes/No messages in the Feedback, 
        /// yet there exists no YesShortCut button, the ErrorDecision will be replaced with a critical error Feedback for safety reasons. 
        /// However, if the decision can be answered correctly with YesShortCut, we won't change it on our own.
        /// </summary>
        CriticalDecision    = 5,
        
        /// <summary>
        /// A decision is the most simple error class. It does not signal a problem, but simply requests user resolution. 
        /// However, if the decision can be answered correctly with the Auto YesShortCut button, we won't change it on our own.
        /// </summary>
        Decision        = 6,
        
        /// <summary>
        /// A warning is a message that signals a critical state that the user 
        /// has entered and that must be fixed before an operation may proceed.
        /// </summary>
        Warning         = 7,

        /// <summary>
        ///  The Message Class used to indicate that a feedback is made for the user to know what the service is doing during a long
        ///  duration. The message box will force flush the feedback and inform the user. The remaining process (after the feedback)
        ///  will be executed without displaying the feedback to the user.
        /// </summary>
        Information_ForceFlush = 8,
        
        /// <summary>
        /// An information message is defined as a message that plays no role for the 
        /// operation and carries no context. It is intended to inform the user primarily.
        /// </summary>
        Information     = 9,
        
        /// <summary>
        /// A requested input message is asking the user some specific input data that
        /// must be entered in a specific input text field.
        /// </summary>
        Input           = 10, 
        
        /// <summary>
        /// A message that represents success of an operation.
        /// </summary>
        Success         = 11,

        /// <summary>
        /// This class refers to notifications that indicate that something is going to happen immediately.
        /// Since these are Actions we don't use the Ask class that implies waiting for a yes/no answer.
        /// </summary>
        Action          = 12

    }
}
