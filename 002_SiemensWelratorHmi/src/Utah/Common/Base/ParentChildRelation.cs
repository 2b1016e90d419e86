///
/// This helper class is used for storing relations of hmi objects
///
#region Using directives

using System;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region  ParentChildRelation

    /// <summary>
    /// This helper class encapsulates a parent child relation with advanced
    /// information if an autocopy has to be made. This information has to be stored here because
    /// only the parent can evaluate if the child has to be copied or not.
    /// <seealso cref="ParentChildRelation.ForceCopy"/>
    /// </summary>
    public class ParentChildRelation 
    {
        #region Fields

        /// <summary>
        /// All three values are set only in the constructor, so a relation never changes after it
        /// is created.
        /// </summary>
        private string m_propertyName  = null;
        private Type m_type            = null;
        private bool m_forceCopy       = false;

        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new <see cref="Siemens.Simatic.Hmi.Utah.Common.Base.ParentChildRelation"/> instance.
        /// </summary>
        /// <param name="hmiType">The type of the child.</param>
        /// <param name="propertyName">Name of the property that identifies the parent.</param>
        /// <param name="forceCopy">If set to <c>true</c> copies the child..</param>
        public ParentChildRelation(Type hmiType, string propertyName, bool forceCopy)
        {
            // No argument is checked, so a null type or property name is stored as it is and later
            // returned by the getters.
            m_type = hmiType;
            m_propertyName = propertyName;
            m_forceCopy = forceCopy;
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the type of the child.
        /// </summary>
        /// <value>The type of the child.</value>
        public Type HmiType
        {
            get { return m_type; }
        }

        /// <summary>
        /// Gets the name of the referencing property.
        /// </summary>
        /// <value>The name of the property.</value>
        public string PropertyName
        {
            get { return m_propertyName; }
        }

        /// <summary>
        /// Checks whether the child must be copied together with this object.
        /// </summary>
        /// <value><c>true</c> if the child must be copied; <c>false</c>, if the copy process can make copies on demand.</value>
        public bool ForceCopy
        {
            // When false, the copy process may copy the child only on demand; when true, the child
            // always goes with its parent.
            get { return m_forceCopy; }
        }
        #endregion
    }

    #endregion
}
