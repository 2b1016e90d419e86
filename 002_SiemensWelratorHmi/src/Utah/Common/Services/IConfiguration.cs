/*
 * Exposes the edition, version and display texts of the running HMI, extra arguments as a
 * dictionary, an object for marshalling calls, and a check for named features.
 */
using System.Collections;
using System.ComponentModel;

using Siemens.Automation.Basics;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Edition, version and features of the running HMI.
    /// </summary>
    public interface IConfiguration
    {
        string Edition { get; }

        string Version { get; }

        MultiLanguageString DisplayVersion { get; }

        MultiLanguageString DisplayEdition { get; }

        IDictionary OtherArgs { get; }

        ISynchronizeInvoke SynchronizeInvoke { get; }

        bool IsFeatureSupported(string feature);
    }
}
