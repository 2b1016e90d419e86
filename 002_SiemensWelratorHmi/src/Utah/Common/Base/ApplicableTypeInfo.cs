using System;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Class for implementation of IEquatable
    /// </summary>
    public class ApplicableTypeInfo : IEquatable<ApplicableTypeInfo>
    {
        // members
        private Siemens.Welrator.Hmi.Utah.Common.Base.ApplicableTypes.EnvironmentType m_Environment;
        
        private readonly string m_BrowsingTypeFullName = string.Empty;

        /// <summary>
        /// default constructor which takes the full name of the type as parameter
        /// </summary>
        /// <param name="browsingTypeFullName">Full name of the Type</param>
        public ApplicableTypeInfo(string browsingTypeFullName)
        {
            // Multi-type unless cleared later. The string constructor keeps null as it is given.
            IsMultiType = true;
            m_BrowsingTypeFullName = browsingTypeFullName;
        }

        /// <summary>
        /// constructor with parameter of Type Type
        /// </summary>
        /// <param name="applicableType">Browsing-Type</param>
        /// <param name="validateTypeParameter"></param>
        public ApplicableTypeInfo(Type applicableType, bool validateTypeParameter = true)
        {
            IsMultiType = true;
            if (validateTypeParameter && applicableType == null)
            {
                throw new ArgumentNullException("applicableType", "Parameter Type applicableType is null");
            }

            // With validation off, a null type gives an empty name.
            m_BrowsingTypeFullName = applicableType != null ? applicableType.FullName : string.Empty;
        }

        /// <summary>
        /// Type of the Member-Variable "ApplicableTypeName"
        /// </summary>
        /// <remarks>This is a dynamic loading of the type from its full name.</remarks>
        public Type Type
        {
            get { return TypeResolver.Resolve(m_BrowsingTypeFullName); }
        }

        /// <summary>
        /// determine if this ApplicableType is a multi ApplicableType
        /// </summary>
        public bool IsMultiType
        {
            get;
            set;
        }

        /// <summary>
        /// Property for accessing the full name of the type
        /// </summary>
        public string ApplicableTypeName
        {
            get { return m_BrowsingTypeFullName; }
        }

        /// <summary>
        /// provides information if a environment is FitsEnvironment
        /// </summary>
        /// <param name="appInfo">application info</param>
        /// <param name="context">CoreContext</param>
        /// <returns>true if a environment is FitsEnvironment</returns>
        public static bool FitsEnvironment(ApplicableTypeInfo appInfo, IContext context)
        {
            if (appInfo == null)
            {
                throw new ArgumentNullException("appInfo", "Parameter ApplicableTypeInfo appInfo is null");
            }
           
            bool retval = true;
            // No particular environment (AllEnvironments), a null context or a missing core context all count as fitting.
            if (appInfo.Environment != ApplicableTypes.EnvironmentType.AllEnvironments && (context != null) && (context.PeCoreContext != null))
            {
                var argumentEnv = context.PeCoreContext.EnvironmentType;
                // Any other environment value keeps the result true.
                switch (appInfo.Environment)
                {
                    case ApplicableTypes.EnvironmentType.Library:
                        retval = argumentEnv == EnvironmentType.Library;
                        break;
                    case ApplicableTypes.EnvironmentType.LibraryElement:
                        retval = argumentEnv == EnvironmentType.LibraryElement;
                        break;
                    case ApplicableTypes.EnvironmentType.Project:
                        retval = argumentEnv == EnvironmentType.Project;
                        break;
                }
            }
            return retval;
        }
        
        /// <summary>
        /// Property to provide information about using a environment is isEnvironmentDependent
        /// </summary>
        public bool IsEnvironmentDependent
        {
            get { return m_Environment != ApplicableTypes.EnvironmentType.AllEnvironments; }
        }

        /// <summary>
        /// Property to access the environment of this type 
        /// </summary>
        public ApplicableTypes.EnvironmentType Environment
        {
            get { return m_Environment; }
            internal set { m_Environment = value; }
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "type")]
        public bool AutoCompletionExtensionType
        {
            get;
            internal set;
        }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "type")]
        public bool UseBrowsingExtension
        {
            get;
            internal set;
        }

        #region IEquatable<ApplicableTypeInfo> Members
        
        /// <summary>
        /// Method to determine if to of the instances a equal 
        /// </summary>
        /// <param name="other">this instance</param>
        /// <returns>true if they are equa otherwise false</returns>
        public bool Equals(ApplicableTypeInfo other)
        {
            // Equality is by type name alone, ignoring case; environment and flags are not
            // compared. GetHashCode is not overridden, so hashed collections may treat equal items
            // as different.
            if (other == null)
            {
                return false;
            }

            bool value = string.Compare(ApplicableTypeName, other.ApplicableTypeName, true, System.Globalization.CultureInfo.InvariantCulture) == 0;
            return value;
        }

        #endregion
    }
}
