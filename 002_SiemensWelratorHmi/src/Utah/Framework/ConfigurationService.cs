using System;
using System.Collections;
using System.ComponentModel;
using System.Reflection;

using Siemens.Automation.Basics;
using Siemens.Automation.Features;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities.PE;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// The DLC "Siemens.Welrator.Hmi.Utah.Framework.ConfigurationService": edition, version and features
    /// of the running HMI, read from the HMI assembly, the command line and the feature set of the host.
    /// </summary>
    public sealed class ConfigurationService : DlcBase, IConfiguration
    {
        private IDictionary m_OtherArgs;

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
        /// The edition: the product the HMI assembly names.
        /// </summary>
        public string Edition
        {
            get
            {
                AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(typeof(ConfigurationService).Assembly, typeof(AssemblyProductAttribute));
                return product == null ? string.Empty : product.Product;
            }
        }

        /// <summary>
        /// The version of the HMI assembly.
        /// </summary>
        public string Version
        {
            get { return typeof(ConfigurationService).Assembly.GetName().Version.ToString(); }
        }

        public MultiLanguageString DisplayVersion
        {
            get { return new MultiLanguageString(Version); }
        }

        public MultiLanguageString DisplayEdition
        {
            get { return new MultiLanguageString(Edition); }
        }

        /// <summary>
        /// The switches of the command line ("-name=value" or "/name=value"; a switch without a value
        /// maps to an empty string), by name.
        /// </summary>
        public IDictionary OtherArgs
        {
            get
            {
                if (m_OtherArgs == null)
                {
                    Hashtable args = new Hashtable();
                    string[] commandLine = Environment.GetCommandLineArgs();
                    for (int i = 1; i < commandLine.Length; i++)
                    {
                        string arg = commandLine[i];
                        if (arg.Length > 1 && (arg[0] == '-' || arg[0] == '/'))
                        {
                            int separator = arg.IndexOf('=');
                            string name = separator < 0 ? arg.Substring(1) : arg.Substring(1, separator - 1);
                            args[name] = separator < 0 ? string.Empty : arg.Substring(separator + 1);
                        }
                    }
                    m_OtherArgs = args;
                }
                return m_OtherArgs;
            }
        }

        /// <summary>
        /// The thread synchronizer of the working context; null after detach.
        /// </summary>
        public ISynchronizeInvoke SynchronizeInvoke
        {
            get
            {
                return WorkingContext == null ? null : WorkingContext.DlcManager.Load("Siemens.Automation.Basics.Synchronizer.ThreadSynchronizer") as ISynchronizeInvoke;
            }
        }

        /// <summary>
        /// Whether the feature is enabled in the feature set of the host.
        /// </summary>
        public bool IsFeatureSupported(string feature)
        {
            return FeatureSet.Current.IsEnabled(feature);
        }
    }
}
