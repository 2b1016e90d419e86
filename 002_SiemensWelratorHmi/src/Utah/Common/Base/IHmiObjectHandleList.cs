/*
 * Declares an IList of HmiObjectHandle values with typed forms of the usual list members, bulk
 * adds from another list or an array, and copying out.
 */
using System.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// A list of HMI object handles.
    /// </summary>
    public interface IHmiObjectHandleList : IList
    {
        /// <summary>
        /// Hides the untyped IList indexer with one typed to HmiObjectHandle.
        /// </summary>
        new HmiObjectHandle this[int index] { get; set; }

        int Add(HmiObjectHandle value);

        void AddRange(IHmiObjectHandleList coll);

        void AddRange(HmiObjectHandle[] handles);

        void Insert(int index, HmiObjectHandle value);

        void Remove(HmiObjectHandle value);

        bool Contains(HmiObjectHandle value);

        int IndexOf(HmiObjectHandle value);

        HmiObjectHandle[] ToArray();

        object Clone();
    }
}
