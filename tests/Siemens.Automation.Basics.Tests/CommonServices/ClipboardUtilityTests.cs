/*
 * Tests the clipboard utility in its two roles: a source site packs objects for copy or cut, a
 * destination site reads them back for paste. The source renders each added object as XML naming
 * its type and resolver, and the destination finds the object types and restores the objects
 * through that resolver. Cut reaches the destination as Move, plain text gives the destination no
 * object formatter, and a source created for Move is refused. Each test disposes its own common
 * services contexts.
 */
using System.Windows.Forms;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.ClipboardService;
using Xunit;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    public sealed class ClipboardUtilityTests : System.IDisposable
    {
        private readonly CommonServicesContexts m_Contexts = new CommonServicesContexts();

        public void Dispose() => m_Contexts.Dispose();

        [Fact]
        public void CopiedObjectIsPastedThroughTheSiteUtilities()
        {
            // The using block disposes the source utility before the destination utility reads
            // what it left.
            using (IClipboardUtility source = ClipboardUtility.CreateSourceSiteUtility(m_Contexts.Context, Operation.Copy))
            {
                Assert.True(source.AddFormattable((IClipboardFormattable)new TestFormattable("Motor"), ClipboardObjectRoles.SelectedObject));
                Assert.True(source.Formatter.CopyToClipboard());
            }

            using (IClipboardUtility target = ClipboardUtility.CreateDestinationSiteUtility(m_Contexts.Context))
            {
                Assert.Equal(Operation.Copy, target.TargetOperation);
                // Only the types holding selected objects are kept; the one added object gives a
                // count of 1.
                IClipboardTypeDescriptorCollection types = target.Formatter.ClipboardTypeDescriptors.GetFilteredCollection(ClipboardObjectRoleFilter.MatchSelected);
                Assert.Equal(1, types[0].GetInstanceCount(ClipboardObjectRoles.SelectedObject));
                ITargetClipboardObjectList objects = target.Formatter.GetClipboardObjects();
                // The object that comes back is a new TestFormattable restored from its rendered
                // name.
                Assert.Equal("Motor", Assert.IsType<TestFormattable>(Assert.Single(objects).RealObject).Name);
            }
        }

        [Fact]
        public void CutIsPastedAsMove()
        {
            using (IClipboardUtility source = ClipboardUtility.CreateSourceSiteUtility(m_Contexts.Context, Operation.Cut))
            {
                source.AddFormattable((IClipboardFormattable)new TestFormattable("Pump"), ClipboardObjectRoles.SelectedObject);
                // Unlike the copy test, the data object is handed to the clipboard service
                // directly instead of through the formatter.
                source.ClipboardService.SetClipboardData(source.DataObject);
            }

            using (IClipboardUtility target = ClipboardUtility.CreateDestinationSiteUtility(m_Contexts.Context))
            {
                Assert.Equal(Operation.Move, target.TargetOperation);
            }
        }

        [Fact]
        public void PlainTextHasNoObjectFormatter()
        {
            var dataObject = new DataObject(DataFormats.UnicodeText, "text");

            using (IClipboardUtility target = ClipboardUtility.CreateDestinationSiteUtility(m_Contexts.Context, dataObject))
            {
                // Plain text holds no rendered objects, so the destination site has no formatter
                // at all.
                Assert.Null(target.Formatter);
            }
        }

        [Fact]
        public void SourceSiteRefusesPaste()
        {
            // Move is what a destination sees after a cut, so a source site accepts only Copy or
            // Cut.
            Assert.Throws<System.ArgumentException>(() => ClipboardUtility.CreateSourceSiteUtility(m_Contexts.Context, Operation.Move));
        }
    }

    /// <summary>
    /// A clipboard object that renders its name and is restored by <see cref="TestObjectResolver"/>.
    /// </summary>
    public sealed class TestFormattable : IClipboardFormattable
    {
        public TestFormattable(string name)
        {
            Name = name;
        }

        public string Name { get; }

        /// <summary>
        /// The resolver type is given by its assembly-qualified name, so it can be found from this
        /// string alone.
        /// </summary>
        public string ObjectResolver => typeof(TestObjectResolver).AssemblyQualifiedName;

        public string Type => "Test.Item";

        /// <summary>
        /// Writes one Item element whose Name attribute is all the resolver needs to rebuild the
        /// object.
        /// </summary>
        public void Render(XmlWriter objectDescription)
        {
            objectDescription.WriteStartElement("Item");
            objectDescription.WriteAttributeString("Name", Name);
            objectDescription.WriteEndElement();
        }
    }

    /// <summary>
    /// Restores a <see cref="TestFormattable"/> from its description.
    /// </summary>
    public sealed class TestObjectResolver : IObjectResolver
    {
        /// <summary>
        /// Expects the reader on the Item element that Render wrote; GetAttribute returns null if
        /// Name is missing there.
        /// </summary>
        public object ResolveObject(IWorkingContext workingContext, XmlReader objectDescription, IClipboardTypeDescriptor clipboardType)
        {
            return new TestFormattable(objectDescription.GetAttribute("Name"));
        }

        /// <summary>
        /// Returns the source object itself, so no new object is made.
        /// </summary>
        public object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType)
        {
            return sourceObject;
        }
    }
}
