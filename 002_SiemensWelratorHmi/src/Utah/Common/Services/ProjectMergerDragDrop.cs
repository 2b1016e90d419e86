/*
 * Adds drag-and-drop to the project merger. Registered controls share one mediator, and its
 * DragEnter, DragOver, DragLeave and DragDrop events route into the handlers here. Those handlers
 * raise this class's own events so a host can choose a target, a placement and a drag image. On
 * drop, the host's GetTargetEvent answer feeds DropObjects, which pastes the dragged root objects,
 * moves them in place, or copies them and then deletes the originals. GetDragDropEffect and
 * CanDropObjects decide beforehand which effect applies and whether a move would put an object
 * inside itself. Shared state is the data object and formatter cache, set on enter and released on
 * leave or drop, plus the current drag image.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.Multiuser.AutoMark;
using Siemens.Automation.FrameApplication.ControlCommandRouting;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System.ComponentModel;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
	public class ProjectMergerDragDrop : ProjectMerger, IProjectMergerDragDrop, IDisposable
	{
		/// <summary>
		/// Created on first registration and shared by every registered control. It forwards their
		/// drag events to the four Handle methods and is disposed once no registered control
		/// remains.
		/// </summary>
		private ControlDragDropEventMediator m_ControlDragDropEventMediator;

		/// <summary>
		/// Controls attached to the mediator. The first entry is the control that every drag image
		/// is started against.
		/// </summary>
		private IList controls;

		/// <summary>
		/// Fallback image used when a handler returns no image. Within this class it is only ever
		/// set to null, by the constructor and by Clear.
		/// </summary>
		private DragImage sourceDragImage;

		/// <summary>
		/// Image currently shown. When a handler returns a different image, the old one is ended
		/// first if it was started.
		/// </summary>
		private DragImage dragImage;

		/// <summary>
		/// Copy when crossing a device or project boundary, Move otherwise. This matches the first
		/// candidate GetDragDropEffect uses when no modifier key is down.
		/// </summary>
		public static DragDropEffects GetDefaultEffect(bool isDifferentDeviceOrProject)
		{
			if (isDifferentDeviceOrProject)
			{
				return DragDropEffects.Copy;
			}
			return DragDropEffects.Move;
		}

		public ProjectMergerDragDrop(IList pluginSelectors, IContext targetContext)
			: base(pluginSelectors, targetContext)
		{
			dragImage = null;
			sourceDragImage = null;
		}

		/// <summary>
		/// Besides the base reset, ends a drag image that is still in progress, so it does not stay
		/// visible after the merger is cleared.
		/// </summary>
		public override void Clear()
		{
			base.Clear();
			if (dragImage != null)
			{
				if (dragImage.DragStarted)
				{
					dragImage.DragEnd();
				}
				dragImage = null;
			}
			sourceDragImage = null;
		}

		/// <summary>
		/// Creates the list and the mediator on first use and subscribes the four handlers only
		/// once, so later calls reuse the same mediator. A null array throws, though the list has
		/// already been created by then. Duplicates are not filtered, so a control passed twice is
		/// added and attached twice.
		/// </summary>
		public void RegisterForDragDrop(Control[] controls)
		{
			if (this.controls == null)
			{
				this.controls = new ArrayList();
			}
			if (this.controls != null)
			{
				if (controls == null)
				{
					throw new ArgumentNullException("controls");
				}
				if (m_ControlDragDropEventMediator == null)
				{
					m_ControlDragDropEventMediator = new ControlDragDropEventMediator();
					m_ControlDragDropEventMediator.DragDrop += HandleDragDrop;
					m_ControlDragDropEventMediator.DragEnter += HandleDragEnter;
					m_ControlDragDropEventMediator.DragLeave += HandleDragLeave;
					m_ControlDragDropEventMediator.DragOver += HandleDragOver;
				}
				for (int i = 0; i < controls.Length; i++)
				{
					this.controls.Add(controls[i]);
					m_ControlDragDropEventMediator.AttachControl(controls[i]);
				}
			}
		}

		/// <summary>
		/// Detaches only controls that were registered. When the last one goes, the handlers are
		/// unsubscribed and the mediator is disposed, so a later RegisterForDragDrop builds a fresh
		/// one. Returns early if no mediator exists.
		/// </summary>
		public void UnregisterDragDrop(Control[] controls)
		{
			if (controls == null)
			{
				throw new ArgumentNullException("controls");
			}
			if (m_ControlDragDropEventMediator == null)
			{
				return;
			}
			foreach (Control control in controls)
			{
				if (this.controls.Contains(control))
				{
					this.controls.Remove(control);
					m_ControlDragDropEventMediator.DetachControl(control);
				}
			}
			if (this.controls.Count != 0)
			{
				return;
			}
			m_ControlDragDropEventMediator.DragDrop -= HandleDragDrop;
			m_ControlDragDropEventMediator.DragEnter -= HandleDragEnter;
			m_ControlDragDropEventMediator.DragLeave -= HandleDragLeave;
			m_ControlDragDropEventMediator.DragOver -= HandleDragOver;
			this.controls.Clear();
			m_ControlDragDropEventMediator.Dispose();
			m_ControlDragDropEventMediator = null;
		}

		/// <summary>
		/// Tears everything down at once: each registered control is detached before the list is
		/// cleared and the mediator disposed. Does nothing if registration never happened.
		/// </summary>
		public void UnregisterDragDrop()
		{
			if (controls != null && m_ControlDragDropEventMediator != null)
			{
				m_ControlDragDropEventMediator.DragDrop -= HandleDragDrop;
				m_ControlDragDropEventMediator.DragEnter -= HandleDragEnter;
				m_ControlDragDropEventMediator.DragLeave -= HandleDragLeave;
				m_ControlDragDropEventMediator.DragOver -= HandleDragOver;
				for (int i = 0; i < controls.Count; i++)
				{
					m_ControlDragDropEventMediator.DetachControl((Control)controls[i]);
				}
				controls.Clear();
				m_ControlDragDropEventMediator.Dispose();
				m_ControlDragDropEventMediator = null;
			}
		}

		/// <summary>
		/// Builds up to three candidate effects in preference order, taken either from the modifier
		/// keys or from device defaults, then returns the first one the caller allows. Across
		/// projects or devices, Move is removed from the allowed set even when Shift requests it,
		/// so Shift alone then yields None.
		/// </summary>
		public DragDropEffects GetDragDropEffect(int keyState, DragDropEffects allowedEffect, HmiObjectHandle targetHandle)
		{
			DragDropEffects[] array = new DragDropEffects[3];
			// The device check uses the root objects of the current data object, resolved for the
			// target.
			bool flag = IsDifferentTargetProject() || IsDifferentDevice(targetHandle, GetRootObjectInfosDeviceSpecific(targetHandle, (Type)null));
			if (!SetEffectFromKeyState(keyState, array))
			{
				if (flag)
				{
					SetEffectsForDifferentTargetProjectOrDevice(array);
				}
				else
				{
					SetEffectsForSameDevice(array);
				}
			}
			if (flag)
			{
				allowedEffect &= ~DragDropEffects.Move;
			}
			return CalculateResultingEffect(allowedEffect, array);
		}

		/// <summary>
		/// Scans the candidates until the first None slot and returns the first one the allowed
		/// mask contains. Example: same device with no keys gives Move, Copy, Link; if only Copy
		/// and Link are allowed, Move fails and Copy is returned. Returns None when no candidate
		/// matches.
		/// </summary>
		private static DragDropEffects CalculateResultingEffect(DragDropEffects allowedEffect, DragDropEffects[] effects)
		{
			DragDropEffects result = DragDropEffects.None;
			for (int i = 0; i < effects.Length && effects[i] != 0; i++)
			{
				if ((effects[i] & allowedEffect) != 0)
				{
					result = effects[i];
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Returns true as soon as any root object has no device, sits on a different device than
		/// the target, or has a core object in a different context from the target's. A null or
		/// empty list counts as the same device. A null target throws.
		/// </summary>
		private static bool IsDifferentDevice(HmiObjectHandle targetHandle, IList rootObjects)
		{
			if (targetHandle == null)
			{
				throw new ArgumentNullException("targetHandle");
			}
			if (rootObjects == null || rootObjects.Count == 0)
			{
				return false;
			}
			bool result = false;
			IHmiObject hmiObject = targetHandle.GetHmiObject();
			IHmiObject hmiObject2 = ((hmiObject != null) ? hmiObject.Device : null);
			for (int i = 0; i < rootObjects.Count && !result; i++)
			{
				HmiObjectHandle rootHandle = (HmiObjectHandle)(RootObjectInfo)rootObjects[i];
				IHmiObject hmiObject3 = rootHandle.GetHmiObject();
				IHmiObject hmiObject4 = ((hmiObject3 != null) ? hmiObject3.Device : null);
				// Devices and contexts are compared with ==, which for reference types that do not
				// overload it means by reference.
				result = hmiObject4 == null || hmiObject2 != hmiObject4 || rootHandle.CoreObject.Context != targetHandle.CoreObject.Context;
			}
			return result;
		}

		/// <summary>
		/// Clears all slots, then sets only the first one from the WinForms key-state bits: 32 is
		/// Alt, 8 is Ctrl and 4 is Shift. Later checks overwrite earlier ones, so Shift beats Ctrl,
		/// which beats Alt; Ctrl+Shift (12) gives Move. Returns false when no modifier is down, so
		/// device defaults are used instead.
		/// </summary>
		private static bool SetEffectFromKeyState(int keyState, DragDropEffects[] effects)
		{
			for (int i = 0; i < effects.Length; i++)
			{
				effects[i] = DragDropEffects.None;
			}
			if (32 == (32 & keyState))
			{
				effects[0] = DragDropEffects.Link;
			}
			if (8 == (8 & keyState))
			{
				effects[0] = DragDropEffects.Copy;
			}
			if (4 == (4 & keyState))
			{
				effects[0] = DragDropEffects.Move;
			}
			return effects[0] != DragDropEffects.None;
		}

		/// <summary>
		/// No Move candidate is offered here, only Copy and then Link.
		/// </summary>
		private static void SetEffectsForDifferentTargetProjectOrDevice(DragDropEffects[] effects)
		{
			effects[0] = DragDropEffects.Copy;
			effects[1] = DragDropEffects.Link;
		}

		private static void SetEffectsForSameDevice(DragDropEffects[] effects)
		{
			effects[0] = DragDropEffects.Move;
			effects[1] = DragDropEffects.Copy;
			effects[2] = DragDropEffects.Link;
		}

		/// <summary>
		/// Starts from the base paste check. Only for a Move as child within the same project does
		/// it reject drops that would place an object onto itself, into its current parent, or
		/// inside its own subtree. Copies and cross-project drops skip these checks.
		/// </summary>
		public CanPasteResults CanDropObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, DragDropEffects effect)
		{
			if (rootObjectInfos == null)
			{
				throw new ArgumentNullException("rootObjectInfos");
			}
			CanPasteResults canPasteResults = CanPasteObjects(targetHandle, propertyName, rootObjectInfos);
			if (CanPasteResults.AsChild == canPasteResults && (2 & (int)effect) != 0 && !IsDifferentTargetProject())
			{
				for (int i = 0; i < rootObjectInfos.Count; i++)
				{
					RootObjectInfo rootObjectInfo = rootObjectInfos[i] as RootObjectInfo;
					if (rootObjectInfo.Handle == targetHandle)
					{
						canPasteResults = CanPasteResults.Impossible;
						break;
					}
					IHmiObject hmiObject = rootObjectInfo.Handle.GetHmiObject();
					if (hmiObject != null)
					{
						if (hmiObject.Parent == targetHandle)
						{
							canPasteResults = CanPasteResults.Impossible;
							break;
						}
						// The target lies below the dragged object, so moving it there would make
						// the object its own ancestor.
						if (IsChildOf(targetHandle, hmiObject))
						{
							canPasteResults = CanPasteResults.Impossible;
							break;
						}
					}
				}
			}
			return canPasteResults;
		}

		/// <summary>
		/// Same rules as the overload above. Only the base paste check differs: it takes a type and
		/// a property descriptor instead of a property name.
		/// </summary>
		public CanPasteResults CanDropObjects(Type hmiType, HmiObjectHandle targetHandle, PropertyDescriptor pd, IList rootObjectInfos, DragDropEffects effect)
		{
			if (rootObjectInfos == null)
			{
				throw new ArgumentNullException("rootObjectInfos");
			}
			CanPasteResults canPasteResults = CanPasteObjects(hmiType, targetHandle, pd, rootObjectInfos);
			if (CanPasteResults.AsChild == canPasteResults && (2 & (int)effect) != 0 && !IsDifferentTargetProject())
			{
				for (int i = 0; i < rootObjectInfos.Count; i++)
				{
					RootObjectInfo rootObjectInfo = rootObjectInfos[i] as RootObjectInfo;
					if (rootObjectInfo.Handle == targetHandle)
					{
						canPasteResults = CanPasteResults.Impossible;
						break;
					}
					IHmiObject hmiObject = rootObjectInfo.Handle.GetHmiObject();
					if (hmiObject != null)
					{
						if (hmiObject.Parent == targetHandle)
						{
							canPasteResults = CanPasteResults.Impossible;
							break;
						}
						if (IsChildOf(targetHandle, hmiObject))
						{
							canPasteResults = CanPasteResults.Impossible;
							break;
						}
					}
				}
			}
			return canPasteResults;
		}

		/// <summary>
		/// Uses true for forceCopy.
		/// </summary>
		public HmiObjectHandle DropObject(HmiObjectHandle targetHandle, string propertyName, HmiObjectHandle sourceHandle, DragDropEffects effect)
		{
			return DropObject(targetHandle, propertyName, sourceHandle, effect, true);
		}

		/// <summary>
		/// Wraps the single source as a root object info and drops it as a child. Returns the first
		/// resulting handle, or Empty if the source has no root info or nothing was created.
		/// </summary>
		public HmiObjectHandle DropObject(HmiObjectHandle targetHandle, string propertyName, HmiObjectHandle sourceHandle, DragDropEffects effect, bool forceCopy)
		{
			RootObjectInfo rootObjectInfo = GetRootObjectInfo(sourceHandle);
			if (rootObjectInfo != null)
			{
				IList list = DropObjects(targetHandle, propertyName, new RootObjectInfo[1] { rootObjectInfo }, effect, CanPasteResults.AsChild, forceCopy);
				if (list != null && 0 < list.Count && list[0] is HmiObjectHandle)
				{
					return (HmiObjectHandle)list[0];
				}
			}
			return HmiObjectHandle.Empty;
		}

		/// <summary>
		/// Validates the drop first and returns an empty array when it is impossible; otherwise
		/// drops with the computed placement.
		/// </summary>
		public IList DropObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, DragDropEffects effect)
		{
			CanPasteResults canPasteResults = CanDropObjects(targetHandle, propertyName, rootObjectInfos, effect);
			if (canPasteResults == CanPasteResults.Impossible)
			{
				IList list = new HmiObjectHandle[0];
				return list;
			}
			return DropObjects(targetHandle, propertyName, rootObjectInfos, effect, canPasteResults);
		}

		public IList DropObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, DragDropEffects effect, CanPasteResults canPaste)
		{
			return DropObjects(targetHandle, propertyName, rootObjectInfos, effect, canPaste, true);
		}

		/// <summary>
		/// Chooses how to place the root objects: as a reference, as a child of the target, or as a
		/// child of the target's parent for a sibling drop. A Move within the same project with no
		/// current plugin removes the sources; every other case pastes copies.
		/// </summary>
		public IList DropObjects(HmiObjectHandle targetHandle, string propertyName, IList rootObjectInfos, DragDropEffects effect, CanPasteResults canPaste, bool forceCopy)
		{
			if (targetHandle == null)
			{
				throw new ArgumentNullException("targetHandle");
			}
			IHmiObject hmiObject = targetHandle.GetHmiBaseObject();
			// When the flag is off, the passed list is replaced by root object infos recomputed
			// for the target with the flag temporarily on, using the type of the first entry. Here
			// the passed list must therefore be non-null and non-empty.
			if (!AddCoreObjectsToRootObjectInfos)
			{
				if (rootObjectInfos == null)
				{
					throw new ArgumentNullException("rootObjectInfos");
				}
				AddCoreObjectsToRootObjectInfos = true;
				rootObjectInfos = GetRootObjectInfosDeviceSpecific(targetHandle, ProjectMerger.GetHandle(rootObjectInfos[0]).HmiType);
				AddCoreObjectsToRootObjectInfos = false;
			}
			if (rootObjectInfos == null)
			{
				throw new ArgumentNullException("rootObjectInfos");
			}
			if (rootObjectInfos.Count == 0)
			{
				return new List<RootObjectInfo>();
			}
			// Reference placement uses only the first root object info as the source, together
			// with the target's instance proxy.
			if (CanPasteResults.AsReference == canPaste)
			{
				RootObjectInfo rootObjectInfo = rootObjectInfos[0] as RootObjectInfo;
				return PasteAsReference(rootObjectInfos, rootObjectInfo, hmiObject.InstanceProxy, targetHandle, propertyName);
			}
			if (CanPasteResults.AsSibling == canPaste)
			{
				// Sibling placement pastes into the target's parent. A target without a parent
				// yields null, and thus an empty result below.
				hmiObject = ((HmiObjectHandle.Empty != hmiObject.Parent) ? hmiObject.Parent.GetHmiBaseObject() : null);
			}
			if (hmiObject == null)
			{
				return new List<HmiObjectHandle>();
			}
			// Link alone neither copies nor moves, so nothing is dropped.
			if ((effect & (DragDropEffects.Copy | DragDropEffects.Move)) == DragDropEffects.None)
			{
				return new List<HmiObjectHandle>();
			}
			// Move branch: the sources are gone afterwards, either through a real move or through
			// copy then delete.
			if ((2 & (int)effect) != 0 && CurrentPlugin == null && !IsDifferentTargetProject())
			{
				IHmiObject hmiBaseObject = ((RootObjectInfo)rootObjectInfos[0]).Handle.GetHmiBaseObject();
				IContext context = hmiBaseObject.Context;
				IList list = null;
				// A direct move is used only if the manager does not require copy-and-delete and
				// the source and target contexts are equivalent in either direction. The manager
				// and context are taken from the first root object and applied to all of them.
				if (!MoveByCopyDelete(hmiBaseObject.Manager) && (context.IsEquivalent(TargetContext) || TargetContext.IsEquivalent(context)))
				{
					list = new List<HmiObjectHandle>();
					for (int i = 0; i < rootObjectInfos.Count; i++)
					{
						IHmiObject obj = (rootObjectInfos[i] as RootObjectInfo).Handle.GetHmiBaseObject();
						obj.Move(hmiObject.Handle);
						list.Add(obj.Handle);
					}
				}
				else
				{
					// Copy then delete: all copies are created before any source is deleted. Each
					// source's core object is auto-marked first when a multiuser command is
					// active.
					ICommand multiuserAutoMarkActiveCommand = TargetContext.GetMultiuserAutoMarkActiveCommand();
					list = PasteAsChild(rootObjectInfos, hmiObject, forceCopy);
					for (int j = 0; j < rootObjectInfos.Count; j++)
					{
						IHmiObject hmiBaseObject2 = (rootObjectInfos[j] as RootObjectInfo).Handle.GetHmiBaseObject();
						if (multiuserAutoMarkActiveCommand != null)
						{
							multiuserAutoMarkActiveCommand.AddAutomarkObject(hmiBaseObject2.CoreObject);
						}
						hmiBaseObject2.Delete();
					}
				}
				return list;
			}
			// Plain copy, or a Move that is handled by a plugin or goes into another project.
			return PasteAsChild(rootObjectInfos, hmiObject, forceCopy);
		}

		/// <summary>
		/// True makes DropObjects copy and then delete even when both contexts are equivalent.
		/// </summary>
		private bool MoveByCopyDelete(IHmiObjects manager)
		{
			return manager.ManagerInfo.MoveByCopyDelete;
		}

		/// <summary>
		/// Raised by both OnGetTarget overloads. The handler fills in the target, property name,
		/// placement, drag image and default behavior.
		/// </summary>
		public event GetTargetEventHandler GetTargetEvent;

		public event ProjectMergerDragEventHandler DragEnterEvent;

		public event ProjectMergerEventHandler DragLeaveEvent;

		public event ProjectMergerDragEventHandler DragOverEvent;

		public event DragDropEventHandler DragDropEvent;

		public event DragDropFinishedEventHandler DragDropFinishedEvent;

		/// <summary>
		/// Stores the data object and builds its formatter cache for the whole drag;
		/// ReleaseFormatterCache in DragLeave or DragDrop pairs with this. Bit 2 of the returned
		/// behavior asks for the target query as well. Only when bit 1 is set is the drag image
		/// switched and shown.
		/// </summary>
		private void HandleDragEnter(object sender, DragEventArgs args)
		{
			base.DataObject = args.Data;
			ProjectMerger.CreateFormatterCache(base.DataObject, base.TargetContext);
			Control control = sender as Control;
			DragImage targetDragImage = dragImage;
			DragDefaultBehavior dragDefaultBehavior = OnDragEnter(control, args, out targetDragImage);
			if ((2 & (int)dragDefaultBehavior) != 0)
			{
				dragDefaultBehavior = OnGetTarget(control, args, out targetDragImage);
			}
			if ((1 & (int)dragDefaultBehavior) == 0)
			{
				return;
			}
			// With no image from the host, falls back to sourceDragImage.
			if (targetDragImage == null)
			{
				targetDragImage = sourceDragImage;
			}
			if (dragImage != targetDragImage)
			{
				if (dragImage != null && dragImage.DragStarted)
				{
					dragImage.DragEnd();
				}
				dragImage = targetDragImage;
			}
			if (dragImage != null)
			{
				if (!dragImage.DragStarted)
				{
					// The image is always started against the first registered control, whichever
					// control fired the event.
					dragImage.DragStart((Control)controls[0]);
				}
				dragImage.DragEnter(control, args.X, args.Y);
			}
		}

		/// <summary>
		/// Notifies listeners, hides the image without ending it, and releases the formatter cache
		/// built on enter.
		/// </summary>
		private void HandleDragLeave(object sender, EventArgs args)
		{
			Control control = sender as Control;
			OnDragLeave(control);
			if (dragImage != null && dragImage.DragStarted)
			{
				dragImage.DragLeave(control);
			}
			ProjectMerger.ReleaseFormatterCache(base.DataObject, base.TargetContext);
		}

		/// <summary>
		/// Picks the image the same way as on enter. However, a started image is moved on every
		/// event, even when bit 1 is not set.
		/// </summary>
		private void HandleDragOver(object sender, DragEventArgs args)
		{
			base.DataObject = args.Data;
			Control control = sender as Control;
			DragImage targetDragImage = dragImage;
			DragDefaultBehavior dragDefaultBehavior = OnDragOver(control, args, out targetDragImage);
			if ((2 & (int)dragDefaultBehavior) != 0)
			{
				dragDefaultBehavior = OnGetTarget(control, args, out targetDragImage);
			}
			if ((1 & (int)dragDefaultBehavior) != 0)
			{
				if (targetDragImage == null)
				{
					targetDragImage = sourceDragImage;
				}
				if (dragImage != targetDragImage)
				{
					if (dragImage != null && dragImage.DragStarted)
					{
						dragImage.DragEnd();
					}
					dragImage = targetDragImage;
				}
				if (dragImage != null && !dragImage.DragStarted)
				{
					dragImage.DragStart((Control)controls[0]);
				}
			}
			if (dragImage != null && dragImage.DragStarted)
			{
				dragImage.DragMove(control, args.X, args.Y);
			}
		}

		/// <summary>
		/// The DragDropEvent handler may supply result handles itself. The built-in drop runs only
		/// if its behavior has bit 2 and the target query then returns bit 8 with a non-zero
		/// placement. The finally block restores the cursor, reports completion, ends the image and
		/// releases the formatter cache even if the drop throws.
		/// </summary>
		private void HandleDragDrop(object sender, DragEventArgs args)
		{
			base.DataObject = args.Data;
			Control control = sender as Control;
			IList targetHandles;
			DragDefaultBehavior dragDefaultBehavior = OnDragDrop(control, args, out targetHandles);
			Cursor current = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
			try
			{
				if ((2 & (int)dragDefaultBehavior) != 0)
				{
					HmiObjectHandle target = HmiObjectHandle.Empty;
					string propertyName = string.Empty;
					CanPasteResults canDropObjects = CanPasteResults.Impossible;
					dragDefaultBehavior = OnGetTarget(control, args, out target, out propertyName, out canDropObjects);
					if ((8 & (int)dragDefaultBehavior) != 0 && canDropObjects != 0)
					{
						// A Move onto a target with a non-null property name is carried out as a
						// Link.
						if (DragDropEffects.Move == args.Effect && propertyName != null)
						{
							args.Effect = DragDropEffects.Link;
						}
						control.Focus();
						// Root objects are resolved again for the chosen target before dropping.
						targetHandles = DropObjects(target, propertyName, GetRootObjectInfosDeviceSpecific(target, (Type)null), args.Effect, canDropObjects);
					}
				}
			}
			finally
			{
				Cursor.Current = current;
				OnDragDropFinished(control, targetHandles, args.Effect);
				if (dragImage != null && dragImage.DragStarted)
				{
					dragImage.DragLeave(control);
					dragImage.DragEnd();
				}
				ProjectMerger.ReleaseFormatterCache(base.DataObject, base.TargetContext);
			}
		}

		/// <summary>
		/// Without subscribers, the current image and the default behavior are returned unchanged.
		/// After the handler runs, a Link effect that the source does not allow is replaced by
		/// Move.
		/// </summary>
		protected virtual DragDefaultBehavior OnGetTarget(Control control, DragEventArgs dragEventArgs, out DragImage targetDragImage)
		{
			DragDefaultBehavior defaultBehavior = ProjectMergerEventArgs.DefaultDefaultBehavior;
			targetDragImage = dragImage;
			if (dragEventArgs == null)
			{
				throw new ArgumentNullException("dragEventArgs");
			}
			if (this.GetTargetEvent == null)
			{
				return defaultBehavior;
			}
			GetTargetEventArgs getTargetEventArgs = new GetTargetEventArgs(this, control, dragEventArgs, dragImage);
			this.GetTargetEvent(this, getTargetEventArgs);
			targetDragImage = getTargetEventArgs.DragImage;
			defaultBehavior = getTargetEventArgs.DefaultBehavior;
			if (dragEventArgs.Effect == DragDropEffects.Link && (dragEventArgs.Effect & dragEventArgs.AllowedEffect) == 0)
			{
				dragEventArgs.Effect = DragDropEffects.Move;
			}
			return defaultBehavior;
		}

		/// <summary>
		/// Drop-time variant. Without subscribers, the target is Empty and the placement
		/// Impossible, so HandleDragDrop performs no drop.
		/// </summary>
		protected virtual DragDefaultBehavior OnGetTarget(Control control, DragEventArgs dragEventArgs, out HmiObjectHandle target, out string propertyName, out CanPasteResults canDropObjects)
		{
			DragDefaultBehavior defaultBehavior = ProjectMergerEventArgs.DefaultDefaultBehavior;
			target = HmiObjectHandle.Empty;
			propertyName = string.Empty;
			canDropObjects = CanPasteResults.Impossible;
			if (dragEventArgs == null)
			{
				throw new ArgumentNullException("dragEventArgs");
			}
			if (this.GetTargetEvent == null)
			{
				return defaultBehavior;
			}
			GetTargetEventArgs getTargetEventArgs = new GetTargetEventArgs(this, control, dragEventArgs, dragImage);
			this.GetTargetEvent(this, getTargetEventArgs);
			target = getTargetEventArgs.Target;
			propertyName = getTargetEventArgs.PropertyName;
			canDropObjects = getTargetEventArgs.CanDropObjects;
			defaultBehavior = getTargetEventArgs.DefaultBehavior;
			if (dragEventArgs.Effect == DragDropEffects.Link && (dragEventArgs.Effect & dragEventArgs.AllowedEffect) == 0)
			{
				dragEventArgs.Effect = DragDropEffects.Move;
			}
			return defaultBehavior;
		}

		/// <summary>
		/// Lets the host replace the drag image and the default behavior; with no subscriber, the
		/// current image is kept.
		/// </summary>
		protected virtual DragDefaultBehavior OnDragEnter(Control control, DragEventArgs dragEventArgs, out DragImage targetDragImage)
		{
			DragDefaultBehavior defaultBehavior = ProjectMergerEventArgs.DefaultDefaultBehavior;
			targetDragImage = dragImage;
			if (DragEnterEvent != null)
			{
				ProjectMergerDragEventArgs projectMergerDragEventArgs = new ProjectMergerDragEventArgs(this, control, dragEventArgs, dragImage);
				DragEnterEvent(this, projectMergerDragEventArgs);
				targetDragImage = projectMergerDragEventArgs.DragImage;
				defaultBehavior = projectMergerDragEventArgs.DefaultBehavior;
			}
			return defaultBehavior;
		}

		protected virtual void OnDragLeave(Control control)
		{
			if (DragLeaveEvent != null)
			{
				ProjectMergerEventArgs projectMergerEventArgs = new ProjectMergerEventArgs(this, control);
				DragLeaveEvent(this, projectMergerEventArgs);
			}
		}

		protected virtual DragDefaultBehavior OnDragOver(Control control, DragEventArgs dragEventArgs, out DragImage targetDragImage)
		{
			DragDefaultBehavior defaultBehavior = ProjectMergerEventArgs.DefaultDefaultBehavior;
			targetDragImage = dragImage;
			if (DragOverEvent != null)
			{
				ProjectMergerDragEventArgs projectMergerDragEventArgs = new ProjectMergerDragEventArgs(this, control, dragEventArgs, dragImage);
				DragOverEvent(this, projectMergerDragEventArgs);
				targetDragImage = projectMergerDragEventArgs.DragImage;
				defaultBehavior = projectMergerDragEventArgs.DefaultBehavior;
			}
			return defaultBehavior;
		}

		/// <summary>
		/// targetHandles stays null unless a handler sets it. HandleDragDrop reports it as is
		/// unless the built-in drop replaces it.
		/// </summary>
		protected virtual DragDefaultBehavior OnDragDrop(Control control, DragEventArgs dragEventArgs, out IList targetHandles)
		{
			DragDefaultBehavior result = ProjectMergerEventArgs.DefaultDefaultBehavior;
			targetHandles = null;
			if (DragDropEvent != null)
			{
				DragDropEventArgs dragDropEventArgs = new DragDropEventArgs(this, control, dragEventArgs, dragImage);
				DragDropEvent(this, dragDropEventArgs);
				result = dragDropEventArgs.DefaultBehavior;
				targetHandles = dragDropEventArgs.TargetHandles;
			}
			return result;
		}

		/// <summary>
		/// The finish event is raised even when the drop did nothing; in that case the handles are
		/// null.
		/// </summary>
		protected virtual void OnDragDropFinished(Control control, IList targetHandles, DragDropEffects effect)
		{
			DragDropFinishedEventArgs dragDropFinishedEventArgs = new DragDropFinishedEventArgs(this, control, targetHandles, effect);
			if (DragDropFinishedEvent != null)
			{
				DragDropFinishedEvent(this, dragDropFinishedEventArgs);
			}
		}

		/// <summary>
		/// Walks up from childHandle, comparing each node's parent with the parent's handle, so it
		/// returns true when parent is an ancestor of childHandle. Stops at an empty handle or an
		/// object that cannot be resolved. Example: for A above B above C, IsChildOf(C, A) checks
		/// C's parent B, then B's parent A, and returns true.
		/// </summary>
		private bool IsChildOf(HmiObjectHandle childHandle, IHmiObject parent)
		{
			bool result = false;
			HmiObjectHandle hmiObjectHandle = childHandle;
			while (!hmiObjectHandle.IsEmpty && !result)
			{
				IHmiObject hmiBaseObject = hmiObjectHandle.GetHmiBaseObject();
				if (hmiBaseObject == null)
				{
					break;
				}
				result = hmiBaseObject.Parent == parent.Handle;
				hmiObjectHandle = hmiBaseObject.Parent;
			}
			return result;
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Releases the mediator if one exists. A second call does nothing, since the field is then
		/// null.
		/// </summary>
		private void Dispose(bool disposing)
		{
			if (disposing && m_ControlDragDropEventMediator != null)
			{
				m_ControlDragDropEventMediator.Dispose();
				m_ControlDragDropEventMediator = null;
			}
		}
	}
}
