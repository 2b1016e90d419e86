/*
 * Reads version-information XML from a caller's stream, validates it against an XSD embedded in
 * this assembly, and answers two questions: the edition's display version, and which products own
 * a given set of data packages. GetEditionVersionInfo loads an XPathDocument that validates while
 * reading and reads the DisplayVersion of the first EditionVersion under EditionVersionInfo.
 * GetProductsForPackages loads an XmlDocument, validates it after loading, builds product objects
 * with their DataVersion and DataPackage children, then maps each requested package to its
 * product. Each query registers the current element's namespace under the prefix "ns", so lookups
 * follow whatever namespace the file declares.
 */
namespace Siemens.Automation.Basics.VersionService
{
	using Siemens.Automation.ComponentContracts;
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Xml;
	using System.Xml.Schema;
	using System.Xml.XPath;

	//NOTE: This implementation shall only be used by Software Update, because it should not be copied into the reuse container.
	//      The reason is that the M2-reuse framework will use IEnumerable (instead of IList).
	//      However it might be possible that the underlying XPathNavigator can't be cached and is only valid in the scope of its way.
	//      E.g. XnaXDocument implementation. Therefore it needs to be duplicates to fit the reuse framework.
	[InternalUse]
	public class VersionService : IVersionService
	{
		/// <summary>
		/// Matched as a substring of the manifest resource names, so any prefix the build adds to
		/// the resource name does not matter.
		/// </summary>
		private const string m_filenameSchema = "Automation-VersionService-VersionInfo-V1.0.xsd";

		#region --- additional IVersionService-interface operations (including not yet supported) ---

		IEditionVersionInfo IVersionService.GetEditionVersionInfo(Stream stream)
		{
			XPathNavigator navigator = LoadAsXPathDocument(stream);
			// Steps from the root node to the document element, whose namespace
			// ReadEditionVersionInfo then binds to "ns".
			navigator.MoveToChild(XPathNodeType.Element);
			return ReadEditionVersionInfo(navigator);
		}

		IList<IProductVersionInfo> IVersionService.GetProductsForPackages(IList<IDataPackage> packageList, Stream stream)
		{
			if (packageList == null)
			{
				throw new ArgumentNullException("packageList");
			}

			if (stream == null)
			{
				throw new ArgumentNullException("stream");
			}

			// The whole file is parsed and validated before any package is looked up, so a schema
			// error throws before matching starts.
			IList<IProductVersionInfo> productVersions = GetProductVersionInfos(stream);

			return InternalGetProductsForPackages(productVersions, packageList);
		}
		#endregion

		#region --- private implementation ---

		private static string s_NoNameSpace = string.Empty;

		private XPathNavigator LoadAsXPathDocument(Stream stream)
		{
			// Workaround for BCS00573481: [BLUEPRINT]: Software update: Software update doesn't let close 
			// schemas stream, therefore the XmlReader shall be closed.
			var xmlReaderSetting = Xml.SecureXmlReaderSettings.CreateXmlReaderSettings();
			// Keeps the caller's stream open after the reader closes; the caller stays responsible
			// for disposing it.
			xmlReaderSetting.CloseInput = false;

			var fileNameStream = GetSchemaResourceStream();
			// A null target namespace lets the schema's own targetNamespace be used.
			xmlReaderSetting.Schemas.Add(null, XmlReader.Create(fileNameStream));
			xmlReaderSetting.ValidationType = ValidationType.Schema;

			using (var xmlReader = XmlReader.Create(stream, xmlReaderSetting))
			{
				// Validation runs while this document is read, so a schema error surfaces here as
				// an exception from the reader.
				var xDocument = new XPathDocument(xmlReader, XmlSpace.Preserve);
				xmlReader.Close();

				// The navigator stays usable after the reader closes because the XPathDocument
				// holds the whole document in memory.
				return xDocument.CreateNavigator();
			}
		}

		private Stream GetSchemaResourceStream()
		{
			Assembly execAssembly = Assembly.GetExecutingAssembly();
			string resourceName = FindResourceName(execAssembly, m_filenameSchema);
			return execAssembly.GetManifestResourceStream(resourceName);
		}

