using System;
using System.Collections.Generic;
using System.Collections;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Filters objects by their Name, compared case-insensitively against one or more names.
    /// </summary>
    public class NameFilter : TextFilter
    {
        public NameFilter(string name)
            : base(name)
        {
        }


        /// <summary>
        /// Class to filter the name of the hmi object
        /// </summary>
        /// <param name="names">Object has to match one of these names to be returned.</param>
        public NameFilter(IList names)
            : base(names)
        {
        }


        #region ICloneable Members
        /// <summary>
        /// The clone has no owning selector, and its list is normalized again from the current
        /// texts.
        /// </summary>
        public override Object Clone()
        {
            return new NameFilter(this.Texts);
        }
        #endregion
        protected override string PropertyName
        {
            get
            {
                return "Name";
            }
        }
        protected override string GetText(IHmiObject hmiObject)
        {
            if (hmiObject == null)
            {
                return null;
            }
            return hmiObject.Name;
        }
    }
}
