using System;
using System.Collections.Generic;
using System.Drawing;

namespace Siemens.Welrator.Hmi.Utah.Common.Services.ApplicableTypes
{
    /// <summary>
    /// Defines a serializable layout state
    /// </summary>
    [Serializable]
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2240:ImplementISerializableCorrectly")]
    public class LayoutState
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutState"/> class.
        /// </summary>
        /// <param name="typeName">The browsing type name.</param>
        /// <param name="state">The state.</param>
        /// <param name="isOpState">true if state is for a OPS.</param>
        public LayoutState(string typeName, object state, bool isOpState)
        {
            // An empty type name is rejected with ArgumentNullException, just as a null one is.
            if (String.IsNullOrEmpty(typeName))
            {
                throw new ArgumentNullException("typeName");
            }

            if (null == state)
            {
                throw new ArgumentNullException("state");
            }

            // State is required here, but the public setter can set it to null later.
            State = state;
            m_browsingTypeName = typeName;
            m_isOpState = isOpState;
        } // LayoutState

        /// <summary>
        /// Gets or sets the size.
        /// </summary>
        /// <value>The size.</value>
        public Size Size { get; set; }

        /// <summary>
        /// Gets or sets the width of the tree.
        /// </summary>
        /// <value>The width of the tree.</value>
        public int TreeWidth { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [checkable option state].
        /// </summary>
        /// <value><c>true</c> if [checkable option state]; otherwise, <c>false</c>.</value>
        public bool CheckableOptionState { get; set; }

        /// <summary>
        /// Gets or sets the state.
        /// </summary>
        /// <value>The state.</value>
        public object State { get; set; }

        /// <summary>
        /// Gets the browsing type.
        /// </summary>
        public string BrowsingTypeName { get { return m_browsingTypeName; } }

        /// <summary>
        /// Gets a value indicating whether this state is for a ObjectPicker. 
        /// </summary>
        /// <value><c>true</c> if this state is for a ObjectPicker; otherwise, <c>false</c>.</value>
        public bool IsObjectPickerState { get { return m_isOpState; } }


        /// <summary>
        /// Gets the additional properties.
        /// </summary>
        /// <value>The additional properties.</value>
        public IDictionary<string, object> AdditionalProperties
        {
            get
            {
                // The dictionary is created on first read, so this getter never returns null
                // unless the internal setter has stored null.
                if (m_additionalProperties == null)
                {
                    m_additionalProperties = new Dictionary<string, object>();
                }
                return m_additionalProperties;
            }
            // Only this assembly can replace the dictionary, for example with a restored set.
            internal set
            {
                m_additionalProperties = value;
            }
        }

        private string m_browsingTypeName;
        private bool m_isOpState;
        private IDictionary<string, object> m_additionalProperties;
    }
}
