namespace Siemens.Automation.CommonServices.SettingsService.Extensions {
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

/// <summary>
/// Offers syntactic sugar to work with settings.
/// </summary>
[PrivateAttribute]
static public class WorkingContextExtension
{
  /// <summary>
  /// Identifier used to load the settings service through the DLC manager in both load methods.
  /// </summary>
  private const string ServiceId = "Siemens.Automation.CommonServices.SettingsService";

  /// <summary>
  /// Requests <see cref="ISettingsService"/> from the <see cref="IWorkingContext"/>.
  /// Will throw an ApplicationExecption, if <see cref="ISettingsService"/> is missing.
  /// </summary>
  /// <param name="workingContext">Extended working context.</param>
  /// <returns>A service instance.</returns>
  internal static ISettingsService LoadSettingsService(this IWorkingContext workingContext)
  {
    if (workingContext == null)
    {
      throw new ArgumentNullException("workingContext");
    }

    // The second argument true makes a missing service an error for the caller instead of a null
    // result.
    return (ISettingsService)workingContext.DlcManager.Load(ServiceId, true);
  }

  /// <summary>
  /// Tries to request <see cref="ISettingsService"/> from the <see cref="IWorkingContext"/>.
  /// No application exceptions are thrown if <see cref="ISettingsService"/> is missing.
  /// </summary>
  /// <param name="workingContext">Extended working context.</param>
  /// <param name="loadedService">Loaded service if it exits, otherwise <c>null</c>.</param>
  /// <returns>True if <see cref="ISettingsService"/> was loaded successfully.</returns>
  internal static bool TryLoadSettingsService(this IWorkingContext workingContext, out ISettingsService loadedService)
  {
    if (workingContext == null)
    {
      throw new ArgumentNullException("workingContext");
    }

    // With false the load may return null; the boolean result only reports whether a service was
    // found.
    loadedService = (ISettingsService)workingContext.DlcManager.Load(ServiceId, false);
    return loadedService != null;
  }
}
}
