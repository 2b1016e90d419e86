namespace Siemens.Automation.CommonServices.ClipboardService
{ 
    using System;
    using System.Windows.Forms;
    using System.Collections;
    using System.Collections.Generic;
    
    using Siemens.Automation.ComponentContracts;
    using Siemens.Automation.CommonServices.AccessControl;
    
    /// <summary>
    /// This interface relates to a container for objects that may be aggregated by one operation and then transfered at once.
    /// </summary>
    /// <remarks>
    /// Objects may be added by means of <see cref="object"/> instances attached to a command using method <see cref="AddClipboardSource(object)"/>
    /// or formatter objects may be passed using <see cref="AddFormattables"/>. The processing of one container object applies to all
    /// data values contained in this container.
    /// </remarks>
    [PublicUse]
    public interface IClipboardUtility : IDisposable
    {
        /// <summary>
        /// Returns the owner of this clipboard utility instance. It is not allowed to use this object for anything but
        /// static tests.
        /// </summary>
        IClipboardService ClipboardService { get;}
        
        /// <summary>
        /// Returns the data object representing the current content of this clipboard utility instance. The returned instance 
        /// is null, if this clipboard utility instance is disposed of. It is an error to call this method after the attached
        /// <see cref="DcsCommand"/> instance fired event <see cref="DcsCommand.Completed"/>.
        /// </summary>
        IDataObject DataObject { get;}
        
        /// <summary>
        /// Returns the formatter object by which the elements in property <see cref="DataObject"/> were created. 
        /// The returned instance is null, if this clipboard utility instance is disposed of, 
        /// and it is an error to call this method after the attached
        /// <see cref="DcsCommand"/> instance fired event <see cref="DcsCommand.Completed"/>.
        /// </summary>
        IIndependentFormatter Formatter { get;}

        /// <summary>
        /// Returns the formatter cache object that contains the core client formatters for objects as returned by
        /// property <see cref="DataObject"/>. The returned instance is null, if this clipboard utility instance is disposed of, 
        /// and it is an error to call this method after the attached <see cref="DcsCommand"/> instance fired event <see cref="DcsCommand.Completed"/>.
        /// </summary>
        IFormatterCache FormatterCache { get;}
        
        /// <summary>
        /// Operation the gathered data is meant for.
        /// </summary>
        Operation TargetOperation {get;}
        
        /// <summary>
        /// Returns a bool for each added object.
        /// </summary>
        bool AddClipboardSource (object sourceObject);
        /// <summary>
        /// Same for a typed clipboard source.
        /// </summary>
        bool AddClipboardSource (IClipboardSource sourceObject);
        /// <summary>
        /// Adds several sources.
        /// </summary>
        void AddClipboardSources (IList<object> sourceObjects);
        /// <summary>
        /// Adds several typed sources.
        /// </summary>
        void AddClipboardSources (IList<IClipboardSource> sourceObjects);
        
        /// <summary>
        /// Adds a formattable with its roles.
        /// </summary>
        bool AddFormattable (object formattable, ClipboardObjectRoles roles);
        /// <summary>
        /// Same for a typed formattable.
        /// </summary>
        bool AddFormattable (IClipboardFormattable formattable, ClipboardObjectRoles roles);
        /// <summary>
        /// Adds several formattables with one set of roles.
        /// </summary>
        void AddFormattables (IList<object> formattables, ClipboardObjectRoles roles);
        /// <summary>
        /// Same for typed formattables.
        /// </summary>
        void AddFormattables (IList<IClipboardFormattable> formattables, ClipboardObjectRoles roles);
        
        /// <summary>
        /// Creates an additional set of extended services and returns a reference to the API of this additional set.
        /// </summary>
        T GetService<T>() where T : class, IDisposable;
    }
}
