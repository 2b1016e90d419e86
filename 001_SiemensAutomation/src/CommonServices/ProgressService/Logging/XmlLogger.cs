/*
 * Writes progress scopes as an indented XML-like trace. Opening a cascade, phase or progress scope
 * writes a start tag with the scope's data and pushes the current time. Updates and debug messages
 * write self-closing tags, and disposing a scope writes its end tag with the elapsed time. Opens
 * and closes must pair up in stack order, because each close pops the most recent start time.
 * Every line starts with a TS tag holding the time, line number and percentage.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.CommonServices.ProgressService.Logging
{
    internal class XmlLogger : LoggerBase
    {
        #region Properties

        /// <summary>
        /// Start times of open scopes, with the innermost on top; each New...Scope call pushes one
        /// and each close pops one.
        /// </summary>
        private Stack<DateTime> DurationTimes { get; } = new Stack<DateTime>();

        #endregion

        #region Constructor

        public XmlLogger() : base("xml")
        {
        }

        #endregion

        #region Methods

        public override void NewCascadeScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
            OpenTag("CascadeScope", $"Step=\"{data.Step}\" Steps=\"{data.Steps}\" Caption=\"{data.Caption}\" Text=\"{data.Text}\" UpdateBehaviour=\"{updateBehaviour}\" DisposeBehaviour=\"{disposeBehaviour}\" ProgressType=\"{data.ProgressType}\"");
            AddDurationTime();
        }

        public override void NewPhaseScope(int percentage, ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
            OpenTag("PhaseScope", $"Percentage=\"{percentage}\" Step=\"{data.Step}\" Steps=\"{data.Steps}\" Caption=\"{data.Caption}\" Text=\"{data.Text}\" UpdateBehaviour=\"{updateBehaviour}\" DisposeBehaviour=\"{disposeBehaviour}\" ProgressType=\"{data.ProgressType}\"");
            AddDurationTime();
        }

        public override void NewProgressScope(ProgressData data, UpdateBehaviour updateBehaviour, DisposeBehaviour disposeBehaviour)
        {
            OpenTag("ProgressScope", $"Step=\"{data.Step}\" Steps=\"{data.Steps}\" Caption=\"{data.Caption}\" Text=\"{data.Text}\" UpdateBehaviour=\"{updateBehaviour}\" DisposeBehaviour=\"{disposeBehaviour}\" ProgressType=\"{data.ProgressType}\"");
            AddDurationTime();
        }

        public override void ProgressScopeUpdate(UpdateParameters parameters)
        {
            InlineTag("Update", $"Step=\"{parameters.Step}\" Text=\"{parameters.Text}\"");
        }

        public override void DisposeScopeBase(Type scopeBaseType)
        {
            // Close upon disposal of a CASCADE, PHASE or NORMAL scope
            if ((scopeBaseType == typeof(CascadeScope)) || (scopeBaseType == typeof(PhaseScope)) || (scopeBaseType == typeof(ProgressScope)))
            {
                // The type's Name equals the start-tag name written by the matching New...Scope
                // method, so the end tag pairs with its start tag.
                CloseTag(scopeBaseType.Name);
            }

            // The base call flushes the file when a cascade scope closes.
            base.DisposeScopeBase(scopeBaseType);
        }

        public override void DebugOutput(string message)
        {
            // Debug lines do not advance the line count, so they repeat the previous line's number
            // and never trigger a call-stack dump.
            InlineTag("D", $"Message=\"{message}\"", false);
        }

        #endregion

        #region Helper

        private void OpenTag(string tag, string attributes = null)
        {
            OutputLine($"{TimeStampWithIndent()}<{tag}{(String.IsNullOrWhiteSpace(attributes) ? "" : " ")}{attributes}>");
            IncreaseIndent();
        }

        private void InlineTag(string tag, string attributes = null, bool adjustLineCount = true)
        {
            OutputLine($"{TimeStampWithIndent(adjustLineCount)}<{tag}{(String.IsNullOrWhiteSpace(attributes) ? "" : " ")}{attributes}/>");
        }

        private void CloseTag(string tag)
        {
            // The indent drops before writing, so the end tag lines up with its start tag.
            DecreaseIndent();
            OutputLine($"{TimeStampWithIndent()}</{tag}> {GetDurationTimeTag()}");
        }

        private void AddDurationTime()
        {
            DurationTimes.Push(DateTime.UtcNow);
        }

        private string GetDurationTimeTag()
        {
            var openTime = DurationTimes.Pop();
            var stackIsEmpty = !DurationTimes.Any();
            // Once the outermost scope closes, the shown percentage resets to 0 for the next run.
            if (stackIsEmpty)
            {
                UpdateProgressPercentage(0);
            }

            // Elapsed time as hours, minutes, seconds and four fractional digits; 1.5 seconds
            // gives 00:00:01.5000.
            return $"<Duration T=\"{(DateTime.UtcNow - openTime):hh\\:mm\\:ss\\.ffff}\"/>";
        }

        private string TimeStampWithIndent(bool adjustLineCount = true)
        {
            if (adjustLineCount)
            {
                // Incremented before formatting, so the line carries its own new number and,
                // through the LineCount setter, can trigger a stack dump.
                LineCount++;
            }
            // Example: with LineCount 42, Percentage 7 and IndentLevel 2, the prefix is the TS tag
            // with L="0000042" and P="007", followed by 9 spaces: one literal space plus 4 per
            // level.
            return $"<TS T=\"{CurrentTimeStamp}\" L=\"{LineCount:D7}\" P=\"{Percentage:D3}\"/> {new string(' ', 4 * IndentLevel)}";
        }

        #endregion
    }
}
