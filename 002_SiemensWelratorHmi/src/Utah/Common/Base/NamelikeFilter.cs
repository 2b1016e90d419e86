using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Services;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Filters browsables that match the pattern of the reference device name.
    /// Offers selection and command filter mechanisms based upon a SQL-like
    /// filter mechanism.
    /// </summary>
    public class NameLikeFilter : LikeFilter, IBrowsingFilter
    {
        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="pattern">The filter pattern you need.</param>
        /// <param name="deviceHandle">The device handle of the reference device.</param>
        public NameLikeFilter(string pattern, HmiObjectHandle deviceHandle = null)
            : base("Name", pattern)
        {
            // Every instance, including a clone, gets a new FilterId.
            this.m_filterId = Guid.NewGuid();
            this.m_deviceHandle = deviceHandle;
        }
        /// <summary>
        /// A value to identify this instance uniquely
        /// </summary>
        public Guid FilterId
        {
            get
            {
                return m_filterId;
            }
        }
        #region IBrowsingFilter interface implementation
        /// <summary>
        /// Clones this filter.
        /// </summary>
        /// <returns>A identical clone</returns>
        IBrowsingFilter IBrowsingFilter.Clone()
        {
            return (this.Clone() as IBrowsingFilter);
        }

        /// <summary>
        /// Clones this filter.
        /// </summary>
        /// <returns>A identical clone</returns>
        public override object Clone()
        {
            // The clone keeps the pattern and device handle, but receives a new FilterId.
            return new NameLikeFilter(this.Pattern, this.m_deviceHandle);
        }
        
        /// <summary>
        /// Checks whether the index entry/browsable matches the filter. 
        /// </summary>
        /// <param name="browsable">The index entry/browsable</param>
        /// <returns>
        /// True if it matches, otherwise false.
        /// </returns>
        public bool MatchesFilter(IBrowsable browsable)
        {
            // A null browsable, a blank pattern, or a name that cannot be found all count as a
            // match. This is the opposite of QuotedNamePathLikeFilter.
            if (null != browsable && !string.IsNullOrWhiteSpace(this.Pattern))
            {
                string name = this.GetBrowsableName(browsable);
                if (name != null)
                {
                    // All '%' characters are removed and the rest is treated as a prefix. For
                    // example, "Mo%" and "%Mo" both match "Motor".
                    string pattern = this.Pattern.Replace("%", string.Empty);
                    // The comparison depends on the current culture and ignores case, so results
                    // can vary with the UI culture.
                    return name.StartsWith(pattern, StringComparison.CurrentCultureIgnoreCase);
                }
            }
            return true;
        }

        /// <summary>
        /// Gets an expression tree to determine the SQL search arguments.
        /// </summary>
        /// <param name="treeGenerator">implementation of the IExpressionTreeGenerator interface</param>
        /// <returns>SQL search arguments</returns>
        public object GetExpressionTree(IExpressionTreeGenerator treeGenerator)
        {
            if (null == treeGenerator)
            {
                throw new ArgumentNullException("treeGenerator");
            }

            string text = this.Pattern;
            text = text.Replace("%", string.Empty);

            // The query filters on the core object name with the same '%'-stripped prefix.
            return treeGenerator.StartsWithOperation("Siemens.Automation.ObjectFrame.ICoreAttributes.Name", new BrowsingParameter("NameFilter", text), true);
        }
        #endregion

        /// <summary>
        ///Gets the name of the Hmiobject belonging to the browasble, if it exists.
        /// </summary>
        /// <param name="hmiObject">The hmi object we want to check</param>
        /// <returns>returns the text</returns>
        protected override string GetText(IHmiObject hmiObject)
        {
            if (hmiObject == null)
            {
                return null;
            }
            return hmiObject.Name;
            
        }

        private string GetBrowsableName(IBrowsable browsable)
        {
            // With no device handle, the resolved device is whatever the helper returns for null,
            // and that value is passed on as the browsing context.
            IHmiObject hmiDeviceFromHandle = HmiObjectConstants.GetHmiDeviceFromHandle(this.m_deviceHandle);

            HmiObjectHandle hmiObjectHandleFromObject = HmiObjectConstants.GetHandleFromObject(browsable, hmiDeviceFromHandle, false);
            // An HMI handle name takes priority. A blank name gives null, which MatchesFilter
            // treats as a match.
            if (!HmiObjectHandle.IsNullOrEmpty(hmiObjectHandleFromObject))
            {
                // test against empty string or whitespace
                if (string.IsNullOrWhiteSpace(hmiObjectHandleFromObject.ObjName))
                {
                    return null;
                }
                return hmiObjectHandleFromObject.ObjName;
            }
            else
            {
                IPropertyContainer hiearchyInfoContainer;
                if (browsable.TryGetService<IPropertyContainer>(out hiearchyInfoContainer))
                {
                    IPropertyAdapter name = hiearchyInfoContainer["Name"];
                    // The fallback reads the "Name" property as text. A missing property or a null
                    // value gives null.
                    return null == name?.PropertyValue ? null : name.PropertyValue.ToString();
                }
                else
                {
                    return null;
                }
            }
        }
        private HmiObjectHandle m_deviceHandle;
        private Guid m_filterId;
    }
}
