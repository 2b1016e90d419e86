using System.Collections.Generic;
using System.Globalization;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Welrator.Hmi.Utah.Common.Utils.Globalization
{
    /// <summary>
    /// A text of an HMI object in all its cultures, as one object: the host text object or text
    /// attribute behind it is read and written per culture.
    /// </summary>
    public interface ITransparentTextProxy
    {
        /// <summary>The text category of the text.</summary>
        IBrowsable Category { get; }

        /// <summary>True if the texts are formatted texts.</summary>
        bool IsFormatted { get; }

        /// <summary>True if the texts can't be changed.</summary>
        bool IsReadOnly { get; }

        /// <summary>The text in a culture.</summary>
        string GetText(CultureInfo cultureInfo);

        /// <summary>The texts in the given cultures; with returnDefaults also the default texts.</summary>
        IEnumerable<KeyValuePair<CultureInfo, string>> GetTexts(IEnumerable<CultureInfo> culturesToCheck, bool returnDefaults);

        /// <summary>Sets the text in a culture.</summary>
        void SetText(CultureInfo cultureInfo, string text);

        /// <summary>Sets the texts in several cultures.</summary>
        void SetTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts);

        /// <summary>True if the text in a culture is the default text.</summary>
        bool IsDefaultText(CultureInfo cultureInfo);

        /// <summary>Adds a browsable to the fixed list of the text's fields; returns its index.</summary>
        int AddToFixedList(IBrowsable browsable);

        /// <summary>The open link from the text to a destination for a domain type.</summary>
        string GetOpenLink(IBrowsable source, string domaintype, IBrowsable destination);

        /// <summary>Resolves open links of the text by domain type.</summary>
        IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLink(IBrowsable source, IEnumerable<KeyValuePair<string, string>> domainTypeToOpenLink);
    }
}
