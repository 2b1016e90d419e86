/*
 * Mutable settings for a background process: two startup switches, a name that is "NotConfigured"
 * until assigned, a language, and the identity of the server process (guid, process id, app domain
 * id, error-reporting guid).
 */
using System;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ApplicationLifeCycle
{
	[Private]
	public class BackgroundProcessConfiguration
	{
		private string m_Name = "NotConfigured";
		private Guid m_FssGroupToken = Guid.Empty;

		public bool CallAutoLoadDlcs { get; set; }
		public bool SyncSettingService { get; set; }
		public string Name
		{
			get => m_Name;
			set => m_Name = value;
		}

		/// <summary>
		/// Internal only; it stays Guid.Empty until assigned.
		/// </summary>
		internal Guid FssGroupToken
		{
			get => m_FssGroupToken;
			set => m_FssGroupToken = value;
		}

		public string Language { get; set; }
		public Guid ServerGuid { get; set; }
		public int ServerProcessId { get; set; }
		public int AppDomainId { get; set; }
		public Guid ErrorReportingGuid { get; set; }
	}
}
