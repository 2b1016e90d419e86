using Siemens.Automation.Basics;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices.ClipboardService
{
    /// <summary>
    /// The callback interface that must be implemented by the component (or if you're lucky by a central resolver instance). 
    /// Its the preferred method to resolve and restore independent objects.
    /// </summary>
    [PublicImplements]
    public interface IObjectResolver
    {
        /// <summary>
        /// Resolves the object within the workingContext that can be described by the external parameters that came with the clipboardType.
        /// </summary>
        /// <param name="workingContext">The container in which the object's XLang implementation/representation should be looked up.</param>
        /// <param name="objectDescription">A reader that reads the object description.</param>
        /// <param name="clipboardType">The usually type and context descriptor that belong to the string based object description.</param>
        /// <returns>The resolved and restored object. null if no object could be resolved / restored.</returns>
        object ResolveObject(IWorkingContext workingContext, System.Xml.XmlReader objectDescription, IClipboardTypeDescriptor clipboardType);

        /// <summary>
        /// Resolves the object within the workingContext that can be described by the external parameters that came with the clipboardType.
        /// </summary>
        /// <param name="workingContext">The container in which the object's XLang implementation/representation should be looked up.</param>
        /// <param name="sourceObject">An IClipboardFormattable that can be used to restore an object either within an IDataObject or an application level tree.</param>
        /// <param name="clipboardType">The usually type and context descriptor that belong to the string based object description.</param>
        /// <returns>The resolved and restored object. null if no object could be resolved / restored.</returns>
        object ResolveObject(IWorkingContext workingContext, IClipboardFormattable sourceObject, IClipboardTypeDescriptor clipboardType);
    }
}
