using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;

namespace Siemens.Welrator.Hmi.Utah.Common.Base.Extensions.PE
{
  /// <summary>
  /// Defines the core obj. extension
  /// </summary>
  public static class CoreObjectExtension
  {
    /// <summary>
    /// Gets the Working Context for a HMI object
    /// </summary>
    /// <param name="coreObject">The core object.</param>
    public static IWorkingContext WorkingContext(this ICoreObject coreObject)
    {
      var workingContextProvider = GetWorkingContextProvider(coreObject);
      var workingContext = GetWorkingContext(workingContextProvider);
      return workingContext;
    }

    /// <summary>
    /// Gets the working context.
    /// </summary>
    /// <param name="workingContextProvider">The working context provider.</param>
    /// <returns>working context taken from the variable <see ref="workingContextProvider"/></returns>
    /// <exception cref="InvalidOperationException">Working Context is not initialised!</exception>
    private static IWorkingContext GetWorkingContext(IWorkingContextProvider workingContextProvider)
    {
      var workingContext = workingContextProvider.WorkingContext;
      if (workingContext == null)
      {
        throw new InvalidOperationException("WorkingContext is not initialized!");
      }
      return workingContext;
    }

    /// <summary>
    /// Gets the working context provider.
    /// </summary>
    /// <param name="coreObject">The core object.</param>
    /// <returns>The working context provider.</returns>
    /// <exception cref="InvalidOperationException">Working Context Provider is not initialised!</exception>
    private static IWorkingContextProvider GetWorkingContextProvider(ICoreObject coreObject)
    {
      // Objects that do not implement the provider interface directly are asked for it as a
      // service; neither path returning it throws.
      var workingContextProvider = coreObject as IWorkingContextProvider;
      if (workingContextProvider == null)
      {
        // If the core is an internal object it does not implement IWorkingContextProvider directly.
        var serviceProvider = coreObject as IServiceProvider;
        if (serviceProvider != null)
        {
          workingContextProvider = serviceProvider.GetService(typeof(IWorkingContextProvider)) as IWorkingContextProvider;
        }

        if (workingContextProvider == null)
        {
          throw new InvalidOperationException("WorkingContextProvider is not initialized!");
        }
      }
      return workingContextProvider;
    }
  }
}