		private string FindResourceName(Assembly targetAssembly, string filename)
		{
			if (targetAssembly == null)
			{
				throw new ArgumentException(string.Format("argument is null"), "targetAssembly");
			}

			if (filename == null)
			{
				throw new ArgumentException(string.Format("argument is null"), "filename");
			}

			string[] embeddedResources = targetAssembly.GetManifestResourceNames();
			for (int index = 0; index < embeddedResources.Length; index++)
			{
				// The first resource whose name contains the file name is returned; with no match
				// an ArgumentException names the missing file.
				if (embeddedResources[index].IndexOf(filename) >= 0)
				{
					return embeddedResources[index];
				}
			}

			throw new ArgumentException(string.Format("embedded resource '{0}' not found", filename), "filename");
		}


		private IEditionVersionInfo ReadEditionVersionInfo(XPathNavigator navigator)
		{
			if (navigator == null)
			{
				return null;
			}

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", navigator.NamespaceURI);

			// The "//" axis searches the whole document, so EditionVersionInfo may sit at any
			// depth; only the first match is used, and none yields null.
			XPathNavigator editionVersionInfoNavigator = navigator.SelectSingleNode("//ns:EditionVersionInfo", namespaceManager);
			if (editionVersionInfoNavigator == null)
			{
				return null;
			}

			EditionVersionInfo editionVersionInfo = new EditionVersionInfo();

			// Only the DisplayVersion attribute of the first EditionVersion below it is read.
			XPathNavigator editionVersionNavigator = editionVersionInfoNavigator.SelectSingleNode(".//ns:EditionVersion", namespaceManager);
			editionVersionInfo.EditionDisplayVersion = editionVersionNavigator.GetAttribute("DisplayVersion", s_NoNameSpace);

			return editionVersionInfo;
		}

		private List<IProductVersionInfo> GetProductVersionInfos(Stream stream)
		{
			var versionInfo = LoadAsXmlDocument(stream);
			var productListNavigator = versionInfo.CreateNavigator();
			productListNavigator.MoveToChild(XPathNodeType.Element);
			string targetNamespace = productListNavigator.NamespaceURI;

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(productListNavigator.NameTable);
			namespaceManager.AddNamespace("ns", targetNamespace);

			List<IProductVersionInfo> productVersionInfos = new List<IProductVersionInfo>();
			// Each ProductVersionInfo anywhere in the document becomes one entry, in document
			// order.
			XPathNodeIterator productVersionInfoIterator = productListNavigator.Select("//ns:ProductVersionInfo", namespaceManager);
			while (productVersionInfoIterator.MoveNext())
			{
				IProductVersionInfo productVersionInfo = ReadProductVersionInfo(productVersionInfoIterator.Current);
				productVersionInfos.Add(productVersionInfo);
			}

			return productVersionInfos;
		}

		private XmlDocument LoadAsXmlDocument(Stream stream)
		{
			var xmlDocument = new Xml.SecureXmlDocument();
			xmlDocument.PreserveWhitespace = true;

			xmlDocument.Load(stream);
			var targetNamespace = xmlDocument.DocumentElement.NamespaceURI;

			var schemaResourceStream = GetSchemaResourceStream();
			// The schema is registered under the document's own namespace, then Validate walks the
			// loaded tree and reports problems to ValidationEventHandler.
			xmlDocument.Schemas.Add(targetNamespace, XmlReader.Create(schemaResourceStream));
			xmlDocument.Validate(ValidationEventHandler);

			return xmlDocument;
		}

		private void ValidationEventHandler(object sender, ValidationEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (e.Severity == XmlSeverityType.Error)
			{
				// Errors abort loading with an exception, while warnings pass silently.
				throw new XmlSchemaValidationException(e.Message);
			}
		}

		private IProductVersionInfo ReadProductVersionInfo(XPathNavigator navigator)
		{
			if (navigator == null)
			{
				return null;
			}
			// Returns null for any other element instead of reading unrelated children.
			if (navigator.LocalName != "ProductVersionInfo")
			{
				return null;
			}

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", navigator.NamespaceURI);

			IProductVersionInfo productVersionInfo = new ProductVersionInfo();
			productVersionInfo.DataVersions = new List<IProductDataVersion>();

			// Children are selected relative to this product; ProductID supplies the ID from its
			// text and the display name from its DisplayName attribute.
			XPathNavigator productIDNavigator = navigator.SelectSingleNode("ns:ProductID", namespaceManager);
			productVersionInfo.ProductID = productIDNavigator.Value;
			productVersionInfo.ProductDisplayName = productIDNavigator.GetAttribute("DisplayName", s_NoNameSpace);

			XPathNavigator installationVersionNavigator = navigator.SelectSingleNode("ns:InstallationVersion", namespaceManager);
			productVersionInfo.InstallationDisplayVersion = installationVersionNavigator.GetAttribute("DisplayVersion", s_NoNameSpace);

			// Each direct DataVersion child adds one entry, which in turn lists its DataPackage
			// children.
			XPathNodeIterator dataVersionIterator = navigator.Select("ns:DataVersion", namespaceManager);
			while (dataVersionIterator.MoveNext())
			{
				IProductDataVersion productDataVersion = ReadProductDataVersion(dataVersionIterator.Current);
				productVersionInfo.DataVersions.Add(productDataVersion);
			}

			return productVersionInfo;
		}

