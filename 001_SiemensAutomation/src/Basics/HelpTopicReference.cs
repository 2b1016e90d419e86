using System;
using System.Text;
using Siemens.Automation.Basics.DeploymentFiles;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics;

/// <summary>
/// Represents URI which points to Smart Help file topic.
/// </summary>
[PublicUse]
public class HelpTopicReference
{
    /// <summary>
    /// Prefix for a ContextId help reference.
    /// </summary>
    public const string ContextIdHelpPrefix = "oh-hlp:";

    /// <summary>
    /// Flag whether the symbolic reference given to the constructor
    /// could be parsed as a valid context id help reference.
    /// </summary>
    private readonly bool m_IsValidContextIdHelpReference;

    /// <summary>
    /// Holds the current reference type of the help topic reference.
    /// </summary>
    private HelpReferenceType m_HelpReferenceType;

    /// <summary>
    /// This is the help reference string from attribute declaration; it will be passed to Smart Help.
    /// </summary>
    private string m_RawHelpReference = string.Empty;

    /// <summary>
    /// Constructor for uninitialized help reference.
    /// </summary>
    public HelpTopicReference()
    {
    }

    /// <summary>
    /// Constructor for preinitialized help reference of a specific help reference type.
    /// </summary>
    /// <param name="helpReferenceType">The help topic reference type: ContextId, TopicURL, or MultipleContextIds.</param>
    /// <param name="topicUrlOrMultipleContextIds">Topic URL or multiple context ids (delimited by '+').</param>
    /// <remarks>The HelpTopicReference constructor is used to provide initialization for a
    /// topic reference. The helpTopicReference constructor can take the following forms:
    /// <para>
    /// <list type="number">
    ///     <listheader>The input format for the HelpTopicReference constructor is one of the following forms: </listheader>
    ///     <item>
    ///         <term>Single <see cref="HelpReferenceType.TopicUrl">TopicUrl</see></term>
    ///         <description><b>HelpReferenceType.TopicUrl,</b> "ms-its:DashboardEditorHelp.chm::/Glossary.html_html"</description>
    ///     </item>
    ///     <item>
    ///         <term>Single <see cref="HelpReferenceType.ContextId">ContextId</see></term>
    ///         <description><b>HelpReferenceType.ContextId,</b> "AutomationEditorHelp@907"</description>
    ///     </item>
    ///     <item>
    ///         <term>Multiple <see cref="HelpReferenceType.MultipleContextIds">MultipleContextIds</see></term>
    ///         <description><b>HelpReferenceType.MultipleContextIds,</b> "AutomationEditorHelp@907+AutomationEditorHelp@9011+AutomationEditorHelp@9009"</description>
    ///     </item>
    /// </list>
    /// </para>
    /// </remarks>
    public HelpTopicReference (HelpReferenceType helpReferenceType, string topicUrlOrMultipleContextIds)
    {
        // The text is stored as given without any checks, so TopicUrl and MultipleContextIds
        // decide validity only when they are read.
        Initialize (helpReferenceType, topicUrlOrMultipleContextIds);
    }

    /// <summary>
    /// Constructor to use the given arguments as reference to a Smart Help topic.
    /// </summary>
    /// <param name="helpFileName">Compiled help file name (excluding the .chm extension)</param>
    /// <param name="contextId">help context ID</param>
    public HelpTopicReference (string helpFileName, int contextId)
    {
        // For example, "AutomationEditorHelp" with 907 is stored as "AutomationEditorHelp@907",
        // the same form that HelpFileName and ContextId split on '@'.
        Initialize (HelpReferenceType.ContextId, string.Format("{0}@{1}", helpFileName, contextId));
    }

    /// <summary>
    /// Constructor to use the parsed symbolic reference.
    /// </summary>
    /// <param name="symbolicReference">Refenrence is following the pattern 'oh-hlp:&lt;HelpFile Name&gt;/&lt;ContextId&gt;' or 'oh-hlp:&lt;HelpFileName&gt;'</param>
    /// <remarks>
    /// <example>
    /// The format of the symbolicReference parameter is: oh-hlp:&lt;HelpFile Name&gt;/&lt;ContextId&gt;,
    /// for example: oh-hlp:AutomationToolsBasicsHelp/11.
    /// </example>
    /// </remarks>
    public HelpTopicReference (string symbolicReference)
    {
        // The parse result is kept even on failure; TopicUrl only rebuilds an "oh-hlp:" link when
        // this flag is true.
        m_IsValidContextIdHelpReference = TryParseHelpReference (symbolicReference, out var helpFilename, out var helpId);
        // The raw reference is stored even when parsing fails, e.g. "oh-hlp:Foo" gives "Foo@-1"
        // and garbage gives "@-1", so HelpFileName and ContextId can still return these values.
        Initialize (HelpReferenceType.ContextId, string.Format("{0}@{1}", helpFilename, helpId));
    }

