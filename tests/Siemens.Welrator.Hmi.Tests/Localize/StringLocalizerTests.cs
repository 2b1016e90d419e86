using System;
using System.Globalization;
using System.Threading;
using Siemens.Welrator.Hmi.Utah.Common.Localize;
using Xunit;

namespace Siemens.Welrator.Hmi.Tests.Localize
{
    /// <summary>A type with texts of its own (LocalizedWidget.resx, .de.resx).</summary>
    public class LocalizedWidget
    {
    }

    /// <summary>A type without texts: its base type's texts serve it.</summary>
    public class DerivedWidget : LocalizedWidget
    {
    }

    // Display names of types and properties from the string tables of a type and its base types,
    // in the UI culture of the moment, with the fallbacks the property grid relies on.
    public class StringLocalizerTests
    {
        [Fact]
        public void DisplayNamesComeFromTheTypesTextsInTheCurrentUICulture()
        {
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            try
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US");
                Assert.Equal("Widget", StringLocalizer.GetTypeDisplayName(typeof(LocalizedWidget)));
                // "ColorTag" is looked up as "ColorTag_Name", then without its "Tag" suffix, up the base types.
                Assert.Equal("Colour", StringLocalizer.GetPropertyDisplayName(typeof(DerivedWidget), "ColorTag"));
                Assert.Equal("Size", StringLocalizer.GetPropertyDisplayName(typeof(DerivedWidget), "Size"));
                Assert.Equal("DerivedWidget", StringLocalizer.GetTypeDisplayName(typeof(DerivedWidget)));

                // A new UI culture empties the cached texts.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
                Assert.Equal("Farbe", StringLocalizer.GetPropertyDisplayName(typeof(DerivedWidget), "ColorTag"));
                Assert.Equal("Element", StringLocalizer.GetTypeDisplayName(typeof(LocalizedWidget)));
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void ATypeDisplayNameNeedsAType()
        {
            Assert.Throws<ArgumentNullException>(() => StringLocalizer.GetTypeDisplayName(null));
        }
    }
}
