using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.DataBinding
{
    /// <summary>
    /// Resolves IPropertyAdapter defined in Browsable
    /// </summary>
    [PublicImplements]
    public interface IGenericPropertyAdapterProvider
    {
        /// <summary>
        /// Gets an IPropertyAdapter which resides in the given Browsable
        /// with specified property name
        /// </summary>
        /// <param name="propertyName">Name of the property</param>
        /// <param name="browsable">Browsable where the adapter resides in</param>
        /// <returns></returns>
        IPropertyAdapter GetPropertyAdapter(string propertyName, IBrowsable browsable);
    }
}
