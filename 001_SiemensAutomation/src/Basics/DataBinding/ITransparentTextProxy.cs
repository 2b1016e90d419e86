/**
@defgroup GroupBasicsDataBindingITransparentTextProxy ITransparentTextProxy
@ingroup GroupBasicsDataBinding

@{
*/

namespace Siemens.Automation.Basics.DataBinding
{
    using System.Collections.Generic;
    using System.Globalization;

    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.ComponentContracts;

	/// <summary>
	/// Provides access to TransparentTextProperty.
	/// </summary>
	[PublicImplements]
	public interface ITransparentTextProxy:IBrowsable
	{
        /// <summary>
        /// Gets the TransparentText or checks if it's available.
        /// </summary>
        /// <param name="cultureInfo">the length of the items.</param>
        /// <returns>The Text for the specific cultureInfo.</returns>
        string GetText(CultureInfo cultureInfo);

        /// <summary>
        /// Gets the TransparentText's text in the specific languages.
        /// </summary>
        /// <param name="culturesToCheck">an EnumerableCultuer of all CultureInfo's that should
        /// be looking upon.</param>
        /// <param name="returnDefaults">true, if the default culture should also be added to the
        /// list. false if the default culture is to be excluded from the list in case the default culture
        /// is already contained. If the default culture is not contained in theculturesToCheck-parameter,
        /// then the default culture is added and returned.</param>
        /// <returns>A list of texts matching the specific cultures.</returns>
        IEnumerable<KeyValuePair<CultureInfo, string>> GetTexts(IEnumerable<CultureInfo> culturesToCheck, bool returnDefaults);

        /// <summary>
        /// Sets the text of a TransparentText.
        /// </summary>
        /// <param name="cultureInfo">the CultureInfo to be checked for</param>
        /// <param name="text">the text to be set</param>
        void SetText( CultureInfo cultureInfo, string text);

        /// <summary>
        /// Set the list of text
        /// </summary>
        /// <param name="texts">the texts to be set</param>
        void SetTexts(IEnumerable<KeyValuePair<CultureInfo, string>> texts);

        /// <summary>
        /// Gets the Category Browsable for the TransparentText
        /// </summary>
        /// <returns>IBrowsable for the Category</returns>
        IBrowsable Category { get; }

        /// <summary>
        /// Gets if the Text is formatted
        /// </summary>
        /// <returns>true, if the Text is formatted</returns>
        bool IsFormatted { get;}
        /// <summary>
        /// Gets if the Text is automatic generated and cannot be changed
        /// </summary>
        /// <returns></returns>
        bool IsReadOnly { get; }
        /// <summary>
        /// Check if the Text is Default or not
        /// </summary>
        bool IsDefaultText(CultureInfo cultureInfo);

        /// <summary>
        /// Register a fixed Browsable in the TransparentText.
        /// </summary>
        /// <param name="browsable">Browsable to be added</param>
        /// <returns>the position of the inserted Browsable</returns>
        int AddToFixedList(IBrowsable browsable);

        /// <summary>
        /// Get the Open Link of the source for thedomainType
        /// </summary>
        /// <param name="source">the Source browsable</param>
        /// <param name="domaintype">the Domaintype used</param>
        /// <param name="destination">Optional parameter to be used for some DomainTypes</param>
        /// <returns></returns>
        string GetOpenLink(IBrowsable source, string domaintype, IBrowsable destination);

        /// <summary>
        /// Gets a dictionary with all possible Browsables for a given domainType->openLink map
        /// The source browsable is used to base evaluate the queries
        /// </summary>
        /// <param name="source">the source browsable</param>
        /// <param name="domainTypeToOpenLink">map 'domainType => openLink' as IEnumerable</param>
        /// <returns>IEnumerable of KeyValuePair with domaintype and IBrowsable, on error, return null</returns>
        IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLink(IBrowsable source, IEnumerable<KeyValuePair<string, string>> domainTypeToOpenLink);
    }
}

/** @} end defgroup GroupBasicsDataBindingITransparentTextProxy */
