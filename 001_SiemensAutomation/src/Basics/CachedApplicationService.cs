/*
 * Resolves a TService from the application's business-logic working context and caches it until
 * that context changes or becomes detached. When no such context exists, it returns a
 * TFallbackClass instance instead. SetService installs an override that GetService returns as is,
 * until the IDisposable it returns is disposed and puts back the earlier state.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;

namespace Siemens.Automation.Basics
{
   internal class CachedApplicationService<TService, TFallbackClass>
      where TService: class
      where TFallbackClass: TService, new()
   {
      private IWorkingContext m_WorkingContext = null;
      private TService m_Service = null;
      
      /// <summary>
      /// The checks run in a fixed order: an override first, then a missing context, then reuse of
      /// the cache or a fresh lookup. A fallback made here because the context is missing is new on
      /// each call and is never cached.
      /// </summary>
      public TService GetService()
      {
         if(IsServiceOverride())
         {
            return m_Service;
         }

         IWorkingContext appBlWorkingContext = WorkingContext.ApplicationWorkingContextInBusinessLogic;

         if (appBlWorkingContext == null)
         {
            return new TFallbackClass();
         }

         if (!IsServiceFrom(appBlWorkingContext))
         {
            UpdateService(appBlWorkingContext);
         }
         return m_Service;
      }

      /// <summary>
      /// Setting m_WorkingContext to null is what marks m_Service as an override. Passing null
      /// clears both fields, so GetService looks the service up from the context again. Each
      /// restorer brings back the state captured at its own call, so nested calls must be disposed
      /// in reverse order.
      /// </summary>
      public IDisposable SetService (TService service)
      {
         ServiceRestorer restorer = new ServiceRestorer(this);
         // Set the service and the working context
         m_WorkingContext = null;
         m_Service = service;
         return restorer;
      }

      private void UpdateService(IWorkingContext appBlWorkingContext)
      {
         m_WorkingContext = appBlWorkingContext;
         // A fallback is also used when the context has no resolver or the resolver yields null,
         // and that fallback is cached with the context.
         m_Service = appBlWorkingContext?.DlcResolver?.Get<TService>() ?? new TFallbackClass();
      }

      private bool IsServiceOverride()
      {
         return m_WorkingContext==null && m_Service!=null;
      }

      private bool IsServiceFrom(IWorkingContext workingContext)
      {
         // A detached context forces a new lookup even when it is the same object as the cached
         // one.
         return m_WorkingContext!=null && !m_WorkingContext.IsDetached && m_WorkingContext==workingContext;
      }

      private sealed class ServiceRestorer: IDisposable
      {
         private readonly CachedApplicationService<TService, TFallbackClass> m_Parent;
         private readonly IWorkingContext m_OriginalWorkingContext;
         private readonly TService m_OriginalService;

         public ServiceRestorer(CachedApplicationService<TService, TFallbackClass> parent)
         {
            m_Parent = parent;
            m_OriginalWorkingContext = m_Parent.m_WorkingContext;
            m_OriginalService = m_Parent.m_Service;
         }

         void IDisposable.Dispose()
         {
            m_Parent.m_WorkingContext = m_OriginalWorkingContext;
            m_Parent.m_Service = m_OriginalService;
         }
      }
   }
}
