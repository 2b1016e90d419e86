/*
 * Holds replaceable factory delegates for general and browsable extension objects. Each getter
 * returns the stored delegate, or, while its field is null, a new lambda that builds the default
 * wrapper. Assigning null therefore restores the default behaviour.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions
{
    internal class ExtensionFactoryProvider
    {
        private Func<object, IGeneralExtension> m_generalExtensionFactory;
        private Func<IBrowsable, IBrowsableExtension> m_browsableExtensionFactory;

        internal Func<object, IGeneralExtension> GeneralExtensionFactory
        {
            get
            {
                // The fallback lambda is created on each read while the field is unset, and the
                // field itself stays null.
                if (m_generalExtensionFactory == null)
                    return (obj) => new GeneralExtensionWrapper(obj);
                
                return m_generalExtensionFactory;
            }

            set { m_generalExtensionFactory = value; }
        }

        internal Func<IBrowsable, IBrowsableExtension> BrowsableExtensionFactory
        {
            get
            {
                if (m_browsableExtensionFactory == null)
                    return (browsable) => new BrowsableExtensionWrapper(browsable);

                return m_browsableExtensionFactory;
            }

            set { m_browsableExtensionFactory = value; }
        }
    }
}
