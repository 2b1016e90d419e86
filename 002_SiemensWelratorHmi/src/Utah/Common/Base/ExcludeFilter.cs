/*
 * Filters HMI objects on three tri-state flags: deleted, internal and prototype. A True setting
 * drops objects whose flag is set, False keeps only objects whose flag is set, and Undefined
 * leaves that flag unchecked. MatchesFilter applies the settings in memory, while
 * GetFilterExpression turns them into core-attribute query terms joined with AND. Changing a
 * setting notifies the attached member selector.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    using Siemens.Automation.ObjectFrame;
    using Siemens.Automation.ObjectFrame.Filter;
    using System;

    public class ExcludeFilter : IMemberSelectorFilter, ICloneable
    {
        private IHmiObjectMemberSelector memberSelector;
        private BoolOrUndefined excludeDeleted;
        private BoolOrUndefined excludeInternal;
        private BoolOrUndefined excludePrototypes;

        public ExcludeFilter(BoolOrUndefined excludeDeleted, BoolOrUndefined excludeInternal, BoolOrUndefined excludePrototypes)
        {
            this.excludeDeleted = excludeDeleted;
            this.excludeInternal = excludeInternal;
            this.excludePrototypes = excludePrototypes;
        }

        /// <summary>
        /// Here false maps to Undefined, not to False. A false argument therefore leaves that flag
        /// unchecked instead of requiring the flag to be set.
        /// </summary>
        public ExcludeFilter(bool excludeDeleted, bool excludeInternal, bool excludePrototypes)
        {
            this.excludeDeleted = excludeDeleted ? BoolOrUndefined.True : BoolOrUndefined.Undefined;
            this.excludeInternal = excludeInternal ? BoolOrUndefined.True : BoolOrUndefined.Undefined;
            this.excludePrototypes = excludePrototypes ? BoolOrUndefined.True : BoolOrUndefined.Undefined;
        }

        public BoolOrUndefined ExcludeDeleted
        {
            get
            {
                return this.excludeDeleted;
            }
            // The selector is notified only when the value really changes and a selector is
            // attached. The other two setters follow the same rule.
            set
            {
                if (this.excludeDeleted != value)
                {
                    this.excludeDeleted = value;
                    if (this.memberSelector != null)
                    {
                        this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                    }
                }
            }
        }

        public BoolOrUndefined ExcludeInternal
        {
            get
            {
                return this.excludeInternal;
            }
            set
            {
                if (this.excludeInternal != value)
                {
                    this.excludeInternal = value;
                    if (this.memberSelector != null)
                    {
                        this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                    }
                }
            }
        }

        public BoolOrUndefined ExcludePrototypes
        {
            get
            {
                return this.excludePrototypes;
            }
            set
            {
                if (this.excludePrototypes != value)
                {
                    this.excludePrototypes = value;
                    if (this.memberSelector != null)
                    {
                        this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
                    }
                }
            }
        }

        /// <summary>
        /// The clone copies the three settings but not the member selector. It raises no change
        /// notifications until a selector is assigned.
        /// </summary>
        public object Clone()
        {
            return new ExcludeFilter(this.excludeDeleted, this.excludeInternal, this.excludePrototypes);
        }

        public IHmiObjectMemberSelector MemberSelector
        {
            get
            {
                return this.memberSelector;
            }
            set
            {
                this.memberSelector = value;
            }
        }

        /// <summary>
        /// The checks run in the order deleted, internal, prototype, and each later check runs only
        /// while the earlier ones passed. Example: with ExcludeDeleted True and ExcludeInternal
        /// False, a deleted object fails at the first check. A live object that is not internal
        /// passes the first check and fails the second.
        /// </summary>
        public bool MatchesFilter(IHmiObject hmiObject)
        {
            bool flag = true;
            IHmiObjectState state = hmiObject as IHmiObjectState;
            if (BoolOrUndefined.True == this.excludeDeleted)
            {
                flag = !state.IsDeleted;
            }
            else if (this.excludeDeleted == BoolOrUndefined.False)
            {
                flag = state.IsDeleted;
            }
            if (hmiObject == null)
            {
                throw new ArgumentNullException("hmiObject");
            }
            if (flag)
            {
                if (BoolOrUndefined.True == this.excludeInternal)
                {
                    flag = !hmiObject.IsInternal;
                }
                else if (this.excludeInternal == BoolOrUndefined.False)
                {
                    flag = hmiObject.IsInternal;
                }
            }
            if (flag)
            {
                if (BoolOrUndefined.True == this.excludePrototypes)
                {
                    flag = !state.IsPrototype;
                }
                else if (this.excludePrototypes == BoolOrUndefined.False)
                {
                    flag = state.IsPrototype;
                }
            }
            return flag;
        }

        public bool IterateOverSpecificTypes()
        {
            return false;
        }

        /// <summary>
        /// Builds the query term for one flag. Undefined yields "flag equals true OR flag equals
        /// false", and False yields "flag equals true". True yields null, so an excluded flag adds
        /// no term to the query and is applied only by MatchesFilter.
        /// </summary>
        private FilterExpression InternalGetFilterExpression(IHmiObjects manager, Iterator iterator, string flagName, BoolOrUndefined boolOrUndefined)
        {
            FilterExpression expression = null;
            if (BoolOrUndefined.Undefined == boolOrUndefined)
            {
                EqualExpression expression2 = new EqualExpression(new AttributeReferenceExpression(manager.Context.PeCoreContext, typeof(ICoreAttributes), flagName, iterator), new ConstantExpression(true));
                EqualExpression expression3 = new EqualExpression(new AttributeReferenceExpression(manager.Context.PeCoreContext, typeof(ICoreAttributes), flagName, iterator), new ConstantExpression(false));
                return new LogicalOrExpression(expression2, expression3);
            }
            if (boolOrUndefined == BoolOrUndefined.False)
            {
                expression = new EqualExpression(new AttributeReferenceExpression(manager.Context.PeCoreContext, typeof(ICoreAttributes), flagName, iterator), new ConstantExpression(true));
            }
            return expression;
        }

        /// <summary>
        /// Joins the three per-flag terms with AND, skipping any that are null. Example: Deleted
        /// True, Internal Undefined and Prototype False give (IsInternal = true OR IsInternal =
        /// false) AND IsPrototype = true. If all three settings are True, the result is null.
        /// </summary>
        public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
        {
            FilterExpression left = this.InternalGetFilterExpression(manager, iterator, "IsDeleted", this.excludeDeleted);
            FilterExpression right = this.InternalGetFilterExpression(manager, iterator, "IsInternal", this.excludeInternal);
            left = (right != null) ? ((left != null) ? new LogicalAndExpression(left, right) : right) : left;
            right = this.InternalGetFilterExpression(manager, iterator, "IsPrototype", this.excludePrototypes);
            return ((right != null) ? ((left != null) ? new LogicalAndExpression(left, right) : right) : left);
        }

        /// <summary>
        /// Supplies no iterators and no start objects; both methods return null.
        /// </summary>
        public System.Collections.Generic.IList<Automation.ObjectFrame.Filter.Iterator> GetIterators(IHmiObjects manager, Automation.ObjectFrame.Filter.Iterator iterator)
        {
            return null;
        }

        public System.Collections.Generic.IList<ICoreObject> GetStartObjects(IHmiObjects manager)
        {
            return null;
        }
    }
}
