/*
 * Runs a named task: the factory receives a cancellation token and an int progress reporter, and
 * the task's result is returned.
 */
using Siemens.Automation.Basics.Multilingual;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Siemens.Automation.Basics.Threading.Tasks
{
    internal interface ITaskRunner
    {
        TResult RunTask<TResult>(MultilingualText taskName, Func<CancellationToken, IProgress<int>, Task<TResult>> taskFactory);
    }
}
