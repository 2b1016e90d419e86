namespace Siemens.Automation.CommonServices.AccessControl
{
	/// <summary>
	/// Represents a result information obtained from the
	/// access control service.
	/// </summary>
	[ComponentContracts.PublicUse]
	public struct AccessControlProviderResult
	{
		/// <summary>
		/// Create an instance of <see cref="AccessControlProviderResult"/>.
		/// </summary>
		/// <param name="access">Specify the access value.</param>
		/// <param name="token">The access token or <c>null</c>.</param>
		public AccessControlProviderResult(AccessRight access, string token)
		{
			// Token may be null, meaning no access token accompanies the result.
			Access = access;
			Token = token;
		}

		/// <summary>
		/// Gets or sets the access right.
		/// </summary>
		public AccessRight Access { get; set; }

		/// <summary>
		/// Gets or sets the access token. Can be <c>null</c>.
		/// </summary>
		public string Token { get; set; }

		/// <summary>
		/// Returns a <see cref="string"/> that represents the current <see cref="object"/>.
		/// </summary>
		/// <returns>A <see cref="string"/> that represents the current <see cref="object"/>.</returns>
		public override string ToString()
		{
			// Only the access right appears in the text; the token is left out of ToString.
			return Access.ToString();
		}
	}
}
