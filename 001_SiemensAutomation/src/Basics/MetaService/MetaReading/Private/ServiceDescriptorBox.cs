/*
 * Collects service descriptors from consecutive XML elements and keys each one by its element
 * local name, compared ordinally and case-sensitively.
 */
using System;
using System.Xml;

namespace Siemens.Automation.Basics.MetaService.MetaReading.Private
{
    /// <summary>
    /// A merging box storing <see cref="ServiceDescriptor"/> objects.
    /// </summary>
    internal class ServiceDescriptorBox : MergableDescriptorBox<PackageKey, string, ServiceDescriptor>
    {
        public ServiceDescriptorBox() : 
            base(StringComparer.Ordinal)
        { }

        internal override void FromXml(MetaReaderSettings settings, XmlReader reader)
        {
            if (reader == null)
            {
                throw new ArgumentNullException("reader");
            }

            while (ReadToNextElement(reader))
            {
                // Any start element is read as a service, whatever its name, and the first node
                // that is not a start element ends the loop.
                if (!reader.IsStartElement())
                {
                    break;
                }

                var serviceDescriptor = new ServiceDescriptor();
                serviceDescriptor.FromXml(settings, reader);
                // Unlike PackageDescriptorBox, this makes no duplicate check before adding.
                Add(serviceDescriptor);
            }
        }
    }
}
