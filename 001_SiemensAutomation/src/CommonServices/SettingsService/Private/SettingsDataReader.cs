using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;

namespace Siemens.Automation.CommonServices.SettingsService.Private
{
    /// <summary>
    /// The settings file reader.
    /// Reads the setting file in the UserSettingStore-XML-Format and merge the
    /// read values into the existing settings of the SettingsTree.
    /// </summary>
    internal class SettingsDataReader
    {
        private XmlReaderSettings m_DataReaderSettings;
        private readonly ISettingsDataReader m_SettingsDataReader;

        #region Init

        internal SettingsDataReader(SettingTree settingTree, bool appendChildsExplicity = false)
        {
            m_SettingsDataReader = new SettingsData(settingTree, appendChildsExplicity);
        }

        #endregion Init

        #region Methods

        internal void ReadSettings(Stream stream, SettingDataReadStrategy settingDataReadStrategy)
        {
            // The schema settings are built once per instance and reused on later reads.
            if (m_DataReaderSettings == null)
            {
                // setting parameters for XmlReader during creating settingsdata
                m_DataReaderSettings = Basics.Xml.SecureXmlReaderSettings.CreateXmlReaderSettings();
                // Validation runs while reading, so invalid content throws through the handler
                // below, partway through the merge.
                m_DataReaderSettings.ValidationType = ValidationType.Schema;
                const string osdNamespaceSchema = @"Siemens.Automation._Schema.SettingsData.Automation-2009-SettingsData.xsd";
                var stm = typeof(SettingMeta).Assembly.GetManifestResourceStream(osdNamespaceSchema);
                // The schema is an embedded resource of the assembly that holds SettingMeta;
                // without it no file can be read.
                if (stm == null)
                {
                    throw new System.InvalidOperationException("Cannot find schema resource '" + osdNamespaceSchema + "' in resource.");
                }

                
                var sReader = XmlReader.Create(stm);
                m_DataReaderSettings.Schemas.Add("http://www.siemens.com/Automation/2009/SettingsData", sReader);
                m_DataReaderSettings.ValidationEventHandler += DataValidationEventHandler;
            }

            // work with XmlReader and handle special setting nodes
            using (var reader = XmlReader.Create(stream, m_DataReaderSettings))
            {
                m_SettingsDataReader.ReadSettingTreeFromXml(reader, settingDataReadStrategy);
            }
        }

        /// <param name="sender">The sender.</param>
        /// <param name="e">
        /// References an object that contains the XML schema validation
        /// warning.
        /// </param>
        private static void DataValidationEventHandler(object sender, ValidationEventArgs e)
        {
            // Warnings throw as well as errors, so any validation event stops the read.
            throw new SettingsMetaException("Error during parse of SettingsData", e.Exception);
        }
        #endregion Methods
    }
}
