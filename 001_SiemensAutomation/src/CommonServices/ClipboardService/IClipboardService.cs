namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.Windows.Forms;
    
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.Basics;

    /// <summary>
    /// This interface is used to clip and paste objects in applications. It handles the 
    /// paragraph drag&amp;drop framework also.
    /// Each instance of the IClipboard interface is guaranteed to be separate.
    /// Copy/Cut/Paste and DragDrop are handled.
    /// This can turn into a completely local cut copy paste (normally it works that way). 
    /// But if the user has selected another or additional objects to the work to complete the clip,
    /// e.g. uses the clip object resolver and adds these resolvers into the clip object in the clipboard.
    /// The IClipboardService allows local clip copy paste. Partially clip to a different file instance.
    /// Partially clip to the system clipboard (meaning we copy the XML as system text to line up with our clipboard.)
    /// It consists of a producer-consumer concept. The producer (e.g. Source and Target has to
    /// provide IFormatter and IMerger implementations). The producer begins with CreateDataObject and registers all the
    /// IFormatter and IMerger with clipboard. The producers are formatters and mergers that understand each other's
    /// format. 
    /// </summary>
    [PublicUse]
    public interface IClipboardService
    {

        /// <summary>
        /// Event that is fired when there is a change in the clipboard
        /// </summary>
        event EventHandler<ClipboardChangedEventArgs> ClipboardChanged;
        /// <summary>
        /// Standard paste target for most paste applications. The IClipboardTarget instance does not serve
        /// distinct DragEnter and DragDrop events if the objects are identical and mouse up.
        /// </summary>
        IClipboardTarget DefaultClipboardTarget { get;}	

        /// <summary>
        /// Default command targets for cut, copy, paste and sub paste.
        /// </summary>
        ICommandTarget CutDefaultCommandTarget {get;}
        /// <summary>
        /// Default target for copy.
        /// </summary>
        ICommandTarget CopyDefaultCommandTarget {get;}
        /// <summary>
        /// Default target for paste.
        /// </summary>
        ICommandTarget PasteDefaultCommandTarget {get;}
        /// <summary>
        /// Default target for sub paste.
        /// </summary>
        ICommandTarget SubPasteDefaultCommandTarget {get;}

        /// <summary>
        /// The operation is Undefined, so GetSourceOperation returns Undefined.
        /// </summary>
        IDataObject CreateDataObject ();
        /// <summary>
        /// Records the operation for GetSourceOperation.
        /// </summary>
        IDataObject CreateDataObject (Operation operation);
        /// <summary>
        /// Creates a new data object that may serve as the transport temporary container.
        /// </summary>
        /// <remarks>
        /// If isGhostOperation is false, it is required that <paramref name="operation"/> does not have value Operation::Undefined.
        /// </remarks>
        IDataObject CreateDataObject (Operation operation, bool isGhostOperation);

        /// <summary>
        /// Determines the source operation based on the given data object.
        /// </summary>
        /// <remarks>
        /// Value Undefined is returned if no operation could be determined. <see cref="IClipboardService.CreateDataObject()" /> 
        /// uses Undefined for all data objects that are not created using one of the specialized create data object methods with 
        /// an explicit operation value.
        /// </remarks>
        Operation GetSourceOperation (IDataObject transportContainer);

        /// <summary>
        /// Retrieves the one data object that is currently assigned or sets one data object as the
        /// new content for the clipboard. 
        /// The formatter instance must match with this transport container instance.
        /// </summary>
        /// <returns>returns the clipboard transport container object or null</returns>
        IDataObject GetClipboardData ();
        // A new IFormatCache will be created and transfered to all consumer/source instances.


        /// <summary>
        /// Copies the clipboard to the system clipboard container. 
        /// Then sets the new transport container object as the 
        /// clipboard container, localclipboardobject. 
        /// No or Yes to drop by reference. 
        /// Clears the clipboard as soon as an object is pasted. 
        /// Yes to copy clipboard, empties clipboard after clone or paste.
        /// No to empty clipboard after clone or paste. 
        /// OldValue = clipboard transport container object
        /// </summary>
        // A new IFormatCache will be created and transfered to all consumer/source instances.
        // Does not call NotifyClipboardChanged in OnClipboardObjectSet, but does it itself, first
        void SetClipboardData (IDataObject transportContainer, bool copy);
        /// <summary>
        /// Sets the clipboard data without the copy flag.
        /// </summary>
        void SetClipboardData (IDataObject transportContainer);

        /// <summary>
        /// Formatter for writing new data.
        /// </summary>
        IFormatter GetWritableFormatter(Type formatterInterface);
        /// <summary>
        /// Formatter that reads the given container.
        /// </summary>
        IFormatter GetReadOnlyFormatter (Type formatterInterface, IDataObject transportContainer);
        /// <summary>
        /// Merger that pastes the given container.
        /// </summary>
        IMerger GetMerger (Type mergerInterface, IDataObject transportContainer);

        /// <summary>
        /// Empties the clipboard.
        /// </summary>
        void ClearClipboard ();

        /// <summary>
        /// Determines whether the data object is derived from AIS repository data and may be required 
        /// for feature restriction
        /// </summary>
        bool IsRemoteDataObject (IDataObject transportContainer);
        /// <summary>
        /// Determines whether the data object was created using same level object formatters and mergers.
        /// </summary>
        bool IsFromCompatibleInstallation (IDataObject transportContainer);

        // Creates a formatter cache that serializes type information as well. 
        // The resulting XML document may be passed to another instance, via clipboard, etc.
        // If the cache is used for a paste operation, the type information may be used to
        // lazily initialize the instances derived from the decription. The main purpose of this
        // type of formatter cache is to serialize parts of a repository in order to either
        // provide some mechanism that closely relates to a copy operation or exchange relevant
        // data. Besides this, as soon as a client is identified as not operating based on
        // the same set of assemblies, paste should turn into some different, semantically
        // different mechanism which is called special paste or trans copy.
        IFormatterCache CreateFormatterCache ();
        /// <summary>
        /// Cache that records the source operation.
        /// </summary>
        IFormatterCache CreateFormatterCache (Operation sourceOperation);

        /// <summary>
        /// Creates a formatter cache.
        /// </summary>
        /// <remarks>
        /// If isGhostOperation is false, it is required that <paramref name="sourceOperation"/> does not have value Operation::Undefined.
        /// </remarks>
        IFormatterCache CreateFormatterCache (Operation sourceOperation, bool isGhostOperation);

        /// <summary>
        /// Cache built from an existing container, for reading at paste.
        /// </summary>
        IFormatterCache CreateFormatterCache (IDataObject transportContainer);

        /// <summary>
        /// Registers an additional set of collaboration services with the clipboard. If only the 
        /// interface type is registered instances of the assembly that defines this interface type
        /// are used.
        /// </summary>
        /// <typeparam name="T">An interface that must derived from T</typeparam>
        // Implement a subservice using the ConstructService method of a CommonServices factory.
        T GetService<T>() where T : class, IDisposable;
    }
}
