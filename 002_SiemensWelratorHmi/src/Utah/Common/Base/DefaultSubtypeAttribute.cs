/*
 * Attribute that carries one subtype string, fixed in a readonly field at construction and read
 * back through Subtype; null or empty strings are accepted unchecked.
 */
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    public class DefaultSubtypeAttribute : Attribute
    {
        #region fields
        private readonly string m_Subtype;
        #endregion

        #region constructor
        public DefaultSubtypeAttribute(string subtype)
        {
            this.m_Subtype = subtype;
        }
        #endregion

        #region interface
        public string Subtype
        {
            get
            {
                return this.m_Subtype;
            }
        }
        #endregion
    }
}
