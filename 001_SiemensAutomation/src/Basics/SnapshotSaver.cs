/*
 * Collects records of working contexts, DLCs and the relations between them, then writes them as
 * one DGML directed-graph file. The Add methods only append to in-memory lists, and nothing
 * reaches the disk until SaveSnapshot. SaveSnapshot hands every list to the nested
 * SnapshotDocument in a fixed order and saves it. Working contexts and DLCs become nodes keyed by
 * integer ids, and each relation becomes a link whose source and target are those ids. Every DLC
 * added also records a "Contains" link from its context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Siemens.Automation.Basics
{
   /// <summary>
   /// SaveSnapshot never clears the lists. Calling it twice writes a second file with the same
   /// records, plus any added in between.
   /// </summary>
   internal class SnapshotSaver
   {
      /// <summary>
      /// Each entry becomes one node in the WorkingContext category.
      /// </summary>
      private readonly IList<WorkingContextInfo> m_WorkingContextInfos = new List<WorkingContextInfo>();

      /// <summary>
      /// The three DLC lists differ only in the category their nodes get, which selects the colour
      /// and dash style defined in SnapshotDocument.
      /// </summary>
      private readonly IList<DlcInfo> m_GlobalSingletonDlcInfos = new List<DlcInfo>();
      private readonly IList<DlcInfo> m_ContextSingletonDlcInfos = new List<DlcInfo>();
      private readonly IList<DlcInfo> m_NonSingletonDlcInfos = new List<DlcInfo>();

      /// <summary>
      /// Pairs are (source id, target id). Parent-child links run from the parent context to the
      /// child, and UI-BL links run from the UI context to the BL context.
      /// </summary>
      private readonly IList<KeyValuePair<int, int>> m_ParentChildLinks = new List<KeyValuePair<int, int>>();
      private readonly IList<KeyValuePair<int, int>> m_UiBlLinks = new List<KeyValuePair<int, int>>();
      /// <summary>
      /// Filled by all three DLC Add methods with (context id, DLC id), so it holds one entry per
      /// DLC call.
      /// </summary>
      private readonly IList<KeyValuePair<int, int>> m_DlcLinks = new List<KeyValuePair<int, int>>();

      public void AddWorkingContextInfo(WorkingContextInfo workingContextInfo)
      {
         m_WorkingContextInfos.Add(workingContextInfo);
      }

      /// <summary>
      /// Each call lists the DLC again. The same DLC added from two contexts yields two Node
      /// elements with the same Id and two Contains links.
      /// </summary>
      public void AddGlobalSingletonDlcInfo(int contextId, DlcInfo dlcInfo)
      {
         m_GlobalSingletonDlcInfos.Add(dlcInfo);
         m_DlcLinks.Add(new KeyValuePair<int, int>(contextId, dlcInfo.Id));
      }

      public void AddContextSingletonDlcInfo(int contextId, DlcInfo dlcInfo)
      {
         m_ContextSingletonDlcInfos.Add(dlcInfo);
         m_DlcLinks.Add(new KeyValuePair<int, int>(contextId, dlcInfo.Id));
      }

      public void AddNonSingletonDlcInfo(int contextId, DlcInfo dlcInfo)
      {
         m_NonSingletonDlcInfos.Add(dlcInfo);
         m_DlcLinks.Add(new KeyValuePair<int, int>(contextId, dlcInfo.Id));
      }

      /// <summary>
      /// The parent id becomes the link's Source and the child id its Target.
      /// </summary>
      public void AddParentChildLink(int parentId, int childId)
      {
         m_ParentChildLinks.Add(new KeyValuePair<int, int>(parentId, childId));
      }

      public void AddUiBlLink(int uiContextId, int blContextId)
      {
         m_UiBlLinks.Add(new KeyValuePair<int, int>(uiContextId, blContextId));
      }

      /// <summary>
      /// Every call builds a fresh document. Nodes are appended with contexts first, then global,
      /// context and non-singleton DLCs. Links follow as parent-child, then UI-BL, then Contains.
      /// </summary>
      public void SaveSnapshot()
      {
         var document = new SnapshotDocument();

         document.AddWorkingContexts(m_WorkingContextInfos);
         document.AddDlcs(m_GlobalSingletonDlcInfos, "GlobalSingletonDlc");
         document.AddDlcs(m_ContextSingletonDlcInfos, "ContextSingletonDlc");
         document.AddDlcs(m_NonSingletonDlcInfos, "NonSingletonDlc");

         document.AddLinks(m_ParentChildLinks, "ParentChildLink");
         document.AddLinks(m_UiBlLinks, "UiBlLink");
         document.AddLinks(m_DlcLinks, "Contains");

         document.Save();
      }

      /// <summary>
      /// Builds the DGML in memory. The constructor creates the DirectedGraph skeleton with its
      /// category, property and style definitions. The Add methods append Node or Link elements,
      /// and Save writes the result to a file.
      /// </summary>
      private class SnapshotDocument
      {
         /// <summary>
         /// Every element is created in this namespace, so the saved file uses it as the single
         /// default namespace.
         /// </summary>
         private const string s_NamespaceUri = "http://schemas.microsoft.com/vs/2009/dgml";

         /// <summary>
         /// ARGB hex colour strings, shared by the categories and the styles so that a node's
         /// category and its style show the same colours.
         /// </summary>
         private const string s_WorkingContextColor = "#FF11F298";
         private const string s_GlobalSingletonColor = "#FF34CAFC";
         private const string s_ContextSingletonColor = "#80FFFF";
         private const string s_NonSingletonColor = "#FFF0C030";
         private const string s_StrokeColor = "#FF000000";

         /// <summary>
         /// Nodes and Links are attached to the graph first and filled later, so they come before
         /// Categories, Properties and Styles in the file.
         /// </summary>
         private readonly XmlDocument m_DgmlDocument;
         private readonly XmlElement m_NodesElement;
         private readonly XmlElement m_LinksElement;

         public SnapshotDocument()
         {
            m_DgmlDocument = new XmlDocument();
            // The declaration states utf-8, which is the encoding the document is saved in.
            m_DgmlDocument.AppendChild(m_DgmlDocument.CreateXmlDeclaration("1.0", "utf-8", null));

            var graph = m_DgmlDocument.CreateElement("DirectedGraph", s_NamespaceUri);
            m_DgmlDocument.AppendChild(graph);

            m_NodesElement = m_DgmlDocument.CreateElement("Nodes", s_NamespaceUri);
            graph.AppendChild(m_NodesElement);
            m_LinksElement = m_DgmlDocument.CreateElement("Links", s_NamespaceUri);
            graph.AppendChild(m_LinksElement);

            // Built detached and appended to the graph once filled, after Links.
            var categories = m_DgmlDocument.CreateElement("Categories", s_NamespaceUri);

            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "WorkingContext"),
               new KeyValuePair<string, string>("Background", s_WorkingContextColor),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "2")
            );

            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "GlobalSingletonDlc"),
               new KeyValuePair<string, string>("Background", s_GlobalSingletonColor),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "1")
            );

            // Context-singleton and non-singleton DLCs are told apart from global ones by dashed
            // strokes, "3,3" and "2,2", as well as by colour.
            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "ContextSingletonDlc"),
               new KeyValuePair<string, string>("Background", s_ContextSingletonColor),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "1"),
               new KeyValuePair<string, string>("StrokeDashArray", "3,3")
            );

            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "NonSingletonDlc"),
               new KeyValuePair<string, string>("Background", s_NonSingletonColor),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "1"),
               new KeyValuePair<string, string>("StrokeDashArray", "2,2")
            );

            // Link categories set only the stroke: thickness 3 for parent-child links, and a
            // dashed thickness of 2 for UI-BL links. No Category element is defined for
            // "Contains".
            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "ParentChildLink"),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "3")
            );

            AddElement(categories, "Category",
               new KeyValuePair<string, string>("Id", "UiBlLink"),
               new KeyValuePair<string, string>("Stroke", s_StrokeColor),
               new KeyValuePair<string, string>("StrokeThickness", "2"),
               new KeyValuePair<string, string>("StrokeDashArray", "2,2")
            );

            graph.AppendChild(categories);

            // Declares display labels for the custom attributes that AddWorkingContexts and
            // AddDlcs set on nodes.
            var properties = m_DgmlDocument.CreateElement("Properties", s_NamespaceUri);
            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "WorkingContextEnvironment"),
               new KeyValuePair<string, string>("Label", "Working context environment")
            );

            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "Scope"),
               new KeyValuePair<string, string>("Label", "Scope")
            );

            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "ContextType"),
               new KeyValuePair<string, string>("Label", "Context type")
            );

            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "ServiceId"),
               new KeyValuePair<string, string>("Label", "Service id")
            );

            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "ClassName"),
               new KeyValuePair<string, string>("Label", "Class name")
            );

            AddElement(properties, "Property",
               new KeyValuePair<string, string>("Id", "Type"),
               new KeyValuePair<string, string>("Label", "Type")
            );

            graph.AppendChild(properties);

            // There is one style per node category. Each pairs a HasCategory condition with
            // background and stroke setters that use the same colours as that category.
            var styles = m_DgmlDocument.CreateElement("Styles", s_NamespaceUri);
            var style = AddElement(styles, "Style",
               new KeyValuePair<string, string>("TargetType", "Node"),
               new KeyValuePair<string, string>("GroupLabel", "Global singleton DLC"),
               new KeyValuePair<string, string>("ValueLabel", "true" )
            );
            AddElement(style, "Condition",
               new KeyValuePair<string, string>("Expression", "HasCategory('GlobalSingletonDlc')")
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Background"),
               new KeyValuePair<string, string>("Value", s_GlobalSingletonColor)
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Stroke"),
               new KeyValuePair<string, string>("Value", s_StrokeColor)
            );
            styles.AppendChild(style);

            style = AddElement(styles, "Style",
               new KeyValuePair<string, string>("TargetType", "Node"),
               new KeyValuePair<string, string>("GroupLabel", "Context singleton DLC"),
               new KeyValuePair<string, string>("ValueLabel", "true")
            );
            AddElement(style, "Condition",
               new KeyValuePair<string, string>("Expression", "HasCategory('ContextSingletonDlc')")
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Background"),
               new KeyValuePair<string, string>("Value", s_ContextSingletonColor)
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Stroke"),
               new KeyValuePair<string, string>("Value", s_StrokeColor)
            );
            styles.AppendChild(style);

            style = AddElement(styles, "Style",
               new KeyValuePair<string, string>("TargetType", "Node"),
               new KeyValuePair<string, string>("GroupLabel", "Non singleton DLC"),
               new KeyValuePair<string, string>("ValueLabel", "true")
            );
            AddElement(style, "Condition",
               new KeyValuePair<string, string>("Expression", "HasCategory('NonSingletonDlc')")
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Background"),
               new KeyValuePair<string, string>("Value", s_NonSingletonColor)
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Stroke"),
               new KeyValuePair<string, string>("Value", s_StrokeColor)
            );
            styles.AppendChild(style);

            style = AddElement(styles, "Style",
               new KeyValuePair<string, string>("TargetType", "Node"),
               new KeyValuePair<string, string>("GroupLabel", "Working context"),
               new KeyValuePair<string, string>("ValueLabel", "true")
            );
            AddElement(style, "Condition",
               new KeyValuePair<string, string>("Expression", "HasCategory('WorkingContext')")
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Background"),
               new KeyValuePair<string, string>("Value", s_WorkingContextColor)
            );
            AddElement(style, "Setter",
               new KeyValuePair<string, string>("Property", "Stroke"),
               new KeyValuePair<string, string>("Value", s_StrokeColor)
            );
            styles.AppendChild(style);
            graph.AppendChild(styles);
         }

         public void AddWorkingContexts(IEnumerable<WorkingContextInfo> workingContextInfos)
         {
            foreach (var workingContext in workingContextInfos)
            {
               // Enum.GetName returns null for a value with no named member. The label then shows
               // nothing in that place.
               var environmentName = Enum.GetName(typeof(WorkingContextEnvironment), workingContext.Environment);
               var scopeName = workingContext.Scope;
               // The same "UI" or "BL" string goes into both the label and the ContextType
               // attribute.
               var contextType = workingContext.IsViewContext ? "UI" : "BL";

               // The environment is left out of the label when it equals the scope. For example,
               // scope "A" with environment name "A" on a BL context gives "WorkingContext A  BL",
               // with a double space.
               AddElement(m_NodesElement, "Node",
                new KeyValuePair<string, string>("Id", workingContext.Id.ToString(CultureInfo.InvariantCulture)),
                new KeyValuePair<string, string>("Category", "WorkingContext"),
                new KeyValuePair<string, string>("Group", "Collapsed"),
                new KeyValuePair<string, string>("Label", string.Format("WorkingContext {0} {1} {2}", scopeName, environmentName == scopeName ? "" : environmentName, contextType)),
                new KeyValuePair<string, string>("WorkingContextEnvironment", environmentName),
                new KeyValuePair<string, string>("Scope", scopeName),
                new KeyValuePair<string, string>("ContextType", contextType)
               );
            }
         }

         /// <summary>
         /// dlcCategory must equal one of the category ids defined in the constructor for the
         /// colours and styles to apply.
         /// </summary>
         public void AddDlcs(IEnumerable<DlcInfo> dlcInfos, string dlcCategory)
         {
            foreach (var dlcInfo in dlcInfos)
            {
               // Invariant culture keeps the number format, including the sign of a negative hash
               // code, independent of the current culture.
               var id = dlcInfo.Id.ToString(CultureInfo.InvariantCulture);
               // With ServiceId "S" and id 42, the label is "DLC 'S' (#42)". An empty ServiceId
               // gives "DLC '' (#42)".
               AddElement(m_NodesElement, "Node",
                  new KeyValuePair<string, string>("Id", id),
                  new KeyValuePair<string, string>("Category", dlcCategory),
                  new KeyValuePair<string, string>("Label", string.Format("DLC '{0}' (#{1})", dlcInfo.ServiceId, id)),
                  new KeyValuePair<string, string>("ServiceId", dlcInfo.ServiceId),
                  new KeyValuePair<string, string>("ClassName", dlcInfo.ClassName),
                  new KeyValuePair<string, string>("Type", dlcInfo.Type.FullName)
               );
            }
         }

         public void AddLinks(IEnumerable<KeyValuePair<int, int>> links, string category)
         {
            foreach (var link in links)
            {
               // The pair's Key becomes the Source attribute and its Value the Target attribute.
               AddElement(m_LinksElement, "Link",
                  new KeyValuePair<string, string>("Source", link.Key.ToString(CultureInfo.InvariantCulture)),
                  new KeyValuePair<string, string>("Target", link.Value.ToString(CultureInfo.InvariantCulture)),
                  new KeyValuePair<string, string>("Category", category)
               );
            }
         }

         public void Save()
         {
            // The file goes under the temp path, then DlcSnapshots, then Process plus the current
            // process id, for example Process4242.
            var snapshotFolder = Path.Combine(Path.Combine(Path.GetTempPath(), "DlcSnapshots"), string.Format("Process{0}", Process.GetCurrentProcess().Id));
            // CreateDirectory creates any missing parent folders and does nothing when the folder
            // already exists.
            Directory.CreateDirectory(snapshotFolder);
            // The file name uses UTC time to the millisecond, with dots in place of the colons
            // that Windows file names don't allow. Two saves in the same process within the same
            // millisecond target one file, and the later save overwrites it.
            var snapshotFile = Path.Combine(snapshotFolder, string.Format("[{0:yyyy-MM-dd HH.mm.ss.fff}].dgml", DateTime.UtcNow));
            m_DgmlDocument.Save(snapshotFile);
         }

         /// <summary>
         /// Returns the new element so that callers can nest children under it, as the style
         /// elements do.
         /// </summary>
         private XmlElement AddElement(XmlElement parentElement, string name, params KeyValuePair<string, string>[] attributes)
         {
            // Creating the element in the graph's namespace keeps XmlDocument from writing
            // xmlns="" on children of namespaced parents.
            var element = m_DgmlDocument.CreateElement(name, s_NamespaceUri);
            foreach (var attribute in attributes)
            {
               element.SetAttribute(attribute.Key, attribute.Value);
            }
            parentElement.AppendChild(element);
            return element;
         }
      }
   }
}
