/*
 * Gets or sets the IContext an object works in.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public interface IUtahContext
    {
        IContext UtahContext { get; set;}
    }
}
