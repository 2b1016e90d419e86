namespace Siemens.Automation.CommonServices {
    using System;
    using System.Collections;
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.FeedbackService;
    using Siemens.Automation.Basics;
    using System.Collections.Generic;
    
    /// <summary>
    /// Summary description for IMessageList.
    /// </summary>

    [Private]
    public interface IMessageList : IEnumerable, IDisposable {
        /// <summary>
        /// This event is fired whenever a message is added, changed or removed
        /// </summary>
        event ListChangedEventHandler ListChanged;

        /// <summary>
        /// Gets the message that is stored in the messages list at
        /// the specified index. 
        /// </summary>
        /// <param name="index">The index position</param>
        /// <returns>Returns the message</returns>
        IMessageCell this[int index] { get; }

        /// <summary>
        /// Returns the number of messages stored in the list
        /// </summary>
        int Count { get;}

        /// <summary>
        /// Number of messages in the list that have not been displayed yet
        /// </summary>
        int NumberOfMessagesNotDisplayedYet {get;}

        /// <summary>
        /// Returns the number of lists views currently attached to the list
        /// </summary>
        int NumberOfListViewsAttached {get;}
        
        /// <summary>
        /// Remove all the elements from the messages list
        /// </summary>
        void Clear();

        /// <summary>
        /// Add the specified message at the end of the message list. The position of the
        /// new message depends on the sort order of the messages list and therefore
        /// need not be at the end.
        /// </summary>
        /// <param name="message">The message</param>
        /// <returns>The index where the message was inserted into the messages list</returns>
        int Add(IMessageCell message);

        /// <summary>
        /// Inserts the specified element at the specified index in this list.
        /// </summary>
        /// <param name="index">index at which the specified element is to be inserted</param>
        /// <param name="message">element to be inserted</param>
        /// <returns>The actual index where the message was inserted into the messages list</returns>
        /// <Remarks>
        /// Regarding the usage of this method two cases must be ditinguished:
        /// a) the list is unsorted (i.e. SortOrder == null), in this case the new message will precisely be inserted 
        ///    at the specified position (possibly appended to the list if at or after EOL)
        /// b) the list is sorted, then this method behaves exactly as Add(IMessageCell message) ignoring the passed index
        /// </Remarks>
        int Insert(int index, IMessageCell message);
        
        /// <summary>
        /// Determines whether the list contains the specified message. This method uses the standard comparison.
        /// Two messages are considered identical if they have the same content. The sorting order is ecluded
        /// from comparison.
        /// </summary>
        /// <param name="message">message to be searched for</param>
        /// <returns>true if message is contained in the list</returns>
        bool Contains(IMessageCell message);


        /// <summary>
        /// Returns the index of the specified message or -1 if the message was not found
        /// </summary>
        int IndexOf(IMessageCell message);
        
        /// <summary>
        /// This method is somehow related to the method FlushDelayed in a negative sense, i.e.
        /// the content displayed to the user may be different to the content contained in the journal
        /// (not allowed to be modified). To fix this issue, this method must be called after flushing the message
        /// via the method FlushDelayed and may only be called on messages added to this list before.
        ///
        /// This method must be called from within the main thread and not from another thread
        /// </summary>
        void Update(IMessageCell message, NotificationUpdateParameters updateParameters);

        /// <summary>
        /// Removes the given message if existing.
        /// </summary>
        void Remove(IMessageCell message);

        /// <summary>
        /// Sorts the messages in this list.
        /// </summary>
        /// <param name="sortOrder">The sort fields sorted by priority, starting at the first element of the array</param>
        /// <param name="sortAscending">True for ascending sort order, false for descending</param>
        void Sort(SortOrderFields[] sortOrder, bool[] sortAscending);

        /// <summary>
        /// Removes the MessageCell at the specified index of the MessageCellCollection
        /// </summary>
        /// <param name="index">The zero-based index of the element to remove</param>
        /// <returns>The removed element</returns>
        IMessageCell RemoveAt(int index);
        
        /// <summary>
        /// Called from the control as soon as a language switch has occured.
        /// </summary>
        void LanguageHasBeenSwitched();

        /// <summary>
        /// Returns the first message found with the given id starting at a specified index.
        /// </summary>
        /// <param name="id">The id of a message</param>
        /// <param name="startIndex">The index at which the look-up shall be started</param>
        IMessageCell Get (FeedbackId id, int startIndex);

        /// <summary>
        /// Exports the messages in this list into a file. In additation to specifying a file name
        /// you also must specify the desired file format.
        /// </summary>
        /// <param name="format">The format in the string representation</param>
        /// <param name="fileName">The name of the file where the export shall be stored</param>
        /// <returns>True if no error has occured</returns>
        bool ExportToFile(FileFormat format, string fileName);
    }
}
