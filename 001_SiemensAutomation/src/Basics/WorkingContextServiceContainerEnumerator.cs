using System.Collections;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
   /// <summary>
   ///    Helper class for enumerating all services inside one working context
   /// </summary>
   /// <!--MP CompCat="UTILITY"-->
   /// <!--MP FuncGroup="WorkingContext,BusinessLogic"-->
   /// <status>
   /// Review: 2025-02-11
   /// API approval: Yes, 2025-02-11
   /// </status>
   internal class WorkingContextServiceContainerEnumerator : IEnumerator
   {
      /// <summary>
      /// This is the first working context which is reflected in the enumeration
      /// </summary>
      private readonly WorkingContext m_StartWorkingContext;
      /// <summary>
      /// This is the current parent of a sibling working context in the current enumeration
      /// </summary>
      private WorkingContext m_ParentOfSiblingWorkingContext;
      /// <summary>
      /// Indicates if the enumeration is based on a flat-list of services (all services from parent working
      /// contexts are included)
      /// </summary>
      private readonly bool m_Flat;
      /// <summary>
      /// Indicates if unloaded services are skipped from enumeration
      /// </summary>
      private readonly bool m_SkipUnloadedServices;

      private WorkingContext m_CurrentWorkingContext;
      private IEnumerator m_Enumerator;

      internal WorkingContextServiceContainerEnumerator(WorkingContext startWorkingContext, bool flat, bool skipUnloadedServices)
      {
         m_StartWorkingContext = startWorkingContext;
         m_Flat = flat;
         m_SkipUnloadedServices = skipUnloadedServices;
         Reset();
      }

      public void Reset()
      {
         m_Enumerator = null;
         m_CurrentWorkingContext = null;
         m_ParentOfSiblingWorkingContext = null;
      }

      public object Current
      {
         get { return m_Enumerator.Current; }
      }

      /// <summary>
      /// Walks the local containers starting at the start context, then moves to a business logic
      /// sibling, then back to that sibling's parent's parent, until no further context remains.
      /// </summary>
      public bool MoveNext()
      {
         bool fieldlistFound = false;

         while (!fieldlistFound)
         {
            if (m_CurrentWorkingContext == null)
            {
               m_CurrentWorkingContext = m_StartWorkingContext;
            }

            if (m_Enumerator == null)
            {
               // The context may return null; that is treated like an exhausted container.
               m_Enumerator = m_CurrentWorkingContext.GetEnumeratorLocalContainer(m_Flat, m_SkipUnloadedServices);
            }

            if (m_Enumerator != null && m_Enumerator.MoveNext())
            {
               fieldlistFound = true;
            }
            else
            {
               if (m_ParentOfSiblingWorkingContext != null)
               {
                  // After a sibling is exhausted, the walk continues at the parent of the context
                  // that owned the sibling.
                  m_CurrentWorkingContext = (WorkingContext)m_ParentOfSiblingWorkingContext.ParentWorkingContext;
                  m_ParentOfSiblingWorkingContext = null;
               }
               else
               {
                  if (m_CurrentWorkingContext.SiblingInBusinessLogicContext != null)
                  {
                     m_ParentOfSiblingWorkingContext = m_CurrentWorkingContext;
                     m_CurrentWorkingContext =
                        (WorkingContext)m_CurrentWorkingContext.SiblingInBusinessLogicContext;
                  }
                  else
                  {
                     m_CurrentWorkingContext = null;
                  }
               }

               // check if context has changed
               if (m_CurrentWorkingContext != null)
               {
                  m_Enumerator = null;
                  // in case we didn't exist the loop before (by finding another field), we will search it in the following context.
                  // but if we are already in the last context, we have reach the end of the loop.
                  return MoveNext();
               }
               // Reached when a context without a sibling is exhausted, which ends the
               // enumeration.
               return false;
            }
         }

         return true;
      }
   }
}
