/*
 * Matches HMI objects whose handle equals one of a held list of handles, and derives iterators and
 * start objects from the core objects behind those handles. The list is replaced only through
 * SetHandle, which notifies the member selector when the set of handles really differs.
 * GetFilterExpression adds no query term, so matching rests on MatchesFilter and the iterators.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Iterator = Siemens.Automation.ObjectFrame.Filter.Iterator;
using ICoreObject=Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	using System;
    using System.Collections;

    public class HmiObjectHandleFilter : IMemberSelectorFilter, ICloneable
	{

		public HmiObjectHandleFilter(HmiObjectHandle handle)
		{
			handles = new HmiObjectHandleList();
			handles.Add(handle);
		}

		public HmiObjectHandleFilter(IHmiObjectHandleList handles)
		{
			this.handles = handles;
		}

		public IHmiObjectHandleList Handles
		{
			get
			{
				return handles;
			}
			// Counts the new list as a change if nullness differs, the count differs, or a new
			// handle is missing from the old list. Order is ignored: old [A, B] with new [B, A]
			// leaves the field untouched and raises no notification, while new [A, C] replaces it.
			// Duplicates are not weighed, so new [A, A] also counts as unchanged.
			private set
			{
				bool result = (handles != null) ^ (value != null);

				if (!result && handles != null)
				{
					if (value == null)
					{
						throw new ArgumentNullException("value");
					}
					result = handles.Count != value.Count;
					for (int i = 0; i < value.Count && !result; i++)
					{
						HmiObjectHandle handle = value[i];
						bool found = false;
						for (int j = 0; j < handles.Count && !found; j++)
						{
							found = (handle == handles[j]);
						}
						result = !found;
					}
				}
				if (result)
				{
					handles = value;
					if (memberSelector != null)
					{
						memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
					}
				}
			}
		}

		public void SetHandle(HmiObjectHandle handle)
		{
			HmiObjectHandleList newHandles = new HmiObjectHandleList();
			newHandles.Add(handle);
			this.Handles = newHandles;
		}


		#region ICloneable Members

		/// <summary>
		/// The clone gets its own copy of the handle list but no member selector.
		/// </summary>
		public virtual object Clone()
		{
			return new HmiObjectHandleFilter(new HmiObjectHandleList((IList)handles, 0, handles.Count));
		}

		#endregion

		#region IMemberSelectorFilter Members

		public IHmiObjectMemberSelector MemberSelector
		{
			get { return memberSelector; }
			set
			{
				memberSelector = value;
			}
		}

		/// <summary>
		/// GetHandle maps a null object to HmiObjectHandle.Empty, so a null object matches only if
		/// the list holds an empty handle.
		/// </summary>
		public bool MatchesFilter(IHmiObject hmiObject)
		{
			if (handles != null)
			{
				for (int i = 0; i < handles.Count; i++)
				{
					HmiObjectHandle handle = handles[i];
					HmiObjectHandle otherHandle = GetHandle(hmiObject);
					if (handle == otherHandle)
					{
						return true;
					}
				}
			}

			return false;
		}

		public bool IterateOverSpecificTypes()
		{
			bool interateTypes = false;
			for (int i = 0; i < handles.Count; i++)
			{
				// Check validity of the handle
				if (handles[i] != HmiObjectHandle.Empty)
				{
					interateTypes = true;
					break;
				}
			}
			return interateTypes;
		}

		public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
		{
			// none
			return null;
		}

		/// <summary>
		/// Only the first non-empty handle is used. Its core object's type gives a TypeIterator.
		/// When a manager is given, a RelationIterator from that type to the manager's type is
		/// added ahead of it. An empty list returns null, while a list of only empty handles
		/// returns an empty list.
		/// </summary>
		public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
		{
			if (handles.Count <= 0)
			{
				return null;
			}

			IList<Iterator> result = new List<Iterator>();
			HmiObjectHandle handle = handles[0];
			for (int i = 1; i < handles.Count && handle.IsEmpty; i++)
			{
				handle = handles[i];
			}
			if (!handle.IsEmpty)
			{
				IObjectTypeInfo typeInfo = handle.CoreObject.GetObjectType();
				Iterator typeIterator = new TypeIterator(typeInfo, true, true);
				if (manager != null)
				{
					IRelationInfo relationInfo = typeInfo.GetBestMatchingRelation(manager.ManagerInfo.PeObjectTypeInfo, RelationRole.Target);
					Iterator relationIterator = new RelationIterator(typeIterator, relationInfo, new IObjectTypeInfo[] { manager.ManagerInfo.PeObjectTypeInfo });
					result.Add(relationIterator);
				}
				result.Add(typeIterator);
			}
			return result;
		}

		/// <summary>
		/// Handles whose core object is null are left out.
		/// </summary>
		public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
		{
			IList<ICoreObject> result = new List<ICoreObject>();
			for (int i = 0; i < handles.Count; i++)
			{
				// Check validity of the handle
				ICoreObject ob = handles[i].CoreObject;
				if (ob != null)
				{
					result.Add(ob);
				}
			}
			return result;
		}

		#endregion

		protected virtual HmiObjectHandle GetHandle(IHmiObject hmiObject)
		{
			if (hmiObject == null)
			{
				return HmiObjectHandle.Empty;
			}
			return hmiObject.Handle;
		}

		protected virtual string PropertyName
		{
			get
			{
				return "Handle";
			}
		}

		private IHmiObjectMemberSelector memberSelector;
		private IHmiObjectHandleList handles;
	}
}
