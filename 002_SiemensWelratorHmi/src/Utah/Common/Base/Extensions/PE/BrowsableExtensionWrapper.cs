/*
 * Reads a browsable's name through the property system. The browsable's general extension supplies
 * an IPropertyContainer, and that container's core-attributes Name adapter holds the value.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    internal class BrowsableExtensionWrapper : IBrowsableExtension
    {
        private readonly IBrowsable s_Browsable;

        internal BrowsableExtensionWrapper(IBrowsable browsable)
        {
            if (browsable == null)
                throw new ArgumentNullException("browsable");

            s_Browsable = browsable;
        }

        public string GetName()
        {
            string name = string.Empty;

            // This goes through GeneralExtension(), so a factory set on GeneralExtensions changes
            // where the container comes from.
            IPropertyContainer propertyContainer = s_Browsable.GeneralExtension().GetService<IPropertyContainer>();
            if (propertyContainer != null)
            {
                IPropertyAdapter propertyAdapter = propertyContainer["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"];
                if (propertyAdapter != null)
                {
                    // Without a container or adapter the result stays empty; a value that is not a
                    // string becomes null through the as cast.
                    name = propertyAdapter.PropertyValue as string;
                }
            }

            return name;
        }
    }
}
