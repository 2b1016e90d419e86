/*
 * Loads HMI service configuration entries from the XML files in the installation's
 * Data\Hmi\Services folder and filters them for a context. ReadAllConfigurationsFromXml validates
 * each file against a schema embedded in the assembly, deserializes it and appends its entries to
 * one shared list. GetConfigurationEntries then selects entries by service type, environment,
 * scope and layer. Entries must be read before they are queried, and every read appends to the
 * list rather than replacing it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using Siemens.Automation.Basics.FileService;
using Siemens.Welrator.Hmi.Utah.Common.Base.Utilities;
using Siemens.Welrator.Hmi.Common;

namespace Siemens.Welrator.Hmi.BL.Common.ServiceProvider.Configuration
{
    /// <summary>
    /// Reads the HMI services configurations.
    /// </summary>
    internal class ServiceConfigurationReader
    {
        #region private members
        /// <summary>
        /// Every .xml file in the configuration folder is read; file names follow no other rule.
        /// </summary>
        private const string s_ConfigurationPattern = "*.xml";
        private readonly FilePath s_ConfigurationsPath;
        /// <summary>
        /// Accumulates entries from all files read; nothing removes entries, so repeated reads add
        /// duplicates.
        /// </summary>
        private readonly IList<ClassConfigurationType> s_XmlConfigurationEntries;
        /// <summary>
        /// Manifest resource name of the schema that each configuration file is validated against.
        /// </summary>
        private const string s_XsdResource = "Siemens.Welrator.Hmi.Utah.Common.BL.Common.ServiceProvider._Data.Hmi.Services.Hmi-Services-Configuration.xsd";
        #endregion 

        #region constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="ServiceConfigurationReader" /> class. 
        /// </summary>
        internal ServiceConfigurationReader()
        {
            // Resolved relative to the installation location through the file service.
            s_ConfigurationsPath = FilePath.CreateFilePath(FileServiceStrategy.Installation,
                "Data\\Hmi\\Services");
            s_XmlConfigurationEntries = new List<ClassConfigurationType>();
        }
        #endregion

        #region internal member
        #region methods
        /// <summary>
        /// Gets the configuration entries depending on parameters.
        /// </summary>
        /// <param name="contextConfiguration">The context configuration.</param>
        /// <returns>
        /// Returns the configuration entries.
        /// </returns>
        internal IEnumerable<ClassConfigurationType> GetConfigurationEntries(ContextConfiguration contextConfiguration)
        {
            // An entry matches when its service type and layer equal the context's and its
            // environments contain the context environment. Its scopes must be null or contain the
            // context scope, so a null scope list matches any scope. The query is deferred and
            // sees entries added after it was created.
            return s_XmlConfigurationEntries.Where(entry => entry != null
                                                            && entry.ServiceConfiguration.ServiceType ==
                                                            contextConfiguration.ConfigurationType
                                                            &&
                                                            entry.ServiceConfiguration.EnvironmentToRunIn.Contains(
                                                                contextConfiguration.Environment)
                                                            && (entry.ServiceConfiguration.Scopes == null ||
                                                                entry.ServiceConfiguration.Scopes.Contains(
                                                                    contextConfiguration.Scope))
                                                            && entry.ServiceConfiguration.LayerToRunIn ==
                                                            contextConfiguration.Layer);
        }

        /// <summary>
        /// Reads all configurations from XML.
        /// </summary>
        /// <returns>true, successful</returns>
        internal bool ReadAllConfigurationsFromXml()
        {
            // One validating reader is reused for all files, pointed at each file in turn and
            // disposed once at the end.
            using (var xmlValidationReader = new XmlValidationReader(GetType().GetTypeInfo().Assembly, s_XsdResource))
            {
                foreach (FilePath filename in GetConfigurationFilenames())
                {
                    xmlValidationReader.SetFile(filename);
                    ReadConfiguration(xmlValidationReader);
                }
            }
            // Returns false when no file contributed any entry, for example when the folder holds
            // no XML files.
            return s_XmlConfigurationEntries != null && s_XmlConfigurationEntries.Count > 0;
        }



        #endregion
        #endregion

        #region private member
        #region methods
        /// <summary>
        /// Gets the configuration file names, which are located in the configuration folder.
        /// </summary>
        /// <returns>the file path as IEnumerable</returns>
        private IEnumerable<FilePath> GetConfigurationFilenames()
        {
            return FileServiceFacade.FileService.GetFiles(s_ConfigurationsPath, s_ConfigurationPattern);
        }

        /// <summary>
        /// Reads a HMI service configuration.
        /// </summary>
        /// <param name="reader">The XML reader.</param>
        private void ReadConfiguration(XmlReader reader)
        {
            // A file whose root list has no class configurations deserializes to a null
            // ClassConfiguration, which is skipped.
            var xmlSerializer = new XmlSerializer(typeof(HmiServicesConfigurationList));
            IEnumerable<ClassConfigurationType> configuration = ((HmiServicesConfigurationList)xmlSerializer.Deserialize(reader)).ClassConfiguration;
            // The field is typed as IList, which has no AddRange, so it is cast to the List it was
            // created as.
            if (configuration != null)
            {
                ((List<ClassConfigurationType>)s_XmlConfigurationEntries).AddRange(configuration);
            }
        }

        #endregion
        #endregion
    }
}
