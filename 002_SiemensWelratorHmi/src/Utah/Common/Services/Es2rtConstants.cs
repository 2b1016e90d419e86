using System;
using System.Collections;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Global;
using Siemens.Automation.ObjectFrame;
using ICoreObject = Siemens.Automation.ObjectFrame.ICoreObject;
using IHmiObject = Siemens.Welrator.Hmi.Utah.Common.Base.IHmiObject;
using PEWorkingContext = Siemens.Welrator.Hmi.Utah.Common.Base.IContext;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame.ChangeList;
using Siemens.Automation.ObjectFrame.ChangeList.Data;
using IWorkingContext = Siemens.Automation.Basics.IWorkingContext;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	/// <summary>
	/// Constants used during ES2RT compilation (e.g., the change list compile type).
	/// </summary>
	public static class Es2rtConstants
	{
		/// <summary>
		/// ES2RT compiler type name.
		/// </summary>
		public const string s_CompilerTypeForCls = "Siemens.Welrator.Hmi.Es2rt";
		/// <summary>
		/// DLC id of the change list service. GetChangeListService loads it with the second
		/// argument set to true.
		/// </summary>
		private const string s_DlcIdOfCls = "Siemens.Automation.ObjectFrame.ChangeList.ChangeListService";

		/// <summary>
		/// Gets the number of change list entries a change list contains
		/// </summary>
		/// <param name="list">Change list</param>
		/// <returns>Number of change list entries for a valid list or 0 for an invalid list.</returns>
		public static int GetCheckedChangeListSize(IChangeList list)
		{
			// A list that is not Valid counts as empty even if it holds entries.
			if (list == null || !list.Valid)
			{
				return 0;
			}
			ChangeListEntryCollection entries = list.ChangeListEntries;
			if (entries == null)
			{
				return 0;
			}
			return entries.Count;
		}

		/// <summary>
		/// Gets an iterator that can be used to enumerate change lists for the 
		/// current ES2RT compilation target.
		/// </summary>
		/// <param name="context">Context</param>
		/// <returns>Enumerator. If an error occurs, an empty enumerator is returned</returns>
		/// <exception cref="ArgumentNullException">Thrown if context is null.</exception>
		public static IEnumerable GetChangeListIterator(IWorkingContext context)
		{
			// The service is indexed by the ES2RT compiler type, so only ES2RT lists are
			// enumerated. A null context throws from GetChangeListService.
			return Es2rtConstants.GetChangeListService(context)[Es2rtConstants.s_CompilerTypeForCls];
		}

		/// <summary>
		/// Gets the ES2RT change list of the specified target
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="target">The core object the change list should belong to</param>
		/// <param name="createIfNotExist">Flag specifying whether certain change list should be created if doesn't exist</param>
		/// <returns>The change list belonging to the target</returns>
		/// <exception cref="ArgumentNullException">Thrown if context is null</exception>
		public static IChangeList GetChangeList(IWorkingContext context, ICoreObject target, bool createIfNotExist)
		{
			// Every list here is keyed by s_CompilerTypeForCls, so entries never go to lists of
			// other compiler types.
			return Es2rtConstants.GetChangeListService(context).GetChangeList(target, Es2rtConstants.s_CompilerTypeForCls, createIfNotExist);
		}

		/// <summary>
		/// Activates a device specific change list for ES2RT compilation.
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="device">Device of the change list to activate</param>
		/// <param name="setValid">Specifies whether the list shall be marked valid, if it isn't valid already.</param>
		/// <exception cref="ArgumentNullException">Thrown if device is null.</exception>
		/// <exception cref="ArgumentException">Thrown if changelist can not be activated for device object,
		/// because device object (device param or target of device object) does not have a valid changelist
		/// target object.</exception>
		public static void ActivateDeviceChangeList(IWorkingContext context, IHmiObject device, bool setValid)
		{
			if (device == null)
			{
				throw new ArgumentNullException("device");
			}
			// createIfNotExist is true, so null means the target cannot carry a change list at
			// all.
			IChangeList changelist = GetChangeList(context, device.Target, true);
			if (changelist == null)
			{
				throw new ArgumentException("Provided device does not specify a valid CL target", "device");
			}
			if (setValid)
			{
				// The entry is added straight to the list, not through the context overloads,
				// which drop entries for invalid lists. With setValid false the list may be
				// created, but its validity is untouched and no entry is added.
				changelist.Valid = true;
                ChangeListEntryData changeListEntryData =
                    new ChangeListEntryData(ChangeType.OnLinkAdded);
                // An OnLinkAdded entry for the device's own core object.
                AddChangeListEntry(changelist, device.CoreObject, changeListEntryData);
            }
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="changedProperties">Changed properties</param>
		/// <exception cref="ArgumentNullException">Thrown if changedObject is null.</exception>
		/// <exception cref="NotSupportedException">Thrown if changedObject has no browsable representation</exception>
		public static void AddChangeListEntry(IWorkingContext context, ICoreObject changedObject, params string[] changedProperties)
		{
			if (changedObject == null)
			{
				throw new ArgumentNullException("changedObject");
			}

			// An object without a target is ignored silently instead of raising an exception.
			ICoreObject target = changedObject.GetTarget();
			if (target != null)
			{
				AddChangeListEntry(context, changedObject, target, changedProperties);
			}
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="deviceObject">
		/// Device object where the change has occurred. This object has to specify a valid change list target.
		/// </param>
		/// <param name="changedProperties">Changed properties</param>
		public static void AddChangeListEntry(IWorkingContext context, IHmiObject changedObject, IHmiObject deviceObject, params string[] changedProperties)
		{
			// Changed properties are always recorded as ChangeType.PropertyChanged; an empty
			// params array still adds one entry.
			ChangeListEntryData changeListEntryData =
				new ChangeListEntryData(ChangeType.PropertyChanged, changedProperties);

			AddChangeListEntry(context, changedObject, deviceObject, changeListEntryData);
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="target">Target object of the changed object that specifies the list to add the entry</param>
		/// <param name="changedProperties">Changed properties</param>
		public static void AddChangeListEntry(IWorkingContext context, ICoreObject changedObject, ICoreObject target, params string[] changedProperties)
		{
			ChangeListEntryData changeListEntryData = new ChangeListEntryData(ChangeType.PropertyChanged, changedProperties);

			AddChangeListEntry(context, changedObject, target, changeListEntryData);
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="deviceObject">
		/// Device object where the change has occurred. This object has to specify a valid change list target.
		/// </param>
		/// <param name="changeListEntryData">Change list entry data</param>
		/// <exception cref="ArgumentNullException">Thrown if changedObject or deviceObject is <b>null</b>.</exception>
		public static void AddChangeListEntry(IWorkingContext context, IHmiObject changedObject, IHmiObject deviceObject, ChangeListEntryData changeListEntryData)
		{
			if (changedObject == null)
			{
				throw new ArgumentNullException("changedObject");
			}
			if (deviceObject == null)
			{
				throw new ArgumentNullException("deviceObject");
			}

			// The entry goes to the list of deviceObject.Target, not to the changed object's own
			// target.
			AddChangeListEntry(context, changedObject.CoreObject, deviceObject.Target, changeListEntryData);
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="context">Context</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="target">Target object of the changed object that specifies the list to add the entry</param>
		/// <param name="changeListEntryData">Change list entry data</param>
		public static void AddChangeListEntry(IWorkingContext context, ICoreObject changedObject, ICoreObject target, ChangeListEntryData changeListEntryData)
		{
			if (target == null)
			{
				throw new ArgumentNullException("target");
			}

			// Lists are never created here. A missing or invalid list drops the entry silently.
			IChangeList changeList = GetChangeList(context, target, false);

			if (changeList != null && changeList.Valid)
			{
				AddChangeListEntry(changeList, changedObject, changeListEntryData);
			}
		}

		/// <summary>
		/// Adds a change entry without subtype and without anchor object
		/// </summary>
		/// <param name="changeList">Change list</param>
		/// <param name="changedObject">Changed object</param>
		/// <param name="changedProperties">Changed properties</param>
		public static void AddChangeListEntry(IChangeList changeList, ICoreObject changedObject, params string[] changedProperties)
		{
			ChangeListEntryData changeListEntryData = new ChangeListEntryData(ChangeType.PropertyChanged, changedProperties);

			AddChangeListEntry(changeList, changedObject, changeListEntryData);
		}

		/// <summary>
		/// Adds a change entry.
		/// </summary>
		/// <param name="changeList">Change list</param>
		/// <param name="changedObject">Changed core object</param>
		/// <param name="changeListEntryData">Change type</param>
		/// <exception cref="ArgumentNullException">Thrown if changedObject is <b>null</b>.</exception>
		/// <exception cref="NotSupportedException">
		/// Thrown if changedObject (or one of its antecedents) has
		/// no browsable representation.
		/// </exception>
		public static void AddChangeListEntry(IChangeList changeList, ICoreObject changedObject, ChangeListEntryData changeListEntryData)
		{
			if (changedObject == null)
			{
				throw new ArgumentNullException("changedObject");
			}

            // The transient check comes before the browsable lookup, so transient objects never
            // throw NotSupportedException.
            if (changedObject.IsTransient)
            {
                // Do not generate change list entries for transient objects.
                return;
            }

			IBrowsable browsable = GetBrowsable(changedObject);
			if (browsable == null)
			{
				throw new NotSupportedException("A change list entry can only be created for objects that have an IBrowsbale representation");
			}

			// The subtype comes from the core attributes and the anchor from the parent, so a
			// parent without an IBrowsable throws before anything is added.
			string subType = GetSubType(changedObject);
			IBrowsable anchorObject = GetAnchorObject(changedObject);
			AddChangeListEntry(changeList, browsable, subType, anchorObject, changeListEntryData);
		}

		/// <summary>
		/// Adds a change entry.
		/// </summary>
		/// <param name="changeList">Change list to add the entry to.</param>
		/// <param name="changedObject">Changed core object.</param>
		/// <param name="subType">Sub type of the change list entry, see <see cref="IChangeListEntry.SubType"/></param>
		/// <param name="anchorObject">Anchor object of the change list entry, see <see cref="IChangeListEntryData.AnchorObject"/></param>
		/// <param name="changeListEntryData">Change list entry data that to be added.</param>
		/// <exception cref="ArgumentNullException">Thrown if changeList, changedObject or changeListEntryData is <b>null</b>.</exception>
		public static void AddChangeListEntry(IChangeList changeList, IBrowsable changedObject, string subType, IBrowsable anchorObject, ChangeListEntryData changeListEntryData)
		{
			if (changeList == null)
			{
				throw new ArgumentNullException("changeList");
			}
			if (changedObject == null)
			{
				throw new ArgumentNullException("changedObject");
			}
			if (changeListEntryData == null)
			{
				throw new ArgumentNullException("changeListEntryData");
			}

			// subType and anchorObject are passed on as given and may be null.
			changeList.AddEntry(changedObject, subType, anchorObject, changeListEntryData.ChangedProperties, changeListEntryData.ChangeType);
		}

		/// <summary>
		/// Gets the number of CoreObjects used in onlinelinks
		/// </summary>
		/// <param name="target">Target CoreObject</param>
		/// <returns>Number of CoreObjects used in onlinelinks</returns>
		public static int GetObjectCountLinkedToTarget(ICoreObject target)
		{
			if (target == null)
			{
				return 0;
			}

			// Counts objects linked to the target through the "InverseTarget" relation. The result
			// is cast to ICollection for its Count.
			return ((ICollection)target.GetLinkedObjects("InverseTarget",
				GetLinkedObjectsFlags.All)).Count;
		}

		private static IChangeListService GetChangeListService(IWorkingContext context)
		{
			if (context == null)
			{
				throw new ArgumentNullException("context");
			}
			return context.DlcManager.Load(s_DlcIdOfCls, true) as IChangeListService;
		}

		private static IBrowsable GetBrowsable(ICoreObject coreObject)
		{
			return (coreObject as IServiceProvider).GetService(typeof(IBrowsable)) as IBrowsable;
		}

		private static string GetSubType(ICoreObject coreObject)
		{
			return ((ICoreAttributes)coreObject.GetAttributeSet(typeof(ICoreAttributes))).Subtype;
		}

		private static IBrowsable GetAnchorObject(ICoreObject coreObject)
		{
			IBrowsable anchorObject = null;
			// A root object has no parent, so its anchor is null, which is allowed.
			ICoreObject parent = coreObject.GetParent();
			if (parent != null)
			{
				anchorObject = GetBrowsable(parent);
				if (anchorObject == null)
				{
					throw new NotSupportedException("An existing anchor object must have an IBrowsbale representation");
				}
			}
			return anchorObject;
		}
	}
}
