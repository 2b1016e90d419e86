namespace Siemens.Automation.Basics;

/// <summary>
/// Class to encapsulate the resource access to languages.resx in the assembly.
/// This class is just a "bridge" between the MultiLanguageString and the resources.
/// </summary>
internal class UILanguages
{
    /// <summary>
    /// An instance is never used here; the type name appears as the resource base name in
    /// GetMultiLanguageStringForCulture.
    /// </summary>
    public UILanguages ()
    {
    }
}
