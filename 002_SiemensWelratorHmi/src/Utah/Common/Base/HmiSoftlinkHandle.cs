using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.CommonServices.GenericBrowser.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Session;
using Siemens.Welrator.Hmi.Utah.Project;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Base class for the HmiSoftlink object handle.
    /// Concrete implementation should be used through the <see cref="HmiSoftlinkHandleImpl"/>.
    /// </summary>
    public class HmiSoftlinkHandle : HmiAlienHandle, IHmiSoftlinkBusinessLogicObject
    {
        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="HmiSoftlinkHandle"/> class.
        /// </summary>
        /// <param name="softlink">A HmiSoftlink</param>
        /// <param name="hmiTypeFullName">The full name of the Hmi type of the handle to create.</param>
        /// <param name="device">The device affected by the handle.</param>
        protected HmiSoftlinkHandle(HmiSoftlink softlink, string hmiTypeFullName, IHmiObject device)
            : base(null, hmiTypeFullName, device)
        {
            // The base receives a null core object; everything this handle does goes through the
            // softlink, so a null softlink makes the handle empty.
            Softlink = softlink;
        }

        /// <summary>
        /// Gets the empty representation of this type of handle.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1721:PropertyNamesShouldNotMatchGetMethods", MessageId = "Empty")]
        public static HmiSoftlinkHandle Empty { get { return new HmiSoftlinkHandle(null, null, null); } }

        /// <summary>
        /// Gets the softlink wrapped by this handle.
        /// </summary>
        public HmiSoftlink Softlink { get; }

        #endregion

        #region IHmiObjectimplemetation

        /// <inheritdoc/>
        public override bool IsEmpty { get { return HmiSoftlink.IsEmpty(Softlink); } }

        /// <summary>
        /// Gets the name of the underlying object.
        /// </summary>
        /// <value>
        /// The value of the "Name" property of the softlink's browsable, or null if the handle is empty.
        /// </value>
        public override string ObjName
        {
            get
            {
                // An empty handle has no browsable to read from, so the name is null rather than a
                // lookup failure.
                if (!IsEmpty)
                {
                    // Reads "Name" through the browsable's property container; if the container or
                    // the property is missing the result is null.
                    string name = GetPropertyAdapterValue<string>(Softlink.Browsable, "Name");
                    return name;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the logical owner of this object.
        /// </summary>
        /// <exception cref="System.NotSupportedException">
        /// Softlink based handles do not support ICoreObjects as parent.
        /// </exception>
        public override ICoreObject Parent { get { throw new NotSupportedException("Softlink based handle does not support CoreObject based parent handles."); } }

        /// <summary>
        /// Gets the PE sub type, which is empty for softlinks.
        /// </summary>
        public override string PeSubType { get { return string.Empty; } }

        /// <summary>
        /// Gets the type name of the wrapped ICoreObject.
        /// </summary>
        public override string CoreObjectTypeName { get { throw new NotSupportedException("Softlink based handle does not support CoreObjectTypeName."); } }

        /// <summary>
        /// Gets a value indicating whether the underlying object is marked as deleted.
        /// </summary>
        public override bool IsDeleted { get { return !this.IsEmpty && this.Softlink.IsDeleted; } }

        /// <summary>
        /// Gets the Hmi object for the softlink.
        /// </summary>
        /// <returns>The Hmi object, or null if the handle is empty.</returns>
        public override IHmiObject GetHmiBaseObject()
        {
            // Empty handles map to no object instead of throwing, which lets callers test the
            // result for null.
            if (IsEmpty)
            {
                return null;
            }

            IContext context = GetHmiContext();
            // A missing context is an error here, unlike an empty handle, because a non-empty
            // softlink should always resolve inside some context.
            if (context == null)
            {
                throw new InvalidOperationException("No Hmi Context available.");
            }

            // The device is passed along so the context can resolve the object for that device.
            return context.GetHmiBaseObject<IHmiObject>(Softlink, this.Device);
        }

        /// <inheritdoc/>
        public override string ToString()
        {
            if (!IsEmpty)
            {
                // Only reached when the handle is non-empty, so BaseObject is read without a null
                // check.
                return string.Format(CultureInfo.CurrentCulture, "Softlink ({0}): <{1};{2}>", GetType().Name, Softlink.BaseObject.GetObjectType().Name, Softlink.BaseObject.Id);
            }
            else
            {
                return "Softlink (" + GetType().Name + "): <Empty>";
            }
        }
        #endregion

        #region IHmiBaseInfo
        /// <summary>
        /// Returns, if the object is equal to another object.
        /// Is used by ValueEquals to do the actual work.
        /// </summary>
        protected override bool DoValueEquals(HmiObjectHandle other)
        {
            // cast is enough for compare, because the actual type shouldn't change.
            return other is HmiSoftlinkHandle && object.Equals(Softlink, ((HmiSoftlinkHandle)other).Softlink);
        }

        /// <summary>
        /// Method used by ProxyObjectHandle<T>. Should not be used by clients.
        /// </summary>
        /// <returns>null</returns>
        protected override ICoreObject DoGetCoreObject()
        {
            return null;
        }
        #endregion

        #region Internal validation methods

        /// <summary>
        /// Gets the browsable of this handle.
        /// </summary>
        /// <returns>The browsable.</returns>
        protected override IBrowsable DoGetBrowsable()
        {
            // The null-conditional lets this be called on an empty handle, which then yields a
            // null browsable.
            return Softlink?.Browsable;
        }

        /// <summary>
        /// Validates the basic conditions; softlinks always pass.
        /// </summary>
        /// <param name="context">The HmiContext in which the object is to live.</param>
        /// <param name="device">The Device in which the object is to live.</param>
        /// <returns>Always true.</returns>
        protected override bool DoValidateBasicConditions(IContext context, IHmiObject device)
        {
            // Softlinks skip the basic, core-type and instance-filter checks; all three return
            // true, so any softlink passes validation.
            return true;
        }

        /// <summary>
        /// Checks if the core object type is allowed.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="device">The device.</param>
        /// <returns>Always true.</returns>
        protected override bool DoIsCoreTypeAllowed(IContext context, IHmiObject device)
        {
            return true;
        }

        protected override bool DoMatchesInstanceFilter(IContext context, IHmiObject device)
        {
            return true;
        }

        /// <summary>
        /// From IHmiObject
        /// </summary>
        /// <returns>Fullname of the Hmi Type from Info Pool</returns>
        protected override string InternalGetHmiTypeFullName()
        {
            // Empty handles have no browsable type, so the type name is null rather than a lookup
            // with a missing key.
            if (this.IsEmpty)
            {
                return null;
            }

            return InfoPool.Instance.GetHmiTypeFullName(this.Softlink.GetBrowsableType().TypeName, (IContext)null);
        }

        /// <summary>
        /// Provides the browsable of the softlink.
        /// </summary>
        protected override IBrowsable DoProvideBrowsable()
        {
            // Unlike DoGetBrowsable there is no null guard, so this must not be called on a handle
            // built with a null softlink.
            return this.Softlink.Browsable;
        }

        private static T GetPropertyAdapterValue<T>(IBrowsable browsable, string propertyName)
        {
            IPropertyContainer propertyContainer = GetPropertyContainer(browsable);
            if (propertyContainer == null)
            {
                // No property container means the value is reported as default(T), which is null
                // for the string "Name".
                return default(T);
            }

            IPropertyAdapter propertyAdapterValue = propertyContainer[propertyName];
            if (propertyAdapterValue != null)
            {
                // A direct cast: if the stored value is not a T this throws InvalidCastException
                // rather than returning a default.
                return (T)propertyAdapterValue.PropertyValue;
            }

            return default(T);
        }

        private static IPropertyContainer GetPropertyContainer(IBrowsable browsable)
        {
            return browsable.GetService<IPropertyContainer>();
        }

        private IContext GetHmiContext()
        {
            // Without a device the context is taken from the softlink's base object; with a
            // device, the device's context wins.
            if (this.Device == null)
            {
                return Common.Base.HmiObjectConstants.GetHmiContextFromCoreObject(Softlink.BaseObject);
            }

            return this.Device.Context;
        }

        #endregion
    }
}
