namespace Siemens.Automation.CommonServices.SettingsService.Private {
using System;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

/// <summary>
/// Shortcut to send log message to the trace.
/// </summary>
static class Tracer
{
  /// <summary>
  /// Writes a simple trace message into the default trace category.
  /// </summary>
  /// <param name="method">The calling method.</param>
  /// <param name="exception">An exception.</param>
  internal static void Log(string method, Exception exception)
  {
    // A tracer is created on every call; the message is written only when warnings are enabled,
    // and only the exception message, not its stack, is traced.
    var settingTracer = TraceManager.Instance.CreateTracer("Siemens.Automation.CommonServices.SettingsService");

    if (settingTracer.IsWarningAllowed)
    {
      settingTracer.Warning(method, exception.Message);
    }
  }
}
}
