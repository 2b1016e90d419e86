/// <summary>
///     The SafeResourceManager encapsulates all resource calls in try-catch blocks
///     and returns an specified or empty string, if the resource can not be accessed.
///     This class should be used at designtime, since designtime languages do not
///     impact their exception handling behavior!
/// </summary>

#region Using directives

using Siemens.Welrator.Hmi.Utah.SystemDiagnosis;
using System;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Windows.Forms;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers
{
    public class SafeResourceManager : IDisposable
    {
        /// <summary>
        ///     The wrapped resource manager.
        /// </summary>
        private ResourceManager m_resourceManager;

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="type">Type</param>
        public SafeResourceManager(Type type)
        {
            // Looks up resources named after the type's full name in the type's assembly.
            m_resourceManager = new ResourceManager(type);
        }

        /// <summary>
        ///     Constructor.
        /// </summary>
        /// <param name="resourceManager">resource manager</param>
        public SafeResourceManager(ResourceManager resourceManager)
        {
            m_resourceManager = resourceManager;
        }

        /// <summary>
        ///     Returns the STRES id resource manager.
        /// </summary>
        public ResourceManager ResourceManager
        {
            // Null after Dispose.
            get { return m_resourceManager; }
        }

        #region Dispose

        /// <summary>
        ///     Dispose the resources managed by instance.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        ///     Dispose.true, if we are in the managed part of the code, false if we
        ///     are within the unmanaged part.
        /// </summary>
        /// <param name="disposing">bDisposing</param>
        private void Dispose(bool disposing)
        {
            // Dispose managed ressources that are held by this instance.
            if (disposing)
            {
                // Dispose managed resources that are owned by this instance.
                if (m_resourceManager != null)
                {
                    // This also releases a manager handed in through the constructor, so other
                    // holders of it reload their resource sets on the next lookup.
                    m_resourceManager.ReleaseAllResources();

                    // Later GetString calls then skip the lookup and fall back to the id or the
                    // default.
                    m_resourceManager = null;
                }
            }
        }

        #endregion

        #region IResourceManager Members

        /// <summary>
        ///     Return a localized string.
        /// </summary>
        /// <param name="id">String resource id</param>
        /// <returns>The localized string, if the string does not exist, the resource id is returned.</returns>
        public virtual string GetString(string id)
        {
            try
            {
                if (m_resourceManager != null)
                {
                    string sLocalizedString = m_resourceManager.GetString(id);
                    // An empty resource value is treated as missing, so the id is returned instead
                    // of a blank text.
                    if (!string.IsNullOrEmpty(sLocalizedString))
                        return sLocalizedString;
                }
            }
            catch (ArgumentNullException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (ArgumentException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (InvalidOperationException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (MissingManifestResourceException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }

            // Reached on any caught failure, on a missing or empty resource, and after Dispose.
            return id;
        }

        /// <summary>
        ///     Return a localized string.
        /// </summary>
        /// <param name="id">String resource id</param>
        /// <param name="defaultString">Default string that is returned, if the resource does not exist</param>
        /// <returns>The localized string, if the string does not exist, the defaultString is returned.</returns>
        public virtual string GetString(string id, string defaultString)
        {
            try
            {
                if (m_resourceManager != null)
                {
                    string sLocalizedString = m_resourceManager.GetString(id);
                    if (!string.IsNullOrEmpty(sLocalizedString))
                        return sLocalizedString;
                }
            }
            catch (ArgumentNullException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (ArgumentException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (InvalidOperationException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }
            catch (MissingManifestResourceException ex)
            {
                ErrorLogFile.AddMessageToLogFile(this, ex, MethodBase.GetCurrentMethod().Name);
            }

            // Reached on any caught failure, on a missing or empty resource, and after Dispose.
            // defaultString may be null.
            return defaultString;
        }

        /// <summary>
        ///     Return a localized and formatted string.
        /// </summary>
        /// <param name="resid">String resource id</param>
        /// <param name="args">Argument list</param>
        /// <returns>The localized and formatted string. If the resource does not exist, the input resource id is formatted.</returns>
        public virtual string GetFormatString(string resid, params object[] args)
        {
            // Only a caller passing null explicitly reaches this; with no arguments the params
            // array is empty, not null.
            if (args == null)
                throw new ArgumentNullException("args");

            string sFormat = GetString(resid, null);

            // We need to create a default return string with appended index format patterns.
            // "resid {0} {1} {2}" etc. This is required since we want to handle new lines, e.g.: "test\nnewline"
            // after the formating instead of before the replacment takes place. We cannot ensure that the content
            // of the replacement value contains the "\n" character, and we do not want to replace additional patterns "\n".
            if (null == sFormat)
            {
                // Missing resource fallback: resid "Err" with args ("a", 5) becomes "Err {0} {1}",
                // formatted to "Err a 5", so every argument stays visible.
                int iAnzahl = args.Length;

                StringBuilder sbRetValue = new StringBuilder(resid);
                for (int i = 0; i < iAnzahl; i++)
                {
                    sbRetValue.Append(" {" + Convert.ToString(i) + "}");
                }

                sFormat = sbRetValue.ToString();
            }

            // Newline sequences in the format are handled here, after substitution, so text inside
            // the arguments is never rewritten.
            return String.Format(sFormat, args);
        }

        #endregion
    }
}
