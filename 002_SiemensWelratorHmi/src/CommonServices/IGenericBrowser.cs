using Siemens.Automation.Basics.Browsing;

namespace Siemens.Automation.CommonServices
{
    /// <summary>
    /// Browses the program's object tree in a named view (such as the project navigator).
    /// </summary>
    public interface IGenericBrowser
    {
        /// <summary>Sets the view the browser walks.</summary>
        void InitBrowser(string viewName);

        /// <summary>Restricts the view to one of its scopes.</summary>
        void DefineViewScope(string viewScope);

        /// <summary>The parent of a browsable in the view, or null at the top.</summary>
        IBrowsable GetParent(IBrowsable browsable);

        /// <summary>The path from one of the roots to the browsable, or null if none leads to it.</summary>
        IBrowsable[] GetPath(BrowsableCollection roots, IBrowsable browsable);

        /// <summary>The name of the attribute that holds the browsable's name in the view.</summary>
        string GetNameOfNameAttribute(IBrowsable browsable);
    }
}
