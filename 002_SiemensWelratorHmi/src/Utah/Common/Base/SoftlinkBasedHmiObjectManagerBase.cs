/*
 * Abstract base for managers of softlink-based HMI objects: the constructor records the managed
 * HMI type with information from the project info pool, and Attach must supply a context before
 * the service properties or ResolveReference are used, since they all read it. Detach clears that
 * context again. Most IHmiObjects and collection members throw NotSupportedException. The working
 * path is CreateBusinessLogicObject, which asks the derived class's CreateBusinessLogic for an
 * object and then binds it to the softlink, this manager and the device. Static property lookups
 * are routed to the virtual DoGetStaticPropertyValue so derived managers can answer them.
 */
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Dynamics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using System;
using System.Collections.Generic;
using Siemens.Welrator.Hmi.Utah.Common;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using HmiCommonServices		= Siemens.Automation.CommonServices;
using DomSvc			= Siemens.Automation.DomainServices;
using Project			= Siemens.Welrator.Hmi.Utah.Project;
using Device			= Siemens.Welrator.Hmi.Utah.Device;
using System.Linq;
using Siemens.Welrator.Hmi.Utah.Project;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using System.Windows.Forms;
using Siemens.Welrator.HwConfiguration.Hmi.Model;
using SystemDiagnosis						= Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using Basics								= Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;

namespace Siemens.Welrator.Hmi.Utah.Common.Base {
	/// <summary>
	///  An abstract base class that implements much of the default behavior
	/// expected of an HMI object manager that manages HMI objects based on
	/// SoftlinkBasedHmiObjectBase. The only implemented default for the class
	/// is that it handles HMI objects that have unique names. In the case
	/// of UTAH such objects have a single root in the hierarchy. For HMI
	/// objects that don't have unique names, the default behaviors of the
	/// methods in the class must be overridden.
	/// </summary>
	public abstract class SoftlinkBasedHmiObjectManagerBase  : Siemens.Welrator.Hmi.Utah.Common.IHmiSoftlinkBusinessLogicManager, IManager, ILoadable, IHmiObjects, IHmiObjectManagerCollections, IExtendedServiceProvider {
		/// <summary>
		/// Set once in the constructor and returned by the ManagerInfo and HmiType members, so it
		/// does not change over the manager's lifetime.
		/// </summary>
		private readonly IHmiObjectManagerInfo s_ManagerInfo;
		/// <summary>
		/// Null until Attach and again after Detach. Every IExtendedServiceProvider member and
		/// ResolveReference dereference it, so using them outside that window raises
		/// NullReferenceException.
		/// </summary>
		private IContext	m_context;

		protected SoftlinkBasedHmiObjectManagerBase(System.Type hmiType) {
			// The manager info pairs the given type with the manager information the project info
			// pool holds for that same type.
			s_ManagerInfo = new HmiObjectManagerInfo(hmiType, Project.InfoPool.Instance.GetManagerInformation(hmiType));
		}

		/// <summary>
		/// Implemented explicitly and not virtual, so a derived manager would have to re-implement
		/// IManager to report anything other than true.
		/// </summary>
		bool IManager.HasUniqueNames {
			get { return true; }
		}

		//ServiceContainer<IExtendedServiceProvider>

		Siemens.Welrator.Hmi.Utah.Device.IDeviceProxyService IExtendedServiceProvider.DeviceProxyService {
			// Each service property below forwards to the same member of the attached context;
			// none caches the service.
			get { return m_context.DeviceProxyService; }
		}

		Siemens.Automation.ObjectFrame.NameService.INameService IExtendedServiceProvider.PeNameService {
			get { return m_context.PeNameService; }
		}

		IFormatterService IExtendedServiceProvider.FormatterService {
			get { return m_context.FormatterService; }
		}

		Siemens.Welrator.Hmi.Utah.Dynamics.ICoreDynamicService IExtendedServiceProvider.DynamicService {
			get { return m_context.DynamicService; }
		}

		IManagerHost IExtendedServiceProvider.ManagerHost {
			get { return m_context.ManagerHost; }
		}

		Basics.Events.IEventManager IExtendedServiceProvider.EventManager {
			get { return m_context.EventManager; }
		}

		Siemens.Welrator.Hmi.Utah.Common.Services.ISuspendEventsService IExtendedServiceProvider.SuspendEventsService {
			get { return m_context.SuspendEventsService; }
		}

		IConfiguration IExtendedServiceProvider.ConfigurationService {
			get { return m_context.ConfigurationService; }
		}

		Automation.CommonServices.CommonObjectIdService.ICommonObjectIdService IExtendedServiceProvider.CommonObjectIdService {
			get { return m_context.CommonObjectIdService; }
		}

		//ServiceContainer<IExtendedServiceProvider> ~

		//IHmiObjects

		IHmiObjectManagerInfo IHmiObjects.ManagerInfo {
			get { return s_ManagerInfo; }
		}

