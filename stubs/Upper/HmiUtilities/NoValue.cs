// Stand-in for Siemens.Welrator.Hmi.Utah.Common.Utilities.NoValue of the HMI utilities: the type that stands for
// "no value chosen" where values are told apart by their type (a disabled multi-type value).
namespace Siemens.Welrator.Hmi.Utah.Common.Utilities
{
    public sealed class NoValue
    {
        private NoValue() { }
    }
}
