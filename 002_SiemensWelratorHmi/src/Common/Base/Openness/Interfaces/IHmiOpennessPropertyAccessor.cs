using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Reads, writes and checks the properties of an Openness payload by name.
  /// </summary>
  public interface IHmiOpennessPropertyAccessor
  {
    /// <summary>
    /// Checks the current value of the property; false with a notification when it is not consistent.
    /// </summary>
    bool CheckConsistency(object payload, string propertyName, out ErrorNotification errorNotification);

    /// <summary>
    /// Checks a value for the property before it is set; false with a notification when it is not consistent.
    /// </summary>
    bool CheckConsistency(object payload, string propertyName, object propertyValue, out ErrorNotification errorNotification);

    /// <summary>
    /// The adapter of the property; null for a property the accessor does not know.
    /// </summary>
    IPropertyAdapter GetPropertyAdapterValue(object payload, string propertyName);

    /// <summary>
    /// Sets the property; false when it was not set.
    /// </summary>
    bool SetPropertyAdapterValue(object payload, string propertyName, object propertyValue);
  }
}
