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
            // The resolver and reader factory made here are not passed on: the reader sets up its
            // own IgnoringResolver for its schemas and reads with secure settings that process no DTDs.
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
