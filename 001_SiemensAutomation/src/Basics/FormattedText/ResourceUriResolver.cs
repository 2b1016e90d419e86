namespace Siemens.Automation.Basics.FormattedText
{
    using System;
    using System.Net;
    using System.Xml;
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// A ResourceUriResolver resolves any dtd or xsd file URI to the related files embedd in this assembly.
    /// </summary>
    [PublicUse]
    public sealed class ResourceUriResolver : XmlResolver
    {
        /// <summary>
        /// Gets or sets the credentials.
        /// </summary>
        /// <remarks>this property has been deliverdytet, since it is not needed to load only resources.</remarks>
        public override ICredentials Credentials
        {
            // Only the setter is overridden and it always throws. Resources come from the
            // assembly, so credentials have no use.
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Resolves the resource file by taking the last URI segment and returning
        /// all embedded resoruces in this assembly with suffix resource files which have a ResourceIdPrefix.
        /// </summary>
        /// <param name="absoluteUri">The absolute URI.</param>
        /// <param name="role">The role.</param>
        /// <param name="ofObjectToReturn">Type of the of object to return.</param>
        /// <returns>null if the resource file can not be found otherwise the resource file.</returns>
        public override object GetEntity(Uri absoluteUri, string role, Type ofObjectToReturn)
        {
            if (absoluteUri == null)
            {
                throw new ArgumentNullException("absoluteUri");
            }

            // Only the last URI segment is used, so any base path or host is ignored and
            // "x/y/Automation-2009-FormattedText.xsd" resolves to the embedded schema of that file
            // name. A missing resource throws instead of returning null.
            return SchemaProvider.GetSchemaStream(absoluteUri.Segments[absoluteUri.Segments.Length - 1]);
        }
    }
}
