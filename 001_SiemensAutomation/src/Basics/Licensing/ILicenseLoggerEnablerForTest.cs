namespace Siemens.Automation.Basics.Licensing
{
    /// <summary>
    /// Switches the license logging event source on and off.
    /// </summary>
    internal interface ILicenseLoggerEnablerForTest
    {
        /// <summary>
        /// Enables or disables the writing of license events.
        /// </summary>
        /// <param name="enable"><c>true</c> to write license events</param>
        void EnableProvider(bool enable);
    }
}
