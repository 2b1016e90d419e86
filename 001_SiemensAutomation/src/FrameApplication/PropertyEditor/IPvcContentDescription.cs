using System;
using System.Collections.Generic;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.FrameApplication.PropertyEditor
{
    /// <summary>
    /// This interface is superseded by <see cref="IPvcContentDescriptionEx"/>. Do not use it for new implementations.
    /// </summary>
    [PublicImplements]
    [Obsolete("This interface is superseded by the Siemens.Automation.FrameApplication.PropertyEditor.IPvcContentDescriptionEx. Do not use it for new implementations. Refactor the existing implementations to use the new one. It is planned to discard this interface in V18.")]
    public interface IPvcContentDescription
    {
        /// <summary>
        /// Provides access to XML node specifying the final property page.
        /// </summary>
        /// <remarks>
        /// The following runtime components are supported inside the Xml node:
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             XmlFileUsage via the 'usage' element for including XML content fragment files, 
        ///             (e.g. the Siemens.Automation.FrameApplication.PropertyEditor/PropertyEditor/pvc/Checkbox.xml)
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XmlFileUsageMulti via the 'usageMulti' element for including XML content fragment 
        ///             files depending on the concrete supported multi-selection,
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             Condition via the 'conditionGroup' element for evaluation of an arbitrary expression 
        ///             early on during parsing of a page definition
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XSD based placeholder substitution over 'parameter' elements
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XSD based variable substitution over 'variable' elements
        ///         </description>
        ///     </item>
        /// </list>
        /// </remarks>
        XmlNode XmlNode { get; }

        /// <summary>
        /// Creates the target object collection of 'LeAssignment' inside the XmlNode of the interface 
        /// (e.g. at Siemens.Automation.FrameApplication.PropertyEditor/Service/SiPropertyPageDescriptionDefaultContrib.xml#Automation.FrameApplication.PropertyEditor.PageTemplate/LeCollection/LeAssignment)
        /// into the passed in 'uiWorkingContext'. The target objects should provide all data and 
        /// operations required inside the 'LeAssignment' schema.
        /// </summary>
        /// <param name="uiWorkingContext">Actual object context of the property page to be displayed.</param>
        /// <returns>List of target object names indexed by the 'sym' attribute inside 'LeAssignment' XSD schema.</returns>
        IDictionary<string, object> CreateTargetObjects(IWorkingContext uiWorkingContext);
    }


    /// <summary>
    /// Interface that provides SI property page's XML content. 
    /// The interface instance is being resolved with SOF
    /// (he instance object shall be also added to the agent of the property viewer component 
    /// as a dependent via 'PvcContentDescriptionType' in the 'siPropertyPage.xml').
    /// The instance has to be specified over the 'PvcContentDescriptionType' element in the 'siPropertyPage.xml'.
    /// The content of the element shall be the full resolvable qualified type name of the implemented interface 
    /// (e.g. Siemens.Automation.AutomationAgentBase.PackagingService.PropertyEditor.ClientSupport.PuSignalingPvcContentDescription).
    /// </summary>
    [PublicImplements]
    public interface IPvcContentDescriptionEx
    {
        /// <summary>
        /// Provides access to XML node specifying the final property page.
        /// </summary>
        /// <remarks>
        /// The following runtime components are supported inside the Xml node:
        /// <list type="bullet">
        ///     <item>
        ///         <description>
        ///             XmlFileUsage via the 'usage' element for including XML content fragment files, 
        ///             (e.g. the Siemens.Automation.FrameApplication.PropertyEditor/PropertyEditor/pvc/Checkbox.xml)
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XmlFileUsageMulti via the 'usageMulti' element for including XML content fragment 
        ///             files depending on the concrete supported multi-selection,
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             Condition via the 'conditionGroup' element for evaluation of an arbitrary expression 
        ///             early on during parsing of a page definition
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XSD based placeholder substitution over 'parameter' elements
        ///         </description>
        ///     </item>
        ///     <item>
        ///         <description>
        ///             XSD based variable substitution over 'variable' elements
        ///         </description>
        ///     </item>
        /// </list>
        /// </remarks>
        XmlNode XmlNode { get; }


        /// <summary>
        /// Creates the target object collection of 'LeAssignment' inside the XmlNode of the interface 
        /// (e.g. at Siemens.Automation.FrameApplication.PropertyEditor/Service/SiPropertyPageDescriptionDefaultContrib.xml#Automation.FrameApplication.PropertyEditor.PageTemplate/LeCollection/LeAssignment)
        /// into the passed in 'uiWorkingContext'. The target objects should provide all data and 
        /// operations required inside the 'LeAssignment' schema.
        /// </summary>
        /// <param name="uiWorkingContext">
        /// Target active modality working context of the property page to be displayed.
        /// Note that the displayed object contexts are defined over the cached data map data of the 'PropertyPageConfiguration'.
        /// </param>
        /// <param name="propertyPageConfiguration">Property page configuration defining property editor runtime data.</param>
        /// <returns>
        /// Target object collection of property editor pages. The dictionary keys are being 
        /// used to bind corresponding LeAssignment controls by the runtime.
        /// </returns>
        IReadOnlyDictionary<string, object> CreateTargetObjects(IWorkingContext uiWorkingContext, PropertyPageConfiguration propertyPageConfiguration);
    }
}
