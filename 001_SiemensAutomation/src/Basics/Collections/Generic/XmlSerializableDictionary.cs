using System.Collections.Generic;

namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Dictionary that the settings meta reader fills with the entries of an enum setting's
    /// resource table.
    /// </summary>
    internal class XmlSerializableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
    }
}
