using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Specifies different types of help references.
/// </summary>
[PublicUse]
public enum HelpReferenceType
{
    /// <remarks>
    /// The <b>ContextId</b> indicates a compiled HTML Help
    /// file topic reference with a file name relative to the help directory.
    /// Example: "AutomationEditorHelp@907".
    /// </remarks>
    ContextId,

    /// <remarks>
    /// The <b>TopicUrl</b> indicates a URL (direct link)
    /// compiled HTML Help file topic reference with a file name relative to the help directory.
    /// Example: "ms-its:DashboardEditorHelp.chm::/Glossary.html_html".
    /// </remarks>
    TopicUrl,

    /// <remarks>
    /// The <b>MultipleContextIds</b> allows to have more than one ContextIds per C# attribute.
    /// This value enables multiple hyper-link support in procol help view for topics.
    /// Example: With MultipleContextIds an entry for the Create project wizard will point to both the 'Basic' and 'Wizards' help topics.
    /// </remarks>
    MultipleContextIds,

    /// <remarks>
    /// The <b>ExternalUrl</b> indicated that Url points to external resource (not MSHelpViewer topic URL)
    /// </remarks>
    ExternalUrl
}
