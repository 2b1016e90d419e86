/*
 * Writes one Info trace entry for each DLC and working-context lifecycle notification it receives,
 * and does nothing else. Each method first checks that the static tracer exists and that Info
 * output is enabled, so message arguments are evaluated only when they will be written. Objects
 * are identified in the messages by their hash codes. This lets a reader correlate entries about
 * the same DLC or working context across create, attach, clone and detach notifications.
 */
using System.Globalization;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.CommonTrace.TraceIntegrationDotNet;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// Implements logging of all DLC events
   /// </summary>
   internal class DlcObserver : IDlcObserver
   {
      /// <summary>
      /// Trace object used for runtime error and debug information. Never null.
      /// </summary>
      private static readonly ITrace s_Trace = TraceManager.Instance.CreateTracer("Siemens.Automation.Basics.LifeCycleManagement");
      
      void IDlcObserver.DlcInstanceCreated(IDlcMetaInfo dlcMetaInfo, IDlc dlc)
      {
         // Arguments such as dlcMetaInfo.ServiceId are read only inside this guard, so a null
         // dlcMetaInfo throws only when Info tracing is on.
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcCreated", "DLC #{0} with Id='{1}' has been created", GetHashCode(dlc), dlcMetaInfo.ServiceId);
      }

      void IDlcObserver.DlcInstanceCloned(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlcForCloning, IDlc clonedDlc)
      {
         // The source context comes from dlcForCloning.WorkingContext and the target from the
         // workingContext argument, so the message reads from source to target.
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcCloned", "DLC #{0} with Id='{1}' has been cloned from working context #{2} to working context #{3} as DLC #{4}", GetHashCode(dlcForCloning), dlcMetaInfo.ServiceId, GetHashCode(dlcForCloning.WorkingContext), GetHashCode(workingContext), GetHashCode(clonedDlc));
      }

      void IDlcObserver.DlcAttached(IWorkingContext workingContext, IDlcMetaInfo dlcMetaInfo, IDlc dlc)
      {
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcAttached", "DLC #{0} with Id='{1}' has been attached to working context #{2}", GetHashCode(dlc), dlcMetaInfo.ServiceId, GetHashCode(workingContext));
      }

      void IDlcObserver.DlcPostAttached(IDlc dlc)
      {
         // dlc.WorkingContext is dereferenced here, so a null dlc throws when Info tracing is
         // enabled instead of being printed as (null).
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcPostAttached", "DLC #{0} has been post-attached to working context #{1}", GetHashCode(dlc), GetHashCode(dlc.WorkingContext));
      }

      void IDlcObserver.DlcPredetached(IDlc dlc)
      {
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcPreDetached", "DLC #{0} has been pre-detached", GetHashCode(dlc));
      }

      void IDlcObserver.DlcDetached(IDlc dlc)
      {
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: DlcDetached", "DLC #{0} has been detached", GetHashCode(dlc));
      }

      void IDlcObserver.WorkingContextCreated(IWorkingContext workingContext)
      {
         // IsViewContext selects the UI or BL label; the environment is formatted with ToString
         // and the scope is passed unchanged.
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: WorkingContextCreated", "Top {0} working contextWorking context #{1} has been created as with the environment '{2}' and the scope '{3}'", workingContext.IsViewContext ? "UI" : "BL", GetHashCode(workingContext), workingContext.WorkingContextEnvironment.ToString(), workingContext.Scope);
      }

      void IDlcObserver.WorkingContextCreated(IWorkingContext parentWorkingContext, IWorkingContext newWorkingContext)
      {
         // The parent's hash is written last, after the new context's label, environment and
         // scope.
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: WorkingContextCreated", "{0} working context #{1} has been created with the environment '{2}' and the scope '{3}' and set to be child of the working context #{4}", newWorkingContext.IsViewContext ? "UI" : "BL", GetHashCode(newWorkingContext), newWorkingContext.WorkingContextEnvironment.ToString(), newWorkingContext.Scope, GetHashCode(parentWorkingContext));
      }

      void IDlcObserver.WorkingContextClosed(IWorkingContext workingContext)
      {
         // Closing uses the same label, environment and scope fields as creation, so open and
         // close entries for one context line up.
         if (s_Trace != null && s_Trace.IsInfoAllowed)
            s_Trace.Info("#### DlcManager #####: WorkingContextClosed", "{0} working context #{1} with the environment '{2}' and the scope '{3}' has been closed", workingContext.IsViewContext ? "UI" : "BL", GetHashCode(workingContext), workingContext.WorkingContextEnvironment.ToString(), workingContext.Scope);
      }

      private static string GetHashCode(object obj)
      {
         // Formats with the invariant culture so identifiers read the same on every locale, and
         // null yields the literal (null) instead of throwing. The GetHashCode(x) calls in this
         // class bind to this static overload, not to Object.GetHashCode.
         return obj != null ? obj.GetHashCode().ToString(CultureInfo.InvariantCulture) : "(null)";
      }
   }
}
