/*
 * Turns a service's meta XML files into one merged MetaDescriptor and holds the settings that
 * configure this. MetaReaderSettings collects schema locations, readers for service root elements,
 * an optional package container reader and validation subscribers. MetaReader loads every
 * registered schema from assembly resources into one XmlReaderSettings at construction and
 * forwards validation events to the subscribers. ReadMeta then validates and parses each file from
 * IMetaAccess into its own descriptor and merges them in file order. Dispose releases the schema
 * streams and unsubscribes the validation handler.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.Features;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
   #region Data Structs
   // PackageContainerReference
   internal class PackageContainerReference : IPackageContainerReference
   {
      internal PackageContainerReference(string name, string version)
      {
         m_Name = name;
         m_Version = version;
      }

      string IPackageContainerReference.Name 
      {
         get { return m_Name; }
      }
      string IPackageContainerReference.Version
      {
         get { return m_Version; }
      }

      private string m_Name;
      private string m_Version;

      /// <summary>
      /// One shared instance with empty name and version; every caller gets the same object.
      /// </summary>
      internal static PackageContainerReference EmptyPackageContainerReference
      {
         get { return s_EmptyPackageContainerReference; }
      }

      private static PackageContainerReference s_EmptyPackageContainerReference = new PackageContainerReference("", "");
   }
   #endregion

   /// <summary>
   /// Records where the schema for one target namespace lives: an assembly name and a manifest
   /// resource id inside that assembly.
   /// </summary>
   internal sealed class SchemaInfo
   {
      internal SchemaInfo(string targetNamespace, string assemblyName, string ResourceId)
      {
         m_TargetNamespace = targetNamespace;
         m_AssemblyName = assemblyName;
         m_ResourceId = ResourceId;
      }

      internal string TargetNamespace
      {
         get { return m_TargetNamespace; }
      }

      internal string AssemblyName
      {
         get { return m_AssemblyName; }
      }

      internal string ResourceId
      {
         get { return m_ResourceId; }
      }

      string m_TargetNamespace;
      string m_AssemblyName;
      string m_ResourceId;
   }

   /// <summary>
   /// Pairs a root element name with the IServiceMetaReader that parses it; the single package
   /// container reader is stored the same way.
   /// </summary>
   internal sealed class ServiceInfo
   {
      internal ServiceInfo(string serviceRootElement, IServiceMetaReader serviceMetaReader)
      {
         m_ServiceRootElement = serviceRootElement;
         m_ServiceMetaReader = serviceMetaReader;
      }

      internal string ServiceRootElement
      {
         get { return m_ServiceRootElement; }
      }

      internal IServiceMetaReader ServiceMetaReader
      {
         get { return m_ServiceMetaReader; }
      }

      string m_ServiceRootElement;
      IServiceMetaReader m_ServiceMetaReader;
   }

   internal class MetaReaderSettings : IMetaReaderSettings
   {
      // IMetaReaderSettings
      void IMetaReaderSettings.AddSchema(string targetNamespace, string assemblyName, string resourceId)
      {
         if (string.IsNullOrEmpty(targetNamespace)) throw new ArgumentNullException("targetNamespace");
         if (string.IsNullOrEmpty(assemblyName)) throw new ArgumentNullException("assemblyName");
         if (string.IsNullOrEmpty(resourceId)) throw new ArgumentNullException("resourceId");

         // Namespaces must be unique. Because the base meta schema is pre-registered, adding its
         // namespace again also throws.
         if (m_Schemas.ContainsKey(targetNamespace))
            throw new MetaException(string.Format("The schema with target namespace \"{0}\" has already been added", targetNamespace));

         m_Schemas.Add(targetNamespace, new SchemaInfo(targetNamespace, assemblyName, resourceId));
      }

      void IMetaReaderSettings.AddServiceReader(string serviceRootNode, IServiceMetaReader serviceMetaReader)
      {
         if (string.IsNullOrEmpty(serviceRootNode)) throw new ArgumentNullException("serviceRootNode");
         if (serviceMetaReader == null) throw new ArgumentNullException("serviceMetaReader");

         // A second reader for the same root node throws instead of replacing the first.
         if (m_Services.ContainsKey(serviceRootNode))
            throw new MetaException(string.Format("The service reader for root node \"{0}\" has already been added", serviceRootNode));

         m_Services.Add(serviceRootNode, new ServiceInfo(serviceRootNode, serviceMetaReader));
      }

      void IMetaReaderSettings.SetPackageContainerReader(string packageContainerNode, IServiceMetaReader packageContainerReader)
      {
         if (string.IsNullOrEmpty(packageContainerNode)) throw new ArgumentNullException("packageContainerNode");
         if (packageContainerReader == null) throw new ArgumentNullException("packageContainerReader");

         // Unlike schemas and service readers, calling this again silently replaces the earlier
         // package container reader.
         m_PackageContainerInfo = new ServiceInfo(packageContainerNode, packageContainerReader);
      }

      event EventHandler<ValidationEventArgs> IMetaReaderSettings.ValidationEventHandler
      {
         // Subscribers are kept in a list, so a handler added twice is invoked twice, and each
         // remove takes out one occurrence.
         add { m_ValidationEventHandlers.Add(value);}
         remove { m_ValidationEventHandlers.Remove(value);}
      }

      private void MetaValidationEventHandler(object sender, ValidationEventArgs e)
      {
         // Called by XmlReaderSettings during validation; it invokes each subscriber in
         // subscription order with the original sender and arguments.
         foreach (EventHandler<ValidationEventArgs> handler in m_ValidationEventHandlers)
         {
            handler(sender, e);
         }
      }

      internal ICollection<SchemaInfo> SchemaInfos
      {
         // The sorted list's live values, ordered by target namespace; MetaReader loads schemas in
         // this order.
         get { return m_Schemas.Values; }
      }

      internal SchemaInfo GetSchemaInfo(string targetNamespace)
      {
         SchemaInfo result;
         // An unknown namespace gives null, not an exception; GetServiceInfo behaves the same for
         // unknown root nodes.
         if (!m_Schemas.TryGetValue(targetNamespace, out result))
            return null;
         return result;
      }

      internal ServiceInfo GetServiceInfo(string serviceRootNode)
      {
         ServiceInfo result;
         if (!m_Services.TryGetValue(serviceRootNode, out result))
            return null;
         return result;
      }

      internal ServiceInfo PackageContainerInfo
      {
         get { return m_PackageContainerInfo; }
      }

      /// <summary>
      /// Must be paired with UnregisterValidationEvent on the same XmlReaderSettings, otherwise
      /// that object keeps a reference to this settings instance.
      /// </summary>
      internal void RegisterValidationEvent(XmlReaderSettings xmlReaderSettings)
      {
         xmlReaderSettings.ValidationEventHandler += MetaValidationEventHandler;
      }

      internal void UnregisterValidationEvent(XmlReaderSettings xmlReaderSettings)
      {
         xmlReaderSettings.ValidationEventHandler -= MetaValidationEventHandler;
      }

      /// <summary>
      /// Pre-seeded with the base meta schema, so every reader validates against it without callers
      /// adding it.
      /// </summary>
      private readonly SortedList<string, SchemaInfo> m_Schemas = new SortedList<string, SchemaInfo> 
      {
         {
            "http://www.siemens.com/Automation/2009/Meta/Base",
            new SchemaInfo("http://www.siemens.com/Automation/2009/Meta/Base", 
                        "Siemens.Automation.Basics.dll", 
                        "Siemens.Automation._Schema.Meta.Automation-2009-Meta-Base.xsd") 
         }
      };
      private readonly SortedList<string, ServiceInfo> m_Services = new SortedList<string, ServiceInfo>();

      /// <summary>
      /// Stays null until SetPackageContainerReader is called; PackageDescriptor checks it to
      /// decide how to read the package container element.
      /// </summary>
      private ServiceInfo m_PackageContainerInfo;

      private readonly IList<EventHandler<ValidationEventArgs>> m_ValidationEventHandlers =
         new List<EventHandler<ValidationEventArgs>>();
   }

   internal class MetaReader : IMetaReader, IDisposable
   {
      internal MetaReader(IMetaAccess metaAccess, IMetaReaderSettings readerSettings)
      {
         m_MetaAccess = metaAccess;
         // The cast requires the concrete MetaReaderSettings; any other IMetaReaderSettings
         // implementation throws InvalidCastException here.
         m_MetaReaderSettings = (MetaReaderSettings)readerSettings;

         // Schemas are loaded once here, so schemas added to the settings afterwards are not used
         // by this reader.
         InitializeReaderSettings();
      }

      // IMetaReader
      IMetaDescriptor IMetaReader.ReadMeta()
      {
         var descriptors = new List<MetaDescriptor>();
         MetaDescriptor metaDescriptor;

         // Each file is parsed into its own descriptor so that a failure can be attributed to that
         // file.
         foreach (string file in m_MetaAccess.GetFiles())
         {
            try
            {
               descriptors.Add(ReadMetaFile(m_MetaAccess, file));
            }
            catch (MetaException ex)
            {
               // Both exception kinds are rewrapped with the file and service name, and the first
               // failing file ends the whole read.
               throw new MetaException(string.Format("Error during parsing of File:'{0}' in Service: '{1}'. See inner exception for further details.", file, m_MetaAccess.ServiceName), ex);
            }
            catch (InvalidDataException ex)
            {
               throw new MetaException(string.Format("Error during parsing of File:'{0}' in Service: '{1}'. See inner exception for further details.", file, m_MetaAccess.ServiceName), ex);
            }
         }

         metaDescriptor = new MetaDescriptor();
         foreach (MetaDescriptor desc in descriptors)
         {
            // With allowReplace false, a package key already present is extended with the later
            // file's package rather than replaced by it.
            metaDescriptor.Extend(desc, false);
         }

         return metaDescriptor;
      }

      void IDisposable.Dispose()
      {
         GC.SuppressFinalize(this);
         // Once these fields are null, a later ReadMeta call throws NullReferenceException.
         m_MetaAccess = null;
         foreach (XmlReader xmlReader in m_SchemaReaders)
         {
            xmlReader.Dispose();
         }
         m_SchemaReaders = null;
         foreach (Stream schemaStream in m_SchemaStreams)
         {
            schemaStream.Dispose();
         }
         m_SchemaStreams = null;
         // Removes the handler added in InitializeReaderSettings, so the settings object stops
         // receiving events from this reader's XmlReaderSettings.
         m_MetaReaderSettings.UnregisterValidationEvent(m_XmlReaderSettings);
         m_MetaReaderSettings = null;
         m_XmlReaderSettings = null;
      }

      private MetaDescriptor ReadMetaFile(IMetaAccess metaAccess, string relativeFileName)
      {
         var metaDescriptor = new MetaDescriptor();

         // The stream and the XmlReader are both disposed after parsing, even when FromXml throws.
         using (Stream stream = GetMetaStream(metaAccess, relativeFileName))
         {
            // relativeFileName is passed as the base URI, so validation messages can refer to the
            // file.
            using (XmlReader reader = XmlReader.Create(stream, m_XmlReaderSettings, relativeFileName))
            {
               metaDescriptor.FromXml(m_MetaReaderSettings, reader);
            }
         }

         return metaDescriptor;
      }

      private Stream GetMetaStream(IMetaAccess metaAccess, string metaFile)
      {
         return metaAccess.Open(metaFile);
      }

      private void InitializeReaderSettings()
      {
         // The base settings come from SecureXmlReaderSettings; the schema set gets its own
         // resolver for references inside the added schemas.
         m_XmlReaderSettings = SecureXmlReaderSettings.CreateXmlReaderSettings();
         m_XmlReaderSettings.Schemas.XmlResolver = new IgnoringResolver();

         foreach (var schemaInfo in m_MetaReaderSettings.SchemaInfos)
         {
            Stream schemaStream = AssemblyHelper.LoadAssembly(schemaInfo.AssemblyName).GetManifestResourceStream(schemaInfo.ResourceId);
            // GetManifestResourceStream returns null for an unknown resource id, which is reported
            // here together with that id.
            if (schemaStream == null)
            {
               throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture, "Cannot find schema resource '{0}' in resource.",
                   schemaInfo.ResourceId));
            }
            // The stream stays open here and is disposed in Dispose.
            m_SchemaStreams.Add(schemaStream);
            // XmlSchemaSet.Add reads the schema during the call, so closing the schema reader at
            // the end of this block does not affect validation.
            using (var schemaReader = SecureXmlReader.Create(schemaStream))
            {
               m_SchemaReaders.Add(schemaReader);
               m_XmlReaderSettings.Schemas.Add(schemaInfo.TargetNamespace, schemaReader);
            }
         }

         // Subscribed only after all schemas have been added.
         m_MetaReaderSettings.RegisterValidationEvent(m_XmlReaderSettings);
      }

      private IMetaAccess m_MetaAccess;
      private MetaReaderSettings m_MetaReaderSettings;
      private XmlReaderSettings m_XmlReaderSettings;

      private List<Stream> m_SchemaStreams = new List<Stream>();
      private List<XmlReader> m_SchemaReaders = new List<XmlReader>();
   }
}
