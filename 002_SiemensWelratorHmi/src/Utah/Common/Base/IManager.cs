/*
 * Extends the ILoadable lifecycle with a flag telling whether names are unique.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IManager : ILoadable
	{
		bool HasUniqueNames { get; }
	}
}
