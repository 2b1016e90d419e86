/*
 * Defines the descriptor tree built from meta XML. A MetaDescriptor holds packages keyed by name
 * and version, and each PackageDescriptor holds services plus a package container reference. Box
 * nodes keep their children in a lazily created sorted list keyed by each child's key. Merging
 * walks the other box's children: unknown keys are added as the same object, and known keys are
 * extended recursively. When allowReplace is set, only children in Extend mode are extended. Each
 * node's FromXml validates the current element and advances the shared XmlReader.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.Basics.Xml;
using Siemens.Automation.Features;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
   internal abstract class MergableDescriptor<TKey>
   {
      private TKey m_Key;
      /// <summary>
      /// Defaults to Replace, so IsReplacingDescriptor is true unless a reader sets another mode.
      /// </summary>
      private BaseMode m_BaseMode = MetaReading.Private.BaseMode.Replace;

      protected MergableDescriptor()
      {
      }

      protected MergableDescriptor(TKey key)
      {
         m_Key = key;
      }

      internal abstract void Extend(MergableDescriptor<TKey> other, bool allowReplace);
      internal abstract void FromXml(MetaReaderSettings settings, XmlReader reader);

      internal TKey Key
      {
         get { return m_Key; }
         set { m_Key = value; }
      }

      internal BaseMode BaseMode
      {
         get { return m_BaseMode; }
         set { m_BaseMode = value; }
      }

      internal bool IsReplacingDescriptor
      {
         get { return m_BaseMode == MetaReading.Private.BaseMode.Replace; }
      }

      /// <summary>
      /// Reads forward until the reader stands on a start or end element, skipping text, comments
      /// and whitespace, and returns false only at end of input. For example, from &lt;A&gt;
      /// followed by whitespace and &lt;/A&gt;, one call lands on &lt;/A&gt;.
      /// </summary>
      protected internal bool ReadToNextElement(XmlReader reader)
      {
         bool found;
         do
         {
            found = reader.Read();
         }
         while (found && (reader.NodeType != XmlNodeType.Element && reader.NodeType != XmlNodeType.EndElement));
         return found;
      }
   }

   internal abstract class MergableDescriptorBox<TKey, TDescKey, TDesc> : MergableDescriptor<TKey>
      where TDesc : MergableDescriptor<TDescKey>
   {
      /// <summary>
      /// Created on first access through DescriptorsInternal and dropped again by Clear, so a box
      /// that has never been filled holds no list.
      /// </summary>
      private SortedList<TDescKey, TDesc> m_Descriptors;
      private IComparer<TDescKey> m_Comparer;

      protected MergableDescriptorBox()
      {
      }

      protected MergableDescriptorBox(TKey key, IComparer<TDescKey> comparer)
         : base(key)
      {
         m_Comparer = comparer;
      }

      protected MergableDescriptorBox(IComparer<TDescKey> comparer)
      {
         m_Comparer = comparer;
      }

      private SortedList<TDescKey, TDesc> DescriptorsInternal
      {
         get
         {
            if (m_Descriptors == null)
            {
               // Uses the comparer given to the constructor, or the key type's default ordering
               // when none was passed.
               if (m_Comparer == null)
               {
                  m_Descriptors = new SortedList<TDescKey, TDesc>();
               }
               else
               {
                  m_Descriptors = new SortedList<TDescKey, TDesc>(m_Comparer);
               }
            }
            return m_Descriptors;
         }
      }

      internal virtual IList<TDesc> Descriptors
      {
         // The sorted list's live Values view, ordered by key; it reflects later additions and
         // rejects modification.
         get { return DescriptorsInternal.Values; }
      }

      internal int Count
      {
         get { return DescriptorsInternal.Count; }
      }

      internal TDesc this[TDescKey descriptorId]
      {
         get
         {
            TDesc desc = default(TDesc);
            // A missing key gives default(TDesc), which is null because TDesc is a descriptor
            // class.
            if (!DescriptorsInternal.TryGetValue(descriptorId, out desc))
            {
               return default(TDesc);
            }
            return desc;
         }
      }

      internal virtual void Add(TDesc descriptor)
      {
         if (descriptor == null) throw new ArgumentNullException("descriptor");
         // SortedList.Add throws ArgumentException for a key already present and
         // ArgumentNullException for a null key.
         DescriptorsInternal.Add(descriptor.Key, descriptor);
      }

      internal bool Remove(TDesc descriptor)
      {
         if (descriptor == null) throw new ArgumentNullException("descriptor");
         // No list means nothing was added since creation or the last Clear, so there is nothing
         // to remove.
         if (m_Descriptors == null)
         {
            return false;
         }
         return m_Descriptors.Remove(descriptor.Key);
      }

      internal void Clear()
      {
         if (m_Descriptors != null)
         {
            m_Descriptors.Clear();
            m_Descriptors = null;
         }
      }

      protected void Extend(MergableDescriptorBox<TKey, TDescKey, TDesc> other, bool allowReplace)
      {
         if (other == null) throw new ArgumentNullException("other");
         // For example, suppose this box holds S1 in Replace mode and other holds S1 and S2. With
         // allowReplace false, S1 is extended and S2 is added; with allowReplace true, S1 is left
         // unchanged and S2 is still added.
         foreach (TDesc otherDescriptor in other.Descriptors)
         {
            TDesc boxDescriptor = this[otherDescriptor.Key];
            if (boxDescriptor != null)
            {
               if (allowReplace)
               {
                  if (boxDescriptor.BaseMode == BaseMode.Extend)
                  {
                     boxDescriptor.Extend(otherDescriptor, allowReplace);
                  }
               }
               else
               {
                  boxDescriptor.Extend(otherDescriptor, allowReplace);
               }
            }
            else
            {
               // The other box's descriptor object is inserted directly, so both boxes then hold
               // the same instance.
               DescriptorsInternal.Add(otherDescriptor.Key, otherDescriptor);
            }
         }
      }

      internal override void Extend(MergableDescriptor<TKey> other, bool allowReplace)
      {
         // as returns null for a different box type, which is reported as ArgumentException.
         var boxOther = other as MergableDescriptorBox<TKey, TDescKey, TDesc>;
         if (boxOther == null)
         {
            throw new ArgumentException("DescriptorBox cannot be extended with objects of another type", "other");
         }
         Extend(boxOther, allowReplace);
      }
   }

   internal class MetaDescriptor : PackageDescriptorBox<int>, IMetaDescriptor
   {
      internal override void FromXml(MetaReaderSettings settings, XmlReader reader)
      {
         if (reader == null) throw new ArgumentNullException("reader");

         // Skips anything before the first element, such as the XML declaration or comments.
         ReadToNextElement(reader);
         if (!reader.IsStartElement("Meta", "http://www.siemens.com/Automation/2009/Meta/Base"))
         {
            throw new MetaException(string.Format("The element: '{0}' is expected but was '{1}'", "Meta", reader.Name));
         }

         // Keys come from a static counter shared by all MetaDescriptors, so each parsed file gets
         // its own key; a MetaDescriptor built with new keeps 0.
         Key = s_NextKey++;

         base.FromXml(settings, reader);
      }

      ICollection<IPackageDescriptor> IMetaDescriptor.Packages
      {
         get
         {
            // Copies into a new list, so callers cannot change this descriptor's packages through
            // the result.
            IList<IPackageDescriptor> result = new List<IPackageDescriptor>(Descriptors.Count());

            foreach (PackageDescriptor descriptor in Descriptors)
            {
               result.Add(descriptor);
            }
            return result;
         }
      }

      IPackageDescriptor IMetaDescriptor.GetPackage(string name, string version)
      {
         PackageKey key = new PackageKey(name, version);
         // Gives null when no package has that name and version.
         PackageDescriptor packageDescriptor = this[key];
         return packageDescriptor;
      }

      IPackageDescriptor IMetaDescriptor.MergePackages()
      {
         // This fresh descriptor never receives a container reference or a name, so it stays
         // empty. As a result, the container consistency check in Extend is skipped for every
         // package merged into it.
         var result = new PackageDescriptor();
         foreach (PackageDescriptor package in Descriptors)
         {
            result.Extend(package, false);
         }
         return result;
      }

      private static int s_NextKey;
   }

   internal class PackageDescriptor : ServiceDescriptorBox, IPackageDescriptor
   {
      private IPackageContainerReference m_PackageContainerReference;

      internal override void FromXml(MetaReaderSettings settings, XmlReader reader)
      {
         if (reader == null) throw new ArgumentNullException("reader");

         // Unlike MetaDescriptor.FromXml, this does not advance first, so the reader must already
         // stand on the Package element.
         if (!reader.IsStartElement("Package", "http://www.siemens.com/Automation/2009/Meta/Base"))
         {
            throw new MetaException();
         }

         // A missing attribute gives null, so the key may hold a null name or version.
         m_Name = reader.GetAttribute("name");
         m_Version = reader.GetAttribute("version");
         Key = new PackageKey(m_Name, m_Version);

         // Moves to the first child element, or to the package's end element when it has no
         // children, before the container is read.
         ReadToNextElement(reader);
         ReadPackageContainer(settings, reader);
         base.FromXml(settings, reader);
      }

      internal override void Extend(MergableDescriptor<PackageKey> other, bool allowReplace)
      {
         var otherPackage = other as PackageDescriptor;
         if (otherPackage == null)
         {
            throw new ArgumentException("A package descriptor cannot be extended by a descriptor of another type", "other");
         }

         // The check runs only when this package is complete and the other has a reference. For
         // example, containers A:1 and A:2 throw, while A:1 and A:1 pass on to the base merge.
         if (!IsEmpty && otherPackage.m_PackageContainerReference != null)
         {
            if (m_PackageContainerReference.Name != otherPackage.m_PackageContainerReference.Name
                || m_PackageContainerReference.Version != otherPackage.m_PackageContainerReference.Version)
            {
               throw new MetaException(string.Format(
                  "The package container in which the meta package \"{0}:{1}\" is defined, must be unique throuhout all meta files but the referenced package containers \"{2}:{3}\" and \"{4}:{5}\" do not match.",
                  m_Name,
                  m_Version,
                  m_PackageContainerReference.Name,
                  m_PackageContainerReference.Version,
                  otherPackage.m_PackageContainerReference.Name,
                  otherPackage.m_PackageContainerReference.Version));
            }
         }

         base.Extend(other, allowReplace);
      }

      IPackageContainerReference IPackageDescriptor.PackageContainerReference
      {
         get { return m_PackageContainerReference; }
      }

      string IPackageDescriptor.Name
      {
         get { return m_Name; }
      }

      string IPackageDescriptor.Version
      {
         get { return m_Version; }
      }

      IServiceDescriptor IPackageDescriptor.GetService(string serviceName)
      {
         var serviceDescriptor = this[serviceName];
         return serviceDescriptor;
      }

      private bool IsEmpty
      {
         // A null name or version, which results from missing attributes, also counts as empty.
         get { return m_PackageContainerReference == null || String.IsNullOrEmpty(m_Name) || String.IsNullOrEmpty(m_Version); }
      }

      private void ReadPackageContainer(MetaReaderSettings settings, XmlReader reader)
      {
         // An element whose feature dependency is not fulfilled returns here without advancing the
         // reader and leaves the container reference null.
         if (reader.IsElementWithNotFulfilledFeatureDependency(FeatureSet.Current))
            return;

         // With a package container reader configured, the element name is not checked; without
         // one, it must be PackageContainer in the base namespace.
         bool isPackagaContainerDefined = (settings.PackageContainerInfo != null);

         if (!isPackagaContainerDefined && !reader.IsStartElement("PackageContainer", "http://www.siemens.com/Automation/2009/Meta/Base"))
         {
            throw new MetaException("Package container reference expected.");
         }

         // Name and version are required in both cases.
         string packageContainerName = reader.GetAttribute("name");
         if (packageContainerName == null)
         {
            throw new MetaException(string.Format("Package container element or reference in Package \"{0}:{1}\" MUST have a name attribute.",
               m_Name, m_Version));
         }
         string packageContainerVersion = reader.GetAttribute("version");
         if (packageContainerVersion == null)
         {
            throw new MetaException(string.Format("Package container element or reference in Package \"{0}:{1}\" MUST have a version attribute.",
               m_Name, m_Version));
         }
         m_PackageContainerReference = new PackageContainerReference(packageContainerName, packageContainerVersion);

         if (isPackagaContainerDefined)
         {
            ServiceInfo serviceInfo = settings.PackageContainerInfo;

            // The configured reader parses the element, and its content becomes a service
            // descriptor keyed by the reader's root element name.
            IServiceMetaContent serviceContent = serviceInfo.ServiceMetaReader.FromXml(reader);
            base.Add(new ServiceDescriptor(serviceInfo.ServiceRootElement, serviceContent));
         }
         else
         {
            // An empty element has no children to enter, so the reader stays on it; otherwise it
            // moves to the first child or the end element.
            if (!reader.IsEmptyElement)
               ReadToNextElement(reader);
         }
      }

      /// <summary>
      /// Both start as empty strings, so IsEmpty and the error messages work before FromXml sets
      /// them.
      /// </summary>
      private string m_Name = "";
      private string m_Version = "";
   }
}
