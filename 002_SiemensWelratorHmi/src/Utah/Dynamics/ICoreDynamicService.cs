using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Siemens.Automation.Basics;


namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
    /// <summary>
    /// Core service for a dynamic object
    /// </summary>
    public interface ICoreDynamicService
    {
        /// <summary>
        /// Determines wether a HMI object supports dynamics.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <returns></returns>
        bool SupportsDynamics(IHmiObject hmiObject);
        /// <summary>
        /// Gets the dynamics.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <returns></returns>
        IDictionary GetDynamics(IHmiObject hmiObject);
        /// <summary>
        /// Called when a dynamic property is changed.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="oldValue">The old value.</param>
        /// <param name="coreArgs">Core args for the event.</param>
        void OnDynamicChanged(IHmiObject hmiObject, string propertyName, object oldValue, CoreObjectEventArgs coreArgs);
        /// <summary>
        /// Determines whether a given propertyName is a dynamic.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns>
        ///   <c>true</c> if [is dynamic property] [the specified property name]; otherwise, <c>false</c>.
        /// </returns>
        bool IsDynamicProperty(IHmiObject hmiObject, string propertyName);

        /// <summary>
        /// Does the get property names.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <returns></returns>
        ICollection DoGetPropertyNames(IHmiObject hmiObject);
        /// <summary>
        /// Does the is valid check for a dynamic property.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="valueToValidate">The value to validate.</param>
        /// <param name="invalidReason">The invalid reason.</param>
        /// <param name="reason">The reason.</param>
        /// <returns>
        /// True if the given value is valid.
        /// </returns>
        bool DoIsValid(IHmiObject hmiObject, string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason);
        /// <summary>
        /// Does the get property.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="propertyResult">The property result.</param>
        /// <param name="cloneReference">if set to <c>true</c> [clone reference].</param>
        /// <param name="raw">if set to <c>true</c> [raw].</param>
        /// <returns></returns>
        object DoGetProperty(IHmiObject hmiObject, string propertyName, out PropertyResults propertyResult, bool cloneReference, bool raw);
        /// <summary>
        /// Counterpart of DoGetProperty; returns a PropertyResults code instead of throwing, and
        /// cloneReference decides whether a reference value is copied before it is stored.
        /// </summary>
        PropertyResults DoSetProperty(IHmiObject hmiObject, string propertyName, object propertyValue, bool cloneReference);
        /// <summary>
        /// Try-style form of DoGetProperty: the bool result reports success, while value and
        /// propertyResult come back as out parameters.
        /// </summary>
        bool GetProperty(IHmiObject hmiObject, string propertyName, bool cloneReference, bool raw, out PropertyResults propertyResult, out object value);
        
        /// <summary>
        /// Creates a BLMO using a string as an instance count (used for the Recipes)
        /// </summary>
        /// <param name="blmoTypeId">The BLMO type identifier.</param>
        /// <param name="associatedHmiObject">The associated HMI object.</param>
        /// <param name="parent">The parent.</param>
        /// <param name="optionalIndex">Index of the optional.</param>
        /// <param name="optionalString">The optional string.</param>
        /// <param name="extendedState">if set to <c>true</c> [extended state].</param>
        /// <param name="format">The format.</param>
        /// <param name="reader">The reader.</param>
        /// <returns></returns>
        IBusinessLogicManagedObject CreateBLMO(short blmoTypeId, IHmiObject associatedHmiObject, object parent, int optionalIndex, string optionalString, bool extendedState, CommonObjectIdFormat format, ICommonObjectIdReader reader);

        /// <summary>
        /// Does the get multilingual display name.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        HmiMultiLanguageString DoGetMultilingualDisplayName(IHmiObject hmiObject, string propertyName);
        /// <summary>
        /// Does the get multilingual category name.
        /// </summary>
        /// <param name="hmiObject">The HMI object.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        MultilingualText DoGetMultilingualCategoryName(IHmiObject hmiObject, string propertyName);
        /// <summary>
        /// Gets the type converter for dynamic to print documentation conversion.
        /// </summary>
        /// <value>The dynamic to print type converter.</value>
        TypeConverter DynamicToPrintDocuTypeConverter { get; }

    }
}
