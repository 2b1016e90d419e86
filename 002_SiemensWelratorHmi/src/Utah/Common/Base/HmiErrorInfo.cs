using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	/// <summary>
	/// State information of an HmiObject
	/// </summary>
	public class HmiErrorInfo : IErrorInfo
	{
		/// <summary>
		/// Both fields start at their defaults: the enum's zero value and a null description.
		/// </summary>
		private ErrorState _ErrorState;
		private string _ErrorDescription;

		/// <summary>
		/// constructor
		/// </summary>
		public HmiErrorInfo()
		{}


		/// <summary>
		/// gets or sets the current ErrorState
		/// </summary>
		public ErrorState ErrorState
		{
			get
			{
				return this._ErrorState;
			}
			set
			{
				// Plain storage with no checks; state and description are set independently and
				// nothing keeps them consistent.
				this._ErrorState = value;
			}
		}
		/// <summary>
		/// gets or sets an additional error description
		/// </summary>
		public string ErrorDescription
		{
			get
			{
				return this._ErrorDescription;
			}
			set
			{
				this._ErrorDescription = value;
			}
		}
	}
}
