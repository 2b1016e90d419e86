using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Interfaces;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
    /// <summary>
    /// A wrapper class for ICoreObject expandos exposed as IDictionary.
    /// </summary>
    internal class ExpandoInDictionaryWrapper : ISimpleDictionary
    {
        /// <summary>
        /// All reads and writes go straight to this attribute set; the wrapper keeps no copy of the
        /// values.
        /// </summary>
        private IGenericAttributeSet expando;

        private bool returnHandles;

        private bool returnBase;

        /// <summary>
        /// When not null, this list alone decides Keys and Values, whatever attributes the expando
        /// really holds.
        /// </summary>
        private IList<string> filteredKeys;

        /// <summary>
        /// Creates the wrapper. The values are returned as IHmiObjects.
        /// </summary>
        /// <param name="expando">
        /// The expando that should be wrapped.
        /// </param>
        public ExpandoInDictionaryWrapper(IGenericAttributeSet expando)
        {
            this.expando = expando;
            this.returnHandles = false;
            this.returnBase = false;
            this.filteredKeys = null;
        }

        /// <summary>
        /// Creates the wrapper.
        /// </summary>
        /// <param name="expando">
        /// The expando that should be wrapped.
        /// </param>
        /// <param name="returnHandles">
        /// When set the values will be returned as <see cref="HmiObjectHandle"/>s.
        /// </param>
        public ExpandoInDictionaryWrapper(IGenericAttributeSet expando, bool returnHandles)
        {
            this.expando = expando;
            this.returnHandles = returnHandles;
            this.returnBase = false;
            this.filteredKeys = null;
        }

        /// <summary>
        /// Creates the wrapper.
        /// </summary>
        /// <param name="expando">
        /// The expando that should be wrapped.
        /// </param>
        /// <param name="returnHandles">
        /// When set the values will be returned as <see cref="HmiObjectHandle"/>s.
        /// </param>
        /// <param name="returnBase">
        /// When set the values will be returned as <see cref="IHmiBaseObject"/>s.
        /// </param>
        public ExpandoInDictionaryWrapper(IGenericAttributeSet expando, bool returnHandles, bool returnBase)
        {
            this.expando = expando;
            this.returnHandles = returnHandles;
            this.returnBase = returnBase;
            this.filteredKeys = null;
        }

        /// <summary>
        /// Creates the wrapper.
        /// </summary>
        /// <param name="expando">
        /// The expando that should be wrapped.
        /// </param>
        /// <param name="returnHandles">
        /// When set the values will be returned as <see cref="HmiObjectHandle"/>s.
        /// </param>
        /// <param name="returnBase">
        /// When set the values will be returned as <see cref="IHmiBaseObject"/>s.
        /// </param>
        /// <param name="filteredKeys">
        /// The keys that are only to be returned.
        /// </param>
        public ExpandoInDictionaryWrapper(IGenericAttributeSet expando, bool returnHandles, bool returnBase, IList<string> filteredKeys)
        {
            this.expando = expando;
            this.returnHandles = returnHandles;
            this.returnBase = returnBase;
            this.filteredKeys = filteredKeys;
        }

        /// <summary>
        /// Sets an attribute on the expando.
        /// </summary>
        /// <param name="key">The attribute key to be set.</param>
        /// <param name="value">The attribute value to be set.</param>
        /// <exception cref="System.ArgumentNullException">
        /// Key is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Value is not null and not an ICoreObject.
        /// </exception>
        public void Add(string key, object value)
        {
            if (key == null)
            {
                throw new ArgumentNullException("key");
            }
            // Null is let through on purpose, because setting null is how Remove clears an
            // attribute.
            if (value != null && !(value is ICoreObject))
            {
                throw new ArgumentException("value is null or not an ICoreObject.");
            }
            expando.SetAttribute(key, value);
        }

        /// <summary>
        /// Removes the attribute given by the <paramref name="key"/> from <see cref="expando"/>.
        /// </summary>
        /// <param name="key">
        /// The attribute key to remove.
        /// </param>
        public void Remove(string key)
        {
            // Removing means setting the attribute to null; no check is made on the key, and a key
            // that is not set is treated the same way.
            expando.SetAttribute(key, null);
        }

        /// <summary>
        /// Gets or sets an element with key as <paramref name="key"/>.
        /// </summary>
        /// <param name="key">Key to look for.</param>
        /// <returns>
        /// The attribute values respectively null if the attribute is null or not defined or
        /// the attribute value coult not be translated into an IHmiObject.
        /// </returns>
        /// <exception cref="Siemens.Automation.Basics.DataAccessException">
        /// An DataAccessException occured while accessing the attribute.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// Value is not null and not an ICoreObject.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// Given key is <c>null</c> when setting a value.
        /// </exception>
        public object this[string key]
        {
            get
            {
                object attributeValue = expando.GetAttribute(key);
                // Handles take precedence: when both returnHandles and returnBase are set,
                // returnBase is ignored.
                if (returnHandles)
                {
                    return HmiObjectConstants.GetHandleFromObject(attributeValue);
                }
                else if (returnBase)
                {
                    return HmiObjectConstants.GetHmiBaseObjectFromObject(attributeValue);
                }
                else
                {
                    return HmiObjectConstants.GetHmiObjectFromObject(attributeValue);
                }
            }
            set
            {
                // The setter shares Add's checks, so a null key or a value that is not an
                // ICoreObject throws here too.
                Add(key, value);
            }
        }

        /// <summary>
        /// Gets an <see cref="System.Collections.ICollection"/> containing the keys
        /// of this ExpandoInDictionaryWrapper. 
        /// </summary>
        public ICollection Keys
        {
            get
            {
                if (filteredKeys != null)
                {
                    // The cast assumes the given filter list also implements ICollection; a list
                    // type that does not would make this throw InvalidCastException.
                    return (ICollection)filteredKeys;
                }
                else
                {
                    return expando.Names;
                }
            }
        }

        /// <summary>
        /// Gets a ICollection containing the values of <see cref="expando"/>
        /// as IHmiObject or as HmiObjectHandle.
        /// </summary>
        public ICollection Values
        {
            get
            {
                if (returnHandles)
                {
                    return GetExpandoValuesAsHmiObjectHandles();
                }
                else
                {
                    // Unlike the indexer and GetEnumerator, returnBase is not checked here; the
                    // value list reads it itself to pick the conversion.
                    return GetExpandoValuesAsHmiObjects();
                }
            }
        }

        /// <summary>
        /// Returns an IEnumerator for the <see cref="expando"/>.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            // The owning device is looked up once and handed to the enumerator, so each yielded
            // value is resolved against the device of the expando's own object. When no HMI object
            // is found, null is passed as the device.
            IHmiObject hmiObject = HmiObjectConstants.GetHmiBaseObjectFromCoreObject(expando.CoreObject);
            var device = hmiObject != null ? hmiObject.Device : null;
            // The enumerator always walks every attribute of the expando; filteredKeys is not
            // applied here, unlike Keys and Values.
            if (returnHandles)
            {
                return new CoreEnumeratorWrapper<HmiObjectHandle>(expando.GetEnumerator(), device);
            }
            else
            {
                return new CoreEnumeratorWrapper<IHmiObject>(expando.GetEnumerator(), device, returnBase);
            }
        }

        /// <summary>
        /// Creates an ICollection containing the the values of the <see cref="expando"/>
        /// as IHmiObject.
        /// </summary>
        /// <returns>
        /// An ICollection containing the the values of the <see cref="expando"/>
        /// as IHmiObject
        /// </returns>
        private ICollection GetExpandoValuesAsHmiObjects()
        {
            List<IHmiObject> theValues = new List<IHmiObject>();

            if (filteredKeys != null)
            {
                for (int i = 0; i < filteredKeys.Count; i++)
                {
                    // The indexer has already converted the value according to returnHandles or
                    // returnBase, and the result is converted again here. A filtered key with no
                    // value adds an entry from the null attribute, so the list has the same length
                    // and order as filteredKeys.
                    IHmiObject tmp = returnBase ? HmiObjectConstants.GetHmiBaseObjectFromObject(this[filteredKeys[i]]) : HmiObjectConstants.GetHmiObjectFromObject(this[filteredKeys[i]]);
                    theValues.Add(tmp);
                }
            }
            else
            {
                // Without a filter the values come in the order the expando gives them, so they
                // match expando.Names only as far as the expando keeps both in the same order.
                foreach (object value in expando.Values)
                {
                    IHmiObject tmp = returnBase ? HmiObjectConstants.GetHmiBaseObjectFromObject(value) : HmiObjectConstants.GetHmiObjectFromObject(value);
                    theValues.Add(tmp);
                }
            }
            return theValues;
        }

        internal ICollection GetExpandoValuesAsHmiObjectHandles()
        {
            List<HmiObjectHandle> theValues = new List<HmiObjectHandle>();

            if (filteredKeys != null)
            {
                for (int i = 0; i < filteredKeys.Count; i++)
                {
                    // Goes through the indexer, which already returns a handle because this method
                    // is only reached from Values when returnHandles is set.
                    HmiObjectHandle tmp = HmiObjectConstants.GetHandleFromObject(this[filteredKeys[i]]);
                    theValues.Add(tmp);
                }
            }
            else
            {
                foreach (object value in expando.Values)
                {
                    HmiObjectHandle tmp = HmiObjectConstants.GetHandleFromObject(value);
                    theValues.Add(tmp);
                }
            }
            return theValues;
        }

        /// <summary>
        /// Gets/Sets whether the values are returned as handles or as actual objects.
        /// </summary>
        public bool ReturnHandles
        {
            get
            {
                return this.returnHandles;
            }
            set
            {
                // Changing this after creation affects only later reads; lists returned earlier by
                // Values are separate copies and do not change.
                this.returnHandles = value;
            }
        }

        /// <summary>
        /// Gets/Sets whether the values are returned as base objects.
        /// </summary>
        public bool ReturnBase
        {
            get
            {
                return returnBase;
            }
            set
            {
                returnBase = value;
            }
        }
    }
}
