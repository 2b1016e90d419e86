using System;
using System.Linq;
using System.IO;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Base class for loading and storing object handles and softlinks in attribute sets.
    /// </summary>
    public abstract class HmiObjectHandlePersistenceBase
    {
        /// <summary>
        /// Called when softlink base object should be replaced.
        /// All new devices have a unique softlink base object.
        /// E.g. for device duplication, the new duplicate shall hold a different base object.
        /// </summary>
        public static Func<ICoreObject> ReplaceBaseObjectAction
        {
            get;
            set;
        }

        /// <summary>
        /// Constant for identifying Softlink persistence.
        /// </summary>
        /// <remarks>
        /// This constant is not allowed to be changed now, because a lot of projects may rely on it,
        /// and current persistence approach has to be revised.
        /// </remarks>
        private const string Prefix = "COID:";

        /// <summary>
        /// Loads the object handle from an IExpandoAttributeSet.
        /// </summary>
        /// <param name="context">The interaction context to retrieve the handle from.</param>
        /// <param name="device">Currently related device.</param>
        /// <param name="attributeSet">Corresponding IExpandoAttributeSet.</param>
        /// <param name="attributeName">Name of the attribute where root object is stored.</param>
        /// <returns>Handle stored in the attribute.</returns>
        public static HmiObjectHandle LoadHandle(
            IContext context,
            IHmiObject device,
            IGenericAttributeSet attributeSet,
            string attributeName)
        {
            if (null == attributeSet)
            {
                throw new ArgumentNullException("attributeSet");
            }

            string rootObjectAttributeName;
            string idAttributeName;
            GetSoftlinkAttributeNames(attributeSet, attributeName, out rootObjectAttributeName, out idAttributeName);

            // The root object attribute decides emptiness: with no root object the handle is
            // empty, even if an id blob remains.
            ICoreObject rootObject = attributeSet.GetAttribute(rootObjectAttributeName) as ICoreObject;
            if (null == rootObject)
            {
                return HmiObjectHandle.Empty;
            }

            if (null == context)
            {
                throw new ArgumentNullException("context");
            }

            // CAUTION:
            // In case the attribute set does not support many attributes it is an attribute set for a common attribute.
            // This means that the tool object exists only once for one device. 
            // Then the base object just stores the root object and the device that references the tool object.
            // In contrast if the attribute set supports many attributes this is an attribute set storing more than one
            // attribute e.g. an core object it is meant to store many attributes.
            // In this case attribute set (e.g.HmiTag) holds also many attributes, that we build a softlink on.
            
            // Now check whether the attribute has a CommonObjectId set.
            // If the AttributeSet does not implement IAdditionalAttributes, we interpret the attribute as full objectId.
            IGenericAttributeSet additionalAttributeSet = GetAdditionalAttributes(attributeSet);
            // Attribute sets without IAdditionalAttributes cannot carry an id, so the root object
            // is returned as a plain object handle.
            if (null != additionalAttributeSet)
            {
                object idValue = additionalAttributeSet.GetAttribute(idAttributeName);
                if (null != idValue)
                {
                    if (!(idValue is CoreBlob))
                    {
                        throw new InvalidOperationException("Expected CommonObjectId.");
                    }

                    // Restore the common object id from the blob attribute.
                    CoreBlob objectIdBlob = (CoreBlob)idValue;
                    CommonObjectId commonObjectId;
                    using (Stream stream = objectIdBlob.GetStream())
                    {
                        commonObjectId = CommonObjectId.ReadFromStream(stream);
                        // Determine base object, this can be replaced in runtime scenarios.
                        if (null != ReplaceBaseObjectAction)
                        {
                            // The replacement base object is used instead of the stored root
                            // object, while the id still comes from this attribute set.
                            rootObject = ReplaceBaseObjectAction();
                        }

                        // Return softlink object.
                        return context.GetHandle(new HmiSoftlink(rootObject, commonObjectId), device);
                    }
                }
            }

            // Return just the object handle.
            return context.GetHandle(rootObject, device);
        }

        /// <summary>
        /// Returns the required softlink stored.
        /// </summary>
        /// <param name="attributeSet">Attribute set to read from.</param>
        /// <param name="attributeName">Name of the softlink attribute.</param>
        /// <returns>Softlink instance.</returns>
        public static HmiSoftlink ReadSoftlink(IGenericAttributeSet attributeSet, string attributeName)
        {
            if (null == attributeSet)
            {
                throw new ArgumentNullException("attributeSet");
            }

            if (null == attributeName)
            {
                throw new ArgumentNullException("attributeName");
            }

            string rootObjectAttributeName;
            string idAttributeName;
            GetSoftlinkAttributeNames(attributeSet, attributeName, out rootObjectAttributeName, out idAttributeName);

            ICoreObject rootObject = attributeSet.GetAttribute(rootObjectAttributeName) as ICoreObject;
            if (null == rootObject)
            {
                throw new InvalidOperationException("No root object found; attribute '" + rootObjectAttributeName + "'.");
            }

            CommonObjectId id = CommonObjectId.EmptyId;
            IGenericAttributeSet additionalAttributeSet = GetAdditionalAttributes(attributeSet);
            if (null != idAttributeName && null != additionalAttributeSet)
            {
                // The id is read as a blob from the additional attributes.
                CoreBlob objectIdBlob = additionalAttributeSet.GetAttribute(idAttributeName) as CoreBlob;
                if (null != objectIdBlob)
                {
                    using (Stream stream = objectIdBlob.GetStream())
                    {
                        id = CommonObjectId.ReadFromStream(stream);
                    }
                }
            }

            return new HmiSoftlink(rootObject, id);
        }

        /// <summary>
        /// Stores the object handle into an IExpandoAttributeSet.
        /// </summary>
        /// <param name="handle">Handle to be stored.</param>
        /// <param name="attributeSet">Corresponding IExpandoAttributeSet.</param>
        /// <param name="attributeName">Name of the attribute where handle shall be stored.</param>
        public static void StoreHandle(HmiObjectHandle handle, IGenericAttributeSet attributeSet, string attributeName)
        {
            if (null == handle)
            {
                throw new ArgumentNullException("handle");
            }

            if (null == attributeSet)
            {
                throw new ArgumentNullException("attributeSet");
            }

            if (String.IsNullOrEmpty(attributeName))
            {
                throw new ArgumentNullException("attributeName");
            }

            HmiSoftlinkHandle softlinkHandle = handle as HmiSoftlinkHandle;
            if (null != softlinkHandle)
            {
                StoreSoftlinkHandle(softlinkHandle, attributeSet, attributeName);
            }
            else
            {
                StoreCoreObjectHandle(handle, attributeSet, attributeName);
            }
        }

        /// <summary>
        /// Returns the additional attributes of the core object the attribute set belongs to.
        /// </summary>
        /// <param name="attributeSet">Attribute set whose core object is queried.</param>
        /// <returns>The additional attribute set, otherwise null.</returns>
        private static IGenericAttributeSet GetAdditionalAttributes(IGenericAttributeSet attributeSet)
        {
            IAttributeSet adaptedAttributeSet =
                attributeSet.CoreObject.GetAttributeSet(typeof(IAdditionalAttributes), false);
            return adaptedAttributeSet as IGenericAttributeSet;
        }

        /// <summary>
        /// Returns a blob object that represents the CommonObjectId.
        /// Softlink attributes are defined as Blob, because the root object is used as
        /// an object attribute (op_MyMaster).
        /// The CommonObjectId is stored separately as attribute.
        /// </summary>
        /// <returns>Blob with object id information.</returns>
        private static CoreBlob GetCommonObjectIdBlob(CommonObjectId id)
        {
            CoreBlob blob = new CoreBlob();
            using (Stream stream = blob.GetStream(BlobMode.Write))
            {
                // Store CommonObjectId as blob. It will not be interpreted by objectframe.
                id.WriteToStream(stream);
            }

            return blob;
        }

        /// <summary>
        /// Returns the HmiObjectEvents that are associated with this attribute set.
        /// </summary>
        /// <param name="attributeSet">Attribute set to look for events.</param>
        /// <returns>
        /// HmiObjectEvents that can be suspended in order to avoid unnecessary events during attribute update.
        /// </returns>
        private static IHmiObjectEvents GetHmiObjectEvents(IGenericAttributeSet attributeSet)
        {
            return HmiObjectConstants.GetHmiBaseObjectFromObject(attributeSet.CoreObject) as IHmiObjectEvents;
        }

        /// <summary>
        /// Gets names for the MainObject and the CommonObjectId attributes.
        /// </summary>
        private static void GetSoftlinkAttributeNames(
            IAttributeSet attributeSet,
            string attributeName,
            out string rootObjectAttributeName,
            out string idAttributeName)
        {
            string attributeSetName = null;
            if (attributeSet is IExpandoAttributeSetWrapper)
            {
                // Wrapped expando sets use the wrapped type name, so the id attribute name stays
                // the same whether or not the set is wrapped.
                attributeSetName = (attributeSet as IExpandoAttributeSetWrapper).GetUnderlyingType().FullName;
            }
            else
            {
                attributeSetName = attributeSet.GetType().FullName;
            }

            rootObjectAttributeName = attributeName;
            idAttributeName = attributeSetName + Prefix + attributeName;
        }

        /// <summary>
        /// Checks wether events are to be send.
        /// E.g. this depends on changing the releate reference.
        /// </summary>
        /// <param name="handle">Object handle pointing to the next softlink.</param>
        /// <param name="attributeSet">Attribute set to be modified.</param>
        /// <param name="baseObjectAttributeName">Name of the base object used to store the handle.</param>
        /// <returns>
        /// <c>true</c> in case the silent set call is to be used.
        /// </returns>
        private static bool SoftlinkBaseObjectTriggersEvents(
            HmiSoftlinkHandle handle,
            IGenericAttributeSet attributeSet,
            string baseObjectAttributeName)
        {
            bool suspendEvents = true;
            ICoreObject currentBaseObject = attributeSet.GetAttribute(baseObjectAttributeName) as ICoreObject;
            if (null != currentBaseObject)
            {
                // Events are suspended only when the base object Id changes or none is stored yet,
                // so the later root object write raises the visible change event.
                suspendEvents = !currentBaseObject.Id.Equals(handle.Softlink.BaseObject.Id); ;
            }

            return suspendEvents;
        }

        /// <summary>
        /// Store an direct core object reference.
        /// In case the attribute handling an explicit handle has modified we are to delete
        /// the COID attribute.
        /// </summary>
        /// <param name="handle">Handle to the core object reference.</param>
        /// <param name="attributeSet">Attribute set to set the reference to.</param>
        /// <param name="attributeName">Name of the attribute to set this reference to.</param>
        private static void StoreCoreObjectHandle(
            HmiObjectHandle handle, IGenericAttributeSet attributeSet, string attributeName)
        {
            // Sets a soft link or a empty representation of the softlink as a handle.
            string rootObjectAttributeName;
            string idAttributeName;
            GetSoftlinkAttributeNames(attributeSet, attributeName, out rootObjectAttributeName, out idAttributeName);
            IHmiObjectEvents hmiObjectEvents = GetHmiObjectEvents(attributeSet);
            IGenericAttributeSet additionalAttributes = GetAdditionalAttributes(attributeSet);
            if (null != additionalAttributes)
            {
                // Clearing the stale id runs with events suspended; the root object assignment
                // below raises the change event.
                hmiObjectEvents.SuspendEvents();
                additionalAttributes.SetAttribute(idAttributeName, null);
                hmiObjectEvents.ResumeEvents();    
            }

            // An empty handle clears the reference by storing null.
            attributeSet.SetAttribute(rootObjectAttributeName, !handle.IsEmpty ? handle.CoreObject : null);
        }

        /// <summary>
        /// Stores the softlink handle.
        /// </summary>
        /// <param name="handle">Softlink handle to store.</param>
        /// <param name="attributeSet">Attribute set to be used to store the handle.</param>
        /// <param name="attributeName">Name of the attribute to be modified.</param>
        private static void StoreSoftlinkHandle(
            HmiSoftlinkHandle handle,
            IGenericAttributeSet attributeSet,
            string attributeName)
        {
            IGenericAttributeSet additionalAttributes = GetAdditionalAttributes(attributeSet);
            if (null == additionalAttributes)
            {
                throw new InvalidOperationException("Core object does not support IAdditionalAttributes -> softlink cannot be stored.");
            }

            string rootObjectAttributeName;
            string idAttributeName;

            GetSoftlinkAttributeNames(attributeSet, attributeName, out rootObjectAttributeName, out idAttributeName);
            IHmiObjectEvents hmiObjectEvents = GetHmiObjectEvents(attributeSet);

            // An empty softlink clears both the id and the root object attribute.
            if (!handle.IsEmpty)
            {
                bool suspendEvents = SoftlinkBaseObjectTriggersEvents(handle, attributeSet, rootObjectAttributeName);
                if (suspendEvents)
                {
                    hmiObjectEvents.SuspendEvents();    
                }

                // The id is written before the root object, so listeners reacting to the root
                // object change already see the new id.
                additionalAttributes.SetAttribute(idAttributeName, GetCommonObjectIdBlob(handle.Softlink.Id));
                if (suspendEvents)
                {
                    hmiObjectEvents.ResumeEvents();    
                }

                attributeSet.SetAttribute(rootObjectAttributeName, handle.Softlink.BaseObject);
            }
            else
            {
                // Remove the id since it is no longer needed.
                hmiObjectEvents.SuspendEvents();
                additionalAttributes.SetAttribute(idAttributeName, null);
                hmiObjectEvents.ResumeEvents();

                attributeSet.SetAttribute(rootObjectAttributeName, null);    
            }
        }
    }
}
