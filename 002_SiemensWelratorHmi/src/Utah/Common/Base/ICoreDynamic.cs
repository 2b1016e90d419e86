using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Events;
using Siemens.Welrator.Hmi.Utah.Common.Base.Eventing;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    #region * HmiDynamicChanged Delegate *

    /// <summary>
    /// Event handler signature for dynamic state changed events
    /// </summary>
    /// <param name="sender">
    /// The originator of the Event
    /// </param>
    /// <param name="args">
    /// The event arguments that descripe the event
    /// </param>
    public delegate void HmiDynamicChangedEventHandler(object sender, HmiDynamicChangedEventArgs args);

    #endregion * Events *

    #region * ICoreDynamicInterface *

    /// <summary>
    /// Interface implemented by core objects to support the life cycle manager
    /// </summary>
    public interface ICoreDynamic
    {
        #region * HmiLifeCycleManager Access *

        /// <summary>
        /// Attribute set the lifecycle manager keeps for dynamics of this object.
        /// </summary>
        IGenericAttributeSet DynamicAttributes { get; }

        /// <summary>
        /// Attribute set for dynamics on links of this object.
        /// </summary>
        IGenericAttributeSet DynamicLinkAttributes { get; }

        /// <summary>
        /// called by the dynamic service on the prototype of an object when the CoreTextModified event
        /// has been received from a dynamic on this object
        /// </summary>
        /// <param name="args"> Event information from core</param>
        void OnDynamicChanged(HmiDynamicChangedEventArgs args);

        /// <summary>
        /// Check if passed value is valid for current property, used by dynamics
        /// </summary>
        /// <param name="propertyName">
        /// property name to be validated
        /// </param>
        /// <param name="valueToValidate">
        /// value to be validated on the property
        /// </param>
        /// <param name="invalidReason">
        /// if returned value is 'false' reason will be given here
        /// </param>
        /// <returns>true, if proper value</returns>
        bool ValidateReference(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason);

        /// <summary>
        /// Supports Dynamics. Some business logic classes do not support dynamics since
        /// they do not reference the prototype with which the dynamic was created.
        /// </summary>
        bool SupportsDynamics { get; }

        /// <summary>
        /// Returns the dynamics related to the given object.
        /// </summary>
        /// <remarks>this method may return null if the environment does not
        /// support dynamics (for example WinCC flexible collection with type 'simpleproperties'</remarks>
        System.Collections.IDictionary Dynamics { get; }

        /// <summary>
        /// This method raises the 'OnObjectChanged' event in a wrapped scenario, when core
        /// adds/removes collection entry of an instance, as wrapped core prototype lacks
        /// the 'inserted/removed' event infrastructure across core 3.x.
        /// Example:: This method is used to raise 'OnObjectChanged' after addition/removal
        /// of collection entry of an HmiObjectDynamicProperty of an HmiTag to reflect
        /// the same fact to HmiDynamicProperty, which is a wrapper over core's DynamicProperty
        /// </summary>
        /// <param name="affectedCategory">Represents the affected category of the event need to be raised.</param>
        /// <param name="propertyName">The name of the property of an ICoreObject, which gets changed.</param>
        /// <param name="oldValue">old value of the property.</param>
        /// <param name="coreArgs">
        /// Core event arguments that describe what happened and is sent to business customer to react on
        /// interested 'HmiObject' 's KeyValue pair on collection entries.
        /// </param>
        void FireOnObjectChanged(AffectedCategories affectedCategory, string propertyName, object oldValue, CoreObjectEventArgs coreArgs);

        #endregion * HmiLifeCycleManager Access *
    }
    #endregion * ICoreDynamicInterface *
}