    /// <summary>
    /// Provide initialization values for the constructor
    /// to store the info.
    /// </summary>
    public void Initialize (HelpReferenceType helpReferenceType, string rawHelpReference)
    {
        m_HelpReferenceType = helpReferenceType;
        m_RawHelpReference = rawHelpReference;
    }

    /// <summary>
    /// Returns or sets the current reference type (ContextId, URL OR MultipleContextIds) of help topic reference.
    /// </summary>
    public HelpReferenceType HelpReferenceType {
        get => m_HelpReferenceType;
        set => m_HelpReferenceType = value;
    }

    /// <summary>
    /// Gets the HelpFile name for this help tag, or <c>string.Empty</c>
    /// if it is not valid.
    /// </summary>
    public string HelpFileName {
        get {
            // Only ContextId references are read as "file@id"; any other type gives an empty name
            // even if the raw text contains '@'.
            if (m_HelpReferenceType != HelpReferenceType.ContextId) {
                return string.Empty;
            }

            var elementsSplit = m_RawHelpReference.Split ('@');
            // A raw value with no '@' or more than one '@' has no defined file part.
            if (elementsSplit.Length != 2) {
                return string.Empty;
            }

            return elementsSplit[0];
        }
    }

    /// <summary>
    /// Gets the context id for the help id, or -1 if it is not valid.
    /// </summary>
    public int ContextId {
        get {
            if (m_HelpReferenceType != HelpReferenceType.ContextId) {
                return -1;
            }

            // The same "file@id" rule applies as in HelpFileName, so both properties agree about
            // when a reference is malformed.
            var elementsSplit = m_RawHelpReference.Split ('@');
            if (elementsSplit.Length != 2) {
                return -1;
            }

            // A non-numeric id such as "Help@abc" gives -1, like any other malformed reference.
            return int.TryParse (elementsSplit[1], out var contextId) ? contextId : -1;
        }
    }

