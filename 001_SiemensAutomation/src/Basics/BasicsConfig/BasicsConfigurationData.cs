/*
 * Holds performance limits read from an XML configuration file: a memory threshold percentage and
 * GUI resource warn and critical rates. Load builds an instance with defaults of 60, 70 and 80,
 * then lets the nested reader overwrite whatever it finds under the performance path. A missing
 * file, an empty document, absent nodes or unparsable attributes leave the matching defaults in
 * place. The reader writes the private fields directly, which it can do because it is nested in
 * the data class.
 */
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Basics.Xml;
using System.Diagnostics.CodeAnalysis;
using System;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Automation.Basics.BasicsConfig
{
    [InternalUse]
    internal sealed class BasicsConfigurationData
    {
        private GUIResourceUtilizationConfiguration m_GuiResourcesUtilizationCriticalRate;

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Reviewed")]
        internal sealed class BasicsConfigurationReader : IDisposable
        {
            private readonly BasicsConfigurationData m_Result;
            /// <summary>
            /// Ends with a slash so that relative node paths such as MemoryManagement/Setting can
            /// be appended directly.
            /// </summary>
            private const string Path = "/configuration/siemens.automation.basics/performance/";
            private readonly SecureXmlDocument m_Document = new SecureXmlDocument();

            internal BasicsConfigurationReader(BasicsConfigurationData configurationData, String @file)
            {
                m_Result = configurationData;
                // A missing file leaves the document empty, so ReadAll returns false and all
                // defaults stay.
                if (File.Exists(@file))
                {
                    m_Document.Load(@file);
                }
            }
            
            internal bool ReadAll()
            {
                double GetDoubleAttribute(XmlNode node, string attributeName, double defaultValue)
                {
                    // A missing attribute yields null, so TryParse fails and the default is
                    // returned; with the invariant culture "65.5" parses to 65.5.
                    if (!double.TryParse(node.Attributes?[attributeName]?.Value, NumberStyles.Any, CultureInfo.InvariantCulture, out double result))
                    {
                        return defaultValue;
                    }

                    return result;
                }

                int GetIntAttribute(IReadOnlyDictionary<string, string> dict, string key, int defaultValue)
                {
                    if (!dict.TryGetValue(key, out string value) ||
                        !int.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out int result))
                    {
                        return defaultValue;
                    }

                    return result;
                }

                if (m_Document.DocumentElement != null && m_Document.DocumentElement.ChildNodes.Count > 0)
                {
                    //Reading memory management configurations
                    XmlNode thresholdValueNode = m_Document.SelectSingleNode(Path + "MemoryManagement/Setting");
                    if (thresholdValueNode != null)
                    {
                        m_Result.m_ThresholdValue = GetDoubleAttribute(thresholdValueNode, "thresholdPercentage", 60);
                    }

                    //Reading GUI resources
                    XmlNodeList gUIResourceThresholdNodeList = m_Document.SelectNodes(Path + "GUIResourceUtilization/Setting");

                    // Both GUI limits are read only when exactly two Setting nodes exist; one or
                    // three nodes keep the defaults 70 and 80.
                    if (gUIResourceThresholdNodeList != null && gUIResourceThresholdNodeList.Count == 2)
                    {
                        // Nodes without a name attribute are dropped, and a missing Limit becomes
                        // null, which GetIntAttribute turns into the default; two nodes with the
                        // same name make ToDictionary throw.
                        var dict = gUIResourceThresholdNodeList.Cast<XmlNode>()
                            .Where(x => x.Attributes?["name"] != null)
                            .ToDictionary(x => x.Attributes["name"].Value, x => x.Attributes?["Limit"]?.Value);
                        // The keys are the property names themselves, so a node with
                        // name="GuiResourcesUtilizationWarnRate" and Limit="75" sets the warn rate
                        // to 75.
                        m_Result.GUIResourceLimits.GuiResourcesUtilizationWarnRate = GetIntAttribute(dict, nameof(GUIResourceUtilizationConfiguration.GuiResourcesUtilizationWarnRate), 70);
                        m_Result.GUIResourceLimits.GuiResourcesUtilizationCriticalRate = GetIntAttribute(dict, nameof(GUIResourceUtilizationConfiguration.GuiResourcesUtilizationCriticalRate), 80);
                    }
                    // True means only that the document had content, even when none of the
                    // expected nodes were found.
                    return true;
                }
                return false;
            }

            void IDisposable.Dispose()
            {
                // Nothing to do
            }
        }

        private BasicsConfigurationData()
        {
            m_GuiResourcesUtilizationCriticalRate = new GUIResourceUtilizationConfiguration();
        }

        private double m_ThresholdValue = 60;

        internal static BasicsConfigurationData Load(string fileName)
        {
            var configurationData = new BasicsConfigurationData();
            using (var reader = new BasicsConfigurationReader(configurationData, fileName))
            {
                // The result of ReadAll is ignored; on false the instance simply keeps its
                // defaults.
                reader.ReadAll();
            }
            return configurationData;
        }

        internal double ThresholdLimit
        {
            get
            {
                return m_ThresholdValue;
            }
        }


        internal GUIResourceUtilizationConfiguration GUIResourceLimits
        {
            get
            {
                return m_GuiResourcesUtilizationCriticalRate;
            }
        }
    }
}
