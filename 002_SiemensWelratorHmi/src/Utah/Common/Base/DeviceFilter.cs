/*
 * Restricts HMI objects to those belonging to one device, optionally narrowed by a filter string
 * that the device's proxy type publishes. Setting Device or HmiType recomputes that string through
 * UpdateFilters and then tells the attached member selector that the filter changed. MatchesFilter
 * checks the target in memory and runs the string through a FilterInterpreter created on first
 * use. GetFilterExpression gives the object-frame query only the target equality.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
using System.Reflection;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Filter to select instances by device
    /// </summary>
    /// <seealso cref="IMemberSelectorFilter" />
    public class DeviceFilter : IMemberSelectorFilter, ICloneable
    {
        #region constructor

        /// <summary>
        /// The constructor takes the device without the device check that the Device setter makes,
        /// and it leaves deviceType null. The filter string is computed right away.
        /// </summary>
        public DeviceFilter(IHmiObject device, Type hmiType, string operationContext)
        {
            this.device = device;
            this.hmiType = hmiType;
            this.operationContext = operationContext;
            this.UpdateFilters();
        }

        #endregion

        /// <summary>
        /// Gets or sets the device.
        /// </summary>
        /// <value>The device.</value>
        public IHmiObject Device
        {
            get
            {
                return this.device;
            }
            set
            {
                System.Type newDevicetype = null;
                // A value that is not a device is ignored with no error and no change. Null is
                // accepted and clears the device.
                if (value != null && !TypeResolver.IsDevice(value.GetType()))
                {
                    return;
                }
                else
                {
                    newDevicetype = value != null ? value.GetDeviceType() : null;
                }
                // A change of the device's type alone also counts. Because the constructor leaves
                // deviceType null, assigning the same device again still triggers an update when
                // its type is non-null.
                if (this.device != value || this.deviceType != newDevicetype)
                {
                    this.device = value;
                    this.deviceType = newDevicetype;
                    // The instance filter is refreshed before the selector is notified, so a
                    // requery sees the new string.
                    this.UpdateFilters();
                    if (this.memberSelector != null)
                        this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                }
            }
        }

        /// <summary>
        /// Gets or sets the type of the Hmi device used as instance source.
        /// </summary>
        public Type HmiType
        {
            get
            {
                return hmiType;
            }

            set
            {
                if (hmiType != value)
                {
                    hmiType = value;
                    // Update the instance filter.
                    this.UpdateFilters();
                    if (this.memberSelector != null)
                        this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                }
            }
        }

        /// <summary>
        /// Returns a Clone from this Filter.
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // The clone gets no member selector or interpreter. Its constructor recomputes the
            // filter string.
            return new DeviceFilter(this.device, this.hmiType, this.operationContext);
        }

        #region IHmiObjectsFilter Members

        /// <summary>
        /// Gets or sets the member selector.
        /// </summary>
        /// <value></value>
        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return this.memberSelector;
            }
            set
            {
                this.memberSelector = value;
            }
        }

        public bool MatchesFilter(IHmiObject hmiObject)
        {
            // With no device set, every object matches, including null.
            bool result = true;
            if (this.device != null)
            {
                if (hmiObject == null)
                {
                    throw new ArgumentNullException("hmiObject");
                }
                // 1. check direct match of target device
                result = hmiObject.Target == this.device.Target;
                // The instance filter is checked only for objects whose target equals the device's
                // target.
                if (result && this.instanceFilter != null)
                {
                    // 2. check instance filter match if configured for device type
                    if (this.filterInterpreter == null)
                    {
                        // The interpreter is created on first use with the current string. Later
                        // changes reach it through UpdateFilterString.
                        this.filterInterpreter = new FilterInterpreter();
                        this.filterInterpreter.SetFilter(this.instanceFilter);
                    }
                    result = this.filterInterpreter.MatchesFilter(hmiObject);
                }
            }
            return result;
        }

        public string GetFilterAsString()
        {
            // Null when the proxy type publishes no filter or publishes no_filter.
            return this.instanceFilter;
        }

        public bool IterateOverSpecificTypes()
        {
            // Filtering by device does not restrict the iterated types.
            return false;
        }

        public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            if (manager == null)
            {
                throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
            }
            PropertyLinkReferenceExpression reference = new PropertyLinkReferenceExpression(manager.Context.PeCoreContext, typeof(ICoreAttributes), "Target", iterator);
            // With no device, the constant is ObjectId.Null. Only the target is queried here; the
            // instance filter string is applied only in MatchesFilter.
            Siemens.Automation.ObjectFrame.Filter.ConstantExpression constant = new Siemens.Automation.ObjectFrame.Filter.ConstantExpression(this.Device != null ? this.Device.Target.Id : ObjectId.Null);
            return new EqualExpression(reference, constant);
        }
        public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            return null;
        }
        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }
        #endregion
        #region Private
        private void UpdateFilters()
        {
            // The interpreter is touched only when the computed string actually changed.
            if (this.UpdateInstanceFilter())
            {
                this.UpdateFilterString();
            }
        }
        private bool UpdateInstanceFilter()
        {
            string oldInstanceFilter = this.instanceFilter;
            this.instanceFilter = null;
            if (this.device != null && null != this.hmiType)
            {
                IHmiObjects hmiObjects = this.device.ManagerHost[this.hmiType];
                if (hmiObjects != null)
                {
                    Type instanceType = hmiObjects.GetDeviceProxyType(this.device, null);
                    if (null != instanceType)
                    {
                        // InstanceFilter is read as a static property, hence the null target
                        // passed to GetValue. A value that is not a string yields null.
                        PropertyInfo filterProperty = instanceType.GetProperty("InstanceFilter");
                        if (null != filterProperty)
                        {
                            this.instanceFilter = filterProperty.GetValue(null, null) as string;
                            // The text no_filter, in any letter case, means no instance filter.
                            if (this.instanceFilter != null && string.Compare(this.instanceFilter, "no_filter", true, CultureInfo.InvariantCulture) == 0)
                            {
                                this.instanceFilter = null;
                            }
                        }
                    }
                }
            }
            // String inequality compares content, so recomputing the same text reports no change.
            bool result = oldInstanceFilter != this.instanceFilter;
            return result;
        }

        private void UpdateFilterString()
        {
            // When the string becomes null, the interpreter keeps its old text, but MatchesFilter
            // skips it because it checks instanceFilter first.
            if (this.filterInterpreter != null && this.instanceFilter != null)
            {
                this.filterInterpreter.SetFilter(this.instanceFilter);
            }
        }
        #endregion
        #region Private Members

        private IHmiObjectMemberSelector memberSelector;
        private IHmiObject device;
        /// <summary>
        /// Device type last seen by the Device setter. The constructor leaves it null.
        /// </summary>
        private Type deviceType;
        private Type hmiType;
        private string operationContext;
        private string instanceFilter;
        /// <summary>
        /// Created by MatchesFilter on first use, once a non-null instance filter exists.
        /// </summary>
        private FilterInterpreter filterInterpreter;

        #endregion
    }
}
