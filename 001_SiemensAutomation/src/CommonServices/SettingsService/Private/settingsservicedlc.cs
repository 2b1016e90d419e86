/*
 * This adapter gives one working context access to the settings service through the IDlc life
 * cycle. Attach stores the context, and PostAttach builds a user persistence provider from it and
 * asks the injected factory for the service. From then on, every ISettingsService, change-event
 * and synchronizer call is forwarded to that service, most of them inside a scope entered on
 * m_ThreadCheck. PreDetach flushes and disposes the service, and Detach clears the references and
 * sets a flag that makes most later members throw ObjectDisposedException. Calls made after Attach
 * but before PostAttach find no service and fail with NullReferenceException.
 */
using System;
using System.Collections.Generic;


using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Resources;
using Siemens.Automation.Basics.Threading;
using Siemens.Automation.CommonServices.SettingsService.Persistence;
using Siemens.Automation.CommonServices.SettingsService.Private;
using Siemens.Automation.CommonServices.SettingsService.Private.Persistence;
using Siemens.Automation.CommonServices.SettingsService.Synchronization;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// SettingsService framework class
    /// 
    /// This is the DLC interface to the INativeSettingsService. It is attached to each ModelInstance to provide 
    /// local access to the NativeSettingsService as well as managing and dispatching requests to the global SettingsService.
    /// </summary>
    internal sealed class SettingsServiceDlc : IDlc, ISettingsService, ISettingsPersistence, IExtendedSettingChangedEvents, ISettingsServiceSynchronizer, IServiceProvider
   {
      /// <summary>
      /// Default ctor is required to be called by the System.Component.Add() method.
      /// Otherwise NotSupportedException is raised.
      /// </summary>
      private SettingsServiceDlc() : this(new SettingsServiceFactory())
      {
      }

      /// <summary>
      /// Initialized in the constructor. Each forwarded call enters it with using, so the scope is
      /// left even when the call throws.
      /// </summary>
      private readonly ConfigurableThreadCheck m_ThreadCheck = new ConfigurableThreadCheck();
      internal SettingsServiceDlc(ISettingsServiceFactory settingsServiceFactory)
      {
         m_ThreadCheck.Initialize();
         m_SettingsServiceFactory = settingsServiceFactory;
      }

      #region IDlc Members

      /// <summary>
      /// Attaches the SettingsService DLC to the given WorkingContext
      /// </summary>
      /// <param name="workingContext">WorkingContext to attach to SettingService to</param>
      /// <returns>Always true</returns>
      bool IDlc.Attach(IWorkingContext workingContext)
      {
         // Rejects reuse after Detach and then a null context; the service itself is not created
         // until PostAttach.
         CheckForDetach();
         if (workingContext == null)
         {
            throw new ArgumentNullException("workingContext");
         }

         m_WorkingContext = workingContext;
         return true;
      }

      void IDlc.PostAttach()
      {
         CheckForDetach();
         // The provider is built from the context stored by Attach, so PostAttach must follow
         // Attach.
         IUserSettingsPersistenceProvider userSettingPersistenceProvider =
           new UserSettingsPersistenceProviderFactory(m_WorkingContext).Create();
         m_SettingsService = m_SettingsServiceFactory.CreateSettingsService(userSettingPersistenceProvider);
      }

      void IDlc.PreDetach()
      {
         // GetSettingsPersistence still checks for Detach, and the null-conditional call skips the
         // flush when PostAttach never created a service. Flushing runs before disposal, while the
         // service is still alive.
         var persistenceProvider = GetSettingsPersistence();
         persistenceProvider?.FlushSettings();

         (m_SettingsService as IDisposable)?.Dispose();
      }
       
        /// <summary>
        /// This DLC never blocks unloading.
        /// </summary>
        PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

        void IDlc.Detach()
      {
         // The flag is never reset, so this instance stays unusable; Attach, PostAttach and Clone
         // all throw afterwards.
         this.m_DetachCalled = true;
         this.m_SettingsService = null;
         m_WorkingContext = null;
      }

      IDlc IDlc.Clone(IWorkingContext workingContext)
      {
         CheckForDetach();
         if (workingContext == null)
         {
            throw new ArgumentNullException("workingContext");
         }
         // The clone shares the factory but gets its own service. It is only attached here, so its
         // service exists only after PostAttach is called on it.
         var local = new SettingsServiceDlc(m_SettingsServiceFactory);
         (local as IDlc).Attach(workingContext);
         return local;
      }

      string IDlc.ClassName
      {
         get
         {
            CheckForDetach();
            // The name is fixed, but reading it after Detach still throws.
            return "SettingsServiceDlc";
         }
      }

      IWorkingContext IDlc.WorkingContext
      {
         get
         {
            CheckForDetach();
            return m_WorkingContext;
         }
      }

      #endregion

      #region ISettingsService methods
      bool ISettingsService.SettingExists(string settingId)
        {
         // Every ISettingsService member follows the same pattern: enter the thread-check scope,
         // get the service through GetSettingsService (which throws after Detach), and forward the
         // call unchanged. Exceptions from the inner service reach the caller as they are.
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().SettingExists(settingId);
         }
        }

        bool ISettingsService.SettingNodeExists(string settingId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().SettingNodeExists(settingId);
         }
        }

        /// <summary>
        /// These two members are public rather than explicit implementations, so they can also be
        /// called through the class type.
        /// </summary>
        public ISettingNode GetAvailableSettingNodes(string subtreeId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetAvailableSettingNodes(subtreeId);
         }
        }

        public ICollection<ISettingInfo> GetAvailableSettings(string subtreeId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetAvailableSettings(subtreeId);
         }
        }

        bool ISettingsService.TemplateExists(string templateId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().TemplateExists(templateId);
         }
        }

        ISettingInfo ISettingsService.GetSettingInfo(string settingId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetSettingInfo(settingId);
         }
        }

        ISettingInfo ISettingsService.GetTemplateInfo(string templateId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetTemplateInfo(templateId);
         }
        }

        ISettingState ISettingsService.GetSettingState(string settingId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetSettingState(settingId);
         }
        }

        bool ISettingsService.TryGetValue<TSettingValue>(string settingId, out TSettingValue settingValue)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().TryGetValue(settingId, out settingValue);
         }
        }

        IDictionary<int, ResourceIdentifier> ISettingsService.GetResourceTable(string settingId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetResourceTable(settingId);
         }
        }


        #region Keep for an old version - TIAV14 will start with V14.3 (API + behaviour changes)

        TSettingValue ISettingsService.GetValue<TSettingValue>(string settingId)
        {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetValue<TSettingValue>(settingId);
         }
        }

        void ISettingsService.SetValue<TSettingValue>(string settingId, TSettingValue value)
        {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().SetValue(settingId, value);
         }
        }

      void ISettingsService.AddSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().AddSettingChangedEventHandler(settingId, handler);
         }
      }

      void ISettingsService.RemoveSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().RemoveSettingChangedEventHandler(settingId, handler);
         }
      }

      TSettingValue ISettingsService.GetDefaultValue<TSettingValue>(string settingId)
      {
         using (m_ThreadCheck.Enter())
         {
            return GetSettingsService().GetDefaultValue<TSettingValue>(settingId);
         }
      }
      #endregion

      void ISettingsService.CreateSetting(string settingId, string templateId)
      {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().CreateSetting(settingId, templateId);
         }
      }

      void ISettingsService.ResetSettings(string subtreeId)
      {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().ResetSettings(subtreeId);
         }
      }

      void ISettingsService.DeleteSettings(string subtreeId)
        {
         using (m_ThreadCheck.Enter())
         {
            GetSettingsService().DeleteSettings(subtreeId);
         }
      }

      #endregion

      #region ISettingsPersistence methods

      void ISettingsPersistence.ReadSettings()
      {
         //Done (no more needed) in CTOR of the service.
      }

      void ISettingsPersistence.FlushSettings()
      {
         GetSettingsPersistence()?.FlushSettings();
      }

        void ISettingsPersistence.ExportSettingsToFile(string filepath, ISettingServiceNodeFilter settingServiceNodeFilter)
        {
            // There is no null-conditional call here, so exporting before PostAttach dereferences
            // null.
            GetSettingsPersistence().ExportSettingsToFile(filepath, settingServiceNodeFilter);
        }

        #endregion

        #region IExtendedSettingChangedEvents implementation
        void IExtendedSettingChangedEvents.AddPreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
         using (m_ThreadCheck.Enter())
         {
            GetExtendedSettingChangedEvents().AddPreSettingChangedEventHandler(settingId, handler);
         }
        }

        void IExtendedSettingChangedEvents.RemovePreSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
         using (m_ThreadCheck.Enter())
         {
            GetExtendedSettingChangedEvents().RemovePreSettingChangedEventHandler(settingId, handler);
         }
        }

        void IExtendedSettingChangedEvents.AddPostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
        {
         using (m_ThreadCheck.Enter())
         {
            GetExtendedSettingChangedEvents().AddPostSettingChangedEventHandler(settingId, handler);
         }
      }

      void IExtendedSettingChangedEvents.RemovePostSettingChangedEventHandler(string settingId, EventHandler<SettingChangedEventArgs> handler)
      {
         using (m_ThreadCheck.Enter())
         {
            GetExtendedSettingChangedEvents().RemovePostSettingChangedEventHandler(settingId, handler);
         }
      }
        #endregion

        #region ISettingsServiceSynchronizer members

      byte[] ISettingsServiceSynchronizer.ExportSettingsServiceChanges()
      {
          using (m_ThreadCheck.Enter())
          {
              return GetSettingsServiceSynchronizer().ExportSettingsServiceChanges();
          }
      }

      void ISettingsServiceSynchronizer.ImportSettingsServiceChanges(byte[] settingUpdate)
      {
          using (m_ThreadCheck.Enter())
          {
              // The buffer is passed unchanged to the inner service.
              GetSettingsServiceSynchronizer().ImportSettingsServiceChanges(settingUpdate);
          }
      }

      #endregion ISettingsServiceSynchronizer members

      #region Helper methods
      object IServiceProvider.GetService(System.Type serviceType)
        {
            // The SettingsService DLC needs to handle to access the ISettingsService on its own since accessing the GetSettingsService() 
            // returns already the ISettingsService, accessing one more time ISettingsService on this object fails infinitely.
          if (serviceType == typeof(ISettingsService))
          {
                return this;
            }
            // Every other service type is resolved against the inner service, so asking for it
            // after Detach throws through GetSettingsService.
            return ServiceProviderHelper.AccessService(GetSettingsService(), serviceType);
        }

        private ISettingsPersistence GetSettingsPersistence()
        {
            // These are plain casts. A null service before PostAttach casts to null, which the
            // callers using ?. tolerate, while a service that lacks the interface throws
            // InvalidCastException.
            return (ISettingsPersistence)GetSettingsService();
        }

        private IExtendedSettingChangedEvents GetExtendedSettingChangedEvents()
        {
            return (IExtendedSettingChangedEvents)GetSettingsService();
        }

        private ISettingsServiceSynchronizer GetSettingsServiceSynchronizer()
        {
            return (ISettingsServiceSynchronizer)GetSettingsService();
        }

      /// <summary>
      /// Helper function used within every interface function to check if the SettingsService Dlc is already Detached
      /// (raises ObjectDisposedException).
      /// </summary>
      /// <returns>The Setting Service</returns>
      private ISettingsService GetSettingsService()
      {
         CheckForDetach();
         return m_SettingsService;
      }

      /// <summary>
      /// Helper function to check if the DLC has been already destroyed
      /// </summary>
      private void CheckForDetach()
      {
         // Only Detach sets this flag; the ObjectDisposedException names this class as the
         // disposed object.
         if (m_DetachCalled)
         {
            throw new ObjectDisposedException("Class SettingsServiceDlc", "Detach already called");
         }
      }

      #endregion

      /// <summary>
      /// Set by Attach and cleared by Detach; PostAttach reads it to create the persistence
      /// provider.
      /// </summary>
      private IWorkingContext m_WorkingContext;
      private bool m_DetachCalled;
      /// <summary>
      /// Null until PostAttach, and null again after Detach.
      /// </summary>
      private ISettingsService m_SettingsService;

      /// <summary>
      /// Kept so that Clone can hand the same factory to the new instance.
      /// </summary>
      private readonly ISettingsServiceFactory m_SettingsServiceFactory;
   }
}
