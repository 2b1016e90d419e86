using System;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Schema;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Declares names of used elements and attributes in the meta xml files.
    /// </summary>
    internal sealed class DlcMetaXmlWrench
    {
        #region attributes

        /// <summary>
        /// The resource name must match the embedded schema file's manifest name. If it does not,
        /// construction throws.
        /// </summary>
        private const string SchemaResourceName = "Siemens.Automation.Basics.Automation-Basics-DlcMetaInfo-v1.0.xsd";

        private const string ElementNameDlcMetaInfo = "DlcMetaInfo";
        private const string ElementNameServiceId = "ServiceId";
        private const string ElementNameClassName = "ClassName";
        private const string ElementNameFilePath = "FilePath";
        private const string ElementNameMode = "Mode";
        private const string ElementNameValidWorkingContextType = "ValidWorkingContextType";
        private const string ElementNameInterfaces = "Interfaces";
        private const string ElementNameInterfaceId = "InterfaceId";
        private const string ElementNameFixedServiceId = "FixedServiceId";
        private const string ElementNameSubstitutesServiceId = "SubstitutesServiceId";
        private const string ElementNameSubstituteServiceIdVersions = "SubstituteServiceIdVersions";
        private const string ElementNameVersion = "Version";
        private const string ElementNameMajor = "Major";
        private const string ElementNameMinor = "Minor";
        private const string ElementNameBuild = "Build";
        private const string ElementNameRevision = "Revision";
        private const string ElementNameKeyWords = "KeyWords";
        private const string ElementNameKeyWord = "KeyWord";
        private const string ElementNameIconPath = "IconPath";
        private const string ElementNameEnvironmentsToRunIn = "EnvironmentsToRunIn";
        private const string ElementNameWorkingContextEnvironment = "WorkingContextEnvironment";
        private const string ElementNameLoadOnCreationOfContexts = "LoadOnCreationOfContexts";
        private const string ElementNameStartOnlyWhenOptionPackagesAreAvailable = "StartOnlyWhenOptionPackagesAreAvailable";
        private const string ElementNamePackageDependency = "PackageDependency";
        private const string ElementNamePackage = "Package";
        private const string ElementNameScopes = "Scopes";
        private const string ElementNameScope = "Scope";
        private const string ElementNameNeedsCloningBehavior = "NeedsCloningBehavior";

        /// <summary>
        /// The scope attribute name is deliberately left unqualified, because attributes without a
        /// prefix are in no namespace.
        /// </summary>
        private const string AttributeNameScope = "scope";

        /// <summary>
        /// Gets the namespace used. This usually also holds the versioning information.
        /// </summary>
        public XNamespace Namespace => Schema.TargetNamespace;

        /// <summary>
        /// Gets the schema.
        /// </summary>
        public XmlSchema Schema { get; }

        /// <summary>
        /// Gets the name of the element for all xml dlc meta infos.
        /// </summary>
        public XName ElementDlcMetaInfo => GetXName(ElementNameDlcMetaInfo);

        /// <summary>
        /// Gets the name of element for ServiceId.
        /// </summary>
        public XName ElementServiceId => GetXName(ElementNameServiceId);

        /// <summary>
        /// Gets the name of element for ClassName.
        /// </summary>
        public XName ElementClassName => GetXName(ElementNameClassName);

        /// <summary>
        /// Gets the name of element for FilePath.
        /// </summary>
        public XName ElementFilePath => GetXName(ElementNameFilePath);

        /// <summary>
        /// Gets the name of element for Mode.
        /// </summary>
        public XName ElementMode => GetXName(ElementNameMode);

        /// <summary>
        /// Gets the name of element for ValidWorkingContextType.
        /// </summary>
        public XName ElementValidWorkingContextType => GetXName(ElementNameValidWorkingContextType);

        /// <summary>
        /// Gets the name of element to gear interface ids.
        /// </summary>
        public XName ElementInterfaces => GetXName(ElementNameInterfaces);

        /// <summary>
        /// Gets the name of element for a single interfaceId.
        /// </summary>
        public XName ElementInterfaceId => GetXName(ElementNameInterfaceId);

        /// <summary>
        /// Gets the name of element for a fixed service id.
        /// </summary>
        public XName ElementFixedServiceId => GetXName(ElementNameFixedServiceId);

        /// <summary>
        /// Gets the name of element for substituting a service id.
        /// </summary>
        public XName ElementSubstitutesServiceId => GetXName(ElementNameSubstitutesServiceId);

        /// <summary>
        /// Gets the name of element for versions of a substituted service id.
        /// </summary>
        public XName ElementSubstituteServiceIdVersions => GetXName(ElementNameSubstituteServiceIdVersions);

        /// <summary>
        /// Gets the name of element for Version.
        /// </summary>
        public XName ElementVersion => GetXName(ElementNameVersion);

        /// <summary>
        /// Gets the name of element for Major Version number.
        /// </summary>
        public XName ElementMajor => GetXName(ElementNameMajor);

        /// <summary>
        /// Gets the name of element for Minor Version number.
        /// </summary>
        public XName ElementMinor => GetXName(ElementNameMinor);

        /// <summary>
        /// Gets the name of element for Build Version number.
        /// </summary>
        public XName ElementBuild => GetXName(ElementNameBuild);

        /// <summary>
        /// Gets the name of element for Revision number.
        /// </summary>
        public XName ElementRevision => GetXName(ElementNameRevision);

        /// <summary>
        ///  Gets the name of element to gear keyword entries.
        /// </summary>
        public XName ElementKeyWords => GetXName(ElementNameKeyWords);

        /// <summary>
        /// Gets the name of element for a single keyword entry.
        /// </summary>
        public XName ElementKeyWord => GetXName(ElementNameKeyWord);

        /// <summary>
        /// Gets the name of element for EnvironmentsToRunIn.
        /// </summary>
        public XName ElementEnvironmentsToRunIn => GetXName(ElementNameEnvironmentsToRunIn);

        /// <summary>
        /// Name of element for all possible working environments.
        /// </summary>
        public XName ElementWorkingContextEnvironment => GetXName(ElementNameWorkingContextEnvironment);

        /// <summary>
        /// Name of element for all contexts.
        /// </summary>
        public XName ElementLoadOnCreationOfContexts => GetXName(ElementNameLoadOnCreationOfContexts);

        /// <summary>
        /// Name of element for IconPath.
        /// </summary>
        public XName ElementIconPath => GetXName(ElementNameIconPath);

        /// <summary>
        /// Name of element for StartOnlyWhenOptionPackagesAreAvailable.
        /// </summary>
        public XName ElementStartOnlyWhenOptionPackagesAreAvailable => GetXName(ElementNameStartOnlyWhenOptionPackagesAreAvailable);

        /// <summary>
        /// Name of element for PackageDependency.
        /// </summary>
        public XName ElementPackageDependency => GetXName(ElementNamePackageDependency);

        /// <summary>
        /// Name of element for Package.
        /// </summary>
        public XName ElementPackage => GetXName(ElementNamePackage);

        /// <summary>
        /// Name of element Scopes.
        /// </summary>
        public XName ElementScopes => GetXName(ElementNameScopes);

        /// <summary>
        /// Name of element Scope.
        /// </summary>
        public XName ElementScope => GetXName(ElementNameScope);

        /// <summary>
        /// Name of element NeedsCloningBehavior.
        /// </summary>
        public XName ElementNeedsCloningBehavior => GetXName(ElementNameNeedsCloningBehavior);

        /// <summary>
        /// Name of attribute for scope.
        /// </summary>
        public XName AttributeScope => AttributeNameScope;

        private XmlSchemaSet SchemaSet { get; }

        #endregion attributes

        #region constructors

        /// <summary>
        /// Instantiates a new instance of the class DlcMetaXmlWrench.
        /// </summary>
        public DlcMetaXmlWrench()
        {
            // Each instance reads and compiles the schema once. The set holds only this one
            // schema, so documents in any other namespace cannot validate.
            Schema = ReadSchema();
            SchemaSet = new XmlSchemaSet();
            SchemaSet.Add(Schema);
        }
        #endregion constructors

        #region methods

        /// <summary>
        /// Validates the specified document against the Xml Schema loaded
        /// by this instance.
        /// </summary>
        /// <exception cref="System.Xml.Schema.XmlSchemaException">The document is not valid.</exception>
        /// <param name="document">The document to validate.</param>
        public void Validate(XDocument document)
        {
            // With a null handler, the first validation error throws XmlSchemaException instead of
            // being collected.
            document.Validate(SchemaSet, null);
        }

        private XmlSchema ReadSchema()
        {
            Stream schemaResourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(SchemaResourceName);
            if (schemaResourceStream == null)
            {
                throw new InvalidOperationException("Missing Xml schema resource for DlcManager (Siemens.Automation.Basics.Automation-Basics-DlcMetaInfo-v1.0.xsd).");
            }
            // XmlSchema.Read with a null handler throws if the schema itself is malformed.
            return XmlSchema.Read(schemaResourceStream, null);
        }

        private XName GetXName(string name)
        {
            // If the schema has no target namespace, names stay unqualified and match only
            // elements in no namespace.
            return Namespace != null ? Namespace + name : name;
        }

        #endregion methods
    }
}
