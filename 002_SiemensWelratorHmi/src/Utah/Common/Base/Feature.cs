namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public sealed class Feature
    {
        /// <summary>
        /// Holds no state; the feature names are static, so an instance carries nothing.
        /// </summary>
        public Feature()
        {
        }
        /// <summary>
        /// Indicates whether the Propertylist of Objecttree elements is displayed without Items, so disabled
        /// </summary>
        public static readonly string PropertyListDisabled = "PropertyListDisabled";

        /// <summary>
        /// Indicates whether the Objecttree elements has the Style-Editing functionality disabled
        /// </summary>
        public static readonly string StyleEditingDisabled = "StyleEditingDisabled";
    }
}
