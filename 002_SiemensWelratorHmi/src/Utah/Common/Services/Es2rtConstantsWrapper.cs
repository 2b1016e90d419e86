namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	using Siemens.Automation.ObjectFrame;
	using Siemens.Automation.ObjectFrame.ChangeList;
	using Siemens.Automation.Basics;

	using Siemens.Welrator.Hmi.Global.BL.Common.ChangeList;

	/// <summary>
	/// Wrapper class to forward calls to Es2rtConstants that are only shown for internal use.
	/// </summary>
	/// <remarks>
	/// GlobalContainerFactory doesn't hold the class with the attribute PublicApi.ExtendedPublicApi,
	/// therefore we can't see the members of Es2rtConstants with a Dlc attached inside our project.
	/// If we stop load the dlc in the future all Siemens.Welrator.Hmi.Common projects will have to be changes,
	/// to not call the internal use Dlc.
	/// Instead call this class, which forwards the requested interface by attaching to Es2rtConstants.
	/// </remarks>
	internal class Es2rtConstantsWrapper : IChangeListRouter, IAttachable
	{
		/// <summary>
		/// Stays null until Attach runs, and every forward passes it on unchanged.
		/// </summary>
		private IWorkingContext workingContext = null;
		/// <summary>
		/// Add an entry to the change list.
		/// </summary>
		/// <param name="changedObject">The changed object.</param>
		/// <param name="changedProperties">Optional changed properties.</param>
		public void AddChangeListEntry(ICoreObject changedObject, params string[] changedProperties)
		{
			Es2rtConstants.AddChangeListEntry(workingContext, changedObject, changedProperties);
		}

		/// <summary>
		/// Add an entry to the change list.
		/// </summary>
		/// <param name="changedObject">The changed object.</param>
		/// <param name="target">The target.</param>
		/// <param name="changedProperties">Optional changed properties.</param>
		public void AddChangeListEntry(ICoreObject changedObject, ICoreObject target, params string[] changedProperties)
		{
			Es2rtConstants.AddChangeListEntry(workingContext, changedObject, target, changedProperties);
		}

		/// <summary>
		/// Add an entry to the change list.
		/// </summary>
		/// <param name="changedObject">The changed object.</param>
		/// <param name="target">The target.</param>
		/// <param name="changeType">Type of the change.</param>
		/// <param name="changedProperties">Optional changed properties.</param>
		public void AddChangeListEntry(ICoreObject changedObject, ICoreObject target, ChangeType changeType, params string[] changedProperties)
		{
			// The change type is packed into a ChangeListEntryData for the overload that accepts
			// it.
			Es2rtConstants.AddChangeListEntry(
				workingContext,
				changedObject,
				target,
				new ChangeListEntryData(changeType, changedProperties));
		}

		public bool Attach(IWorkingContext workingContext)
		{
			this.workingContext = workingContext;
			return true;
		}

		public void PostAttach()
		{
		}
	}
}
