/*
 * Describes one reference-holding entry of an IPropertyTableEx, addressed by name rather than by a
 * real property, and reads or writes the HmiObjectHandle values stored there. Objects that do not
 * implement IPropertyTableEx are treated as holding nothing: reads give empty results and writes
 * do nothing. Copy, compare, replace and read-only settings come from a
 * PropertyDescriptorReferenceAttributes when the descriptor constructor was used. Otherwise the
 * Internal overrides fall back to fixed defaults. Several handles may be stored either as an array
 * or as an IHmiObjectHandleList, and writes keep whichever shape is already there.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame.Meta;
using System.ComponentModel;

using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class PropertyTableExReferenceInfo : BaseReferenceInfo
    {
        // Methods

        public PropertyTableExReferenceInfo(string propertyName,
                                            CopyModes copyMode,
                                            BoolOrUndefined forceCopy,
                                            BoolOrUndefined replaceable,
                                            BoolOrUndefined skipWhenComparing,
                                            BoolOrUndefined isReadOnly,
                                            ReusableTypes isReusableReference)
            : base(copyMode, forceCopy, replaceable, skipWhenComparing, isReadOnly, isReusableReference, null)
        {
            // This constructor leaves attributes null, so the Internal overrides below return
            // their fixed defaults.
            this.propertyName = propertyName;
        }

        public PropertyTableExReferenceInfo(string propertyName, PropertyDescriptor property)
            : base(CopyModes.Undefined, BoolOrUndefined.NotSet, BoolOrUndefined.NotSet, BoolOrUndefined.NotSet, BoolOrUndefined.NotSet, ReusableTypes.Undefined, null)
        {
            this.propertyName = propertyName;
            // A null descriptor gives the same fixed defaults as the other constructor.
            attributes = (property != null) ? new PropertyDescriptorReferenceAttributes(property) : null;
        }

        // Properties

        public override string Name
        {
            get
            {
                return propertyName;
            }
        }

        // Methods

        public override bool IsArray(IHmiObject o)
        {
            bool result = false;
            IPropertyTableEx obj = o as IPropertyTableEx;
            if (obj != null)
            {
                object value = obj[propertyName];
                if (value != null)
                {
                    // Both storage shapes for several handles count as an array; a single
                    // HmiObjectHandle or a missing or null entry does not.
                    result = (value is HmiObjectHandle[]) || (value is IHmiObjectHandleList);
                }
            }

            return result;
        }

        // Protected Methods

        protected override bool InternalGetSkipWhenComparing()
        {
            if (attributes == null)
            {
                return false;
            }
            return attributes.GetSkipWhenComparing();
        }

        protected override CopyModes InternalGetCopyMode()
        {
            if (attributes == null)
            {
                return CopyModes.Default;
            }
            return attributes.GetCopyMode();
        }

        protected override bool InternalGetForceCopy()
        {
            if (attributes == null)
            {
                return false;
            }
            return attributes.GetForceCopy();
        }

        protected override bool InternalGetReplaceable()
        {
            if (attributes == null)
            {
                // Without attributes a reference counts as replaceable, unlike the other flags,
                // which default to false.
                return true;
            }
            return attributes.GetReplaceable();
        }

        protected override bool InternalGetIsReadOnly()
        {
            if (attributes == null)
            {
                return false;
            }
            return attributes.GetIsReadOnly();
        }

        protected override ReusableTypes InternalGetIsReusableReference()
        {
            if (attributes == null)
            {
                return ReusableTypes.Default;
            }
            return attributes.GetIsReusableReference();
        }

        protected override HmiObjectHandle InternalGetValue(IHmiObject o)
        {
            // Anything other than a single handle, including a handle array, yields
            // HmiObjectHandle.Empty instead of null.
            HmiObjectHandle result = HmiObjectHandle.Empty;
            IPropertyTableEx obj = o as IPropertyTableEx;
            if (obj != null)
            {
                object value = obj[propertyName];
                if (value is HmiObjectHandle)
                {
                    result = (HmiObjectHandle)value;
                }
            }
            return result;
        }

        protected override HmiObjectHandle[] InternalGetValues(IHmiObject o)
        {
            HmiObjectHandle[] result = new HmiObjectHandle[0];
            IPropertyTableEx obj = o as IPropertyTableEx;
            if (obj != null)
            {
                object value = obj[propertyName];
                if (value is HmiObjectHandle[])
                {
                    // The stored array is returned by reference, not copied.
                    result = (HmiObjectHandle[])value;
                }
                else if (value is IHmiObjectHandleList)
                {
                    IHmiObjectHandleList list = (IHmiObjectHandleList)value;
                    // A list is converted with ToArray, so callers get an array whichever shape is
                    // stored.
                    result = list.ToArray();
                }
            }
            return result;
        }

        protected override void InternalSetValue(IHmiObject o, HmiObjectHandle handle, BackRefHandling backRefHandling)
        {
            IPropertyTableEx obj = o as IPropertyTableEx;
            if (obj != null)
            {
                // The handle is written as-is, replacing whatever shape the entry held before.
                obj[propertyName] = handle;
            }
        }

        protected override void InternalSetValues(IHmiObject o, HmiObjectHandle[] handles, BackRefHandling backRefHandling)
        {
            IPropertyTableEx obj = o as IPropertyTableEx;
            if (obj != null)
            {
                object value = obj[propertyName];
                if (value is IHmiObjectHandleList)
                {
                    // With a null handle array the existing list is written back unchanged rather
                    // than cleared.
                    if (handles != null)
                    {
                        // A fresh list is built instead of filling the old one, so the entry is
                        // replaced as a whole; for example three handles give a new list sized
                        // from handles.Length holding them in order.
                        IHmiObjectHandleList newValue = new HmiObjectHandleList(handles.Length);
                        newValue.AddRange(handles);
                        value = newValue;
                    }
                }
                else
                {
                    // If no list was stored, the array, or null, is stored directly.
                    value = handles;
                }

                obj[propertyName] = value;
            }
        }


        private string propertyName;
        private PropertyDescriptorReferenceAttributes attributes;
    }
}
