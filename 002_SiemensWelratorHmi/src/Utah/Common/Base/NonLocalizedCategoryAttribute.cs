using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// non localized variante of CategoryAttribute
    /// </summary>
    public class NonLocalizedCategoryAttribute : CategoryAttribute
    {
        /// <summary>
        /// c'tor
        /// </summary>
        /// <param name="category"></param>
        public NonLocalizedCategoryAttribute(string category)
            : base(category)
        {
        }

        /// <summary>
        /// override localization for do not localize the category value
        /// </summary>
        /// <param name="value">category value</param>
        /// <returns>category value</returns>
        protected override string GetLocalizedString(string value)
        {
            // Returning the value unchanged stops the base class from treating the category as a
            // resource key, so the text shows exactly as written.
            return value;
        }
    }
}