    /// <summary>
    /// Gets the complete help topic URL, or <c>string.Empty</c> if it is not valid.
    /// </summary>
    public string TopicUrl {
        get {
            if (m_HelpReferenceType == HelpReferenceType.TopicUrl && IsValidHelpReference (m_RawHelpReference)) {
                return m_RawHelpReference;
            }

            // The check is inverted for external links: an ExternalUrl is returned only when it is
            // not an "ms-its:" topic URL.
            if (m_HelpReferenceType == HelpReferenceType.ExternalUrl && !IsValidHelpReference (m_RawHelpReference)) {
                return m_RawHelpReference;
            }

            // This branch is reachable only for instances built from a symbolic reference, because
            // only that constructor sets the flag.
            if (m_IsValidContextIdHelpReference) {
                var elementsSplit = m_RawHelpReference.Split ('@');
                if (elementsSplit.Length == 2) {
                    // This rebuilds the symbolic form, e.g. "AutomationToolsBasicsHelp@11" becomes
                    // "oh-hlp:AutomationToolsBasicsHelp/11".
                    return string.Format("{0}{1}/{2}", ContextIdHelpPrefix, elementsSplit[0], elementsSplit[1]);
                }
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Gets the <code>rawHelpReference</code> string value.
    /// The string contains help attribute information only.
    /// <para>
    /// There is no '@' symbol in front of the attribute
    /// in the string.
    /// </para>
    /// </summary>
    public string RawHelpReference {
        get => m_RawHelpReference;
        set => m_RawHelpReference = value;
    }

    /// <summary>
    /// Gets multiple context Ids, delimited by '+', or <c>string.Empty</c> if it is not valid or help reference type is not multiple context ids.
    /// </summary>
    public string MultipleContextIds {
        get {
            if (m_HelpReferenceType == HelpReferenceType.MultipleContextIds && IsValidMultipleContextIdReference (m_RawHelpReference)) {
                return m_RawHelpReference;
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Gets a value indicating whether the reference can describe a
    /// valid context id help reference.	
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is a valid context id help reference; otherwise, <c>false</c>.
    /// </value>
    public bool IsValidContextIdReference => m_IsValidContextIdHelpReference;

    /// <summary>
    /// Checks whether the given string is a valid URL string for smart help.
    /// This function returns <c>true</c> if the string contains the ms-its prefix symbol, otherwise it returns <c>false</c>.
    /// </summary>
    /// <param name="rawHelpReference">The raw help reference string, e.g. "ms-its:help.chm::/index.htm".</param>
    public static bool IsValidHelpReference (string? rawHelpReference)
    {
        if (rawHelpReference == null) {
            return false;
        }

        // A "::/" separator is required after at least one character, e.g.
        // "ms-its:help.chm::/index.htm"; the prefix itself is checked next.
        if (string.IsNullOrEmpty (rawHelpReference) || rawHelpReference.IndexOf ("::/") < 1) {
            return false;
        }

        return rawHelpReference.IndexOf ("ms-its:") == 0;
    }

    /// <summary>
    /// Check if the given string is a valid raw help reference containing multiple context ids.
    /// This function returns <c>true</c> if the string contains '+' separated context ids, otherwise it returns <c>false</c>.
    /// A valid context id reference will look like: <c>AutomationEditorHelp@907+AutomationEditorHelp@9011+AutomationEditorHelp@9009.</c>
    /// </summary>
    public static bool IsValidMultipleContextIdReference (string? rawHelpReference)
    {
        if (rawHelpReference == null) {
            return false;
        }

        var contextIds = rawHelpReference.Split ('+');
        // Split always returns at least one element, so an empty string reaches the loop as a
        // single empty part and fails the '@' check there.
        if (contextIds.Length == 0) {
            return false;
        }

        foreach (var contextId in contextIds) {
            var elementsSplit = contextId.Split ('@');
            if (elementsSplit.Length != 2) {
                return false;
            }

            // Only a FormatException is caught, so an id too large for int, such as
            // "Help@99999999999", escapes as an OverflowException.
            try {
                int.Parse (elementsSplit[1]);
            }
            catch (FormatException) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns a string representation of this help topic reference.
    /// </summary>
    public override string ToString ()
    {
        // Non-multiple references print as a single item; the multiple form lists the TopicUrl of
        // each part, joined with '+'.
        if (string.IsNullOrEmpty (MultipleContextIds)) {
            return $"HelpReferenceType:{m_HelpReferenceType}, HelpFileName:{HelpFileName}, ContextId:{ContextId}, TopicUrl:{TopicUrl}";
        }

        var builder = new StringBuilder ();
        foreach (var helpTopicRef in GetHelpTopicReferences ()) {
            if (builder.Length > 0) {
                builder.Append ("+");
            }

            // Each part is a ContextId reference built without parsing, so its validity flag is
            // false and its TopicUrl is empty.
            builder.Append (helpTopicRef.TopicUrl);
        }

        return $"HelpReferenceType:{m_HelpReferenceType}, HelpFileName:{HelpFileName}, MultipleContextIds:{MultipleContextIds}, TopicUrls:{builder}";
    }

    /// <summary>
    /// Parses the help reference.
    /// </summary>
    /// <param name="symbolicReference">The help reference that will be parsed.</param>
    /// <param name="helpFilename">Out param - the help filename</param>
    /// <param name="helpId">Out param - the help-id</param>
    /// <returns><c>true</c> if the reference was parsed correctly, otherwise <c>false</c>.</returns>
    public static bool TryParseHelpReference (string symbolicReference, out string helpFilename, out int helpId)
    {
        helpFilename = string.Empty;
        helpId       = -1;

        if (symbolicReference == null) {
            return false;
        }

        // The prefix comparison is culture-sensitive and case-sensitive because StartsWith is
        // called without a comparison type.
        if (!symbolicReference.StartsWith (ContextIdHelpPrefix)) {
            return false;
        }

        var elementsSplit = symbolicReference.Substring (ContextIdHelpPrefix.Length).Split ('/');

        // Split never returns an empty array, so this guard cannot fire; "oh-hlp:" alone yields
        // one empty file name.
        if (elementsSplit.Length == 0) {
            return false;
        }

        helpFilename = elementsSplit[0];

        // Parts after the second are ignored, so "oh-hlp:Help/11/x" still parses with id 11.
        return elementsSplit.Length >= 2 && int.TryParse (elementsSplit[1], out helpId);
    }

    /// <summary>
    /// Gets help topic references from HelpReferenceType.MultipleContextIds help reference type.
    /// Each '+' separated part of <see cref="MultipleContextIds"/> becomes a ContextId help topic reference.
    /// </summary>
    public HelpTopicReference[] GetHelpTopicReferences ()
    {
        // When the reference is not a valid multiple reference, MultipleContextIds is empty, and
        // the result is one reference whose raw text is empty.
        var       contextIds = MultipleContextIds.Split ('+');
        var       refs       = new HelpTopicReference[contextIds.Length];
        for(int i = 0; i < contextIds.Length; i++) {
            refs[i] = new HelpTopicReference (HelpReferenceType.ContextId, contextIds[i]);
        }
        return refs;
    }
}
