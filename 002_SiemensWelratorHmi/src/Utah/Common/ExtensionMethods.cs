using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Hmi.Utah.Common
{
    using System.Diagnostics.CodeAnalysis;
    using System.IO;


    public static class ExtensionMethods
    {
        /// <summary>
        /// Checks if a string is not null or empty.
        /// </summary>
        public static bool IsNotNullOrEmpty(this string inputString)
        {
            // Relies on the extension below, so calling it on a null string gives true for
            // IsNullOrEmpty instead of throwing.
            return !inputString.IsNullOrEmpty();
        }

        /// <summary>
        /// Checks if a string is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty(this string inputString)
        {
            return inputString == null || inputString.Length == 0;
        }

        /// <summary>
        /// Checks if the enumeration is not null or empty.
        /// </summary>
        public static bool IsNotNullOrEmpty(this System.Collections.IEnumerable e)
        {
            // Takes an enumerator and moves it once. A single-pass source loses its first element,
            // and the enumerator is not disposed.
            return e != null && e.GetEnumerator().MoveNext();
        }

        /// <summary>
        /// Checks if the collection is not null or empty.
        /// </summary>
        public static bool IsNotNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection != null && collection.Count > 0;
        }

        /// <summary>
        /// Checks if the collection is null or empty.
        /// </summary>
        public static bool IsNullOrEmpty<T>(this ICollection<T> collection)
        {
            return collection == null || (collection != null && collection.Count == 0);
        }

        /// <summary>
        /// Checks if a value is equal to any value of a array.
        /// </summary>
        public static bool EqualsTo<T>(this T actualValue, params T[] compareValues)
        {
            // A null actualValue always gives false, even if compareValues contains null. Matching
            // uses the default equality comparer.
            return actualValue != null && compareValues != null && compareValues.Contains(actualValue);
        }

        /// <summary>
        /// Converts the string to a enumeration.
        /// </summary>
        public static TConvertTo ConvertToEnum<TConvertTo>(this string valueToConvert) where TConvertTo : struct
        {
            TConvertTo outValue;
            // The comparison ignores case, and numeric strings are accepted even when they are not
            // defined members. A null or unknown name throws a plain Exception.
            bool isValid = Enum.TryParse<TConvertTo>(valueToConvert, true, out outValue);

            if (isValid)
            {
                return outValue;
            }

            throw new Exception(
                string.Format("Cannot convert the string '{0}' to enum type '{1}'.", valueToConvert, typeof(TConvertTo)));
        }

        /// <summary>
        /// Validates that the value is not null. If value is null the exceptionToThrow is thrown.
        /// </summary>
        public static bool ValidateIfNotNull<T>(this T value, Exception exceptionToThrow = null)
        {
            // With no exception given, a null value gives false instead of throwing.
            if (value == null)
            {
                if (exceptionToThrow != null)
                {
                    throw exceptionToThrow;
                }

                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines if a string ends with one of the key words.
        /// </summary>
        public static bool EndsWithAny(this string inputString, params string[] stringsToMatch)
        {
            // A null inputString throws NullReferenceException when there is something to match. A
            // null entry in stringsToMatch throws ArgumentNullException. Comparison is
            // culture-sensitive.
            if (stringsToMatch.IsNotNullOrEmpty())
            {
                foreach (var stringToMatch in stringsToMatch)
                {
                    if (inputString.EndsWith(stringToMatch))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines if a string starts with one of the key words
        /// </summary>
        public static bool StartsWithAny(this string inputString, params string[] stringsToMatch)
        {
            // Same null and culture rules as EndsWithAny.
            if (stringsToMatch.IsNotNullOrEmpty())
            {
                foreach (var stringToMatch in stringsToMatch)
                {
                    if (inputString.StartsWith(stringToMatch))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// <para>
        /// If the filePath is valid then it will return the directory path name.
        /// If the filePath is null, empty, only whitepsace characters or contains
        /// invalid characters this method will return a null reference.
        /// </para>
        /// See: <seealso href="http://msdn.microsoft.com/en-us/library/system.io.path.getdirectoryname.aspx">.NET API for Path.GetDirectoryName</seealso>
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes",
             Justification = "File path is 'only' useful for error handling. If the directory name is not given there is no exception for the user to handle.")]
        public static string GetDirectoryNameSecure(this string fileName)
        {
            // Invalid or too-long paths give null instead of throwing. A root path also gives
            // null, since Path.GetDirectoryName returns null for it.
            try
            {
                return Path.GetDirectoryName(fileName);
            }
            catch (ArgumentException)
            {
                return null;
            }
            catch (PathTooLongException)
            {
                return null;
            }
        }
    }
}
