// Stand-in for the HMI object model's dynamic types (Siemens.Welrator.Hmi.Utah.Objects): the kinds of a
// dynamized property and the string array in which long texts are stored in parts.
using System.Collections.ObjectModel;

namespace Siemens.Welrator.Hmi.Utah.Objects
{
    /// <summary>The kind of a dynamized property.</summary>
    public enum DynamicTypeXML
    {
        Simple,
        IIText,
        Animation,
        EventHandler,
        ArrayElement
    }

    /// <summary>A text stored as an ordered list of parts.</summary>
    public class StringArray : Collection<string>
    {
    }
}
