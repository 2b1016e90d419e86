/*
 * Builds an IDlcManager for a working context. It first fills the shared DlcMetaInfoRepository
 * singleton from every meta XML file in the given subfolder, then wires the manager with that
 * repository, a new fallback strategy, a lifetime manager and an autoload resolver. Reading comes
 * before construction so the manager starts with a populated repository.
 */
using System;
using Siemens.Automation.Basics.MetaService;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.Basics.IO;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Creates the global service manager.
    /// </summary>
    internal static class DlcManagerFactory
    {
        public static IDlcManager CreateDlcManager(IWorkingContext workingContext, string metaSubFolder = "DlcManager")
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException("workingContext");
            }

            // Both a null and an empty subfolder name throw ArgumentNullException.
            if (string.IsNullOrEmpty(metaSubFolder))
            {
                throw new ArgumentNullException("metaSubFolder");
            }

            DlcMetaInfoRepository singleton = DlcMetaInfoRepository.Singleton;
            ReadDlcMetaInfosFromAllXmlFiles(singleton, new DlcMetaInfoXmlReader(), metaSubFolder);

            IActivationStrategyProvider provider = workingContext.GetService<IActivationStrategyProvider>();

            // Each call builds its own lifetime manager with two separate singleton caches, while
            // the repository is shared by every manager.
            var result = new DlcManager(workingContext, singleton, new WorkingContextFallbackStrategy(), new DlcLifetimeManager(new DlcSingletonCache(), new DlcSingletonCache(), new DlcNonSingletonCache(), provider), new DlcAutoloadResolver());

            return result;
        }

        public static void ReadDlcMetaInfosFromAllXmlFiles(IDlcMetaInfoRepositoryInit metaInfoRepositoryInit, IDlcMetaInfoReader reader, string metaSubFolder)
        {
            // Once the repository reports itself initialized, the file scan is skipped, so the
            // repository is filled only once.
            if (metaInfoRepositoryInit.IsInitialized)
            {
                return;
            }
            using (IMetaAccess installationMetaService = MetaServiceFacade.InstallationMetaService.GetServiceMeta(metaSubFolder))
            {
                string[] files = installationMetaService.GetFiles();
                foreach (string path in files)
                {
                    using (PlatformStream uri = installationMetaService.Open(path))
                    {
                        // Each stream is disposed before the next file is opened.
                        metaInfoRepositoryInit.AddDlcMetaInfos(reader.ReadDlcMetaInfos(uri));
                    }
                }
            }
            metaInfoRepositoryInit.EndInit();
        }
    }
}
