using System;

using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// The DLC "Siemens.Welrator.Hmi.Utah.Common.Base.HmiSettingsService": the HMI settings of a
    /// working context. Its settings object is the root object of the context's host store; objects
    /// that belong to no device (such as their prototypes) hang below it.
    /// </summary>
    public sealed class HmiSettingsService : DlcBase, IHmiSettingsService
    {

        public override object DoGetService(Type serviceType)
        {
            return serviceType != null && serviceType.IsInstanceOfType(this) ? this : null;
        }

        public override IDlc DoCreateClone()
        {
            return null;
        }

        /// <summary>The working context the DLC is attached to, kept by DlcBase.</summary>
        private IWorkingContext WorkingContext
        {
            get { return ((IDlc)this).WorkingContext; }
        }

        /// <summary>
        /// The host object the HMI settings hang below: the root object of the working context's
        /// host store.
        /// </summary>
        public ICoreObject SettingsObject
        {
            get
            {
                IHmiObjectFactory factory = WorkingContext == null ? null : WorkingContext.DlcManager.Load(HmiObjectConstants.hmiObjectFactoryId) as IHmiObjectFactory;
                IContext context = factory == null ? null : factory.ManagerContext;
                return context == null || context.PeCoreContext == null ? null : context.PeCoreContext.EnvironmentRootObject;
            }
        }
    }
}
