/*
 * Declares the public contract for clipboard cut, copy and paste, plus the enums for operation
 * kind, mouse button and paste position. ICommonCut and ICommonCopy have the same shape: a caller
 * checks with CanCut or CanCopy, collects content through the Add methods, and hands it over with
 * CopyToClipboard. DataObject exposes the container being filled, and ICommonCut alone adds
 * GhostOperation. ICommonPaste pairs each Paste overload with a CanPaste overload of the same
 * shape. All three are IDisposable, so an instance ends its work when disposed.
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    [PublicUse]
    public enum Operation
    {
        Copy,
        Cut,
        Move
    }

    [PublicUse]
    public enum MouseButton
    {
        None,
        Left,
        Right,
        /// <summary>
        /// Any is Left | Right = 1 | 2 = 3, and None is 0. A check such as (value &amp; Left) != 0
        /// is therefore true for both Left and Any.
        /// </summary>
        Any = Left | Right,
    }

    [PublicUse]
    public enum PasteBehaviour
    {
        /// <summary>
        /// The explicit values 0, 1 and 2 keep each member's number fixed even if the members are
        /// reordered.
        /// </summary>
        AsChild = 0,
        AsSiblingBefore = 1,
        AsSiblingAfter = 2,
    }

    [PublicUse]
    public interface ICommonCut : IDisposable
    {
        bool GhostOperation { get; set; }
        bool ByRef { get; set; }
        System.Windows.Forms.IDataObject DataObject { get; }

        /// <summary>
        /// Each check has two forms: one derives the sources from a command, the other takes the
        /// source objects directly as a collection.
        /// </summary>
        bool CanCut(ICommand command);
        bool CanCut(System.Collections.ICollection sourceObjects);
        bool AddObjects(ICommand command);
        /// <summary>
        /// Each Add comes as an object overload and a typed interface overload, and as a
        /// single-item form and a list form. Each returns a bool.
        /// </summary>
        bool AddClipboardSource(object sourceObject);
        bool AddClipboardSource(IClipboardSource sourceObject);
        bool AddClipboardSources(System.Collections.Generic.IList<object> sourceObjects);
        bool AddClipboardSources(System.Collections.Generic.IList<IClipboardSource> sourceObjects);
        /// <summary>
        /// The roles given here apply to the formattable, or to every item of the list, being
        /// added.
        /// </summary>
        bool AddFormattable(object formattable, ClipboardObjectRoles roles);
        bool AddFormattable(IClipboardFormattable formattable, ClipboardObjectRoles roles);
        bool AddFormattables(System.Collections.Generic.IList<object> formattables, ClipboardObjectRoles roles);
        bool AddFormattables(System.Collections.Generic.IList<IClipboardFormattable> formattables, ClipboardObjectRoles roles);
        /// <summary>
        /// Puts data directly under a named clipboard format, without going through a source or
        /// formattable.
        /// </summary>
        bool AddClipboardFormatData(string formatName, object formatData);
        bool CopyToClipboard();
    }
    
    /// <summary>
    /// Has the same members as ICommonCut, except that there is no GhostOperation.
    /// </summary>
    [PublicUse]
    public interface ICommonCopy : IDisposable
    {
        bool ByRef { get; set; }
        System.Windows.Forms.IDataObject DataObject { get; }

        bool CanCopy(ICommand command);
        bool CanCopy(System.Collections.ICollection sourceObjects);
        bool AddObjects(ICommand command);
        bool AddClipboardSource(object sourceObject);
        bool AddClipboardSource(IClipboardSource sourceObject);
        bool AddClipboardSources(System.Collections.Generic.IList<object> sourceObjects);
        bool AddClipboardSources(System.Collections.Generic.IList<IClipboardSource> sourceObjects);
        bool AddFormattable(object formattable, ClipboardObjectRoles roles);
        bool AddFormattable(IClipboardFormattable formattable, ClipboardObjectRoles roles);
        bool AddFormattables(System.Collections.Generic.IList<object> formattables, ClipboardObjectRoles roles);
        bool AddFormattables(System.Collections.Generic.IList<IClipboardFormattable> formattables, ClipboardObjectRoles roles);
        bool AddClipboardFormatData(string formatName, object formatData);
        bool CopyToClipboard();
    }
    
    [PublicUse]
    public interface ICommonPaste : IDisposable
    {
        /// <summary>
        /// The command-based checks can add an alternate destination, an expected command id, or
        /// both. The object-based checks can add an alternate destination, the source collection,
        /// or both.
        /// </summary>
        bool CanPaste(ICommand command);
        bool CanPaste(ICommand command, object alternateDestination);
        bool CanPaste(ICommand command, string expectedCommandId);
        bool CanPaste(ICommand command, object alternateDestination, string expectedCommandId);
        bool CanPaste(object destinationObject);
        bool CanPaste(object destinationObject, object alternateDestination);
        bool CanPaste(object destinationObject, System.Collections.ICollection sourceObjects);
        bool CanPaste(object destinationObject, object alternateDestination, System.Collections.ICollection sourceObjects);
        /// <summary>
        /// There is no Paste overload that takes an expected command id, and none that takes a
        /// destination alone; the matching CanPaste forms exist only as checks.
        /// </summary>
        bool Paste(ICommand command);
        bool Paste(ICommand command, object alternateDestination);
        bool Paste(object destination, System.Collections.ICollection sourceObjects);
        bool Paste(object destination, object alternateDestination, System.Collections.ICollection sourceObjects);
    }
}
