using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provider to <see cref="HmiObjectHandle"/>s.
    /// Creates new handles as utah has business requirements for handles.
    /// The purpose of the Provider is to have an extendable way for projects using utah to install their handles. 
    /// The Provider will choose its way depending on the type parameters.  
    /// </summary>
    internal class HandleProvider
    {
        private static readonly HandleProvider s_GInstance;
        private Dictionary<string, string> m_customHandleMap;

        /// <summary>
        /// The map is filled once, on first use of the type, so "CustomHandle" entries added to the
        /// pool afterwards are never seen. An exception thrown from Initialize surfaces as
        /// TypeInitializationException, and the type stays unusable for the rest of the AppDomain.
        /// </summary>
        static HandleProvider()
        {
            s_GInstance = new HandleProvider();
        }

        private HandleProvider()
        {
            Initialize();
        }

        #region internal interface

        internal static HandleProvider Instance
        {
            get
            {
                return s_GInstance;
            }
        }

        /// <summary>
        /// Creates a textual reference handle
        /// </summary>
        /// <param name="coreObject">the instance the handle should represent</param>
        internal HmiObjectHandle CreateTextualReferenceHandle(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }
            else
            {
                return new HmiTextualReferenceHandle(coreObject);
            }
        }

        /// <summary>
        /// Creates a text handle
        /// </summary>
        /// <param name="coreText">the text the handle should represent</param>
        internal HmiObjectHandle CreateTextHandle(ICoreText coreText)
        {
            if (coreText == null)
            {
                throw new ArgumentNullException("coreText");
            }
            else
            {
                return new HmiTextHandleImpl(coreText);
            }
        }

        /// <summary>
        /// Creates a handle which does not support object services as it is not represented by a plain <see cref="ICoreObject"/>.
        /// </summary>
        /// <param name="coreObject">core object output</param>
        internal HmiObjectHandle CreateAlienHandle(ICoreObject coreObject, string hmiTypeName, IHmiObject device)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            HmiObjectHandle handle = null;
            string handleTypeName;
            // Keyed by the object-frame type's full name. The standard overload uses the same map,
            // so a handle type mapped here must offer a constructor for every overload that can
            // meet that key.
            if (m_customHandleMap.TryGetValue(coreObject.GetObjectType().FullName, out handleTypeName))
            {// if type is in custom HandleMap instantiate from there
                // Passing false makes an unresolvable name return null instead of throwing. The
                // name must be assembly-qualified unless the type lives in mscorlib or this
                // assembly.
                Type customHandleType = Type.GetType(handleTypeName, false);
                if (null == customHandleType)
                {
                    throw new InvalidOperationException("Invalid custom handle type: '" + handleTypeName + "'; could not load type.");
                }
                else
                {
                    // The mapped type needs a public constructor taking (ICoreObject, string,
                    // IHmiObject) in that order. A type not deriving from HmiObjectHandle fails
                    // the cast with InvalidCastException.
                    handle = (HmiObjectHandle)Activator.CreateInstance(customHandleType, new object[] { coreObject, hmiTypeName, device });
                }
            }
            // Null here only when the object type had no mapping.
            if (null == handle)
            {// no customization, use default
                handle = new HmiAlienHandleImpl(coreObject, hmiTypeName, device);
            }
            return handle;
        }

        /// <summary>
        /// Creates a handle for a <see cref="HmiSoftlink"/> which does not support object services.
        /// </summary>
        /// <param name="browsable">browsable object of the softlink</param>
        /// <param name="hmiTypeName">The hmiTypeName.</param>
        internal HmiSoftlinkHandle CreateAlienHandle(IBrowsable browsable, string hmiTypeName, IHmiObject device)
        {
            // An empty name is rejected as well, with the same exception type as null.
            if (string.IsNullOrEmpty(hmiTypeName))
            {
                throw new ArgumentNullException("hmiTypeName");
            }

            string handleTypeName;
            // Softlinks are keyed by the browsable type name, not by a CLR or object-frame full
            // name.
            if (m_customHandleMap.TryGetValue(browsable.GetBrowsableType().TypeName, out handleTypeName))
            {// if type is in custom HandleMap instantiate from there
                Type customHandleType = Type.GetType(handleTypeName, false);
                if (null == customHandleType)
                {
                    throw new InvalidOperationException("Invalid custom handle type: '" + handleTypeName + "'; could not load type.");
                }
                // The mapped type must derive from HmiSoftlinkHandle and have a public constructor
                // accepting (browsable, string, IHmiObject).
                return (HmiSoftlinkHandle)Activator.CreateInstance(customHandleType, new object[] { browsable, hmiTypeName, device });
            }
            else // no customization, use default
            {
                return new HmiSoftlinkHandleImpl(browsable, hmiTypeName, device);
            }
        }

        /// <summary>
        /// Creates a handle for a <see cref="HmiSoftlink"/> which does not support object services.
        /// </summary>
        /// <param name="softlink">HmiSoftlink object of the softlink</param>
        /// <param name="hmiTypeName">The hmiTypeName.</param>
        internal HmiSoftlinkHandle CreateAlienHandle(HmiSoftlink softlink, string hmiTypeName, IHmiObject device)
        {
            if (string.IsNullOrEmpty(hmiTypeName))
            {
                throw new ArgumentNullException("hmiTypeName");
            }

            string handleTypeName;
            if (m_customHandleMap.TryGetValue(softlink.GetBrowsableType().TypeName, out handleTypeName))
            {// if type is in custom HandleMap instantiate from there
                Type customHandleType = Type.GetType(handleTypeName, false);
                if (customHandleType == null)
                {
                    throw new InvalidOperationException("Invalid custom handle type: '" + handleTypeName + "'; could not load type.");
                }
                // Here the first argument is the HmiSoftlink itself. A type name reachable from
                // both softlink overloads needs a constructor that accepts either first argument.
                return (HmiSoftlinkHandle)Activator.CreateInstance(customHandleType, new object[] { softlink, hmiTypeName, device });
            }
            else // no customization, use default
            {
                return new HmiSoftlinkHandleImpl(softlink, hmiTypeName, device);
            }
        }

        /// <summary>
        /// Creates a handle which supports object services. 
        /// The output will be of type <see cref="HmiObjectHandleImpl"/> unless another type is registered as custom handle.
        /// </summary>
        /// <param name="coreObject">core object output</param>
        internal HmiObjectHandle CreateStandardHandle(ICoreObject coreObject)
        {
            if (coreObject == null)
            {
                throw new ArgumentNullException("coreObject");
            }

            HmiObjectHandle handle = null;
            string handleTypeName;
            if (m_customHandleMap.TryGetValue(coreObject.GetObjectType().FullName, out handleTypeName))
            {// if type is in custom HandleMap instantiate from there
                Type customHandleType = Type.GetType(handleTypeName, false);
                if (null == customHandleType)
                {
                    throw new InvalidOperationException("Invalid custom handle type: '" + handleTypeName + "'; could not load type.");
                }
                else
                {
                    // Only the core object is passed, unlike the alien overload. A type also
                    // mapped for alien handles therefore needs a one-argument public constructor
                    // too.
                    handle = (HmiObjectHandle)Activator.CreateInstance(customHandleType, new object[] { coreObject });
                }
            }
            if (null == handle)
            {// no customization, use default
                handle = new HmiObjectHandleImpl(coreObject);
            }
            return handle;
        }

        #endregion

        #region private stuff

        #region nested types
        /// <summary>
        /// Default implementation to a <see cref="HmiObjectHandle"/>
        /// </summary>
        private class HmiObjectHandleImpl : HmiObjectHandle
        {
            public HmiObjectHandleImpl(ICoreObject coreObject) : base(coreObject) { }
        }

        /// <summary>
        /// Default implementation to a <see cref="HmiAlienHandle"/>
        /// </summary>
        private class HmiAlienHandleImpl : HmiAlienHandle
        {
            public HmiAlienHandleImpl(ICoreObject coreObject, string hmiTypeFullName, IHmiObject device) : base(coreObject, hmiTypeFullName, device) { }
        }

        /// <summary>
        /// Default implementation to a <see cref="HmiTextHandle"/>
        /// </summary>
        private class HmiTextHandleImpl : HmiTextHandle
        {
            public HmiTextHandleImpl(ICoreText coreText) : base(coreText) { }
        }
        #endregion

        /// <summary>
        /// initializes
        /// </summary>
        private void Initialize()
        {
            m_customHandleMap = new Dictionary<string, string>();
            // Each pool value may hold several mappings, as "source|target;source|target". Values
            // that are not strings, or are empty, are skipped.
            IDictionary<string, object> customHandles = InfoPool.Instance.GetAllManagerInformation("CustomHandle");
            foreach (KeyValuePair<string, object> kvp in customHandles)
            {
                string customHandle = kvp.Value as string;
                if (!string.IsNullOrEmpty(customHandle))
                {
                    var splittedSourceTargetString = customHandle.Split(new char[] { ';' });
                    foreach (var mappingString in splittedSourceTargetString)
                    {
                        var splittedMapString = mappingString.Split(new char[] { '|' });
                        // Entries without exactly one '|' are skipped silently. For example, a
                        // trailing ';' yields an empty entry, and "A|B|C" is ignored.
                        if (splittedMapString.Length == 2)
                        {
                            // Both sides are trimmed, so " X.Y | Z, Asm " maps "X.Y" to "Z, Asm".
                            // Add throws on a source repeated across any pool entry, which aborts
                            // type initialization.
                            m_customHandleMap.Add(splittedMapString[0].Trim(), splittedMapString[1].Trim());
                        }
                    }
                }
            }
        }
        #endregion
    }
}
