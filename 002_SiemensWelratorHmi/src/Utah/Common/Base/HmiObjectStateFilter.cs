/*
 * Filters HMI objects by required values of state flags, held in a dictionary from HmiObjectStates
 * to bool. MatchesFilter compares the flags in memory, and GetFilterExpression builds an AND of
 * core-attribute equality terms. Both evaluate only IsConstant and IsUndeletable; other keys
 * always pass.
 */
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Automation.ObjectFrame.Meta;
using Iterator = Siemens.Automation.ObjectFrame.Filter.Iterator;
using ICoreObject=Siemens.Automation.ObjectFrame.ICoreObject;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using System;
    using System.Collections.Generic;

	public class HmiObjectStateFilter : IMemberSelectorFilter, ICloneable
	{

		#region Construction and Destruction
		public HmiObjectStateFilter(HmiObjectStates state, bool value)
		{
			m_States = new Dictionary<HmiObjectStates, bool>();
			m_States[state] = value;
		}

		/// <summary>
		/// The dictionary is copied, so later changes to the caller's dictionary do not affect this
		/// filter. A null argument gives an empty filter.
		/// </summary>
		public HmiObjectStateFilter(IDictionary<HmiObjectStates, bool> states)
		{
			m_States = states != null ? new Dictionary<HmiObjectStates, bool>(states) : new Dictionary<HmiObjectStates, bool>();
		}

		#endregion Construction and Destruction

		#region Public Properties
		/// <summary>
		/// Returns the live dictionary, so changes made through it or through SetState alter
		/// matching at once. Neither path notifies the member selector.
		/// </summary>
		public IDictionary<HmiObjectStates, bool> States
		{
			get
			{
				return m_States;
			}
		}
		#endregion Public Properties

		#region Interface methods
		public void SetState(HmiObjectStates state, bool value)
		{
			m_States[state] = value;
		}
		#endregion Interface methods

		#region ICloneable Members

		public object Clone()
		{
			return new HmiObjectStateFilter(m_States);
		}

		#endregion

		#region IMemberSelectorFilter Members

		public IHmiObjectMemberSelector MemberSelector
		{
			get { return m_MemberSelector; }
			set { m_MemberSelector = value; }
		}

		/// <summary>
		/// For keys other than the two handled ones, the compared value stays equal to the required
		/// value, so those keys always match. Objects that are not IHmiObjectState pass, and so
		/// does any object when the dictionary is empty. Example: {IsConstant: true, IsUndeletable:
		/// false} against a constant, undeletable object fails on the IsUndeletable entry.
		/// </summary>
		public bool MatchesFilter(IHmiObject hmiObject)
		{
			if (hmiObject == null)
			{
				throw new ArgumentNullException("hmiObject");
			}

			bool result = true;
			IHmiObjectState state = hmiObject as IHmiObjectState;
			if (state != null)
			{
				foreach (KeyValuePair<HmiObjectStates, bool> pair in m_States)
				{
					bool cmpValue = pair.Value;
					switch (pair.Key)
					{
						case HmiObjectStates.IsConstant:
							// Check if the object is constant
							cmpValue = hmiObject.IsConstant;
							break;
						case HmiObjectStates.IsUndeletable:
							// Check if the object is undeletable
							cmpValue = hmiObject.IsUndeletable;
							break;
					}

					// Compare the given Filter state and the value of this object
					result = pair.Value == cmpValue;

					// Exit loop if an attribute does not match
					if (!result)
					{
						break;
					}
				}
			}

			return result;
		}

		public bool IterateOverSpecificTypes()
		{
			return false;
		}

		/// <summary>
		/// An empty dictionary returns null before the manager is checked. A dictionary holding
		/// only unhandled keys also gives null.
		/// </summary>
		public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
		{
			if (m_States.Count == 0)
			{
				return null;
			}

			if (manager == null)
			{
				throw new ArgumentNullException("manager");
			}

			FilterExpression result = null;
			foreach (KeyValuePair<HmiObjectStates, bool> pair in m_States)
			{
				string coreAttributeName = null;
				switch (pair.Key)
				{
					case HmiObjectStates.IsConstant:
						coreAttributeName = "IsConstant";
						break;
					case HmiObjectStates.IsUndeletable:
						coreAttributeName = "IsUndeletable";
						break;
					default:
						break;
				}
				if (coreAttributeName != null)
				{
					FilterExpression expression = new EqualExpression(
						new AttributeReferenceExpression(manager.Context.PeCoreContext, typeof(Automation.ObjectFrame.ICoreAttributes), coreAttributeName, iterator),
						new ConstantExpression(pair.Value));
					result = result != null ? new LogicalAndExpression(result, expression) : expression;
				}
			}
			return result;
		}

		public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
		{
			return null;
		}

		public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
		{
			return null;
		}

		#endregion

		private IHmiObjectMemberSelector m_MemberSelector;
		private IDictionary<HmiObjectStates, bool> m_States;
	}
}
