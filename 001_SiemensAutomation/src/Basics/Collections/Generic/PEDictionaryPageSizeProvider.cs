namespace Siemens.Automation.Basics.Collections.Generic
{
    /// <summary>
    /// Provider for page sizes, upon which PEDictionary is based.
    /// </summary>
    internal static class PEDictionaryPageSizeProvider
    {
        private const int c_PageCount = 32;

        /// <summary>
        /// Determines the next page size for a given page size.
        /// </summary>
        /// <param name="currentSize">Current size.</param>
        /// <returns>Returns the next page size.</returns>
        internal static int GetNextPageSize(int currentSize)
        {
            // Returns the smallest page size whose 32 pages together hold more than currentSize
            // items; e.g. 600 gives 64, since 16 * 32 = 512 is not enough but 64 * 32 = 2048 is.
            for (int i = 0; i < s_PageSizes.Length; i++)
            {
                int pageSize = s_PageSizes[i];

                if (pageSize * c_PageCount > currentSize)
                {
                    return pageSize;
                }
            }

            // Reached only when currentSize is at least 4096 * 32 = 131072.
            return int.MaxValue;
        }

        private static readonly int[] s_PageSizes = new int[] { 16, 64, 256, 1024, 4096 };
    }
}
