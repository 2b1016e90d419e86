namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Editions supported by the Express engineering software.
    /// </summary>
    public static class Editions
    {
        /// <summary>
        /// Identifier of Basic edition.
        /// </summary>
        public static readonly string Basic = "Siemens.Welrator.Hmi.Basic";

        /// <summary>
        /// Identifier of Comfort edition.
        /// </summary>
        public static readonly string Comfort = "Siemens.Welrator.Hmi.Comfort";

        /// <summary>
        /// Identifier of Advanced edition.
        /// </summary>
        public static readonly string Advanced = "Siemens.Welrator.Hmi.Advanced";

        /// <summary>
        /// Identifier of Professional edition.
        /// </summary>
        public static readonly string Professional = "Siemens.Welrator.Hmi.Professional";
    }
}
