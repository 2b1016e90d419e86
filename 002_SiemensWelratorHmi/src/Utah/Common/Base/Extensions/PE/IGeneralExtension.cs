/*
 * Declares a generic service lookup where the type argument must be a class.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    public interface IGeneralExtension
    {
        TService GetService<TService>() where TService : class;
    }
}
