namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Supports finding and replacing
    /// </summary>
    public interface IFindReplaceSupport
    {
        /// <summary>
        /// Check Support Matching test
        /// </summary>
        /// <param name="findText">Text to find</param>
        /// <param name="options">Options like case sensitive</param>
        /// <param name="matchIndex">index of match</param>
        /// <param name="matchLength">length of match</param>
        /// <returns>Returns true if find was successful</returns>
        bool CheckMatch(string findText, StringSearchOption options, out int matchIndex, out int matchLength);

        /// <summary>
        /// Check Support Matching test
        /// </summary>
        /// <param name="findText">Text to find</param>
        /// <param name="options">Options like case sensitive</param>
        /// <param name="startPos">start position of search</param>
        /// <param name="matchIndex">index of match</param>
        /// <param name="matchLength">length of match</param>
        /// <returns>Returns true if find was successful</returns>
        bool CheckMatch(string findText, StringSearchOption options, int startPos, out int matchIndex, out int matchLength);

        /// <summary>
        /// Replace first string found with replacement text
        /// </summary>
        /// <param name="findText">Text to find</param>
        /// <param name="replacementText">Replacement Text</param>
        /// <param name="options">Options like case sensitive</param>
        /// <returns>string with replaced text</returns>
        string Replace(string findText, string replacementText, StringSearchOption options);

        /// <summary>
        /// Replaces a certain count of strings starting from position
        /// </summary>
        /// <param name="findText">string to find</param>
        /// <param name="replacementText">text to replace with</param>
        /// <param name="options">options of the search</param>
        /// <param name="count">count of operation. -1 if replacing all</param>
        /// <param name="startPos">position to start the replacement</param>
        /// <returns>string or replacements</returns>
        string Replace(string findText, string replacementText, StringSearchOption options, int count, int startPos);
    }
}
