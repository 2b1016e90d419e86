using System.Collections.Generic;

namespace Siemens.Welrator.Hmi.Common.Base.Openness.Interfaces
{
  /// <summary>
  /// Validates an Openness payload and reports the properties that failed.
  /// </summary>
  public interface IHmiOpennessObjectValidator
  {
    /// <summary>
    /// Validates the payload; the notifications stay null when nothing failed.
    /// </summary>
    void Validate(object payload, out List<ApiErrorNotification> errorNotifications);
  }
}
