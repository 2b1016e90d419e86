using System.Runtime.CompilerServices;
using System.Threading;

namespace Siemens.Automation.Basics.Threading.CallScheduling
{
    /// <summary>
    /// (Internal) Registry of object identities used for call logging.
    /// </summary>
    static class ObjectIdRegistry
    {
        /// <summary>
        /// Last id handed out; the first object registered gets 1.
        /// </summary>
        static int s_CurrentId;

        /// <summary>
        /// Keys are held weakly: an entry disappears when its object is collected, so registering
        /// never keeps an object alive.
        /// </summary>
        static ConditionalWeakTable<object, object> s_ObjectIds = new ConditionalWeakTable<object, object>();

        /// <summary>
        /// Register an object with an generated id.
        /// </summary>
        /// <param name="o">A references type instance</param>
        /// <returns>An integer identity</returns>
        internal static int Register(object o)
        {
            // The factory runs only for an object not yet in the table, so an object keeps its id.
            // Interlocked keeps ids unique across threads; after int.MaxValue the counter wraps to
            // int.MinValue.
            return (int)s_ObjectIds.GetValue(o, stub => Interlocked.Increment(ref s_CurrentId));
        }

        /// <summary>
        /// Register an object with manually given id.
        /// </summary>
        /// <param name="o">The reference type instance</param>
        /// <param name="id">object id</param>
        internal static void Register(object o, int id)
        {
            // ConditionalWeakTable.Add throws if the object already has an id. The counter is not
            // advanced, so a manual id can equal a generated one.
            s_ObjectIds.Add(o, id);
        }

        /// <summary>
        /// Returns the integer identity number registered for the given object (otherwise -1).
        /// </summary>
        /// <param name="o">The reference type instance</param>
        /// <returns>-1 or an object id</returns>
        internal static int GetObjectId(object o)
        {
            object id;
            // -1 means not registered, which includes objects registered before the last reset.
            return s_ObjectIds.TryGetValue(o, out id) ? (int)id : -1;
        }

        /// <summary>
        /// Call this method after switching off log facility
        /// </summary>
        internal static void ResetObjectIds()
        {
            // Swaps in an empty table and keeps the counter, so ids issued after a reset continue
            // upward.
            Interlocked.Exchange(ref s_ObjectIds, new ConditionalWeakTable<object, object>());
        }
    }
}
