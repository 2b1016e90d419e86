using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Settings of a generated HMI object.
    /// </summary>
    public interface IHmiObjectGeneratorSettings
    {
        Hashtable GeneratorEvent { get; }
    }
}
