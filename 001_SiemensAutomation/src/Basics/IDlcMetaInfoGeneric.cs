/*
 * Extends DLC meta info with an array of Type arguments.
 */
using System;

namespace Siemens.Automation.Basics
{
    interface IDlcMetaInfoGeneric : IDlcMetaInfo
    {
        Type[] TypeArguments { get; }
    }
}
