/*
 * Test hooks into the thread synchronizer: counters for blocked calls and available invokes, a
 * replaceable WaitOrTimer callback exception handler, modal handler, tracer and runner, a switch
 * for the timer dispatch strategy, and hooks that post high-priority actions, set a paint test
 * action, set a processing event or dequeue a method entry.
 */
using System;
using System.Threading;

namespace Siemens.Automation.Basics.Synchronizer
{
    internal interface IThreadSynchronizerTest
    {
        int NrOfBlockedCalls { get; }

        int CountOfAvailableInvokes { get; } 

        void SetWaitOrTimerCallBackExceptionHandler(Func<Exception, bool> handler);

        void SetThreadModalHandlerInstance(IThreadModalHandler instance);

        bool Post_HighPriorityMsg(Action action);

        bool TimerDispatchStrategyActive();

        void SetTestActionForWMPaintActive();

        void SetProcessingEnabledEvent(AutoResetEvent stopEvent);

        ITracer Tracer { get; set; }

        ISynchronizerRun Runner { get; set; }

        /// <summary>
        /// Used to reproduce deadlock situation (when the msgq gets out of sync)
        /// </summary>
        void DequeueMethodEntry();
    }
}