		IContext IHmiObjects.Context {
			get { return m_context; }
		}

		System.Type IHmiObjects.HmiType {
			get { return s_ManagerInfo.HmiType; }
		}

		bool IHmiObjects.IsContainer {
			// Callers probing this get an exception rather than true or false.
			get { throw new System.NotSupportedException(); }
		}

		//IHmiObjects ~


		//ILoadable

		bool ILoadable.Attach(IContext context) {
			// The null check comes before the assignment, so a failed Attach leaves any earlier
			// context in place.
			if (context == null) throw new System.ArgumentNullException("context");

			m_context = context;

			// Attach reports success for every non-null context.
			return true;
		}

		void ILoadable.PostAttach() {
		}

		PreDetachResult ILoadable.PreDetach(bool canCloseQuery) {
			// Never vetoes closing, whatever canCloseQuery asks.
			return PreDetachResult.CanClose;
		}

		void ILoadable.Detach() {
			// Until the next Attach, the service properties and ResolveReference have no context
			// to work with.
			m_context = null;
		}

		//ILoadable ~

		//IHmiObjectManagerCollections

		IHmiObjectCollection IHmiObjectManagerCollections.GetHmiObjectCollection(HmiObjectHandle parent) {
			throw new System.NotSupportedException();
		}

		IHmiObjectCollection IHmiObjectManagerCollections.GetHmiObjectCollection(IHmiObjectMemberSelector memberSelector, bool returnBase) {
			throw new System.NotSupportedException();
		}

		int IHmiObjectManagerCollections.GetObjectCount(IHmiObjectMemberSelector memberSelector) {
			throw new System.NotSupportedException();
		}

		void IHmiObjectManagerCollections.InitializeCollectionParams(IHmiObjectCollectionParams collectionParams, CollectionUsage usage) {
			throw new System.NotSupportedException();
		}

		void IHmiObjectManagerCollections.ExtendForwardReferencesForLoad(IList<IRelationInfo> forwardReferences) {
			throw new System.NotSupportedException();
		}

		//IHmiObjectManagerCollections ~

		//IHmiObjects

		System.Type IHmiObjects.ResolveSubtypeString(string subType) {
			throw new System.NotSupportedException();
		}

		IAttributeSetInfo[] IHmiObjects.GetDefaultPreloadAttributeSets() {
			throw new System.NotSupportedException();
		}

		bool IHmiObjects.MapToCoreAttribute(string propertyName, out HmiAttributeInfo attributeInfo) {
			throw new System.NotSupportedException();
		}

