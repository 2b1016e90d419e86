// Stand-in for Siemens.Automation.Features.FeatureAwareXmlReader of the host's feature toggles: elements may
// carry a "feature" attribute (no namespace) naming the feature they depend on. The reader drops the
// listed elements whose feature is not enabled, and the attribute itself, before the caller sees them.
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace Siemens.Automation.Features
{
    public static class FeatureAwareXmlReader
    {
        public const string FeatureAttributeName = "feature";

        public static XmlReader Create(XmlReader reader, FeatureSet featureSet, HashSet<string> filteredElementLocalNames)
        {
            XDocument document = XDocument.Load(reader, LoadOptions.SetLineInfo);
            foreach (XElement element in document.Descendants().ToList())
            {
                XAttribute feature = element.Attribute(FeatureAttributeName);
                if (feature == null)
                {
                    continue;
                }
                if (filteredElementLocalNames.Contains(element.Name.LocalName) && !featureSet.IsEnabled(feature.Value))
                {
                    element.Remove();
                }
                else
                {
                    feature.Remove();
                }
            }
            return document.CreateReader();
        }

        /// <summary>True if the reader stands on an element whose "feature" attribute names a feature that is not enabled.</summary>
        public static bool IsElementWithNotFulfilledFeatureDependency(this XmlReader reader, FeatureSet featureSet)
        {
            if (reader.NodeType != XmlNodeType.Element)
            {
                return false;
            }
            string feature = reader.GetAttribute(FeatureAttributeName);
            return feature != null && !featureSet.IsEnabled(feature);
        }
    }
}
