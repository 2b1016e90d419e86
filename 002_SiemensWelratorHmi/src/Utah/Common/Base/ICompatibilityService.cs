namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Service to handle the parameters that stand for various versions of Hmi.
    /// This is partial implementation. Please extend it when you need some new parameter.
    /// </summary>
    public interface ICompatibilityService
    {
        /// <summary>
        /// Enable the hmi parameters for version V14 SP1.
        /// </summary>
        /// <returns>Parameters are changed or not.</returns>
        bool TryEnableV14Sp1FeatureSet();
    }
}
