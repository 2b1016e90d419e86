using System;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Class to hold the CommonObjectId validaty (true or false) & a accompanying message.
    /// </summary>
	internal sealed class CommonObjectIdDataValidity
	{
	    /// <summary>
	    /// Initializes a new instance of the <see cref="CommonObjectIdDataValidity"/> class.
	    /// </summary>
	    /// <param name="isValid">
        /// Indicates whether the validity test has yield the conclusion of validity (true) or invalidity (false)
	    /// </param>
	    /// <param name="message">
        /// The message which contains detailed information about the validity
	    /// </param>
	    private CommonObjectIdDataValidity(bool isValid, string message)
        {
            m_IsValid = isValid;
            m_Message = message;
        }

        private readonly bool m_IsValid;
        private readonly string m_Message;

        /// <summary>
        /// Gets a value indicating whether the validity check succeeded (true) or not (false)
        /// </summary>
	    public bool IsValid
	    {
		    get { return m_IsValid; }
	    }

        /// <summary>
        /// Gets the message describing the details of the validity check.
        /// </summary>
	    public string Message
	    {
		    get { return m_Message; }
	    }

        /// <summary>
        /// Returns the validity indicating an valid result wiothout a further message.
        /// </summary>
        /// <returns></returns>
	    public static CommonObjectIdDataValidity Valid()
	    {
            return new CommonObjectIdDataValidity(true, string.Empty);
	    }

        /// <summary>
        /// Returns the validity indicating an invalid result with the given reason as message.
        /// </summary>
        /// <returns></returns>
        public static CommonObjectIdDataValidity Invalid(string reason)
        {
            // Invalid results must explain themselves, so a null reason is rejected.
            if (reason == null)
            {
                throw new ArgumentNullException("reason");
            }
                
            return new CommonObjectIdDataValidity(false, reason);
        }

        /// <summary>
        /// Enables a simple boolean check on the validity data.
        /// </summary>
        /// <param name="commonObjectIdDataValidity">
        /// The instance on which the boolean test should be performed.
        /// </param>
        /// <returns>
        /// The boolean extract from the validity data.
        /// </returns>
        public static implicit operator bool(CommonObjectIdDataValidity commonObjectIdDataValidity)
        {
            if (commonObjectIdDataValidity == null)
            {
                throw new ArgumentNullException("commonObjectIdDataValidity");
            }

            return commonObjectIdDataValidity.IsValid;
        }
    }
}
