using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// Represents the method that creates a browsable object from the given initializer.
    /// </summary>
    /// <param name="initializer">The name and the property values used to create the browsable object.</param>
    /// <returns>The created browsable object.</returns>
    public delegate IBrowsable BrowsableCreatorCallback(KeyValuePair<string, Dictionary<string, object>> initializer);
}
