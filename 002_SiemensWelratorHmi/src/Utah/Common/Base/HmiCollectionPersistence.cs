using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Collections;
using System.IO;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Welrator.Hmi.Utah.Common.Base.Collections;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Handles storage of link collections using object handles.
    /// The difference to normal collection handling is that the link collection
    /// Stores its handles in additional attributes instead of base object attributes.
    /// As these attributes are not supported by base objects they are managed by link collection object.
    /// This means link collections may have empty entries while base object collections may not have empty entries.
    /// Therefore link objects need to be stored by identifiers that need to be stable.
    /// There for a link collection has a unique identifier prefix and identifiers objects identifiers are stored in an "CommonObjectIdAttribute" associated with the object.
    /// On IHmiObjectCollection level the object that the attribute is asswciated with, is represented by an object handle.
    /// The object handle can belong to a empty object or can be a softlink handle.
    /// A softlink can be stored independent of the referenced object (the object does not even need to exist).
    /// Core object collections are stored in a "Hmi" collection attribute, that holds core object handles.
    /// This collection needs additional information in "common object id attributes" to store identifiers.
    /// This means that in the core object attribute set a "HmiLinkCollection" attribute stores linked core object handles, a "HmiLinkCollection_COID_{ID}" attribute stores identifiers for these objects.
    /// That means if there is a HmiLinkCollection entry in the core object attribute set without "HmiLinkCollection_COID_{ID}" entries it is interpreted as "empty" starting for a certain position.
    /// If there is a "HmiLinkCollection_COID_{ID}" entry the corresponding core object contains link information.
    /// The parent softlink object for storing all common object ids is stored in the "HmiLinkCollection_SoftlinkBase" attribute.
    /// The hmi base object can compare this object to the referenced base object in order to detect wether the object itself or its references have been modified.
    /// As long as the object does not have identifiable references needing a common object id, no "common object id attribute" or "HiLinkCollection_SoftlinkBase" attribute is stored.
    /// As a consequence even objects supporting IAdditionalAttributes now stores all collection entries as core objects, even if they are softlinks.
    /// For all other objects, that hold link collections, where no IAdditionalAttributes are available, common object ids are stored using generic attributes.
    /// </summary>
    public class HmiCollectionPersistence
    {
        /// <summary>
        /// Called when softlink base object should be replaced.
        /// All new devices have a unique softlink base object.
        /// E.g. for device duplication, the new duplicate shall hold a different base object.
        /// This allows to reference different objects from the two device.
        /// </summary>
        public static Func<ICoreObject> ReplaceBaseObjectAction
        {
            get;
            set;
        }

        /// <summary>
        /// Adds a link to the referenced object.
        /// See <see cref="IHmiObjectCollection"/> for more details. 
        /// </summary>
        /// <param name="linkedHmiObjects">Editor class for storing the link.</param>
        /// <param name="handle">Object handle to store.</param>
        /// <param name="identifierPrefix">Prefix that defines the collection.</param>
        /// <returns>The identifier of the stored link.</returns>
        public static int AddLink(LinkedHmiObjects linkedHmiObjects, HmiObjectHandle handle, string identifierPrefix)
        {
            // Empty handles are rejected here, so a stored link always refers to something;
            // removal of a link goes through RemoveLink instead of adding an empty entry.
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentNullException("handle", "Cannot add empty handles");
            }

            if (null == linkedHmiObjects)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            int result;
            // Softlinks live only in the additional attributes of the parent as COID blobs, while
            // plain handles go into the core link collection; the two are never mixed.
            HmiSoftlinkHandle softlink = handle as HmiSoftlinkHandle;
            if (softlink != null)
            {
                // The returned value is the numeric suffix of the new "{prefix}_COID_{n}"
                // attribute, not a position in the core collection.
                result = StoreSoftlinkHandle(GetParentHandle(linkedHmiObjects), softlink, identifierPrefix);
            }
            else
            {
                // For core handles the returned value comes from the link collection itself, so it
                // is not comparable with a softlink identifier.
                result = StoreCoreObjectHandle(handle, linkedHmiObjects);
            }

            return result;
        }

        public static bool Contains(LinkedHmiObjects linkedHmiObjects, HmiObjectHandle handle, string identifierPrefix)
        {
            if (null == handle)
            {
                throw new ArgumentNullException("handle");
            }

            if (null == linkedHmiObjects)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            HmiObjectHandle parentHandle = GetParentHandle(linkedHmiObjects);
            // The collection is fetched before the softlink check, so a parent without a manager
            // fails even for softlink queries.
            IHmiObjectCollection collection = GetHmiObjectCollection(parentHandle, linkedHmiObjects);
            HmiSoftlinkHandle softlinkHandle = handle as HmiSoftlinkHandle;
            if (null != softlinkHandle)
            {
                // A softlink counts as contained only if its base object is the same instance as
                // the stored base object and its id is found under the prefix.
                return ContainsSoftLink(parentHandle, softlinkHandle, identifierPrefix);
            }

            return collection.Contains(handle);
        }

        public static void CopySoftlinks(
            LinkedHmiObjects sourceLinkedHmiObjects,
            LinkedHmiObjects targetLinkedHmiObjects,
            string identifierPrefix)
        {
            if (null == sourceLinkedHmiObjects)
            {
                throw new ArgumentNullException("sourceLinkedHmiObjects");
            }

            if (null == targetLinkedHmiObjects)
            {
                throw new ArgumentNullException("targetLinkedHmiObjects");
            }

            // Target entries under the prefix are cleared first, so identifiers that exist only in
            // the target do not survive the copy.
            HmiObjectHandle targetHandle = GetParentHandle(targetLinkedHmiObjects);
            IGenericAttributeSet targetAttributes = GetAdditionalAttributes(targetHandle);
            foreach (string attributeName in targetAttributes.Names)
            {
                if (IsRelevantAttributeName(attributeName, identifierPrefix))
                {
                    // Setting an attribute to null is how entries are removed throughout this
                    // class.
                    targetAttributes.SetAttribute(attributeName, null);
                }
            }

            // Copy source content
            HmiObjectHandle sourceHandle = GetParentHandle(sourceLinkedHmiObjects);
            IGenericAttributeSet sourceAttributes = GetAdditionalAttributes(sourceHandle);
            foreach (string attributeName in sourceAttributes.Names)
            {
                if (IsRelevantAttributeName(attributeName, identifierPrefix))
                {
                    object attributeValue = sourceAttributes.GetAttribute(attributeName);
                    targetAttributes.SetAttribute(attributeName, attributeValue);
                }
            }

            // The base object is copied last; if the source has none, the target's base object is
            // set to null as well.
            string sourceAttributeName = GetSoftlinkBaseObjectAttributeName(identifierPrefix);
            ICoreObject sourceBaseObject = GetSoftlinkBaseObject(sourceHandle, identifierPrefix);
            targetAttributes.SetAttribute(sourceAttributeName, sourceBaseObject);
        }

        public static HmiObjectHandle GetLink(
            IContext context,
            IHmiObject device,
            LinkedHmiObjects linkedHmiObjects,
            int position,
            bool isSoftlink,
            string identifierPrefix)
        {
            if (null == context)
            {
                throw new ArgumentNullException("context");
            }
            
            if (null == device)
            {
                throw new ArgumentNullException("device");        
            }

            if (null == linkedHmiObjects)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            HmiObjectHandle parentHandle = GetParentHandle(linkedHmiObjects);
            if (isSoftlink)
            {
                // Determine base object, this can be replaced in runtime scenarios.
                ICoreObject baseObject = GetSoftlinkBaseObject(parentHandle, identifierPrefix);
                // For softlinks, position is the identifier suffix of the COID attribute, not an
                // index into the core collection.
                string attributeName = GetCommonObjectIdAttributeName(identifierPrefix, position);
                CommonObjectId commonObjectId = ReadCommonObjectId(parentHandle.CoreObject, attributeName);
                // The replacement base object takes precedence over the stored one, so a
                // duplicated device resolves the same ids against its own base object.
                if (null != ReplaceBaseObjectAction)
                {
                    baseObject = ReplaceBaseObjectAction();
                }

                // A missing COID attribute reads as EmptyId and yields an empty handle instead of
                // a softlink.
                if (!commonObjectId.Equals(CommonObjectId.EmptyId))
                {
                     return context.GetHandle(new HmiSoftlink(baseObject, commonObjectId), device);
                }
            }
            else
            {
                IHmiObjectCollection collection = GetHmiObjectCollection(parentHandle, linkedHmiObjects);
                // For core links, position is a real index into the collection; empty entries or
                // entries without a core object give an empty handle.
                IHmiObject hmiObject = collection[position];
                if (hmiObject != null)
                {
                    ICoreObject coreObject = hmiObject.CoreObject;
                    if (coreObject != null)
                    {
                        return context.GetHandle(coreObject, device);
                    }
                }
            }

            return HmiObjectHandle.Empty;
        }

        public static IList<HmiSoftlinkHandle> GetSoftlinks(
            IContext context,
            IHmiObject device,
            HmiObjectHandle parent,
            string identifierPrefix)
        {
            if (null == context)
            {
                throw new ArgumentNullException("context");
            }

            if (null == device)
            {
                throw new ArgumentNullException("device");
            }

            if (HmiObjectHandle.IsNullOrEmpty(parent))
            {
                throw new ArgumentNullException("parent", "Cannot request softlinks from an empty handle");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            IList<HmiSoftlinkHandle> result = new List<HmiSoftlinkHandle>();
            ICoreObject baseObject = GetSoftlinkBaseObject(parent, identifierPrefix);
            // Without a stored base object no softlink has been written under this prefix, so the
            // attributes are not scanned at all.
            if (null == baseObject)
            {
                // No softlinks stored so far
                return result;
            }
            
            // Determine base object, this can be replaced in runtime scenarios.
            if (null != ReplaceBaseObjectAction)
            {
                baseObject = ReplaceBaseObjectAction();
            }
            
            IGenericAttributeSet attributes = GetAdditionalAttributes(parent);
            // Results follow the enumeration order of the attribute names, not the numeric
            // identifiers; for example "_COID_10" may come before "_COID_2".
            foreach (string attributeName in attributes.Names)
            {
                if (IsRelevantAttributeName(attributeName, identifierPrefix))
                {
                    CommonObjectId commonObjectId = ReadCommonObjectId(parent.CoreObject, attributeName);
                    if (!commonObjectId.Equals(CommonObjectId.EmptyId))
                    {
                        HmiSoftlinkHandle handleAtIndex = context.GetHandle(
                            new HmiSoftlink(baseObject, commonObjectId),
                            device);
                        result.Add(handleAtIndex);
                    }
                }
            }

            return result;
        }

        public static int IndexOf(LinkedHmiObjects linkedHmiObjects, HmiObjectHandle handle, string identifierPrefix)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentNullException("handle");
            }

            if (null == linkedHmiObjects)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            HmiObjectHandle parentHandle = GetParentHandle(linkedHmiObjects);
            IHmiObjectCollection collection = GetHmiObjectCollection(parentHandle, linkedHmiObjects);
            int result;
            HmiSoftlinkHandle softlinkHandle = handle as HmiSoftlinkHandle;
            if (null != softlinkHandle)
            {
                // For softlinks the result is the attribute identifier suffix, or -1 when the id
                // is not stored.
                result = IndexOfSoftlinkHandle(parentHandle, softlinkHandle, identifierPrefix);
            }
            else
            {
                result = IndexOfCoreObjectHandle(collection, handle);
            }

            return result;
        }

        public static void RemoveLink(LinkedHmiObjects linkedHmiObjects, HmiObjectHandle handle, string identifierPrefix)
        {
            if (HmiObjectHandle.IsNullOrEmpty(handle))
            {
                throw new ArgumentNullException("handle", "Cannot remove an empty handle");
            }

            if (null == linkedHmiObjects)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (String.IsNullOrEmpty(identifierPrefix))
            {
                throw new ArgumentNullException("identifierPrefix");
            }

            HmiSoftlinkHandle softlinkHandle = handle as HmiSoftlinkHandle;
            if (null != softlinkHandle)
            {
                RemoveSoftlinkHandle(GetParentHandle(linkedHmiObjects), softlinkHandle, identifierPrefix);
            }
            else
            {
                RemoveCoreObjectHandle(linkedHmiObjects, handle);
            }
        }

        public static void ReplaceLink(
            LinkedHmiObjects linkedHmiObjects,
            HmiObjectHandle oldHandle,
            HmiObjectHandle newHandle,
            string identifierPrefix)
        {
            if (linkedHmiObjects == null)
            {
                throw new ArgumentNullException("linkedHmiObjects");
            }

            if (HmiObjectHandle.IsNullOrEmpty(oldHandle))
            {
                throw new ArgumentNullException("oldHandle");
            }

            // The index is read before removal, because removal deletes the attribute that the
            // index is found from.
            int indexToReplace = IndexOf(linkedHmiObjects, oldHandle, identifierPrefix);
            RemoveLink(linkedHmiObjects, oldHandle, identifierPrefix);
            if (HmiObjectHandle.IsNullOrEmpty(newHandle))
            {
                // Just delete the old handle
                return;
            }

            HmiObjectHandle parentHandle = GetParentHandle(linkedHmiObjects);
            IHmiObjectCollection collection = GetHmiObjectCollection(parentHandle, linkedHmiObjects);
            HmiSoftlinkHandle softlinkHandle = newHandle as HmiSoftlinkHandle;
            if (null != softlinkHandle)
            {
                // A new softlink replacing a softlink reuses the old identifier suffix, so readers
                // that hold that identifier keep their place.
                if (oldHandle is HmiSoftlinkHandle)
                {
                    string attributeName = GetCommonObjectIdAttributeName(identifierPrefix, indexToReplace);
                    StoreSoftlinkHandle(parentHandle, softlinkHandle, attributeName, identifierPrefix);
                }
                else
                {
                    StoreSoftlinkHandle(parentHandle, softlinkHandle, identifierPrefix);
                }
            }
            else if (oldHandle is HmiSoftlinkHandle)
            {
                StoreCoreObjectHandle(newHandle, linkedHmiObjects);
            }
            else
            {
                ((IList)collection)[indexToReplace] = newHandle;
            }
        }

        private static bool ContainsSoftLink(HmiObjectHandle parent, HmiSoftlinkHandle softlinkHandle, string identifierPrefix)
        {
            ICoreObject baseObject = GetSoftlinkBaseObject(parent, identifierPrefix);
            // Base objects are compared by reference, not by Id.
            if (baseObject != softlinkHandle.Softlink.BaseObject)
            {
                return false;
            }

            // Ids are compared with Equals, and the first matching attribute in enumeration order
            // wins.
            string attributeName = FindAttributeName(parent, identifierPrefix, softlinkHandle.Softlink.Id);
            return !String.IsNullOrEmpty(attributeName);
        }

        /// <summary>
        /// Finds the attribute name of the requested object representation.
        /// </summary>
        /// <param name="handle">Handle of the object to search on.</param>
        /// <param name="identifierPrefix">Collection prefix used for extended attributes.</param>
        /// <param name="commonObjectId">Identifier of the object the name is required for.</param>
        /// <returns>The attribute name of the requested object representation.</returns>
        private static string FindAttributeName(HmiObjectHandle handle, string identifierPrefix, CommonObjectId commonObjectId)
        {
            IGenericAttributeSet attributes = GetAdditionalAttributes(handle);
            foreach (string attributeName in attributes.Names)
            {
                if (IsRelevantAttributeName(attributeName, identifierPrefix))
                {
                    CommonObjectId id = ReadCommonObjectId(handle.CoreObject, attributeName);
                    if (commonObjectId.Equals(id))
                    {
                        return attributeName;
                    }
                }
            }

            // An empty string means not found; callers test with IsNullOrEmpty.
            return String.Empty;   
        }

        private static IGenericAttributeSet GetAdditionalAttributes(HmiObjectHandle handle)
        {
            return GetAdditionalAttributes(handle.CoreObject);
        }

        private static IGenericAttributeSet GetAdditionalAttributes(ICoreObject coreObject)
        {
            // Objects that do not support IAdditionalAttributes throw here, so every softlink path
            // requires them.
            IGenericAttributeSet additionalAttributes = coreObject.GetAttributeSet(typeof(IAdditionalAttributes))
                                                        as IGenericAttributeSet;
            if (null == additionalAttributes)
            {
                throw new InvalidOperationException("Core object does not support IAdditionalAttributes -> softlink cannot be stored.");
            }

            return additionalAttributes;
        }

        /// <summary>
        /// Retrieves the common object identifier number from the provided attribute name.
        /// </summary>
        /// <param name="attributeName">Attribute name to extract from.</param>
        /// <param name="identifierPrefix">Prefix used for all attribute names.</param>
        /// <returns>The common object identifier number as integer number.</returns>
        private static int GetAttributeNameIdentifier(string attributeName, string identifierPrefix)
        {
            int startIndexToSearch = GetSoftlinkAttributeNamePrefix(identifierPrefix).Length;
            // Everything after "{prefix}_COID_" must parse as an Int32, otherwise the method
            // throws. For example, "Links_COID_7" gives 7.
            string numberPart = attributeName.Substring(startIndexToSearch);
            int result = -1;
            if (!Int32.TryParse(numberPart, out result))
            {
                throw new InvalidOperationException("Failed to read attribute");
            }

            return result;
        }

        private static string GetCommonObjectIdAttributeName(string identifierPrefix, int identifier)
        {
            return GetSoftlinkAttributeNamePrefix(identifierPrefix) + identifier;
        }

        private static CoreBlob GetCommonObjectIdBlob(CommonObjectId id)
        {
            CoreBlob blob = new CoreBlob();
            using (Stream stream = blob.GetStream(BlobMode.Write))
            {
                id.WriteToStream(stream);
            }

            return blob;
        }

        private static IHmiObjectCollection GetHmiObjectCollection(HmiObjectHandle parentHandle, LinkedHmiObjects linkedHmiObjects)
        {
            IHmiObject parentObject = parentHandle.GetHmiBaseObject();
            return linkedHmiObjects.GetLinkedObjectCollection(parentObject.Manager, true);
        }


        /// <summary>
        /// Calculates the next free identifier of the requested function list.
        /// </summary>
        /// <param name="functionList">Function list to be accessed.</param>
        /// <param name="identifierPrefix">Prefix used for extended attributes.</param>
        /// <param name="idAttributeName">Output attribute name of the next free identifier attribute name.</param>
        /// <returns>The next free identifier number.</returns>
        /// <remarks>
        /// The integer identifier is used in order to insert several function calls in an arbitrary way.
        /// These function calls are not mixed up with base object function calls, but softlinks or
        /// other function calls from the collection.
        /// </remarks>
        private static int GetNextFreeAttributeName(
            HmiObjectHandle functionList,
            string identifierPrefix,
            out string idAttributeName)
        {
            IList<int> usedIdentifiers = GetUsedAttributeIdentifiers(functionList, identifierPrefix);
            // First identifier is 1.
            int freeIdentifier = (usedIdentifiers.Count > 0 ? usedIdentifiers.Max() : 0) + 1;
            idAttributeName = GetSoftlinkAttributeNamePrefix(identifierPrefix) + freeIdentifier;
            return freeIdentifier;
        }

        private static HmiObjectHandle GetParentHandle(LinkedHmiObjects linkedHmiObjects)
        {
            return HmiObjectConstants.GetHandleFromCoreObject(linkedHmiObjects.CoreObject);
        }

        private static string GetSoftlinkAttributeNamePrefix(string identifierPrefix)
        {
            return identifierPrefix + "_COID_";
        }

        /// <summary>
        /// Returns the core object stored as softlink base object.
        /// </summary>
        private static ICoreObject GetSoftlinkBaseObject(HmiObjectHandle handle, string identifierPrefix)
        {
            string attributeName = GetSoftlinkBaseObjectAttributeName(identifierPrefix);
            IGenericAttributeSet attributeSet = GetAdditionalAttributes(handle);
            return attributeSet.GetAttribute(attributeName) as ICoreObject;
        }

        private static string GetSoftlinkBaseObjectAttributeName(string identifierPrefix)
        {
            return identifierPrefix + "_SoftlinkBase";
        }

        private static IList<int> GetUsedAttributeIdentifiers(HmiObjectHandle handle, string identifierPrefix)
        {
            IGenericAttributeSet attributeSet = GetAdditionalAttributes(handle);
            IList<int> identifiers = new List<int>();
            foreach (string attributeName in attributeSet.Names)
            {
                if (IsRelevantAttributeName(attributeName, identifierPrefix))
                {
                    int nameIdentifier = GetAttributeNameIdentifier(attributeName, identifierPrefix);
                    identifiers.Add(nameIdentifier);
                }
            }

            return identifiers;
        }

        private static int IndexOfCoreObjectHandle(IHmiObjectCollection collection, HmiObjectHandle handle)
        {
            int indexOf = collection.IndexOf(handle);
            return indexOf;
        }

        private static int IndexOfSoftlinkHandle(
            HmiObjectHandle parent,
            HmiSoftlinkHandle softlinkHandle,
            string identifierPrefix)
        {
            string attributeName = FindAttributeName(parent, identifierPrefix, softlinkHandle.Softlink.Id);
            if (!String.IsNullOrEmpty(attributeName))
            {
                return GetAttributeNameIdentifier(attributeName, identifierPrefix);
            }

            return -1;
        }

        /// <summary>
        /// Checks wether the provided attribute name is using the provided identifier prefix.
        /// </summary>
        /// <param name="attributeName">The attribute name to check.</param>
        /// <param name="identifierPrefix">The prefix to compare to.</param>
        /// <returns><c>true</c> in case the attribute name has the provided identifier prefix.</returns>
        private static bool IsRelevantAttributeName(string attributeName, string identifierPrefix)
        {
            string prefix = GetSoftlinkAttributeNamePrefix(identifierPrefix);
            // StartsWith uses culture-sensitive comparison; the "_COID_" separator keeps a prefix
            // like "A" from matching "AB_COID_1".
            return attributeName.StartsWith(prefix);
        }

        private static CommonObjectId ReadCommonObjectId(ICoreObject parentCoreObject, string attributeName)
        {
            object attributeValue = GetAdditionalAttributes(parentCoreObject).GetAttribute(attributeName);
            if (null != attributeValue)
            {
                // Any non-blob value under a COID name is treated as corrupt data and throws.
                if (!(attributeValue is CoreBlob))
                {
                    throw new InvalidOperationException("Expected CommonObjectId.");
                }

                CoreBlob blob = (CoreBlob)attributeValue;
                using (Stream stream = blob.GetStream())
                {
                    return CommonObjectId.ReadFromStream(stream);
                }
            }

            // A missing attribute maps to EmptyId, which callers treat as an empty slot.
            return CommonObjectId.EmptyId;
        }

        private static void RemoveCoreObjectHandle(LinkedHmiObjects collection, HmiObjectHandle handle)
        {
            collection.RemoveLink(handle);
        }

        private static void RemoveSoftlinkHandle(
            HmiObjectHandle parent,
            HmiSoftlinkHandle softlinkHandle,
            string identifierPrefix)
        {
            IGenericAttributeSet attributes = GetAdditionalAttributes(parent);
            bool isLastObject = false;

            // Compare to 1 because we are just removing the last instance
            // and the list is empty after removing the last instance
            if (GetUsedAttributeIdentifiers(parent, identifierPrefix).Count == 1)
            {
                isLastObject = true;
            }

            if (isLastObject)
            {
                // Remove also softlink(HmiObject) and COID from attributes.
                string baseObjectName = GetSoftlinkBaseObjectAttributeName(identifierPrefix);
                attributes.SetAttribute(baseObjectName, null);
            }

            // Remove common object id object reference.
            CommonObjectId id = softlinkHandle.Softlink.Id;
            string attributeName = FindAttributeName(parent, identifierPrefix, id);
            // If the id is not found, the attribute name is empty and an attribute with an empty
            // name is set to null.
            attributes.SetAttribute(attributeName, null);
        }

        private static int StoreCoreObjectHandle(HmiObjectHandle handle, LinkedHmiObjects relation)
        {
            return relation.AddLink(handle);
        }

        private static void StoreSoftlinkHandle(
            HmiObjectHandle parent,
            HmiSoftlinkHandle handle,
            string idAttributeName,
            string identifierPrefix)
        {
            IGenericAttributeSet attributes = GetAdditionalAttributes(parent);
            string baseObjectAttributeName = GetSoftlinkBaseObjectAttributeName(identifierPrefix);
            ICoreObject currentBaseObject = attributes.GetAttribute(baseObjectAttributeName) as ICoreObject;
            ICoreObject newBaseObject = handle.Softlink.BaseObject;
            // The first stored softlink fixes the base object; later softlinks with a different
            // base object do not overwrite it.
            if (null == currentBaseObject)
            {
                attributes.SetAttribute(baseObjectAttributeName, newBaseObject);
            }

            // The id is serialized into a CoreBlob because the attribute set holds ids as blobs,
            // which ReadCommonObjectId reads back.
            attributes.SetAttribute(idAttributeName, GetCommonObjectIdBlob(handle.Softlink.Id));
        }

        private static int StoreSoftlinkHandle(
            HmiObjectHandle parent,
            HmiSoftlinkHandle handle,
            string identifierPrefix)
        {
            string idAttributeName;
            int idAttributeNameUsed = GetNextFreeAttributeName(parent, identifierPrefix, out idAttributeName);
            StoreSoftlinkHandle(parent, handle, idAttributeName, identifierPrefix);
            return idAttributeNameUsed;
        }
    }
}
