namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// Results of the password cryptography methods.
    /// </summary>
    public enum CryptographyResults
    {
        /// <summary>
        /// The method succeeded.
        /// </summary>
        Succeeded,

        /// <summary>
        /// No password data is stored.
        /// </summary>
        NotAvailable,

        /// <summary>
        /// The method failed, e.g. the data was written by another password provider.
        /// </summary>
        Error
    }
}
