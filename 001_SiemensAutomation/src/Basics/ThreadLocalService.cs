using System.Threading;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// ThreadLocal service is instantiated local to a thread.
   /// </summary>
   /// <!--MP CompCat="UTILITY"-->
   /// <status>
   /// Review: 2025-02-11
   /// API approval: Yes, 2025-02-11
   /// </status>
   internal sealed class ThreadLocalService<TService> : ThreadLocal<TService> where TService : new()
   {
      /// <summary>
      /// Constructor
      /// </summary>
      public ThreadLocalService() : base(() => new TService())
      {
      }
   }
}
