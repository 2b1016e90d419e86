using System.Drawing;
using Siemens.Automation.CommonServices.SettingsService;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// The CustomizationService allows to store user specified settings such as the last opened directory.
    /// </summary>
    public class CustomizationService : ICustomizationService, ILoadable
    {
        #region Members
        // Store the actual settings service
        private ISettingsService m_settingsService = null;
        // Store the current context
        private IContext m_context = null;
        /// <summary>
        /// The numeric values are stored as the first byte of binary settings, so changing them
        /// would misread saved data.
        /// </summary>
        internal enum InternalSettingType
        {
            Binary = 0,
            ArrayOfColors = 1,
        }
        #endregion

        #region ICustomizationService Members
        /// <summary>
        /// Clears a custom setting
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">Clears the entry for this setting.</param>
        public void ClearSetting(CustomizationTypes CustomizationType, string SettingName)
        {
            string settingId = GetSettingId(CustomizationType, SettingName);
            // Throws if Attach did not get a settings service, as do all other accessors.
            m_settingsService.ResetSettings(settingId);
 
            return;
        }

        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">The name of the setting to read.</param>
        /// <returns>The object that was specified for this <paramref name="SettingName"/>. Null if the <paramref name="SettingName"/> could not be found.</returns>
        public object GetSetting(CustomizationTypes CustomizationType, string SettingName)
        {
            string settingId = GetSettingId(CustomizationType, SettingName);
            if (m_settingsService.SettingExists(settingId))
            {
                ISettingInfo settingInfo = m_settingsService.GetSettingInfo(settingId);
                // Only binary settings carry the leading type byte; all other types are returned
                // as stored.
                if (settingInfo != null && SettingType.Binary == settingInfo.Type)
                {
                    byte[] binaryData = m_settingsService.GetValue<byte[]>(settingId);
                    if (binaryData != null && binaryData.Length > 0)
                    {
                        // A colour array is 1 type byte plus 4 bytes (A, R, G, B) per colour, e.g.
                        // 9 bytes hold 2 colours.
                        if ((InternalSettingType)binaryData[0] == InternalSettingType.ArrayOfColors && (binaryData.Length - 1) % 4 == 0)
                        {
                            // Integer division drops the type byte: (9) / 4 = 2 entries.
                            Color[] colorArr = new Color[binaryData.Length / 4];
                            for (int i = 1; i < binaryData.Length; i += 4)  // first byte stores InternalSettingType so the array will be off by 1.
                            {
                                // With i = 1, 5, 9, … this gives j = 0, 1, 2, …, since the extra
                                // type byte is lost in the integer division.
                                int j = i / 4;
                                colorArr[j] = Color.FromArgb(binaryData[i], binaryData[i + 1], binaryData[i + 2], binaryData[i + 3]);
                            }
                            return colorArr;
                        }

                        // drop the first byte which stores the InternalSettingType
                        byte[] data = new byte[binaryData.Length - 1];
                        System.Array.Copy(binaryData, 1, data, 0, data.Length);
                        return data;
                    }
                }
                else
                {
                    return m_settingsService.GetValue<object>(settingId);
                }
            }

            return null;
        }

        private string GetSettingId(CustomizationTypes CustomizationType, string SettingName)
        {
            // Names containing a slash are taken as full setting IDs; others are placed under the
            // common services prefix.
            if (SettingName.Contains("/"))
                return SettingName;
            else
                return "Simatic-Hmi-Common/Services/" + SettingName;
        }
        
        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">One of the strings defined when setting the value with one of the SaveSetting overloads</param>
        /// <param name="clearEntry">Currently ignored; the stored value is kept.</param>
        /// <returns>The object that was specified for this <paramref name="SettingName"/>. Null if the <paramref name="SettingName"/> could not be found.</returns>
        public object GetSetting(CustomizationTypes CustomizationType, string SettingName, bool clearEntry)
        {
            object setting = GetSetting(CustomizationType, SettingName);
            return setting;
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">The name of the setting to read.</param>
        /// <returns>The string that was specified for this <paramref name="SettingName"/>. String.Empty if the <paramref name="SettingName"/> could not be found.</returns>
        public string GetSettingString(CustomizationTypes CustomizationType, string SettingName)
        {
            return GetSettingString(CustomizationType, SettingName, false);
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">One of the strings defined when setting the value with one of the SaveSetting overloads</param>
        /// <param name="clearEntry">Currently ignored; the stored value is kept.</param>
        /// <returns>The string that was specified for this <paramref name="SettingName"/>. String.Empty if the <paramref name="SettingName"/> could not be found.</returns>
        public string GetSettingString(CustomizationTypes CustomizationType,string SettingName, bool clearEntry)
        {
            string setting = string.Empty;
            
            object settingObj = GetSetting(CustomizationType, SettingName, clearEntry);
            if (settingObj != null && settingObj is string)
            {
                setting = (string)settingObj;
            }

            return setting;
        }


        /// <summary>
        /// </summary>
        /// <returns>The long that was specified for this <paramref name="SettingName"/>. 0 if the <paramref name="SettingName"/> could not be found or when the setting was not a long.</returns>
        public long GetSettingLong(CustomizationTypes CustomizationType, string SettingName)
        {
            long setting = 0;
            
            object settingObj = GetSetting(CustomizationType, SettingName, false);
            // The exact type must match, so a stored int is not returned as a long and yields 0.
            if (settingObj != null && settingObj.GetType() == setting.GetType())
            {
                setting = (long)settingObj;
            }

            return setting;
        }

        /// <summary>
        /// The int that was specified for this <paramref name="SettingName"/>. 0 if the <paramref name="SettingName"/> could not be found or when the setting was not an int.
        /// </summary>
        public int GetSettingInt(CustomizationTypes CustomizationType, string SettingName)
        {
            int setting = 0;
            
            object settingObj = GetSetting(CustomizationType, SettingName, false);
            // The exact type must match, so a stored long is not widened or narrowed and yields 0.
            if (settingObj != null && settingObj.GetType() == setting.GetType())
            {
                setting = (int)settingObj;
            }

            return setting;
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">Stores the setting under this name.</param>
        /// <param name="Setting">The value to store under <paramref name="SettingName"/></param>
        public void SaveSetting(CustomizationTypes CustomizationType, string SettingName, object Setting)
        {
            string settingId = GetSettingId(CustomizationType, SettingName);
            // Values are only written to settings that already exist; saving an unknown name is
            // ignored.
            if (m_settingsService.SettingExists(settingId))
            {
                ISettingInfo settingInfo = m_settingsService.GetSettingInfo(settingId);
                if (settingInfo != null && SettingType.Binary == settingInfo.Type)
                {
                    byte[] binaryData = null;
                    Color[] colorArr = null; 
                    colorArr = Setting as Color[];
                    
                    byte[] byteArr = null; 
                    byteArr = Setting as byte[];

                    // A Color[] that is also not a byte[] is checked second; any other value for a
                    // binary setting is dropped without storing.
                    if (byteArr != null)
                    {
                        binaryData = new byte[byteArr.Length + 1];
                        binaryData[0] = (byte)InternalSettingType.Binary;
                        for (int i = 1; i < binaryData.Length; i ++)
                        {
                            binaryData[i] = byteArr[i - 1];
                        }
                    }
                    else if (colorArr != null)
                    {
                        // Layout must match GetSetting: type byte, then A, R, G, B per colour,
                        // e.g. 2 colours take 9 bytes.
                        binaryData = new byte[colorArr.Length * 4 + 1];
                        binaryData[0] = (byte)InternalSettingType.ArrayOfColors;
                        int index = 0;
                        for (int i = 0; i < colorArr.Length; i ++)
                        {
                            index++;
                            binaryData[index] = colorArr[i].A;
                            index++;
                            binaryData[index] = colorArr[i].R;
                            index++;
                            binaryData[index] = colorArr[i].G;
                            index++;
                            binaryData[index] = colorArr[i].B;
                        }
                    }
                    if (binaryData != null)
                    {
                        m_settingsService.SetValue(settingId, binaryData);
                    }
                }
                else
                {
                    m_settingsService.SetValue<object>(settingId, Setting);
                }
            }
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">Stores the setting under this name.</param>
        /// <param name="Setting">The value to store under <paramref name="SettingName"/>.</param>
        public void SaveSetting(CustomizationTypes CustomizationType, string SettingName, string Setting)
        {
            SaveSetting(CustomizationType, SettingName, (object)Setting);
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">Stores the setting under this name.</param>
        /// <param name="Setting">The value to store under <paramref name="SettingName"/>.</param>
        public void SaveSetting(CustomizationTypes CustomizationType, string SettingName, long Setting)
        {
            SaveSetting(CustomizationType, SettingName, (object)Setting);
        }


        /// <summary>
        /// </summary>
        /// <param name="CustomizationType">Specifies if the setting is user specific or device specific</param>
        /// <param name="SettingName">Stores the setting under this name.</param>  
        /// <param name="Setting">The value to store under <paramref name="SettingName"/>.</param>
        public void SaveSetting(CustomizationTypes CustomizationType, string SettingName, int Setting)
        {
            SaveSetting(CustomizationType, SettingName, (object)Setting);
        }
        #endregion

        #region ILoadable Members
        /// <summary>
        /// Called after the service is inserted in the parent context.
        /// </summary>
        /// <param name="context">The context the service belongs to.</param>
        /// <returns>True if the service is ready.</returns>
        public bool Attach(IContext context)
        {
            if (context == null)
                throw new System.ArgumentNullException("context");

            m_context = context;

            // Search for the setting dlc
            m_settingsService = m_context.LoadDlc("Siemens.Automation.CommonServices.SettingsService") as ISettingsService;
            
            return true;
        }

        /// <summary>
        /// Called when the object is totally loaded (if supported).
        /// </summary>
        public void PostAttach()
        {
        }

        /// <summary>
        /// Called before the service is removed from its context.
        /// </summary>
        /// <param name="canCloseQuery">
        /// Indicates whether the operation the service is involved in
        /// might be canceled (true) or not (false).
        /// </param>
        /// <returns>The result of the query.</returns>
        public PreDetachResult PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }

        /// <summary>
        /// Called after the service is removed from its context.
        /// </summary>
        public void Detach()
        {
        }
        #endregion
    }
}
