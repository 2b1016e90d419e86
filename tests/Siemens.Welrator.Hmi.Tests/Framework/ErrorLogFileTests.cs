/*
 * Checks ErrorLogFile.AddMessage by capturing trace output with a listener that records every
 * Write and WriteLine. A warning with an exception yields Error lines for a
 * SystemDiagnosisException holding the formatted text and for the caught exception, plus the text
 * at Warning level. The Info message adds no line that names the caller.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Framework
{
    // The system diagnosis log writes its entries to the host's trace, at the levels the trace
    // lets through (Warning and up unless set).
    public class ErrorLogFileTests
    {
        private sealed class RecordingListener : TraceListener
        {
            public readonly List<string> Lines = new List<string>();
            public override void Write(string message) { Lines.Add(message); }
            public override void WriteLine(string message) { Lines.Add(message); }
        }

        [Fact]
        public void AnExceptionIsLoggedAsAnErrorWrappedInItsTextAndTheTextAtItsOwnLevel()
        {
            var listener = new RecordingListener();
            Trace.Listeners.Add(listener);
            try
            {
                ErrorLogFile.AddMessage(this, MessageLevels.Warning, "Saving {0} failed", new IOException("Disk full"), "Save", "Motor");
                ErrorLogFile.AddMessage(this, MessageLevels.Info, "Saved", "Save");
            }
            finally
            {
                // Trace.Listeners is process-wide, so the listener is removed in finally, even
                // when a call fails.
                Trace.Listeners.Remove(listener);
            }

            // The caller is the sender's type name joined to the method argument, giving
            // "…ErrorLogFileTests.Save".
            string caller = GetType().FullName + ".Save";
            Assert.Equal(2, listener.Lines.Count(line => line.Contains(caller)));
            Assert.Contains(listener.Lines, line => line.StartsWith("Error") && line.Contains(caller) &&
                line.Contains("Exception: " + typeof(SystemDiagnosisException).FullName + ". Description: Saving Motor failed"));
            // The exception that was caught is logged with its own type and text.
            Assert.Contains(listener.Lines, line => line.StartsWith("Error") && line.Contains(typeof(IOException).FullName + ": Disk full"));
            Assert.Contains(listener.Lines, line => line.StartsWith("Warning") && line.EndsWith(caller + ": Saving Motor failed"));
            // A null sender is refused with SystemDiagnosisException instead of being logged.
            Assert.Throws<SystemDiagnosisException>(() => ErrorLogFile.AddMessage(null, MessageLevels.Error, "Lost", "Save"));
        }
    }
}
