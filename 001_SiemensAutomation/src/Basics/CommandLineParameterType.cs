namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Defines if the parameter is mandatory of optional.
    /// </summary>
    [ComponentContracts.PublicUse]
    public enum CommandLineParameterType
    {
        /// <summary>
        /// The parameter is mandatory
        /// </summary>
        IsMandatory,

        /// <summary>
        /// The parameter is optional
        /// </summary>
        IsOptional
    }

    /// <summary>
    /// Defines callback function for a command line parameter.
    /// </summary>
    /// <param name="parameter">The value of the parameter.</param>
    [ComponentContracts.PublicUse]
    public delegate void CommandLineParameterCallback(string parameter);

    /// <summary>
    /// Defines a callback function for a command line optional parameter.
    /// </summary>
    /// <param name="parameter">The name of the optional parameter.</param>
    [ComponentContracts.PublicUse]
    public delegate void CommandLineOptionCallback(string parameter);
}