		string IHmiObjects.MapToHmiPropertyName(string attributeSetName, string attributeName) {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.GetDefaultParent(IHmiObject refObject, string subtype) {
			// Both GetDefaultParent overloads report no default parent.
			return null;
		}

		IHmiObject IHmiObjects.GetDefaultParent(HmiObjectHandle refHandle, string subtype) {
			return null;
		}

		HmiObjectHandle IHmiObjects.GetNearestParent(IHmiObject anchorObject, string subType) {
			return ((IHmiObjects)this).GetDefaultParent(anchorObject, subType).Handle;
		}

		HmiObjectHandle IHmiObjects.GetNearestParent(IHmiObject anchorObject, HmiObjectHandle sourceHandle) {
			throw new System.NotSupportedException();
		}

		IBusinessLogicManagedObject IHmiObjects.CreateBLMO(short blmoTypeId, IHmiObject associatedHmiObject, object parent, int optionalIndex, string optionalString, bool extendedState, Automation.CommonServices.CommonObjectIdService.CommonObjectIdFormat format, Automation.CommonServices.CommonObjectIdService.Provider.ICommonObjectIdReader reader) {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.CreateHmiObject(HmiObjectHandle parent, CreateHmiObjectParameterObject parameters) {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.CreateTextualReference(HmiObjectHandle parent, string name, string subType) {
			throw new System.NotSupportedException();
		}

		bool IHmiObjects.SupportsTextualReference() {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.CopyHmiObject(IHmiObject source, HmiObjectHandle parent, CopyHmiObjectParameterObject parameters) {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.GetHmiObject(string name) {
			throw new System.NotSupportedException();
		}

		IHmiObject IHmiObjects.GetHmiObject(IHmiObject refObject, string name, bool returnBase) {
			throw new System.NotSupportedException();
		}

		HmiObjectHandle IHmiObjects.GetHmiObjectHandle(IHmiObject refObject, object identifier, string attributeSetName, string attributeName) {
			// Answers with the empty handle for every identifier instead of throwing, so callers
			// see "not found" rather than an error.
			return HmiObjectHandle.Empty;
		}

		System.Type IHmiObjects.GetDeviceProxyType(IHmiObject device, System.Type subType) {
			throw new System.NotSupportedException();
		}

		System.Type IHmiObjects.GetDeviceProxyType(System.Type deviceType, HmiApplicationRtId runtimeId, System.Type subType) {
			throw new System.NotSupportedException();
		}

		bool IHmiObjects.GetDeviceDefaultValue<T>(IHmiObject device, System.Type subType, string propertyName, out T value) {
			throw new System.NotSupportedException();
		}

		bool IHmiObjects.GetStaticPropertyValue<T>(IHmiObject refObject, System.Type type, string propertyName, out T value)
		{
			// Routed to the protected virtual hook because this explicit implementation cannot
			// itself be overridden.
			return DoGetStaticPropertyValue(refObject, type, propertyName, out value);
		}

		HmiObjectHandle IHmiObjects.ResolveReference(IHmiObject refObject, IHmiObject sourceObject) {
			// refObject is needed because the softlink is resolved against its core object and the
			// handle is built for its device.
			if (refObject == null) throw new System.ArgumentNullException("refObject");

			IHmiSoftlinkBusinessLogicObject sourceObjectAsSoftlinked = sourceObject as IHmiSoftlinkBusinessLogicObject;

			// A null sourceObject also fails this test, so it gets the ArgumentException, not
			// ArgumentNullException.
			if (sourceObject as IHmiSoftlinkBusinessLogicObject == null)
			{
				throw new System.ArgumentException("sourceObject is not a softlink based object.");
			}

			// The source object's own softlink performs the resolution relative to the referencing
			// object's core object.
			HmiSoftlink softlink = sourceObjectAsSoftlinked.Softlink.ResolveReference(refObject.CoreObject);

			// An unresolved reference yields the empty handle rather than an exception.
			if (softlink == null) {
				return HmiObjectHandle.Empty;
			} else {
				// The context turns the resolved softlink into a handle in the scope of
				// refObject's device, so this step needs an attached context.
				return m_context.GetHandle(softlink, refObject.Device);
			}
		}

		bool IHmiObjects.GetStaticPropertyValue<T>(System.Type deviceType, HmiApplicationRtId runtimeId, System.Type subType, string propertyName, out T value) {
			throw new System.NotSupportedException();
		}

		System.ComponentModel.PropertyDescriptorCollection IHmiObjects.GetDeviceDependentProperties(IHmiObject device, System.Type subType) {
			throw new System.NotSupportedException();
		}

		System.ComponentModel.PropertyDescriptorCollection IHmiObjects.GetDeviceIndependentProperties(System.Type type) {
			throw new System.NotSupportedException();
		}

		System.Type IHmiObjects.GetStorageDefaultsProxyType(HmiObject o) {
			throw new System.NotSupportedException();
		}

		IDictionary<string, object> IHmiObjects.GetDeviceDefaults(IHmiObject device, System.Type subType) {
			throw new System.NotSupportedException();
		}

		IHmiObjectCollection IHmiObjects.GetHmiObjectCollection(string[] names) {
			throw new System.NotSupportedException();
		}

		IMemberSelectorFilter IHmiObjects.GetMemberSelectorFilter(string type, object[] parameters) {
			throw new System.NotSupportedException();
		}

		bool IHmiObjects.MatchesInstanceFilter(IHmiObject device, ICoreObject coreObject) {
			throw new System.NotSupportedException();
		}

		//IHmiObjects ~

		IBusinessLogicObject IHmiObjects.CreateEmptyBusinessLogicObject() {
			throw new System.NotSupportedException();
		}

		public IHmiSoftlinkBusinessLogicObject CreateBusinessLogicObject(HmiSoftlink softlink, IHmiObject device) {
			// The result stays null if softlink is null or the derived factory returns null;
			// callers must handle a null return.
			SoftlinkBasedHmiObjectBase businessLogic = null;
			if (softlink != null) {
				businessLogic = CreateBusinessLogic(softlink, device);
				if (businessLogic != null) {
					// Setup happens only after creation succeeds and before the object is
					// returned, so callers receive it already linked to its softlink, this manager
					// and the device.
					businessLogic.SetupBusinessLogic(softlink, this, device);
				}
			}
			return businessLogic;
		}

		/// <summary>
		/// Factory supplied by each derived manager; it is called only with a non-null softlink,
		/// and a null return is passed through by CreateBusinessLogicObject without setup.
		/// </summary>
		protected abstract SoftlinkBasedHmiObjectBase CreateBusinessLogic(HmiSoftlink softlink, IHmiObject device);

		/// <summary>
		/// Method to be overridden by derived classes that manage HMI types
		/// </summary>
		/// <typeparam name="T">Type of the property</typeparam>
		/// <param name="refObject">The reference object</param>
		/// <param name="type">Type of the object to get the property from</param>
		/// <param name="propertyName">The name of the property</param>
		/// <param name="value">The value of the property</param>
		protected virtual bool DoGetStaticPropertyValue<T>(IHmiObject refObject, System.Type type, string propertyName, out T value)
		{
			// Default answer: value is default(T) and false signals that no static value is known,
			// e.g. 0 and false for T = int.
			value = default(T);
			return false;
		}
	}
}
