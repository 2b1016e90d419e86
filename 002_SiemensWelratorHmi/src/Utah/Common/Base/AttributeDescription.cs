/*
 * Holds an attribute-set type and an attribute name as an immutable value pair, set once in the
 * constructor and only read afterwards.
 */
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public struct AttributeDescription
    {
        private readonly Type m_AttributeSetType;

        private readonly string m_AttributeName;

        public Type AttributeSetType => m_AttributeSetType;

        public string AttributeName => m_AttributeName;

        /// <summary>
        /// Both arguments are stored unchecked; default(AttributeDescription) has both fields null.
        /// </summary>
        public AttributeDescription(Type mAttributeSetType, string attributeName)
        {
            m_AttributeSetType = mAttributeSetType;
            m_AttributeName = attributeName;
        }
    }
}
