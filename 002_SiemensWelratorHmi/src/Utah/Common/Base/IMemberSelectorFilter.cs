/*
 * Declares a cloneable filter bound to a member selector; it tests single HMI objects and, for a
 * given manager, supplies a filter expression, iterators and start objects for a query.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Filter;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
	public interface IMemberSelectorFilter : ICloneable
	{
		IHmiObjectMemberSelector MemberSelector { get; set; }
		
		bool MatchesFilter(IHmiObject hmiObject);

		bool IterateOverSpecificTypes();

		FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator);

		IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator);
		
		IList<ICoreObject> GetStartObjects(IHmiObjects manager);
	}
}
