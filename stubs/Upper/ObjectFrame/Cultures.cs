// Stand-in for the host object model's culture manager (Siemens.Automation.ObjectFrame.ICultureManager),
// which a store offers as a service of its objects: the editing culture (the UI culture the store was
// opened in), the one culture in use.
using System.Collections.Generic;
using System.Globalization;

namespace Siemens.Automation.ObjectFrame
{
    public interface ICultureManager
    {
        CultureInfo EditingCulture { get; }
        IEnumerable<CultureInfo> GetUsedCultures();
        IEnumerable<CultureInfo> GetPersistenceCultures();
    }

    /// <summary>The cultures of a store: the editing culture is the one in use.</summary>
    public class CultureManager : ICultureManager
    {
        private readonly CultureInfo m_editing = CultureInfo.CurrentUICulture;

        public CultureInfo EditingCulture
        {
            get { return m_editing; }
        }

        public IEnumerable<CultureInfo> GetUsedCultures() { return new[] { m_editing }; }

        public IEnumerable<CultureInfo> GetPersistenceCultures() { return GetUsedCultures(); }
    }
}
