/*
 * Supplies font choices to an auto-completion list. A list of fonts, built from installed font
 * families or given by the caller, is turned on demand into solutions; each solution carries the
 * font name and a cached preview entry for two fixed columns. SetFilter picks what the list shows:
 * either the fonts whose names start with the typed text, or the full list, which is built once
 * and then reused. It raises SolutionsAvailable when there is anything to show. Count and the
 * indexer read whichever list SetFilter last chose, and Scale rebuilds the fonts at a new size,
 * leaving the list empty until the next SetFilter call.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.Basics.DataBinding
{
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class FontPickerSolutionProvider : IAutoCompletionSolutionProvider, IServiceProvider, IAutoCompletionDisplayInfo
    {
        /// <summary>
        /// Column definitions keyed by the same names that GetVirtualDisplayColumnNames returns;
        /// every constructor fills them through CreateColumns, and they are passed to each
        /// solution's CreateColumnData.
        /// </summary>
        private Dictionary<string, AutoCompleteSolutionColumn> m_FontListColumns;
        private readonly List<System.Drawing.Font> m_Fontlist = new List<System.Drawing.Font>();
        public IEnumerable<System.Drawing.Font> Fontlist
        {
            get
            {
                return m_Fontlist;
            }

            // A null assignment is ignored; otherwise the cached full list is also cleared so the
            // next full-list request rebuilds it from the new fonts, while preview data cached by
            // font name is kept.
            set
            {
                if (value != null)
                {
                    m_Fontlist.Clear();
                    m_FullListFontSolutions.Clear();
                    m_Fontlist.AddRange(value);
                }
            }
        }

        /// <summary>
        /// Preview data keyed by font name, so fonts sharing a name share one entry; only Scale
        /// clears it.
        /// </summary>
        private readonly Dictionary<string, FontPreviewColumnData> m_cachelist = new Dictionary<string, FontPreviewColumnData>();
        /// <summary>
        /// The list that Count and the indexer read; after a full-list request it is the very same
        /// object as m_FullListFontSolutions, so clearing either clears both.
        /// </summary>
        private List<IAutoCompleteSolution> m_FontSolutions = new List<IAutoCompleteSolution>();
        /// <summary>
        /// Point size for fonts built from families; Scale overwrites it, so repeated Scale calls
        /// start from the already scaled value.
        /// </summary>
        private int m_FontSize = 12;
        private readonly List<IAutoCompleteSolution> m_FullListFontSolutions = new List<IAutoCompleteSolution>();
        public FontPickerSolutionProvider()
        {
            AddFontsToCollection(System.Drawing.FontFamily.Families);
            CreateColumns();
        }


        public FontPickerSolutionProvider(System.Drawing.FontFamily[] fontfamilies)
        {
            AddFontsToCollection(fontfamilies);
            CreateColumns();
        }
        /// <summary>
        /// Takes the fonts as given, so their sizes are kept and m_FontSize is not used until Scale
        /// rebuilds from the installed families.
        /// </summary>
        public FontPickerSolutionProvider(IEnumerable<System.Drawing.Font> fonts)
        {
            m_Fontlist.AddRange(fonts);
            CreateColumns();
        }
        /// <summary>
        /// Adds one font per family, in the first style the family offers among Regular, Bold and
        /// Italic; a family with none of the three is skipped.
        /// </summary>
        private void AddFontsToCollection(System.Drawing.FontFamily[] fontfamilies)
        {
            foreach (System.Drawing.FontFamily family in fontfamilies)
            {
                if (family.IsStyleAvailable(System.Drawing.FontStyle.Regular))
                {
                    m_Fontlist.Add(new System.Drawing.Font(family, m_FontSize));
                }

                else if (family.IsStyleAvailable(System.Drawing.FontStyle.Bold))
                {
                    m_Fontlist.Add(new System.Drawing.Font(family, m_FontSize, System.Drawing.FontStyle.Bold));
                }

                else if (family.IsStyleAvailable(System.Drawing.FontStyle.Italic))
                {
                    m_Fontlist.Add(new System.Drawing.Font(family, m_FontSize, System.Drawing.FontStyle.Italic));
                }
            }
        }
        /// <summary>
        /// Computes preview data at most once per font name and returns the cached entry
        /// afterwards.
        /// </summary>
        private FontPreviewColumnData GetFontPrivewColumnData(System.Drawing.Font font)
        {
            FontPreviewColumnData columnData;
            if (m_cachelist.ContainsKey(font.Name))
            {
                m_cachelist.TryGetValue(font.Name, out columnData);
            }
            else
            {
                columnData = GetFontPrivewColoum(font);
                m_cachelist.Add(font.Name, columnData);
            }
            return columnData;
        }

        /// <summary>
        /// The preview text stays "Sample" unless some specific culture gives the family a name
        /// that differs from its default name, ignoring case. The first such name is used, cut
        /// before its last hyphen, so a localized name "Abc-Def" shows as "Abc".
        /// </summary>
        private static FontPreviewColumnData GetFontPrivewColoum(System.Drawing.Font fonttype)
        {
            FontPreviewColumnData columndata = new FontPreviewColumnData()
            {
                DisplayText = "Sample",
                FontType = fonttype,
            };

            using (System.Drawing.FontFamily fontFamily = new System.Drawing.FontFamily(fonttype.Name))
            {
                foreach (System.Globalization.CultureInfo cultureInfo in System.Globalization.CultureInfo.GetCultures(System.Globalization.CultureTypes.SpecificCultures))
                {
                    if (fontFamily.Name.Equals(fontFamily.GetName(cultureInfo.LCID),
                        StringComparison.OrdinalIgnoreCase) == false)
                    {
                        if (fontFamily.GetName(cultureInfo.LCID).Contains("-"))
                        {
                            columndata.DisplayText = fontFamily.GetName(cultureInfo.LCID).Substring(0,
                                fontFamily.GetName(cultureInfo.LCID).LastIndexOf("-"));
                        }
                        else
                        {
                            columndata.DisplayText = fontFamily.GetName(cultureInfo.LCID);
                        }
                        columndata.FontType = fonttype;
                        break;
                    }
                }
            }
            return columndata;
        }
        /// <summary>
        /// Both columns get header text produced by MultiLanguageString from their key, and a width
        /// of 120.
        /// </summary>
        private void CreateColumns()
        {
            m_FontListColumns = new Dictionary<string, AutoCompleteSolutionColumn>();

            m_FontListColumns.Add("FontNameColumn",
                new AutoCompleteSolutionColumn(new MultiLanguageString("FontNameColumn").ToString(),
                                                AutoCompleteSolutionColumnType.String)
                { ColumnWidth = 120 });

            m_FontListColumns.Add("FontPreviewColumn",
                new AutoCompleteSolutionColumn(new MultiLanguageString("FontPreviewColumn").ToString(),
                    AutoCompleteSolutionColumnType.String)
                { ColumnWidth = 120 });
        }

        /// <summary>
        /// Builds a new list of solutions for fonts whose names start with the filter, compared in
        /// lower case with the invariant culture, so "ab" matches a font named "Abc Sans". The
        /// result replaces m_FontSolutions but not the cached full list.
        /// </summary>
        private void CreateFontSolutions(string filter)
        {
            List<IAutoCompleteSolution> solutions = new List<IAutoCompleteSolution>();

            foreach (System.Drawing.Font font in m_Fontlist)
            {
                if (font.Name.ToLower(System.Globalization.CultureInfo.InvariantCulture).
                    StartsWith(filter.ToLower(System.Globalization.CultureInfo.InvariantCulture)))
                {
                    FontPickerSolution fontSolution = new FontPickerSolution(font.Name, GetFontPrivewColumnData(font));

                    fontSolution.CreateColumnData(m_FontListColumns);
                    solutions.Add(fontSolution);
                }
            }
            m_FontSolutions = solutions;
        }

        /// <summary>
        /// Appends a solution for every font to the full-list cache; SetFilter calls this only
        /// while that cache is empty, so it is not filled twice.
        /// </summary>
        private void CreateFullListFontSolutions()
        {
            foreach (System.Drawing.Font font in m_Fontlist)
            {
                FontPickerSolution fontSolution = new FontPickerSolution(font.Name, GetFontPrivewColumnData(font));
                fontSolution.CreateColumnData(m_FontListColumns);
                m_FullListFontSolutions.Add(fontSolution);
            }
            m_FontSolutions = m_FullListFontSolutions;
        }

        public bool CanContainIntermediateSolution
        {
            get { return false; }
        }

        public int Count
        {
            get { return m_FontSolutions.Count; }
        }

        /// <summary>
        /// After this call the list is empty until SetFilter assigns a list again.
        /// </summary>
        public void FreeResources()
        {
            if (m_FontSolutions != null)
            {
                m_FontSolutions = new List<IAutoCompleteSolution>();
            }
        }

        /// <summary>
        /// Throws on null. Typed non-empty text filters by prefix, and a button click or empty text
        /// shows the full list, building it on first use. Any other reason with text leaves the
        /// current list unchanged.
        /// </summary>
        public void SetFilter(AutoCompletionFilterInfo filterInfo)
        {
            if (filterInfo == null)
            {
                throw new ArgumentNullException(nameof(filterInfo));
            }

            if (filterInfo.FilterReason == AutoCompletionFilterReason.UserTextEntry && string.IsNullOrEmpty(filterInfo.FilterText) == false)
            {
                CreateFontSolutions(filterInfo.FilterText);
            }
            else if (filterInfo.FilterReason == AutoCompletionFilterReason.IntellisenseButtonClicked ||
                string.IsNullOrEmpty(filterInfo.FilterText))
            {
                if (m_FullListFontSolutions.Count == 0)
                {
                    CreateFullListFontSolutions();
                }
                else
                {
                    m_FontSolutions = m_FullListFontSolutions;
                }
            }

            // Listeners are told only when at least one solution is present.
            if (SolutionsAvailable != null && m_FontSolutions.Count > 0)
            {
                SolutionsAvailable.Invoke(this, new EventArgs());
            }
        }

        /// <summary>
        /// Empties every font and solution list and the preview cache, then scales the point size
        /// by the horizontal factor and reloads the installed families, whichever constructor was
        /// used. Columns are kept, and Count stays zero until SetFilter runs again.
        /// </summary>
        public void Scale(System.Drawing.SizeF scaleFactor)
        {
            m_Fontlist.Clear();
            m_cachelist.Clear();
            m_FontSolutions.Clear();
            m_FullListFontSolutions.Clear();
            m_FontSize = Siemens.Automation.UI.Dpi.DpiAwarenessHelper.GetScaledValue(m_FontSize, scaleFactor.Width);
            AddFontsToCollection(System.Drawing.FontFamily.Families);
        }

        public event EventHandler SolutionsAvailable;

        public IAutoCompleteSolution this[int index]
        {
            get { return m_FontSolutions[index]; }
        }
        public AutoCompleteSolutionColumn GetColumn(string columnName)
        {
            AutoCompleteSolutionColumn column;
            if (!m_FontListColumns.TryGetValue(columnName, out column))
            {
                return null;
            }
            return column;
        }

        /// <summary>
        /// Column names map to themselves; an unknown name yields an empty string, whereas
        /// GetColumn yields null.
        /// </summary>
        public string GetRealAttributeName(string virtualColumnName)
        {
            if (!m_FontListColumns.ContainsKey(virtualColumnName))
            {
                return string.Empty;
            }
            return virtualColumnName;
        }

        public System.Collections.Specialized.StringCollection GetVirtualDisplayColumnNames()
        {
            System.Collections.Specialized.StringCollection columnNames = new System.Collections.Specialized.StringCollection();
            foreach (string columnName in m_FontListColumns.Keys)
            {
                columnNames.Add(columnName);
            }
            return columnNames;
        }

        public object GetService(Type serviceType)
        {
            if (serviceType == typeof(IAutoCompletionDisplayInfo))
            {
                return this;
            }
            if (serviceType == typeof(IPropertyValidateValue))
            {
                return this as IPropertyValidateValue;
            }

            return null;
        }
    }
    /// <summary>
    /// Pairs the text shown in the preview column with the font to draw it in.
    /// </summary>
    [Siemens.Automation.ComponentContracts.PublicImplements]
    public class FontPreviewColumnData
    {
        public string DisplayText
        {
            get;
            set;
        }
        public System.Drawing.Font FontType
        {
            get;
            set;
        }
    }
}
