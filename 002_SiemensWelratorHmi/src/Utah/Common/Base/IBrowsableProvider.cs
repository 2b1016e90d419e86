/*
 * Declares a single contract for supplying an IBrowsable on request.
 */
using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IBrowsableProvider
    {
        IBrowsable ProvideBrowsable();
    }
}
