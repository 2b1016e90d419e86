namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Describes how a help reference is given.
    /// </summary>
    [ComponentContracts.PublicUse]
    public enum HelpReferenceType
    {
        /// <summary>
        /// The help reference is a context id
        /// </summary>
        ContextId = 0,

        /// <summary>
        /// The help reference is a topic url
        /// </summary>
        TopicUrl = 1,

        /// <summary>
        /// The help reference consists of multiple context ids
        /// </summary>
        MultipleContextIds = 2,

        /// <summary>
        /// The help reference is an external url
        /// </summary>
        ExternalUrl = 3
    }
}
