/*
 * Turns one XML stream of DLC meta descriptions into a list of IDlcMetaInfoInternal objects. The
 * stream is wrapped in a feature-aware reader and loaded, its root namespace is checked against
 * the embedded schema, and the whole document is validated before any element is parsed. Each
 * DlcMetaInfo child of the root then goes through ParseDlcMetaInfo, which reads the mandatory
 * fields first and fills the optional ones through setters. All element names come from the shared
 * MetaXmlWrench, which also holds the schema used for validation. XML, feature and schema errors
 * are rethrown as DlcManagerException, while parse errors raised later in the helpers may escape
 * unwrapped.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Schema;
using Siemens.Automation.Archiving;

using Siemens.Automation.Basics.Xml;
using Siemens.Automation.Features;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Reads all <see cref="IDlcMetaInfo"/> objects from xml file(s).
    /// </summary>
    internal class DlcMetaInfoXmlReader : IDlcMetaInfoReader
    {
        #region attributes

        /// <summary>
        /// Delimiter separating the scopes in a scope attribute.
        /// </summary>
        private const char ScopeDelimiter = ';';

        /// <summary>
        /// Xml wrench to work with DlcXml file(s).
        /// </summary>
        public DlcMetaXmlWrench MetaXmlWrench { get; } = new DlcMetaXmlWrench();

        #endregion attributes

        #region IDlcMetaInfoReader Members

        /// <summary>
        /// Reads all dlc meta infos from xml streams and returns them.
        /// </summary>
        /// <param name="metaStream"> Stream containing all dlc meta infos.</param>
        /// <returns>All read dlc meta infos.</returns>
        IEnumerable<IDlcMetaInfoInternal> IDlcMetaInfoReader.ReadDlcMetaInfos(Stream metaStream)
        {
            // A null stream is rejected here, before any reader is built, so callers get
            // ArgumentNullException rather than a DlcManagerException.
            if (metaStream == null)
            {
                throw new ArgumentNullException(nameof(metaStream));
            }

            return ReadDlcMetaInfosFromXmlStream(metaStream);
        }

        #endregion IDlcMetaInfoReader Members

        #region private methods

        //------------------------------------------------------------------------------
        /// <summary>
        /// Reads all dlc meta infos from xml streams and returns them.
        /// </summary>
        /// <param name="metaStream"> Stream containing all dlc meta infos.</param>
        /// <returns>All read dlc meta infos.</returns>
        protected IEnumerable<IDlcMetaInfoInternal> ReadDlcMetaInfosFromXmlStream(Stream metaStream)
        {
            try
            {
                // The reader from CreateXmlReader is handed straight to the loader. Any
                // XmlException or UnknownFeatureException it raises while loading lands in the
                // first catch below.
                XDocument document = SecureXDocument.Load(CreateXmlReader(metaStream));

                // xsd was read as Assembly resource, so the string does not have to be the same.
                if ((document.Root == null) || !MetaXmlWrench.Namespace.Equals(document.Root.GetDefaultNamespace()))
                {
                    // The namespace is checked before schema validation, so a document from
                    // another schema version fails with this message instead of a long list of
                    // validation errors. The numbers passed are the line and position reported in
                    // the exception.
                    throw new XmlSchemaException("Wrong or unknown namespace in Xml file.", null, 2, 0);
                }

                // Validation runs over the whole document before any element is parsed. A single
                // invalid entry therefore yields no meta infos at all, because the
                // XmlSchemaException is caught below.
                MetaXmlWrench.Validate(document);

                List<IDlcMetaInfoInternal> dlcMetaInfos = new();
                XElement rootElement = document.Root;
                if (rootElement != null)
                {
                    // Only direct children of the root with the qualified DlcMetaInfo name are
                    // read, and they stay in document order. Nested or differently named elements
                    // are ignored.
                    foreach (XElement xDlcMetaInfo in rootElement.Elements(MetaXmlWrench.ElementDlcMetaInfo))
                    {
                        dlcMetaInfos.Add(ParseDlcMetaInfo(xDlcMetaInfo));
                    }
                }

                return dlcMetaInfos;
            }
            catch (Exception ex) when (ex is XmlException or UnknownFeatureException)
            {
                throw new DlcManagerException("Error reading XML file.", ex);
            }
            catch (XmlSchemaException ex)
            {
                throw new DlcManagerException("Error reading XML file. Xml is not valid", ex);
            }
        }

        private XmlReader CreateXmlReader(Stream metaStream)
        {
            // Setting XmlResolver to null stops the text reader from resolving external resources.
            // The current feature set and the DlcMetaInfo local name are passed to the
            // feature-aware wrapper, whose behaviour is defined elsewhere.
            return FeatureAwareXmlReader.Create(new XmlTextReader(metaStream) { XmlResolver = null }, FeatureSet.Current, new HashSet<string> { MetaXmlWrench.ElementDlcMetaInfo.LocalName });
        }

        /// <summary>
        /// Parses <see cref="IDlcMetaInfoInternal"/> object out of an Xml element <paramref name="dlcMetaInfoElement"/>.
        /// </summary>
        /// <param name="dlcMetaInfoElement">Xml element containing <see cref="IDlcMetaInfoInternal"/> info.</param>
        /// <returns> The parsed Dlc meta info object.</returns>
        private IDlcMetaInfoInternal ParseDlcMetaInfo(XContainer dlcMetaInfoElement)
        {
            // Mode and ServiceId are read first. ServiceId throws for an empty value, and later
            // messages such as the empty ClassName error quote it.
            DlcMode mode = ParseInstantiationMode(dlcMetaInfoElement);
            string serviceId = ParseServiceId(dlcMetaInfoElement);

            // When present, the Version element must contain Major, Minor, Build and Revision, or
            // ParseElementVersion throws.
            XElement xVersion = dlcMetaInfoElement.Element(MetaXmlWrench.ElementVersion);
            // dlc service version is optional (default: 1.0.0.0)
            DlcVersion dlcServiceVersion = (xVersion != null) ?
                ParseElementVersion(xVersion) : new DlcVersion(1, 0, 0, 0);

            // ClassName is mandatory. A missing element or a whitespace-only value trims to empty
            // and is rejected with the service id in the message.
            string className = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementClassName));
            if (string.IsNullOrEmpty(className))
            {
                throw new DlcManagerException("Empty ClassName for Service " + serviceId);
            }

            string filePath = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementFilePath));
            // Path.Combine returns filePath unchanged if it is rooted, and returns only the bin
            // directory if filePath is empty. IconPath below strips leading backslashes for this
            // reason, but FilePath does not.
            filePath = Path.Combine(PlatformEnvironment.BinDirectory, filePath);

            string contextToInstantiateIn = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementValidWorkingContextType));

            ValidWorkingContextType validWorkingContextType;
            // The match is exact and case-sensitive. A missing element, an empty value or a value
            // such as "viewcontext" all fall to AllContexts.
            switch (contextToInstantiateIn)
            {
                case "ViewContext":
                    validWorkingContextType = ValidWorkingContextType.ViewContext;
                    break;
                case "BusinessLogicContext":
                    validWorkingContextType = ValidWorkingContextType.BusinessLogicContext;
                    break;
                default:
                    validWorkingContextType = ValidWorkingContextType.AllContexts;
                    break;
            }

            // This is an empty string when the element is absent, and the empty string is still
            // passed to SetServiceIdToSubstitute.
            string serviceToSubstitute = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementSubstitutesServiceId));

            // The object is built with the three constructor values, and everything after this
            // line is applied through setters on the same instance.
            IDlcMetaInfoInternal dlcMetaInfo = new DlcMetaInfo(mode, serviceId, validWorkingContextType);
            dlcMetaInfo.SetDlcVersion(dlcServiceVersion);
            dlcMetaInfo.SetClassName(className);
            dlcMetaInfo.SetFilePath(filePath);
            dlcMetaInfo.SetServiceIdToSubstitute(serviceToSubstitute);

            #region collect interfaceIds

            // interfaces are optional
            XElement interfaces = dlcMetaInfoElement.Element(MetaXmlWrench.ElementInterfaces);
            if (interfaces != null)
            {
                // Duplicates are found by exact string comparison after trimming. For example, two
                // entries differing only in letter case are both kept.
                List<string> interfaceIds = [];
                foreach (XElement interfaceId in interfaces.Elements(MetaXmlWrench.ElementInterfaceId))
                {
                    string interfaceGuidString = ParseElementValueAsString(interfaceId);
                    if (interfaceIds.Contains(interfaceGuidString))
                    {
                        throw new DlcManagerException(string.Format("Duplicate InterfaceId {0} for Service {1}", interfaceGuidString, dlcMetaInfo));
                    }
                    interfaceIds.Add(interfaceGuidString);
                }
                // SetInterfaceIds is only called when an Interfaces element exists. An empty
                // Interfaces element sets an empty list, while a missing one leaves the meta
                // info's default.
                dlcMetaInfo.SetInterfaceIds(interfaceIds);
            }

            string iconPath = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementIconPath));
            if (!string.IsNullOrEmpty(iconPath))
            {
                // Leading backslashes are removed so that Path.Combine does not treat the path as
                // rooted and drop the bin directory. For example, "\\Icons\a.ico" becomes
                // "Icons\a.ico", which is then combined under the bin directory.
                while (iconPath.StartsWith(@"\", StringComparison.InvariantCulture))
                {
                    iconPath = iconPath.Remove(0, 1);
                }
                dlcMetaInfo.SetIconPath(Path.Combine(PlatformEnvironment.BinDirectory, iconPath));
            }

            #endregion collect interfaceIds

            XElement fixedServiceIdElement = dlcMetaInfoElement.Element(MetaXmlWrench.ElementFixedServiceId);
            if (fixedServiceIdElement != null)
            {
                // A malformed value throws XmlException, which ReadDlcMetaInfosFromXmlStream wraps
                // as DlcManagerException.
                dlcMetaInfo.SetFixedServiceId(new FixedServiceId(ParseFixedServiceId(fixedServiceIdElement)));
            }

            // if there is an element for the version of SubstituteServiceId
            XElement substituteServiceIdVersionsElement = dlcMetaInfoElement.Element(MetaXmlWrench.ElementSubstituteServiceIdVersions);
            if (substituteServiceIdVersionsElement != null)
            {
                List<DlcVersion> versionsToSubstitute = [];
                // The same Version element name is used as for the service version, but only the
                // children of SubstituteServiceIdVersions are read here. Each one needs all four
                // number elements.
                foreach (XElement version in substituteServiceIdVersionsElement.Elements(MetaXmlWrench.ElementVersion))
                {
                    versionsToSubstitute.Add(ParseElementVersion(version));
                }

                dlcMetaInfo.SetVersionsToSubstitute(versionsToSubstitute);
            }

            XElement keyWords = dlcMetaInfoElement.Element(MetaXmlWrench.ElementKeyWords);
            if (keyWords != null)
            {
                List<string> keywords = [];
                foreach (XElement keyWordElement in keyWords.Elements(MetaXmlWrench.ElementKeyWord))
                {
                    // Keywords are trimmed but neither deduplicated nor filtered, so an empty
                    // KeyWord element adds an empty string.
                    keywords.Add(ParseElementValueAsString(keyWordElement));
                }
                dlcMetaInfo.SetKeywords(keywords);
            }

            // The same parsing fills two separate targets: where the service may run, and where it
            // is loaded automatically when a context is created. An absent element leaves its
            // target untouched.
            ParseEnvironments(dlcMetaInfoElement, MetaXmlWrench.ElementEnvironmentsToRunIn, dlcMetaInfo.AllowedEnvironmentInfo);
            ParseEnvironments(dlcMetaInfoElement, MetaXmlWrench.ElementLoadOnCreationOfContexts, dlcMetaInfo.AutoLoadEnvironmentInfo);

            // Each ServiceId child is collected as a required option package name, in document
            // order.
            XElement startOnlyWhenOptionPackagesAreAvailableElement = dlcMetaInfoElement.Element(MetaXmlWrench.ElementStartOnlyWhenOptionPackagesAreAvailable);
            if (startOnlyWhenOptionPackagesAreAvailableElement != null)
            {
                List<string> requiredOptionPackages = [];
                foreach (XElement serviceIdElement in startOnlyWhenOptionPackagesAreAvailableElement.Elements(MetaXmlWrench.ElementServiceId))
                {
                    requiredOptionPackages.Add(ParseElementValueAsString(serviceIdElement));
                }

                dlcMetaInfo.SetRequiredOptionPackages(requiredOptionPackages);
            }

            // Package children are collected in document order, without any check for duplicates.
            XElement packageDependencyElement = dlcMetaInfoElement.Element(MetaXmlWrench.ElementPackageDependency);
            if (packageDependencyElement != null)
            {
                List<string> packageDependencies = [];
                foreach (XElement serviceIdElement in packageDependencyElement.Elements(MetaXmlWrench.ElementPackage))
                {
                    packageDependencies.Add(ParseElementValueAsString(serviceIdElement));
                }

                dlcMetaInfo.SetPackageDependencies(packageDependencies);
            }

            XElement needsCloningBehaviorElement = dlcMetaInfoElement.Element(MetaXmlWrench.ElementNeedsCloningBehavior);
            if (needsCloningBehaviorElement != null)
            {
                // Only true, false (in any letter case), 0 and 1 are accepted. Any other value
                // throws FormatException, which is not wrapped by the stream reader.
                dlcMetaInfo.SetAsRequiringCloningBehavior(ParseElementValueAsBool(needsCloningBehaviorElement));
            }

            return dlcMetaInfo;
        }

        /// <summary>
        /// Parses and checks mandatory ServiceId.
        /// </summary>
        /// <param name="dlcMetaInfoElement">
        /// Xml element containing <see cref="IDlcMetaInfoInternal"/> info.
        /// </param>
        /// <returns>
        /// ServiceId, if not empty.
        /// </returns>
        private string ParseServiceId(XContainer dlcMetaInfoElement)
        {
            // Only a direct ServiceId child is read, so ServiceId elements nested under
            // StartOnlyWhenOptionPackagesAreAvailable are not picked up here.
            string serviceId = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementServiceId));

            if (string.IsNullOrEmpty(serviceId))
            {
                throw new DlcManagerException("Empty ServiceId is not allowed.");
            }

            return serviceId;
        }

        /// <summary>
        /// Parses <see cref="DlcMode"/> from xml <paramref name="dlcMetaInfoElement"/>.
        /// </summary>
        /// <param name="dlcMetaInfoElement">Xml element containing <see cref="IDlcMetaInfoInternal"/> info.</param>
        /// <returns> <see cref="DlcMode"/> parsed.</returns>
        private DlcMode ParseInstantiationMode(XContainer dlcMetaInfoElement)
        {
            string mode = ParseElementValueAsString(dlcMetaInfoElement.Element(MetaXmlWrench.ElementMode));
            // The match is case-sensitive. A missing or unrecognised Mode value gives
            // SingletonNever rather than an error.
            switch (mode)
            {
                case "SingletonGlobal":
                    return DlcMode.SingletonGlobal;
                case "SingletonContext":
                    return DlcMode.SingletonContext;
                default:
                    return DlcMode.SingletonNever;
            }
        }

        /// <summary>
        /// The named container is searched for two things: WorkingContextEnvironment children,
        /// which carry per-environment scopes, and an optional Scopes child, whose entries become
        /// global scopes.
        /// </summary>
        private void ParseEnvironments(XContainer dlcMetaInfoElement, XName elementName, IDlcEnvironmentInfo environmentInfo)
        {
            XElement element = dlcMetaInfoElement.Element(elementName);
            if (element != null)
            {
                ParseEnvironments(element, environmentInfo);
                XElement scopeElement = element.Element(MetaXmlWrench.ElementScopes);
                if (scopeElement != null)
                {
                    ParseScopes(scopeElement, environmentInfo);
                }
            }
        }

        /// <summary>
        /// Parses environment elements.
        /// </summary>
        /// <param name="environmentContainingElement">The environment containing element.</param>
        /// <param name="environmentInfo">The environment info object.</param>
        private void ParseEnvironments(XContainer environmentContainingElement, IDlcEnvironmentInfo environmentInfo)
        {
            // Each direct WorkingContextEnvironment child is handled on its own, so one container
            // can list several environments, each with its own scope attribute.
            IEnumerable<XElement> environmentElements = environmentContainingElement.Elements(MetaXmlWrench.ElementWorkingContextEnvironment);
            foreach (XElement environmentElement in environmentElements)
            {
                ParseEnvironment(environmentElement, environmentInfo);
            }
        }

        /// <summary>
        /// Parses environment element.
        /// </summary>
        /// <param name="environmentElement">The environment element.</param>
        /// <param name="environmentInfo">The environment info object.</param>
        private void ParseEnvironment(XElement environmentElement, IDlcEnvironmentInfo environmentInfo)
        {
            // An unrecognised environment name converts to an empty list, so the loop below adds
            // nothing and the entry is silently ignored.
            IEnumerable<WorkingContextEnvironment> environments = ConvertToWorkingContextEnvironments(ParseElementValueAsString(environmentElement));

            XAttribute scopeAttribute = environmentElement.Attribute(MetaXmlWrench.AttributeScope);
            // ToList evaluates the lazy split once. The same list object is then passed to
            // AddEnvironment for every environment, for example for each value produced by
            // AllEnvironments.
            List<string> scopes = ParseScopes(scopeAttribute).ToList();
            foreach (WorkingContextEnvironment environment in environments)
            {
                environmentInfo.AddEnvironment(environment, scopes);
            }
        }

        /// <summary>
        /// Parses scope elements.
        /// </summary>
        /// <param name="environmentContainingScopes">The element containing the scope elements.</param>
        /// <param name="environmentInfo">The environment info object.</param>
        private void ParseScopes(XContainer environmentContainingScopes, IDlcEnvironmentInfo environmentInfo)
        {
            IEnumerable<XElement> scopesElements = environmentContainingScopes.Elements(MetaXmlWrench.ElementScope);
            foreach (XElement scopeElement in scopesElements)
            {
                ParseScope(scopeElement, environmentInfo);
            }
        }

        /// <summary>
        /// Parses a scope element and adds it as global scope.
        /// </summary>
        /// <param name="scopeElement">The scope element.</param>
        /// <param name="environmentInfo">The environment info object.</param>
        private static void ParseScope(XElement scopeElement, IDlcEnvironmentInfo environmentInfo)
        {
            // The trimmed text of the Scope element is added as a global scope. An empty element
            // adds an empty string.
            environmentInfo.AddGlobalScope(ParseElementValueAsString(scopeElement));
        }

        /// <summary>
        /// Converts string representation of working context environment to the real WorkingContextEnvironment.
        /// Is needed to support all environments string.
        /// </summary>
        /// <param name="environmentString">Working context environment as string representation
        /// (e.g. Project, Library, AllEnvironments)</param>
        /// <returns>Parsed enum environment.</returns>
        private static IEnumerable<WorkingContextEnvironment> ConvertToWorkingContextEnvironments(
            string environmentString)
        {
            // The list is sized for the common single-environment case and only grows for
            // AllEnvironments.
            List<WorkingContextEnvironment> environments = new(1);

            switch (environmentString)
            {
                case "Application":
                    environments.Add(WorkingContextEnvironment.Application);
                    break;
                case "Persistence":
                    environments.Add(WorkingContextEnvironment.Persistence);
                    break;
                case "Project":
                    environments.Add(WorkingContextEnvironment.Project);
                    break;
                case "Library":
                    environments.Add(WorkingContextEnvironment.Library);
                    break;
                case "LibraryElement":
                    environments.Add(WorkingContextEnvironment.LibraryElement);
                    break;
                case "MiniProject":
                    environments.Add(WorkingContextEnvironment.MiniProject);
                    break;
                case "AllEnvironments":
                    // Every value declared in WorkingContextEnvironment is added. Newly added enum
                    // members are therefore included automatically.
                    foreach (WorkingContextEnvironment environment in Enum.GetValues(typeof(WorkingContextEnvironment)))
                    {
                        environments.Add(environment);
                    }
                    break;
            }

            return environments;
        }

        /// <summary>
        /// Parses scopes attribute.
        /// </summary>
        /// <param name="scopeAttribute">Scope attribute.</param>
        /// <returns> Parsed scope.</returns>
        private static IEnumerable<string> ParseScopes(XAttribute scopeAttribute)
        {
            // A missing attribute behaves like an empty one and yields no scopes.
            string scopesStr = scopeAttribute == null ? string.Empty : scopeAttribute.Value;
            // Empty segments are dropped, but segments are not trimmed. For example, "A;;B;" gives
            // A and B, while "A; B" gives "A" and " B".
            return scopesStr.Split(ScopeDelimiter).Where(scope => !string.IsNullOrEmpty(scope));
        }

        /// <summary>
        /// Parses content of <paramref name="fixedServiceIdElement"/>, e.g. "0xA3b123C2"
        /// to int value.
        /// </summary>
        /// <param name="fixedServiceIdElement"> The fixed service id element.</param>
        /// <returns> The parsed int value.</returns>
        private static int ParseFixedServiceId(XElement fixedServiceIdElement)
        {
            string elementValueAsString = ParseElementValueAsString(fixedServiceIdElement);
            // The "0x" prefix is required and may be in any letter case. For example, "0x10"
            // parses to 16, and eight hex digits such as "0xFFFFFFFF" wrap to -1. More than eight
            // digits, or a value without the prefix, fails.
            if (elementValueAsString.StartsWith("0x", StringComparison.InvariantCultureIgnoreCase) &&
                int.TryParse(elementValueAsString.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int result))
            {
                return result;
            }
            throw new XmlException("Invalid FixedServiceId");
        }

        private DlcVersion ParseElementVersion(XContainer versionElement)
        {
            // A missing number element trims to an empty string, and int.Parse then throws
            // FormatException.
            return new DlcVersion(
                ParseElementValueAsInt(versionElement.Element(MetaXmlWrench.ElementMajor)),
                ParseElementValueAsInt(versionElement.Element(MetaXmlWrench.ElementMinor)),
                ParseElementValueAsInt(versionElement.Element(MetaXmlWrench.ElementBuild)),
                ParseElementValueAsInt(versionElement.Element(MetaXmlWrench.ElementRevision))
                );
        }

        private static int ParseElementValueAsInt(XElement element)
        {
            // int.Parse uses the current culture and throws FormatException or OverflowException.
            // These are not translated into DlcManagerException.
            return int.Parse(ParseElementValueAsString(element));
        }

        private static bool ParseElementValueAsBool(XElement element)
        {
            string value = ParseElementValueAsString(element);
            // bool.TryParse accepts true and false in any letter case. 0 and 1 are checked only
            // after it fails.
            if (bool.TryParse(value, out bool result))
            {
                return result;
            }
            switch (value)
            {
                case "0":
                    return false;
                case "1":
                    return true;
            }
            throw new FormatException(value + " is not a valid value for a boolean. Expected values are true, false, 0 or 1.");
        }

        private static string ParseElementValueAsString(XElement element)
        {
            // A missing element gives an empty string instead of null, so callers can test
            // presence with IsNullOrEmpty. Surrounding whitespace is always trimmed.
            return element?.Value.Trim() ?? string.Empty;
        }

        #endregion private methods
    }
}
