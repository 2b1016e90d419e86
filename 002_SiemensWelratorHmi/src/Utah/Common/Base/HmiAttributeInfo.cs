using System;
using Siemens.Automation.ObjectFrame.Meta;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// This class is an extension of Siemens.Automation.ObjectFrame.Meta.IAttributeInfo
    /// </summary>
    public sealed class HmiAttributeInfo
    {
        private IAttributeInfo m_AttributeInfo = null;
        private IAttributeSetInfo m_AttributeSetInfo = null;
        private string m_FullName = null;

        /// <summary>Gets the <see cref="IAttributeInfo"/>.</summary>
        public IAttributeInfo AttributeInfo
        {
            get { return m_AttributeInfo; }
        }

        /// <summary>Gets the attribute set info.</summary>
        public IAttributeSetInfo AttributeSetInfo
        {
            get {
                // An instance built from an attribute set has no IAttributeInfo, so the set stored
                // at construction is returned instead.
                return m_AttributeInfo == null ? m_AttributeSetInfo : m_AttributeInfo.AttributeSet;
            }
        }

        /// <summary>Gets the attributes full name.</summary>
        public string FullName
        {
            get {
                // Without an IAttributeInfo, FullName is the name composed by the string
                // constructor.
                return m_AttributeInfo == null ? m_FullName : m_AttributeInfo.FullName;
            }
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <param name="attributeInfo">The attribute info to be transported.</param>
        public HmiAttributeInfo(IAttributeInfo attributeInfo)
        {
            if (attributeInfo == null) throw new ArgumentNullException("attributeInfo");
            m_AttributeInfo = attributeInfo;
        }

        /// <summary>
        /// Creates an instance of this class.
        /// </summary>
        /// <remarks>
        /// We need this to specify the <see cref="IAttributeInfo"/> from string sources. The <see cref="IAttributeInfo"/> however
        /// needs its <see cref="IAttributeInfo"/> which is linked to the <see cref="IAttributeSetInfo"/>.
        /// Of course, we also can use the <see cref="AttributeSetInfo"/> instance as a replacement of <see cref="IAttributeInfo"/>.
        /// This gives us, however, not the full functionality of <see cref="IAttributeInfo"/>. But, at least, we are able to
        /// use the <see cref="AttributeSetInfo"/> instance and its <see cref="FullName"/> property.
        /// </remarks>
        /// <param name="attributeSetInfo">The attribute set info needed as missing replacement for the attribute info.</param>
        /// <param name="attributeName">The attributes name for its individual information.</param>
        public HmiAttributeInfo(IAttributeSetInfo attributeSetInfo, string attributeName)
        {
            if (attributeSetInfo == null) throw new ArgumentNullException("attributeSetInfo");
            // A null or empty attribute name throws ArgumentNullException in both cases.
            if (string.IsNullOrEmpty(attributeName)) throw new ArgumentNullException("attributeName");

            // A name with a dot is taken as already qualified; everything before the last dot must
            // equal the set's full name. For example, with the set "A.B" both "C" and "A.B.C" give
            // "A.B.C", while "X.C" throws.
            int nDotLastIndex = attributeName.LastIndexOf('.');
            if (0 > nDotLastIndex)
            {
                m_FullName = attributeSetInfo.FullName + "." + attributeName;
            }
            else
            {
                string sAttributeSet = attributeName.Substring(0, nDotLastIndex);

                if (attributeSetInfo.FullName != sAttributeSet)
                {
                    throw new ArgumentException("Attribute '" + attributeName + "' is contained in an attribute set that does not match to the given one ('" + attributeSetInfo.FullName + "').");
                }

                m_FullName = attributeName;
            }
            m_AttributeSetInfo = attributeSetInfo;
        }

        /// <summary>Checks whether instances are equal and overrides <see cref="object.Equals(object)"/>.</summary>
        /// <param name="obj">The instance to be checked.</param>
        /// <returns><see langword="true"/> if the given instance equals to this.</returns>
        public override bool Equals(object obj)
        {
            HmiAttributeInfo second = obj as HmiAttributeInfo;
            // Equality and hashing use only FullName, so an instance built from IAttributeInfo
            // equals one built from a set and name when their full names agree.
            return second != null && FullName.Equals(second.FullName);
        }

        /// <summary>Gets the hash code and overrides <see cref="object.GetHashCode()"/>.</summary>
        /// <returns>The hash code as <see cref="int"/> value.</returns>
        public override int GetHashCode()
        {
            return FullName.GetHashCode();
        }
    }
}
