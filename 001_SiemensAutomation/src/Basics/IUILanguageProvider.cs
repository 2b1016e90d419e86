/*
 * Lists the installed UI languages as IUILanguageDescription entries, each with its culture,
 * display name and support links.
 */
using System.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    [PublicUse]
    public interface IUILanguageProvider
    {
        IEnumerable<IUILanguageDescription> GetInstalledLanguages();
    }
}
