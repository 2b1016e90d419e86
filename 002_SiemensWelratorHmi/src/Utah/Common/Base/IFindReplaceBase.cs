namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Interface that defines searching and replacing in a general view
    /// </summary>
    public interface IFindReplaceBase
    {
        /// <summary>
        /// the search start position
        /// </summary>
        SearchPosition SearchStartPosition { get; }

        /// <summary>
        /// Highlight the string at the specified position
        /// </summary>
        /// <param name="position">the position of the string to highlight</param>
        /// <param name="length">the length of the string to highlight</param>
        void HighLightString(SearchPosition position, int length);

        /// <summary>
        /// Fires when the method SetValue() succeeds
        /// </summary>
        event StringSetEventHandler StringSet;
    }
}
