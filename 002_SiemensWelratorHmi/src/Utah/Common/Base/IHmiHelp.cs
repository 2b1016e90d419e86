using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Registers help and tooltips for objects; every registration needs a matching UnregisterHelp.
    /// </summary>
    public interface IHmiHelp
    {
        /// <summary>
		/// Defines the help context to be displayed for a property
		/// </summary>
		/// <param name="obj">the object which is queried for the tooltip</param>
		/// <param name="propertyName">the property for which the tooltip should be displayed</param>
		/// <param name="helpKeywords">the context help keywords</param>
        void RegisterHelp(object obj, Type type, string propertyName, string helpKeywords, string helpFile);

        /// <summary>
		/// Explicitly registers a tooltip for a certain object
		/// </summary>
		/// <param name="obj">the object we are going to display a tooltip for</param>
		/// <param name="toolTipText">the tooltip text</param>
        /// <param name="extendedText">here you can provide an extended text (need not be null).</param>
        void RegisterHelp(object obj, String toolTipText, String extendedText);

        /// <summary>
        /// Register the extendet help interface
        /// </summary>
        void RegisterHelpInterface(IHmiHelpObjectSupport obj);

        /// <summary>
        /// Overload that also names the source whose events trigger the help.
        /// </summary>
        void RegisterHelpInterface(IHmiHelpObjectSupport interfaceSupporter, object eventSource);

        /// <summary>
        /// Removes the help registration of an object
        /// </summary>
        /// <param name="obj">the object</param>
        void UnregisterHelp(object obj);
    }
}
