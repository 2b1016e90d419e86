namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The host type of the HMI objects that carry business logic of their own.
    /// </summary>
    public static class HmiBaseBL
    {
        /// <summary>
        /// Full name of the host type.
        /// </summary>
        public const string FullName = "Siemens.Welrator.Hmi.Utah.Common.Base.HmiBaseBL";
    }
}
