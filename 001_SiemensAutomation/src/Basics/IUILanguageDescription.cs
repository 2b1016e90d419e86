using System;
using System.Globalization;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// One installed UI language package, with its display name and links for help and for the
    /// support package that contains it.
    /// </summary>
    [PublicUse]
    public interface IUILanguageDescription
    {
        /// <summary>
        /// Culture info of the language package
        /// </summary>
        CultureInfo CultureInfo { get;}

        /// <summary>
        /// Display name of the language parpackage
        /// </summary>
        MultilingualText DisplayName { get;}
        
        /// <summary>
        /// URL to open to get help for the language package
        /// </summary>
        /// <returns></returns>
        Uri ServiceAndSupportUrl { get; }

        /// <summary>
        /// URL to download the support package that contains this language
        /// </summary>
        /// <returns></returns>
        Uri SupportPackageDownloadUrl { get; }
    }
}
