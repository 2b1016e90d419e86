/*
 * Enumerates items from a core enumerator and replaces each non-empty handle whose PeSubType is
 * "ScreenModuleView" with the inner object its base object resolves for the stored referencing
 * object and relation name; all other items pass through unchanged.
 */
using System.Collections;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Collections
{
	//should only be used internally by classes of the Domain Model
	internal class HmiObjectHandleEnumerator : CoreEnumeratorWrapper<HmiObjectHandle>
	{
		private readonly IHmiObject m_ReferencingObject;
		private readonly string m_RelationName;

		internal HmiObjectHandleEnumerator(IEnumerator coreEnumerator, IHmiObject device, IHmiObject referencingObject, string relationName)
			: base(coreEnumerator, device, true)
		{
			m_ReferencingObject = referencingObject;
			m_RelationName = relationName;
		}

		protected override object GetCurrent()
		{
			object current = base.GetCurrent();
			HmiObjectHandle handle = current as HmiObjectHandle;
			if (!HmiObjectHandle.IsNullOrEmpty(handle) && "ScreenModuleView".Equals(handle.PeSubType))
			{
				IHmiInstanceAccess instanceAccess = (handle.GetHmiBaseObject() as IHmiInstanceAccess);
				// If the base object does not implement IHmiInstanceAccess, the handle itself is
				// returned instead of an inner object.
				if (instanceAccess != null)
				{
					current = instanceAccess.GetReferencedInnerObject(m_ReferencingObject, m_RelationName);
				}
			}
			return current;
		}
	}
}
