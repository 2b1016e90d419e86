using System.Resources;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    /// <summary>
    /// Class to get user messages according to regular expressions.
    /// </summary>
    public class RegExResources
    {
        #region member

        private static readonly SafeResourceManager s_ResourceManager;

        #endregion

        #region constructor

        /// <summary>
        /// The resource manager is bound to this type, so lookups use the resources embedded
        /// alongside RegExResources.
        /// </summary>
        static RegExResources()
        {
            s_ResourceManager = new SafeResourceManager(typeof(RegExResources));
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the pattern with the given ID.
        /// </summary>
        /// <param name="pattern">The ID.</param>
        /// <returns>The wished pattern as string. If the pattern isn't found, null is returned.</returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
        public static string GetString(string pattern)
        {
            // Passing a null culture string leaves the choice of culture to SafeResourceManager.
            return s_ResourceManager.GetString(pattern, (string)null);
        }

        #endregion
    }
}
