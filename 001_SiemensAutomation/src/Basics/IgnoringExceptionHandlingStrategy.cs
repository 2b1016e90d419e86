/*
 * Deals with each exception from the base strategy by discarding it and returning no file info.
 */
using System;

namespace Siemens.Automation.Basics
{

    internal class IgnoringExceptionHandlingStrategy : ExceptionHandlingStrategyBase
    {
        protected override IStarterFileInfo HandleExceptionCore(Exception ex)
        {
            return null;
        }
    }

}
