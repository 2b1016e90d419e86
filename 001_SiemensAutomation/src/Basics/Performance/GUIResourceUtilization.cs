using System;
using System.Diagnostics;
using Microsoft.Win32;
using System.IO;
using System.Security;
using Siemens.Automation.Basics.BasicsConfig;
using Siemens.Automation.Basics.PlatformExtensions;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.Performance
{
    /// <summary>
    /// Information about the running process for the current application.
    /// </summary>
    [InternalUse]
    internal sealed class GUIResourceUtilization : IDisposable
    {
        /// <summary>
        /// Utilization state of GUI resources:
        /// - State = Normal, if GUI used resources are below warning limit
        /// - State = Warning, if GUI used resource are beyond warning limit
        /// - State = Critical, if GUI used resource are beyond critical limit
        /// </summary>
        public enum UtilizationState
        {
            Normal,
            Warning,
            Critical
        }        

        /// <summary>
        /// The GDI and USER quotas are read from the same registry key under different value names.
        /// </summary>
        private const string s_GdiProcessHandleQuotaRegKeyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows";
        private const string s_GdiProcessHandleQuotaRegValueName = @"GDIProcessHandleQuota";
        private const string s_UserProcessHandleQuotaRegKeyName = @"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Windows NT\CurrentVersion\Windows";
        private const string s_UserProcessHandleQuotaRegValueName = @"USERProcessHandleQuota";
        /// <summary>
        /// This fallback is used when the registry value is missing or cannot be read.
        /// </summary>
        private const int s_ProcessHandleDefaultQuota = 10000;

        private bool m_Disposed = false;

        private int m_GuiResourcesUtilizationCriticalRate = -1;
        private int m_GuiResourcesUtilizationWarnRate = -1;
        private int m_UserProcessHandleQuota = -1;
        private int m_GdiProcessHandleQuota = -1;
        
        /// <summary>
        /// GUIResourceUtilization constructor
        /// </summary>
        /// <param name="guiResourceUtilizationLimits">gui resource utilization configuration object</param>
        public GUIResourceUtilization(GUIResourceUtilizationConfiguration guiResourceUtilizationLimits)
        {
            // The limits are read once at construction. After that the rates use these cached
            // quotas, so registry changes made later are not seen.
            ReadSettingsAndQuotaValues(guiResourceUtilizationLimits);
        }

        /// <summary>
        /// Release acquired resources of this object.
        /// </summary>  
        public void Dispose()
        {
            // Dispose only sets a flag, and no member here checks it.
            lock (this)
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Dispose all managed resources, if the disposing flag is true. Otherwise finalizing is in progress.
        /// </summary>
        /// <param name="disposing">is dispose or finalize actually running</param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_Disposed = true;
            }
        }

        /// <summary>
        /// Read the current gui resource utilization limits from settings and the hard limits from registry
        /// </summary>
        /// <param name="guiResourceUtilizationLimits">gui resource utilization configuration object</param>
        internal void ReadSettingsAndQuotaValues(GUIResourceUtilizationConfiguration guiResourceUtilizationLimits)
        {
            // Warn and critical rates are percentages of the handle quota. They are compared
            // directly against rates computed on a 0..100 scale.
            m_GuiResourcesUtilizationWarnRate = guiResourceUtilizationLimits.GuiResourcesUtilizationWarnRate;
            m_GuiResourcesUtilizationCriticalRate = guiResourceUtilizationLimits.GuiResourcesUtilizationCriticalRate;

            try
            {
                // read quota values from registry. See Microsoft MSDN.
                object value = Registry.GetValue(s_UserProcessHandleQuotaRegKeyName, s_UserProcessHandleQuotaRegValueName, s_ProcessHandleDefaultQuota);                                                              
                if (value != null)
                {
                    m_UserProcessHandleQuota = (int)value;
                }
                else
                {
                    m_UserProcessHandleQuota = s_ProcessHandleDefaultQuota;
                }

                // If the key doesn't exist return the default
            }
            catch (SecurityException)
            {
                m_UserProcessHandleQuota = s_ProcessHandleDefaultQuota;
            }
            catch (IOException)
            {
                m_UserProcessHandleQuota = s_ProcessHandleDefaultQuota;
            }

            try
            {
                // read quota values from registry. See Microsoft MSDN.
                object value = Registry.GetValue(s_GdiProcessHandleQuotaRegKeyName, s_GdiProcessHandleQuotaRegValueName, s_ProcessHandleDefaultQuota);                                                              
                if (value != null)
                {
                    m_GdiProcessHandleQuota = (int)value;
                }
                else
                {
                    m_GdiProcessHandleQuota = s_ProcessHandleDefaultQuota;
                }
            }
            catch (SecurityException)
            {
                m_GdiProcessHandleQuota = s_ProcessHandleDefaultQuota;
            }
            catch (IOException)
            {
                m_GdiProcessHandleQuota = s_ProcessHandleDefaultQuota;
            }
        }

        /// <summary>
        /// Returns the count of GDI objects in use of the current process
        /// </summary>
        /// <returns>returns the count of GDI objects in use of the current process</returns>
        public static int GetCurrentProcessGDIObjects()
        {
            // Process objects are disposed because each one holds an OS handle. That would
            // otherwise add to the very counts being measured.
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                IntPtr processHandle = currentProcess.Handle;
                if (processHandle != IntPtr.Zero)
                {
                    // 0 means count of GDI objects
                    return NativeMethods.GetGuiResources(processHandle, 0);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the GUI utilization state
        /// </summary>
        /// <returns>GUI resource utilization state</returns>
        public UtilizationState GetUtilizationState()
        {
            // Ranges are [0, warn) Normal, [warn, critical) Warning, and otherwise Critical.
            // Example: warn 70 and critical 90 with a rate of 85 give Warning. If critical is not
            // above warn, Warning can never be returned.
            UtilizationState state;
            double guiResourcesUtilizationRate = GetCurrentGuiResourcesUtilizationRate();
            if (guiResourcesUtilizationRate < m_GuiResourcesUtilizationWarnRate)
            {
                state = UtilizationState.Normal;
            }
            else if ((guiResourcesUtilizationRate >= m_GuiResourcesUtilizationWarnRate) &&
                     (guiResourcesUtilizationRate < m_GuiResourcesUtilizationCriticalRate))
            {
                state = UtilizationState.Warning;
            }
            else
            {
                state = UtilizationState.Critical;
            }
            return state;
        }

        /// <summary>
        /// Provides a data structure with all GUI resource data for display of the current status of utilized GUI resources.
        /// </summary>
        /// <returns></returns>
        public ApplicationResourceLimits.GUIResourceUtilizationData GetCurrentGUIResourceUtilizationInfo()
        {
            var guiResources = new ApplicationResourceLimits.GUIResourceUtilizationData();
            guiResources.GDIObjectCount = GetCurrentProcessGDIObjects();
            guiResources.GDIProcessHandleQuota = m_GdiProcessHandleQuota;
            // This is a percentage of the quota. Example: 2500 GDI objects against a quota of
            // 10000 gives 25.0. A quota of 0 from the registry gives Infinity or NaN.
            guiResources.GDIProcessHandleRate = (double)guiResources.GDIObjectCount / (double)guiResources.GDIProcessHandleQuota * 100.0;         
            
            using (Process p = Process.GetCurrentProcess())
            {
                // This is the total kernel handle count. It is reported only and takes no part in
                // the rates.
                guiResources.HandleCount = p.HandleCount;
            }
            
            guiResources.UserObjectCount = GetCurrentProcessUserObjects();
            guiResources.UserProcessHandleQuota = m_UserProcessHandleQuota;
            guiResources.UserProcessHandleRate = (double)guiResources.UserObjectCount / (double)guiResources.UserProcessHandleQuota * 100.0;

            return guiResources;
        }

        /// <summary>
        /// Returns the count of user objects in use of the current process
        /// </summary>
        /// <returns>Count of user objects in use by the current process</returns>
        internal int GetCurrentProcessUserObjects()
        {
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                IntPtr processHandle = currentProcess.Handle;
                if (processHandle != IntPtr.Zero)
                {
                    // 1 means count of user objects
                    return NativeMethods.GetGuiResources(processHandle, 1);
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns the actual Gui resource utilization rate of the running application
        /// </summary>
        /// <returns>Actual GUI resource utilization rate of the running process</returns>
        internal double GetCurrentGuiResourcesUtilizationRate()
        {    
            // The worse of the GDI and USER rates decides the state. Example: GDI 30% and USER 45%
            // give 45.
            double gdiRate = (GetCurrentProcessGDIObjects() / (double)m_GdiProcessHandleQuota) * 100;
            double userRate = (GetCurrentProcessUserObjects() / (double)m_UserProcessHandleQuota) * 100;

            return (gdiRate > userRate) ? gdiRate : userRate;
        }
    }
}
