/*
 * Builds, from the manager information registered under "AlienBL", a map from core type names to
 * the key of the entry that listed them, and answers whether a core type is in that map and which
 * key it maps to. Types whose item carries a colon-separated second part are also kept in a sorted
 * list. Business logic objects of those types can be cached per device as weak references, so a
 * later lookup can return an existing object while it is still alive. A device's bucket is dropped
 * when the device raises its deleted event or when its last entry is found collected, and objects
 * added without a device share a bucket keyed by ObjectId.Null.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.BusinessLogic;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    internal class HmiAlienBL
    {
        /// <summary>
        /// Maps a trimmed core type name to pair.Key of the manager entry that listed it;
        /// Dictionary.Add throws if the same name appears twice across all entries.
        /// </summary>
        private Dictionary<string, string> m_AlienBusinessObjects;
        /// <summary>
        /// Kept in ascending order with no duplicates so BinarySearch can be used; stays null until
        /// CacheAlienType first runs.
        /// </summary>
        private List<string> m_CachedAlienTypes;
        /// <summary>
        /// Outer key is the device id, or ObjectId.Null without a device; inner key is the business
        /// object id, and the weak references do not keep the objects alive.
        /// </summary>
        private Dictionary<ObjectId, Dictionary<ObjectId, WeakReference>> m_CachedObjects;

        internal HmiAlienBL()
        {
            this.InitializeAlienBL();
        }

        public void AddObjectToCache(IBusinessLogicObject blObject, IHmiObject device)
        {
            if (this.m_CachedAlienTypes != null)
            {
                string typeName = blObject.CoreObject.GetObjectType().FullName;
                // BinarySearch returns a non-negative index only on an exact match, so only types
                // that were cached while the entries were parsed get stored.
                int index = this.m_CachedAlienTypes.BinarySearch(typeName);
                if (index >= 0)
                {
                    if (this.m_CachedObjects == null)
                    {
                        this.m_CachedObjects = new Dictionary<ObjectId, Dictionary<ObjectId, WeakReference>>();
                    }
                    ObjectId objectId = blObject.CoreObject.Id;
                    ObjectId deviceId = (device != null) ? device.CoreObject.Id : ObjectId.Null;
                    Dictionary<ObjectId, WeakReference> dictionary = null;
                    // An existing bucket already carries its device subscription, so the object is
                    // only added here; adding the same object id twice for one device makes Add
                    // throw.
                    if (this.m_CachedObjects.TryGetValue(deviceId, out dictionary))
                    {
                        dictionary.Add(objectId, new WeakReference(blObject));
                        return;
                    }
                    dictionary = new Dictionary<ObjectId, WeakReference>
                    {
                        { objectId, new WeakReference(blObject) }
                    };
                    // The delete handler is attached once, when a device's bucket is created; the
                    // ObjectId.Null bucket has no event and lives until it is emptied.
                    if (device != null)
                    {
                        ((IHmiObjectEvents)device.BaseHmiObject).ObjectDeletedEvent += new HmiObjectEventHandler(this.OnDeviceDelete);
                    }
                    this.m_CachedObjects.Add(deviceId, dictionary);
                }
            }
        }

        private void CacheAlienType(string alienType)
        {
            if (this.m_CachedAlienTypes == null)
            {
                this.m_CachedAlienTypes = new List<string>();
            }
            // A miss returns the bitwise complement of the insertion point: for [A, C], searching
            // B gives -2, and ~(-2) = 1 inserts B between them.
            int index = this.m_CachedAlienTypes.BinarySearch(alienType);
            if (index < 0)
            {
                this.m_CachedAlienTypes.Insert(~index, alienType);
            }
        }

        public string GetHmiTypeForAlienCoreType(string coreTypeName)
        {
            string str = null;
            if (this.m_AlienBusinessObjects != null)
            {
                // Unknown type names leave str null, which is returned as is.
                this.m_AlienBusinessObjects.TryGetValue(coreTypeName, out str);
            }
            return str;
        }

        private void InitializeAlienBL()
        {
            this.m_AlienBusinessObjects = new Dictionary<string, string>();
            foreach (KeyValuePair<string, object> pair in Siemens.Welrator.Hmi.Utah.Project.InfoPool.Instance.GetAllManagerInformation("AlienBL"))
            {
                string str = pair.Value as string;
                if (str != null)
                {
                    // Newlines are removed first so a value written over several lines parses like
                    // one line.
                    str = str.Replace(Environment.NewLine, string.Empty);
                    char[] chArray2 = ";".ToCharArray();
                    foreach (string str3 in ((IEnumerable<string>)str.Split(chArray2)))
                    {
                        char[] chArray3 = ":".ToCharArray();
                        string[] strArray2 = str3.Split(chArray3);
                        // Items are split on ';' and then on ':'. For "T1;T2:x", T1 and T2 both
                        // map to the entry's key, but only T2 is cached; empty segments such as
                        // after a trailing ';' are skipped.
                        if (!string.IsNullOrWhiteSpace(strArray2[0]))
                        {
                            string item = strArray2[0].Trim();
                            this.m_AlienBusinessObjects.Add(item, pair.Key);
                            if (strArray2.Length > 1)
                            {
                                this.CacheAlienType(item);
                            }
                        }
                    }
                }
            }
        }

        public bool IsAlienBL(string coreTypeName) =>
            (this.m_AlienBusinessObjects != null) && this.m_AlienBusinessObjects.ContainsKey(coreTypeName);

        private void OnDeviceDelete(object sender, HmiObjectEventArgs args)
        {
            this.RemoveDeviceFromCache(sender as IHmiObject);
        }

        /// <summary>
        /// Unsubscribes before removing the bucket so the handler no longer fires for a bucket that
        /// is gone; Remove on a missing key does nothing.
        /// </summary>
        private void RemoveDeviceFromCache(IHmiObject device)
        {
            ObjectId deviceId = (device != null) ? device.CoreObject.Id : ObjectId.Null;
            if (device != null)
            {
                ((IHmiObjectEvents)device.BaseHmiObject).ObjectDeletedEvent -= new HmiObjectEventHandler(this.OnDeviceDelete);
            }
            this.m_CachedObjects.Remove(deviceId);
        }

        /// <summary>
        /// Returns true only for a live object. A collected reference is pruned, and if it was the
        /// bucket's last entry, the whole bucket and its subscription are dropped, so the next
        /// AddObjectToCache for that device recreates both.
        /// </summary>
        public bool TryGetCachedObject(ObjectId id, IHmiObject device, out IBusinessLogicObject blObject)
        {
            blObject = null;
            if (this.m_CachedObjects == null)
            {
                return false;
            }
            ObjectId key = (device != null) ? device.CoreObject.Id : ObjectId.Null;
            Dictionary<ObjectId, WeakReference> dictionary = null;
            if (!this.m_CachedObjects.TryGetValue(key, out dictionary))
            {
                return false;
            }
            WeakReference reference = null;
            if (dictionary.TryGetValue(id, out reference))
            {
                IBusinessLogicObject target = reference.Target as IBusinessLogicObject;
                if (target != null)
                {
                    blObject = target;
                }
                else
                {
                    dictionary.Remove(id);
                    if (dictionary.Count == 0)
                    {
                        this.RemoveDeviceFromCache(device);
                    }
                }
            }
            return (blObject != null);
        }
    }
}
