// Stand-in for Siemens.Automation.Diagnostics.Client.DiagnosticServices of the host's crash reporting:
// no crash report handler is installed in this program, so none is initialized; a report goes to stderr.
using System;

namespace Siemens.Automation.Diagnostics.Client
{
    public static class DiagnosticServices
    {
        public static bool IsClientHandlerInitialized()
        {
            return false;
        }

        public static bool GenerateCrashReport(Exception exception)
        {
            Console.Error.WriteLine("Crash report: " + exception);
            return true;
        }

        public static bool GenerateCrashReport(Exception exception, string reason)
        {
            Console.Error.WriteLine("Crash report (" + reason + "): " + exception);
            return true;
        }
    }
}
