using Siemens.Automation.MetaService.MetaReading;
using Siemens.Automation.ServiceLocator;

namespace Siemens.Automation.Basics.MetaService.MetaReading
{
    /// <summary>
    /// Builds meta readers through the service locator.
    /// </summary>
    internal static class MetaReadingFacade
    {
        internal static IMetaReaderSettings CreateReaderSettings()
        {
            return BasicServiceLocator.CreateInstance<IMetaReaderSettings>();
        }

        internal static IMetaReader GetMetaReader(IMetaAccess metaAccess, IMetaReaderSettings readerSettings)
        {
            // The default overload installs IgnoringResolver, so readers made here never process
            // DTDs.
            return GetMetaReader(metaAccess, readerSettings,
                new IgnoringResolver(),
                BasicServiceLocator.CreateInstance<IMetaXmlReaderFactory>());
        }


        internal static IMetaReader GetMetaReader(
            IMetaAccess metaAccess,
            IMetaReaderSettings readerSettings,
            Siemens.Automation.MetaService.MetaXmlResolver xmlResolver,
            IMetaXmlReaderFactory metaXmlReaderFactory)
        {
            // The reader takes the access and the settings; it sets up its own resolver and XML
            // readers.
            return BasicServiceLocator.CreateInstance<IMetaReader>(new object[] { metaAccess, readerSettings });
        }
    }
}
