// Stand-in for the HMI screen items' attribute set (Siemens.Welrator.Hmi.Utah.GraphX): the expando attribute
// set in which a screen item keeps its references by name (the command builder stores objects created
// relative to an item there, through an expando based collection).
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.GraphX
{
    public interface IHmiScreenItemExpandoReferencesAttributes : ICoreExpandoAttributes
    {
    }
}
