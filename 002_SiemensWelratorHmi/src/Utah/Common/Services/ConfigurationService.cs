/*
 * Implements IConfiguration by delegating every member to a second configuration DLC, which Attach
 * loads by its class name from the context. Attach must succeed before any property or
 * IsFeatureSupported is used, because each one dereferences the loaded DLC directly. After Detach
 * they fail the same way. Apart from the context and that delegate, no state of its own is kept.
 */
#region Using

using System;
using System.Collections;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Welrator.Hmi.Utah.Common.Base;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// DLC to check or get configuration infomation about the HMI, if they are set
    /// </summary>
    public class ConfigurationService : ILoadable, IConfiguration
    {
        private IContext m_context;
        /// <summary>
        /// Delegate that answers every IConfiguration call. It is null until Attach and null again
        /// after Detach.
        /// </summary>
        private IConfiguration m_configurationDlc;

        #region IConfiguration Members

        string IConfiguration.Edition
        {
            get
            {
                return m_configurationDlc.Edition;
            }
        }

        string IConfiguration.Version
        {
            get
            {
                return m_configurationDlc.Version;
            }
        }

        MultiLanguageString IConfiguration.DisplayVersion
        {
            get
            {
                return m_configurationDlc.DisplayVersion;
            }
        }

        MultiLanguageString IConfiguration.DisplayEdition
        {
            get
            {
                return m_configurationDlc.DisplayEdition;
            }
        }

        IDictionary IConfiguration.OtherArgs
        {
            get
            {
                return m_configurationDlc.OtherArgs;
            }
        }

        ISynchronizeInvoke IConfiguration.SynchronizeInvoke
        {
            get
            {
                return m_configurationDlc.SynchronizeInvoke;
            }
        }

        #endregion

        #region ILoadable Members

        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            m_context = context;

            // The as-cast turns both a failed load and a DLC that does not implement
            // IConfiguration into null, so either case ends in the exception below rather than in
            // a later null dereference.
            m_configurationDlc = m_context.LoadDlc("Siemens.Welrator.Hmi.Utah.Framework.ConfigurationService") as IConfiguration;
            if (m_configurationDlc == null)
            {
                throw new InvalidOperationException("ConfigurationService Dlc is not available!");
            }

            return true;
        }

        void ILoadable.PostAttach()
        {

        }

        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        void ILoadable.Detach()
        {
            // Dropping both references returns the object to its unattached state, so any later
            // IConfiguration call hits a null delegate.
            m_context = null;
            m_configurationDlc = null;
        }

        bool IConfiguration.IsFeatureSupported(string feature)
        {
            return m_configurationDlc.IsFeatureSupported(feature);
        }

        #endregion
    }
}
