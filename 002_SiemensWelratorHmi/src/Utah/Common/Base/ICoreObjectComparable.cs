using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// CoreObject from a IHmiObjectCollection will be wrapped by a IHmiObject, as part of Sorting. Core object id is not
    /// exposed in IHmiObject interface and hence is not accessible by the sorting comparer, as part of the
    /// comparison. Rather, the comparer will be provided with this interface, which includes the core object id, to support
    /// the comparison by id.
    ///
    /// Please note: IHmiObject's change happens over time while the core objects will keep on serving the GetHashCode of GetType for
    /// further lookout. Also, we dont have any control over these to be called on core objects from the user code.
    /// Therefore there is a need of having ObjectId property
    /// </summary>
    public interface ICoreObjectComparable
    {
        /// <summary>
        /// Stable core id, so sorting can compare items by id even when the wrapping HMI objects
        /// change.
        /// </summary>
        ObjectId ObjectId { get; }

        /// <summary>
        /// Position before sorting; negative values are used for deleted objects.
        /// </summary>
        int OriginalIndex { get; }

    }
}
