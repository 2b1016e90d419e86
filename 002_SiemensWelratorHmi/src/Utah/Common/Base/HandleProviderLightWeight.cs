using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Provider to <see cref="HmiObjectHandle"/>s for light weight objects.
    /// Creates new handles as utah has business requirements for handles.
    /// The purpose of the Provider is to have an extendable way for projects using utah to install their handles. 
    /// The Provider will choose its way depending on the type parameteres.  
    /// </summary>
    internal class HandleProviderLightWeight
    {
        private static readonly HandleProviderLightWeight s_GInstance;
        private Dictionary<string, string> m_customHandleMap;

        /// <summary>
        /// Built once, on first use, from the "CustomHandleLightWeight" entries. Exceptions raised
        /// here become TypeInitializationException.
        /// </summary>
        static HandleProviderLightWeight()
        {
            s_GInstance = new HandleProviderLightWeight();
        }

        private HandleProviderLightWeight()
        {
            Initialize();
        }

        #region internal interface

        internal static HandleProviderLightWeight Instance
        {
            get
            {
                return s_GInstance;
            }
        }

        /// <summary>
        /// Creates a handle which does not support object services as it is not represented by a plain <see cref="ICoreObject"/>.
        /// </summary>
        /// <param name="browsingObject">model access object as a data source</param>
        internal HmiObjectHandle CreateAlienHandleLightWeight(IModelAccess browsingObject)
        {
            if (browsingObject == null)
            {
                throw new ArgumentNullException("browsingObject");
            }

            HmiObjectHandle handle;
            string handleTypeName;
            // Keyed by the runtime CLR type of the argument, so each subclass needs its own
            // mapping.
            if (m_customHandleMap.TryGetValue(browsingObject.GetType().FullName, out handleTypeName))
            {// if type is in custom HandleMap instantiate from there
                Type customHandleType = Type.GetType(handleTypeName, false);
                if (null == customHandleType)
                {
                    throw new InvalidOperationException("Invalid custom handle type: '" + handleTypeName + "'; could not load type.");
                }
                else
                {
                    // The mapped type needs a public constructor taking the IModelAccess object
                    // alone, and it must derive from HmiObjectHandle.
                    handle = (HmiObjectHandle)Activator.CreateInstance(customHandleType, new object[] { browsingObject });
                }
            }
            else
            {
                // There is no default handle here, so every light-weight type in use must be
                // registered.
                throw new InvalidOperationException("No custom handle found for light weight type" + browsingObject.GetType().FullName);
            }
            return handle;
        }

        #endregion



        #region private stuff

        /// <summary>
        /// initializes
        /// </summary>
        private void Initialize()
        {
            m_customHandleMap = new Dictionary<string, string>();
            IDictionary<string, object> customHandles = InfoPool.Instance.GetAllManagerInformation("CustomHandleLightWeight");
            foreach (KeyValuePair<string, object> kvp in customHandles)
            {
                string customHandle = kvp.Value as string;
                if (!string.IsNullOrEmpty(customHandle))
                {
                    string[] splittedSourceTargetString = customHandle.Split(new char[] { ';' });
                    for (int i = 0; i < splittedSourceTargetString.Length; i++)
                    {
                        // Only the whole entry is trimmed, so spaces around '|' stay in the key or
                        // type name. " A|B " maps "A" to "B", but "A | B" maps "A " to " B".
                        splittedSourceTargetString[i] = splittedSourceTargetString[i].Trim();
                        string[] splittedMapString = splittedSourceTargetString[i].Split(new char[] { '|' });
                        if (2 == splittedMapString.Length)
                        {
                            // Add throws on a duplicate source, which aborts type initialization.
                            m_customHandleMap.Add(splittedMapString[0], splittedMapString[1]);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
