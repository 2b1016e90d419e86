/*
 * Parses a run of Package elements from meta XML into PackageDescriptor entries keyed by package
 * name and version, and refuses a package whose key is already in the box. Reading stops at the
 * first element that is not a Package start element in the base meta namespace.
 */
using System;
using System.Xml;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
    /// <summary>
    /// A merging box storing <see cref="PackageDescriptor"/> objects.
    /// </summary>
    /// <typeparam name="TKey"></typeparam>
    internal class PackageDescriptorBox<TKey> : MergableDescriptorBox<TKey, PackageKey, PackageDescriptor>
    {
        private static readonly XmlQualifiedName s_qnPackage = new XmlQualifiedName(XmlConstants.Element.Package, XmlConstants.BaseMetaTargetNamespace);

        internal override void FromXml(MetaReaderSettings settings, XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            while (ReadToNextElement(reader))
            {
                // An element with any other name or namespace ends the package list, and nothing
                // more is read past it.
                if (!reader.IsStartElement(s_qnPackage.Name, s_qnPackage.Namespace))
                {
                    break;
                }

                PackageDescriptor packageDescriptor = new PackageDescriptor();
                packageDescriptor.FromXml(settings, reader);

                // A non-null entry means this name and version pair was already added, so parsing
                // stops with a MetaException that names both the package and its container.
                if (this[packageDescriptor.Key] != null)
                {
                    throw new MetaException(String.Format(
                        "Duplicate Meta Package \"{0}:{1}\" with Package Container \"{2}:{3}\" is not allowed.",
                        ((IPackageDescriptor)packageDescriptor).Name,
                        ((IPackageDescriptor)packageDescriptor).Version,
                        ((IPackageDescriptor)packageDescriptor).PackageContainerReference.Name,
                        ((IPackageDescriptor)packageDescriptor).PackageContainerReference.Version));
                }
                Add(packageDescriptor);
            }
        }
    }
}
