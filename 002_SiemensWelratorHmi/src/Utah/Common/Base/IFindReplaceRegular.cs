namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface that defines searching and replacing in a regular view
    /// </summary>
    public interface IFindReplaceRegular : IFindReplaceBase
    {
        /// <summary>
        /// Get all Search Objects
        /// </summary>
        /// <returns>Array of all objects</returns>
        object[] GetSearchObjects();

        /// <summary>
        /// Returns all the proeprty names
        /// </summary>
        /// <returns>All Property names</returns>
        string[] GetPropertyNames();

        /// <summary>
        /// Returns the length of the seletced text
        /// </summary>
        int SelectedTextLength { get; }

        /// <summary>
        /// Replaces the current seletion with the given string
        /// </summary>
        /// <param name="newString">the string to replace with</param>
        /// <param name="searchDown">
        /// true if search down, false if search up
        /// </param>
        /// <returns>success of the replacement</returns>
        bool ReplaceSelection(string newString, bool searchDown);

        /// <summary>
        /// returns true if the current selection direction is from left to right
        /// </summary>
        bool SelectionFromLeftToRight { get; }

    }
}
