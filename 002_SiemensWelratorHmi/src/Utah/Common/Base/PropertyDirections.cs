/*
 * Property direction values Input, InOutput and Output, numbered from zero in that order.
 */
using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public enum  PropertyDirections
    {
        Input,
        InOutput,
        Output,
    }
}
