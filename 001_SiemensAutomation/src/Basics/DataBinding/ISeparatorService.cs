namespace Siemens.Automation.Basics.DataBinding
{
    using System.Collections.Generic;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// Provides a way to get Separator service. 
    /// </summary>
    [PublicImplements]
    public interface ISeparatorService
    {
        /// <summary>
        /// Gets the Separator value from service.
        /// </summary>
        /// <returns></returns>
        List<int> GetSeparatorList();
    }
}
