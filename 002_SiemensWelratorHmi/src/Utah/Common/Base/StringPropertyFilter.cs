/*
 * Builds a query condition that requires every stored property to equal its string value. The
 * name/value pairs are fixed at construction in a private hashtable. GetFilterExpression resolves
 * each name against the manager's object type and joins the equality checks with logical AND. No
 * iterators or start objects are supplied. Matching a single object and cloning are left to
 * subclasses.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Automation.ObjectFrame.Filter;
using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public abstract class StringPropertyFilter : IMemberSelectorFilter, ICloneable
    {
        private IHmiObjectMemberSelector memberSelector;
        private System.Collections.IDictionary properties;

        public abstract object Clone();
        public abstract bool MatchesFilter(IHmiObject hmiObject);

        protected StringPropertyFilter(string propertyName, string value)
        {
            properties = new System.Collections.Hashtable();
            properties[propertyName] = value;
        }
        protected StringPropertyFilter(System.Collections.IDictionary properties)
        {

            // Copies the caller's dictionary so that later changes to it do not reach the filter;
            // null gives an empty set.
            this.properties = (properties != null) ? new System.Collections.Hashtable(properties) : new System.Collections.Hashtable();


        }
        public System.Collections.IDictionary Properties
        {
            get { return this.properties; }

        }
        public IHmiObjectMemberSelector MemberSelector
        {
            get { return this.memberSelector; }
            set { this.memberSelector = value; }
        }

        public bool IterateOverSpecificTypes()
        {
            return false;
        }

        public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            FilterExpression expression = null;
            if (manager == null)
            {
                throw new System.ArgumentNullException("manager");
            }
            IObjectTypeInfo peObjectTypeInfo = manager.ManagerInfo.PeObjectTypeInfo;
            foreach (System.Collections.DictionaryEntry entry in this.properties)
            {
                // Each key must name an attribute of the manager's object type, and both keys and
                // values are cast to string.
                IAttributeInfo attributeInfo = MemberSelectorHelpers.GetAttributeInfo(peObjectTypeInfo, (string)entry.Key);
                EqualExpression expressionIn = new EqualExpression(new AttributeReferenceExpression(attributeInfo, iterator), new ConstantExpression((string)entry.Value));
                // Folds the pairs in the hashtable's enumeration order. With keys A and B the
                // result is And(Eq(A), Eq(B)), and with no pairs the method returns null.
                expression = (expression == null) ? ((FilterExpression)expressionIn) : new LogicalAndExpression(expression, expressionIn);
            }
            return expression;
        }

        public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
        {
            return null;
        }

        public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }
    }
}
