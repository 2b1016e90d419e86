/*
 * Internal item addressed by a pair of indexes, a collection index and a browsable index; only the
 * browsable index can change, and only one step at a time.
 */
namespace Siemens.Automation.Basics.Browsing
{
    internal interface IContainerItem
    {
        int CollectionIndex { get; }
        int BrowsableIndex { get; }

        void IncrementBrowsableIndex();
        void DecrementBrowsableIndex();

        bool Equals(object obj);
        int GetHashCode();
        string ToString();
    }
}
