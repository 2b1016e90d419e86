namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
    /// <summary>
    /// Describes a specific dynamic category.
    /// </summary>
    public enum CategoryType : byte
    {
       /// <summary>
        /// Represents a valueinvalid category.
        /// </summary>
        NotDefined = 0,
        /// <summary>
        /// Represents the 'Dynamics' category.
        /// </summary>
        Dynamics   = 1,
        /// <summary>
        /// Represents the 'Actions' category.
        /// </summary>
        Actions    = 2,
        /// <summary>
        /// Represents the 'Properties' category.
        /// </summary>
        Properties = 4,
        /// <summary>
        /// Represents the 'VBScript' category.
        /// </summary>
        VBScript   = 8,
        /// <summary>
        /// Represents the 'CScript' category.
        /// </summary>
        CScript    = 16,
        /// <summary>
        /// Represents all categories.
        /// </summary>
        All        = 31
    }
}
