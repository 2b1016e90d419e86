/*
 * Default IGeneralExtension built by ExtensionFactoryProvider. It holds a non-null object and
 * forwards each GetService request to the GetService extension method on that object.
 */
using System;
using Siemens.Automation.Basics.Extensions;
using Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
    internal class GeneralExtensionWrapper : IGeneralExtension
    {
        private readonly object s_Object;

        internal GeneralExtensionWrapper(object obj)
        {
            if (obj == null)
                throw new ArgumentNullException("obj");

            s_Object = obj;
        }

        TService IGeneralExtension.GetService<TService>()
        {
            return s_Object.GetService<TService>();
        }
    }
}
