namespace Siemens.Automation.Basics.Threading
{
	using System;
    using System.Configuration;
    using System.Web;
    using System.Web.Configuration;

    /// <summary>
    /// Checks if object is called by the fist thread that uses this object, unless disabled by configuration
    /// </summary>
    internal class ConfigurableThreadCheck
	{
		#region internal goodies
        private const string DisableConfigurableThreadChecks = "DisableConfigurableThreadChecks";
        /// <summary>
        /// Read once per process on first use; changing the setting later has no effect until
        /// restart.
        /// </summary>
        private static readonly Lazy<bool> s_disabled = new Lazy<bool>(() =>
        {
            System.Configuration.Configuration configuration;
            // In a web request with a physical path the site's web configuration is read,
            // otherwise the executable's configuration.
            if (HttpContext.Current != null && !string.IsNullOrEmpty(HttpContext.Current.Request.PhysicalPath))
            {
                configuration = WebConfigurationManager.OpenWebConfiguration("~");
            }
            else
            {
                configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            }

            var setting = configuration.AppSettings.Settings[DisableConfigurableThreadChecks];
            bool result = false;
            if (setting != null)
            {
                // A missing or unparsable value leaves the checks enabled.
                bool.TryParse(setting.Value, out result);
            }

            return result;
        });
		/// <summary>
		/// Mutable struct field; do not make it readonly or Initialize would act on a copy.
		/// </summary>
		private ThreadCheck m_threadCheck;
		#endregion internal goodies

		#region constructor

		public ConfigurableThreadCheck()
		{
			m_threadCheck = default(ThreadCheck);
		}

		#endregion

		#region instance methods

		/// <summary>
		/// Initializes thread lock object.
		/// </summary>
		/// <remarks>
		/// <para />
		/// Initalize method must be called once before any other call.
		/// </remarks>
		/// <exception cref="InvalidOperationException">
		/// <para>Initalize method not be called twice.</para>
		/// </exception>
        public void Initialize()
        {
            m_threadCheck.Initialize();
        }

        /// <summary>
        /// Enters the thread lock.
        /// </summary>
        /// <exception cref="InvalidOperationException">
        /// <para>Initalize method not called before first use.</para>
        /// <para>The current thread doesn't equal to the initialized thread.</para>
        /// </exception>
        public IDisposable Enter()
        {
            // When disabled, Enter skips even the initialization check, so calls before Initialize
            // also succeed.
            if (!s_disabled.Value)
            {
                return m_threadCheck.Enter();
            }

            return NullDisposable.Instance();
        }

        #endregion instance methods
    }
}
