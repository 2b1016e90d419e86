namespace Siemens.Automation.CommonServices.ClipboardService
{
    using System;
    using System.Xml;
    using System.Windows.Forms;
    
    using Siemens.Automation.ComponentContracts;

    /// <summary>
    /// The interface declares methods for an explicit object description.
    /// </summary>
    /// <remarks>
    /// Though this interface may be used independently (only individual formattables are allowed!)
    /// it is considered to work together with IClipboard and its various methods. This interface shall 
    /// not contain any context-dependent information. 
    /// </remarks>
    [PublicImplements]
    public interface IClipboardFormattable
    {
        /// <summary>
        /// Provides an locator string to an external object resolver that is capable of looking for
        /// a certain parent object. This is used if only child objects are put into the clipboard but
        /// their parents either need to be preserved or are required in conjoint use of multiple
        /// IClipboardFormattable/IClipboardSource instances. The object resolvers themselves must register using
        /// IClipboardService.AddObjectResolver (Add... and SubAdd...). This is required if Render also calls
        /// AddFormattable or AddFormattableRange
        /// </summary>
        string ObjectResolver {get;}

        /// <summary>
        /// Returns the type of the formattable so that a cache entry may be created without
        /// actually instantiating the type using a dummy instance. It is supposed to return
        /// the string consisting of the type's full assembly name together with the type's
        /// full type. If the type is global a dummy name spaces may be used. 
        /// It may also return an empty string which causes the cache to not store an entry but
        /// to actually instantiate the formatter to retrieve the type information.
        /// </summary>
        string Type {get;}

        /// <summary>
        /// Provides an explicit object description. Multiple objects may be described
        /// so that compound instances are allowed which conceptually can be treated as
        /// one object. In this case, this method is responsible to provide a consistent
        /// description of all objects contained in this IFormattable.
        /// </summary>
        /// <param name="objectDescription">
        /// The document that is to be used to build the XML chart. Note that the
        /// xml writer instance must not be closed. It is recommended that the
        /// actual value is the current xml element. Within the element, any description
        /// may be created. It is highly recommended to create an element.
        /// </param>
        void Render (XmlWriter objectDescription);
    }
}
