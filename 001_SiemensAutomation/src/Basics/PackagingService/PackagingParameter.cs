/*
 * Collects packaging options (password protection, dictionary use and write mode) and stores them
 * in a wrapped PackagingParameterBase. Every property reads and writes that inner object directly.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Utilities.PackagingService;

namespace Siemens.Automation.Basics.PackagingService
{
    [ComponentContracts.PublicUse]
    public class PackagingParameter
    {
        /// <summary>
        /// Created once in the constructor and never replaced, so values set through the properties
        /// are the values Inner carries.
        /// </summary>
        private readonly PackagingParameterBase m_Inner;

        public PackagingParameter()
        {
            m_Inner = new PackagingParameterBase();
        }

        public Boolean IsPasswordProtected
        {
            get { return m_Inner.IsPasswordProtected; }
            set { m_Inner.IsPasswordProtected = value; }
        }

        public String Password
        {
            get { return m_Inner.Password; }
            set { m_Inner.Password = value; }
        }

        public Boolean IsDictionaryUsed
        {
            get { return m_Inner.IsDictionaryUsed; }
            set { m_Inner.IsDictionaryUsed = value; }
        }

        public String Dictionary
        {
            get { return m_Inner.Dictionary; }
            set { m_Inner.Dictionary = value; }
        }

        public Boolean ForWriting
        {
            get { return m_Inner.ForWriting; }
            set { m_Inner.ForWriting = value; }
        }

        /// <summary>
        /// Lets code in this assembly pass on the wrapped object itself; it is the same instance,
        /// so later property changes show through it.
        /// </summary>
        internal PackagingParameterBase Inner
        {
            get { return m_Inner; }
        }

    }
}
