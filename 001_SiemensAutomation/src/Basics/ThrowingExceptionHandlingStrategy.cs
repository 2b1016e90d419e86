/*
 * Deals with each exception from the base strategy by rethrowing it unchanged.
 */
using System;

namespace Siemens.Automation.Basics
{
    internal class ThrowingExceptionHandlingStrategy : ExceptionHandlingStrategyBase
    {
        protected override IStarterFileInfo HandleExceptionCore(Exception ex)
        {
            throw ex;
        }
    }
}
