using Siemens.Welrator.HwConfiguration.Hmi.Model;
using Siemens.Automation.ObjectFrame;
using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// HmiInstance Access to a type behind the instance.
    /// </summary>
    public interface IHmiInstanceAccess
    {
        /// <summary>
        /// Returns the HmiLibraryType of the underlying type library used by the Instance.
        /// </summary>
        ICoreObject GetLibraryType();

        /// <summary>
        /// Returns the target of the HmiLibraryType of the underlying type library used by the Instance.
        /// </summary>
        ICoreObject GetLibraryTypeTarget();

        /// <summary>
        /// to be called by the delta service only!
        /// </summary>
        IDeltaList GetDeltaList(ICoreObject deltaType);

        /// <summary>
        /// to be called by the delta service only!!!!
        /// </summary>
        IPropertyAccessRaw GetAccessProxy(IHmiObject typeElement);

        /// <summary>
        /// to be called by the delta service only!!!!
        /// </summary>
        IPropertyAccessRaw GetAccessProxyWithStaticProxy(IHmiObject typeElement);

        /// <summary>
        /// to be called by the delta service only!!!!
        ///
        ///
        /// This method is public but should be considered private. Its usage is restricted to
        /// cases where a type dependency is handled specially.
        /// e.g.: special handling of the IsConstant property when the instance is a member of
        /// an HmiType.
        /// </summary>
        IHmiObject GetParent(IHmiObject hmiChild, out bool cacheParent);

        /// <summary>
        /// Queries the instance specific object of a given property.
        /// </summary>
        /// <param name="propertyName">The property.</param>
        /// <param name="newSelectedObject">The new selected object.</param>
        /// <param name="newPropertyName">New name of the property.</param>
        bool GetInstanceSpecificObject(string propertyName, out IHmiObject newSelectedObject, out string newPropertyName);

        /// <summary>
        /// Gets a handle to an object referenced from the innerObject with the
        /// given relationname.
        /// </summary>
        /// <remarks>
        /// This is a helper method for the access proxies of instances and types in their interactions regarding
        /// links to inner objects. It protects the external user from seeing internal references they created
        /// to inner objects.
        /// </remarks>
        HmiObjectHandle GetReferencedInnerObject(IHmiObject referencingObject, String relationName);

        /// <summary>
        /// Makes an instance related access to HmiObjects.
        /// </summary>
        IHmiObject CreateText(HmiObjectHandle parent, String propName, String defaultText, String textCategory);

        /// <summary>
        /// Some properties need a special "key" (and sometimes "name")
        /// to get the text of the IHmiObject to show
        /// </summary>
        /// <param name="name">name of the object</param>
        /// <param name="key">key to get the text</param>
        /// <param name="objectName">name of the of the text</param>
        Object GetAttribute(string key, string name, string objectName);
    }
}
