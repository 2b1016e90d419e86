using System;
using System.Collections;
using System.IO;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.Hmi.Global.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving;
using Siemens.Welrator.Hmi.Utah.Framework;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Types
{
    // The type resolver the project's HMI object factory starts (its cache filled from the HMI
    // assemblies or from the cache file, then the known-types list): a host type's HMI type, short names
    // below the HMI namespace, names that resolve to nothing; the cache file written when the last factory
    // closes and read back by the type list reader.
    public class TypeResolverTests
    {
        [Fact]
        public void TheFactoryResolvesAHostTypesHmiTypeAndShortNamesExpand()
        {
            using (var project = new ProjectContext())
            {
                IObjectTypeInfo type = project.RegisterType("Test.Widget");

                Assert.Same(typeof(HmiUnknown), project.Factory.GetHmiType(type));
                Assert.Same(typeof(HmiUnknown), TypeResolver.Resolve(".Common.Base.HmiUnknown"));
                Assert.Same(typeof(HmiUnknown), TypeResolver.Resolve(TypeResolver.HmiUnknownFullTypeName + ", Siemens.Welrator.Hmi.Common"));
                Assert.Equal(".Common.Base.HmiUnknown", TypeResolver.GetPartialName(TypeResolver.HmiUnknownFullTypeName));
                Assert.Null(TypeResolver.Resolve(".Common.Base.NoSuchType"));
                // Asked again, the miss is answered from the resolver's cache.
                Assert.Null(TypeResolver.Resolve(".Common.Base.NoSuchType"));
            }
        }

        [Fact]
        public void ClosingTheProjectSavesTheCacheAndTheReaderReadsItBackWithoutMisses()
        {
            string run = Guid.NewGuid().ToString("N");
            string registered = TypeResolver.FullName(".Tests.Registered" + run);
            string missing = TypeResolver.FullName(".Tests.Missing" + run);
            using (new ProjectContext())
            {
                TypeResolver.RegisterType(".Tests.Registered" + run, "Siemens.Welrator.Hmi.Tests");
                Assert.Null(TypeResolver.Resolve(missing));
            }

            // The next start reads the file the last factory wrote on closing.
            using (new ProjectContext())
            {
                IDictionary saved = TypeListReader.Read(AppPaths.Instance.GetFilenamePath("CommonApplicationDataReadWrite", "TypeResolver.types"));

                Assert.Equal("Siemens.Welrator.Hmi.Tests", saved[registered]);
                Assert.True(saved.Contains(TypeResolver.HmiUnknownFullTypeName));
                // A name that resolved to nothing is written as "not found" and not read back.
                Assert.False(saved.Contains(missing));
            }
        }

        [Fact]
        public void AKnownTypeWrittenWithAnEndTagIsRead()
        {
            string folder = Path.Combine(AppPaths.Instance.GetSubdirectory("CommonApplicationDataReadWrite"), "KnownTypes" + Guid.NewGuid().ToString("N"));
            string fullFolder = Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(AppPaths).Assembly.Location)), folder);
            Directory.CreateDirectory(fullFolder);
            try
            {
                File.WriteAllText(Path.Combine(fullFolder, "Types.xml"),
                    "<TypeList><Type TypeName=\"Test.Known\" AssemblyName=\"Test.Assembly\"></Type></TypeList>");

                KnownTypesDictionary knownTypes = ((IKnownTypesReader)new KnownTypesReader(FilePath.CreateFilePath(FileServiceStrategy.Installation, folder))).Read();

                Assert.Single(knownTypes);
                Assert.Equal("Test.Assembly", knownTypes["Test.Known"]);
            }
            finally
            {
                Directory.Delete(fullFolder, true);
            }
        }
    }
}
