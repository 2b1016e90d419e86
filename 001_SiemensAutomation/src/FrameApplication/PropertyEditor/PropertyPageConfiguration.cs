using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.FrameApplication.PropertyEditor
{
    /// <summary>
    /// The configuration of the property page for which an <see cref="IPvcContentDescriptionEx"/>
    /// creates its target objects.
    /// </summary>
    [PublicUse]
    public class PropertyPageConfiguration
    {
    }
}
