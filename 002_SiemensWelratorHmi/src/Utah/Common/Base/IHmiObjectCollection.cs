/*
 * Declares a list of HMI objects that sits over a host ICoreObjectCollection. It adds lookup by
 * HmiObjectHandle, paging, a member selector and the insertion of newly made objects. Being
 * IDisposable, the holder disposes it when done.
 */
using System;
using System.Collections;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A collection of HMI objects over a collection of host objects.
    /// </summary>
    public interface IHmiObjectCollection : IList, IDisposable
    {
        IHmiObjectMemberSelector MemberSelector { get; set; }

        /// <summary>
        /// Hides the untyped IList indexer with one that returns IHmiObject.
        /// </summary>
        new IHmiObject this[int index] { get; }

        IHmiObject this[HmiObjectHandle handle] { get; }

        int PageSize { get; set; }

        Type HmiType { get; }

        ICoreObjectCollection CoreCollection { get; }

        IHmiObjects Manager { get; }

        QueryRefreshAllHandler QueryRefreshAllHandler { get; set; }

        int IndexOf(HmiObjectHandle handle);

        bool Contains(HmiObjectHandle handle);

        void Reset();

        /// <summary>
        /// The inserted objects come back as an array of their handles.
        /// </summary>
        HmiObjectHandle[] InsertHmiObjects(int startIndex, int count, ObjectCreatorCallback objectCreator, object creationData, bool orderedDownwards);

        void ObjectInserted(IHmiObject anchorObject, bool directionFlag, IHmiObject newObject);
    }
}
