using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ComponentContracts;
using System;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// Helper class to get an instance of <see cref="IUILanguageProvider"/>  in case <see cref="IWorkingContext"/>
   /// is known to have such an instance.
   /// </summary>
   [PublicUse]
   public static class UILanguageProviderAccess
   {
      /// <summary>
      /// Service id under which the provider is loaded from the context's DLC manager.
      /// </summary>
      private const string s_UILanguageProviderServiceID = "Siemens.Automation.Basics.UILanguageProvider";

      /// <summary>
      /// Get an <see cref="IUILanguageProvider"/> instance based on the given WorkingContext
      /// </summary>
      /// <param name="workingContext"/>
      /// <returns>the found <see cref="IUILanguageProvider"/> instance</returns>
      public static IUILanguageProvider GetFromWorkingContext(IWorkingContext workingContext)
      {
         if (workingContext == null)
         {
            throw new ArgumentNullException(nameof(workingContext));
         }
         // The second argument to Load is passed as true; what it selects depends on the DLC
         // manager.
         return workingContext.DlcManager.Load(s_UILanguageProviderServiceID, true).GetService<IUILanguageProvider>();
      }
   }
}
