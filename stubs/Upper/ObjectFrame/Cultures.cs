// Stand-in for the host object model's culture manager (Siemens.Automation.ObjectFrame.ICultureManager),
// which a store offers as a service of its objects: the editing culture and the cultures in use.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Siemens.Automation.ObjectFrame
{
    public interface ICultureManager
    {
        CultureInfo EditingCulture { get; set; }
        IEnumerable<CultureInfo> GetUsedCultures();
        IEnumerable<CultureInfo> GetPersistenceCultures();
    }

    /// <summary>The cultures of a store: the editing culture is always in use.</summary>
    public class CultureManager : ICultureManager
    {
        private readonly List<CultureInfo> m_used = new List<CultureInfo>();
        private CultureInfo m_editing = CultureInfo.CurrentUICulture;

        public CultureInfo EditingCulture
        {
            get { return m_editing; }
            set { m_editing = value ?? CultureInfo.CurrentUICulture; }
        }

        public void AddUsedCulture(CultureInfo culture) { if (!m_used.Contains(culture)) { m_used.Add(culture); } }

        public IEnumerable<CultureInfo> GetUsedCultures() { return new[] { m_editing }.Concat(m_used).Distinct().ToList(); }

        public IEnumerable<CultureInfo> GetPersistenceCultures() { return GetUsedCultures(); }
    }
}
