using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Utilities
{
    /// <summary>
    /// Argument checks return custom exceptions for null checks.
    /// </summary>
    public static class ArgumentCheck
    {
        /// <summary>
        /// Check the argument for null. Throws appropriate error if failed.
        /// </summary>
        /// <exception cref="ArgumentNullException">If parameter is <c>null</c>.</exception>
        public static void NotNull([ValidatedNotNull] Object parameter, String parameterName)
        {
            // Throws an exception that carries the caller's parameter name.
            if (parameter == null)
            {
                throw new ArgumentNullException(parameterName);
            }
        }

        /// <summary>
        /// Check the handle argument for null. Throws appropriate error if failed.
        /// </summary>
        /// <exception cref="ArgumentNullException">If handle does not containt cored object, is empty or <c>null</c>.</exception>
        public static void HandleNotNullOrEmpty([ValidatedNotNull] IHmiObjectHandle handle, String handleName)
        {
            // An empty handle is reported with ArgumentNullException too, not ArgumentException.
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentNullException(handleName);
            }
        }

        /// <summary>
        /// Check the string argument for null. Throws appropriate error if failed.
        /// </summary>
        /// <exception cref="ArgumentNullException">If stirng is <c>null</c>.</exception>
        public static void StringNotNullOrEmpty([ValidatedNotNull] string stringValue, String stringName)
        {
            // An empty string is reported with ArgumentNullException, the same as null.
            if (string.IsNullOrEmpty(stringValue))
            {
                throw new ArgumentNullException(stringName);
            }
        }
    }
}
