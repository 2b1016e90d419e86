/*
 * Declares an extension contract whose only member returns a name string.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    public interface IBrowsableExtension
    {
        string GetName();
    }
}