		private IProductDataVersion ReadProductDataVersion(XPathNavigator navigator)
		{
			if (navigator == null)
			{
				return null;
			}

			if (navigator.LocalName != "DataVersion")
			{
				return null;
			}

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", navigator.NamespaceURI);

			IProductDataVersion productDataVersion = new ProductDataVersion();
			productDataVersion.DataPackages = new List<IDataPackage>();
			XPathNodeIterator dataPackageIterator = navigator.Select("ns:DataPackage", namespaceManager);
			while (dataPackageIterator.MoveNext())
			{
				IDataPackage dataPackage = ReadDataPackage(dataPackageIterator.Current);
				productDataVersion.DataPackages.Add(dataPackage);
			}

			return productDataVersion;
		}

		private IDataPackage ReadDataPackage(XPathNavigator navigator)
		{
			if (navigator == null)
			{
				return null;
			}

			if (navigator.LocalName != "DataPackage")
			{
				return null;
			}

			XmlNamespaceManager namespaceManager = new XmlNamespaceManager(navigator.NameTable);
			namespaceManager.AddNamespace("ns", navigator.NamespaceURI);

			IDataPackage dataPackage = new DataPackage();
			// A package is described only by its PackageID and PackageVersion attributes; no child
			// elements are read.
			dataPackage.PackageID = navigator.GetAttribute("PackageID", s_NoNameSpace);
			dataPackage.Version = navigator.GetAttribute("PackageVersion", s_NoNameSpace);

			return dataPackage;
		}

		private IList<IProductVersionInfo> InternalGetProductsForPackages(IList<IProductVersionInfo> productVersionInfos, IList<IDataPackage> packageList)
		{
			List<IProductVersionInfo> productVersionInfoList = new List<IProductVersionInfo>();
			// Empty inputs give an empty list instead of an exception; for example an empty
			// packageList returns before any product is indexed.
			if (packageList == null ||
				productVersionInfos == null ||
				packageList.Count == 0 ||
				productVersionInfos.Count == 0)
			{
				return productVersionInfoList;
			}

			// Keys are compared by DataPackageEqualityComparer, so packages parsed from the file
			// match the caller's packages through that comparer rather than by reference. The
			// indexer overwrites, so a package listed under several products maps to the last one
			// in document order.
			IDictionary<IDataPackage, IProductVersionInfo> dataPackageAndProductVersionInfoMapping = new Dictionary<IDataPackage, IProductVersionInfo>(new DataPackageEqualityComparer());
			foreach (IProductVersionInfo productVersionInfo in productVersionInfos)
			{
				foreach (IProductDataVersion productDataVersion in productVersionInfo.DataVersions)
				{
					foreach (IDataPackage dataPackage in productDataVersion.DataPackages)
					{
						dataPackageAndProductVersionInfoMapping[dataPackage] = productVersionInfo;
					}
				}
			}

			IDictionary<string, IProductVersionInfo> foundProductVersionInfos = new Dictionary<string, IProductVersionInfo>();
			foreach (IDataPackage dataPackage in packageList)
			{
				IProductVersionInfo productVersionInfo;
				if (dataPackageAndProductVersionInfoMapping.TryGetValue(dataPackage, out productVersionInfo))
				{
					// Keyed by ProductID, so several requested packages of one product give that
					// product once; packages A and B both under product P yield a single P.
					foundProductVersionInfos[productVersionInfo.ProductID] = productVersionInfo;
				}
				else
				{
					// One unmatched package fails the whole call; no partial list is returned.
					throw new System.InvalidOperationException("Package " + dataPackage.PackageID + " version " + dataPackage.Version + " cannot be resolved.");
				}
			}

			// Result order follows the dictionary's value enumeration, which need not match the
			// order of packageList.
			foreach (IProductVersionInfo foundProductVersionInfo in foundProductVersionInfos.Values)
			{
				productVersionInfoList.Add(foundProductVersionInfo);
			}

			return productVersionInfoList;
		}
		#endregion
	}
}
