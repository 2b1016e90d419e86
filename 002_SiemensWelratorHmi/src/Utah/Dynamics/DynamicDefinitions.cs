using System;
using System.Globalization;

namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
    /// <summary>
    /// Animation name constants and helpers. The prefixed form of a name is "Dyn." followed by the
    /// name, for example "Dyn.Appearance".
    /// </summary>
    public static class DynamicDefinitions
    {
      #region internal static values

      /// <summary>
      /// An internal string used to separate names in stringised Type names.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value in the DLC-Name:
      /// <code>
      /// root.Environment.DlcNames.GetDlcName("Siemens.Simatic.Hmi.Utah.Dynamics.PropertyViews.Visibility")
      /// </code>
      /// </para>
      /// </remarks>
      public const string s_SeparatorSymbol = ".";

      #endregion

      #region static definitions

      // ===== ABSTRACT ANIMATIONS =====
      
      /// <summary>
      /// A SE_CoreDefinitionModel-DefinitionName that identifies an object as abstract animation in the IE.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to set an attribut that is defined in the SE_CoreDefinitionModel:
      /// <code>
      /// PE_BaseAnimationPropertyModel propModel = (PE_PropertyModel)dynam.DynamicProperties[CI_CommonDefinitions.DefinitionName];
      /// propModel.SetValue(DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_Appearance);
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicPrefix           = "Dyn.";
      
      // ===== PROPERTY LINKS =====

      /// <summary>
      /// The last character in a link-id.
      /// </summary>
      public const string LinkPostfix             = "#";

      // ===== EVENTS =====

      /// <summary>
      /// A poslfix for an event name to group events for editable properties.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// EventNameFactoryHelper.AddEventNamesToEventEntry(
      ///   eventEntry,
      ///   DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyTag + ".Position",
      ///   "PropertyChanged_Position",
      ///   EventNameFactoryHelper.PropertyChanged + DynamicDefinitions.Changed);
      /// </code>
      /// </para>
      /// </remarks>
      public const string Changed                 = "_Changed";

      /// <summary>
      /// A postfix for an event name to group variable state events.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// EventNameFactoryHelper.AddEventNamesToEventEntry(
      ///   eventEntry,
      ///   DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyTag + ".Position",
      ///   "PropertyVariableStateChanged_Position",
      ///   EventNameFactoryHelper.PropertyVariableStateChanged + DynamicDefinitions.VarStateChanged);
      /// </code>
      /// </para>
      /// </remarks>
      public const string VarStateChanged         = "_VSChanged";

      /// <summary>
      /// A postfix for an event name to group variable Quality Code events.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// EventNameFactoryHelper.AddEventNamesToEventEntry(
      ///   eventEntry,
      ///   DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyTag + ".Position",
      ///   "PropertyVariableQualityCodeChanged_Position",
      ///   EventNameFactoryHelper.PropertyVariableQualityCodeChanged + DynamicDefinitions.QualityCodeChanged);
      /// </code>
      /// </para>
      /// </remarks>
      public const string QualityCodeChanged      = "_QCChanged";
      
      #endregion

      #region Full animation name

      /// <summary>
      /// The common name for animations with appearance methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// if ( String.IsNullOrEmpty((GetStringProperty (CI_CommonDefinitions.DefinitionName))) )
      /// {
      ///   SetStringProperty (CI_CommonDefinitions.DefinitionName, DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_Appearance);
      /// }
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_Appearance = "Appearance";

      /// <summary>
      /// The common name for animations with diagonal movement methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      public const string DynamicName_DiagonalMovement = "DiagonalMovement";

      /// <summary>
      /// The common name for animations with direct movement methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      public const string DynamicName_DirectMovement = "DirectMovement";

      /// <summary>
      /// The common name for animations with event script methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to set an attribut that is defined in the SE_CoreDefinitionModel:
      /// <code>
      /// PE_BaseAnimationPropertyModel propModel = (PE_PropertyModel)dynam.DynamicProperties[CI_CommonDefinitions.DefinitionName];
      /// propModel.SetValue(DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_EventScript);
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_EventScript = "EventScript";

      /// <summary>
      /// The common name for animations with horizontal movement methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to retrieve an created animation:
      /// <code>
      /// dynamicHandles.Add(dynamic.DynamicName, dynamic.Handle);
      /// if (dynamic.DynamicName == DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_HorizontalMovement)
      /// {
      ///   foreach (HmiObjectHandle cycleHandle in dynamicHandles.Values)
      ///   {
      ///     //Look for available cycles
      ///     if (cycleHandle.HmiName == CycleDynamic.CycleDynamicName_OneCycleDynamic || cycleHandle.HmiName == CycleDynamic.CycleDynamicName_TwoCycleDynamic)
      ///     {
      ///       HmiObject cycleObject = (HmiObject)Access.GetObject(Context.WAO, cycleHandle, CoordinationMode.Normal, CommonHmiException.s_RollbackOnException);
      ///       cycleHandles.Add((string)cycleObject.GetProperty(CycleDefinitions.ExpandoId_Cycle));
      ///     }
      ///   }
      /// }
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_HorizontalMovement = "HorizontalMovement";

      /// <summary>
      /// The common name for animations with object-enable methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to set an attribut that is defined in the SE_CoreDefinitionModel:
      /// <code>
      /// PE_BaseAnimationPropertyModel propModel =(PE_PropertyModel) dynam.DynamicProperties[CI_CommonDefinitions.DefinitionName];
      /// propModel.SetValue(DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_ObjectEnable);
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_ObjectEnable = "ObjectEnable";

      /// <summary>
      /// The common name for animations with vertical movement methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to retrieve an created animation:
      /// <code>
      /// dynamicHandles.Add(dynamic.DynamicName, dynamic.Handle);
      /// if (dynamic.DynamicName == DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_VerticalMovement)
      /// {
      ///   foreach (HmiObjectHandle cycleHandle in dynamicHandles.Values)
      ///   {
      ///     //Look for available cycles
      ///     if (cycleHandle.HmiName == CycleDynamic.CycleDynamicName_OneCycleDynamic || cycleHandle.HmiName == CycleDynamic.CycleDynamicName_TwoCycleDynamic)
      ///     {
      ///       HmiObject cycleObject = (HmiObject)Access.GetObject(Context.WAO, cycleHandle, CoordinationMode.Normal, CommonHmiException.s_RollbackOnException);
      ///       cycleHandles.Add((string)cycleObject.GetProperty(CycleDefinitions.ExpandoId_Cycle));
      ///     }
      ///   }
      /// }
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_VerticalMovement = "VerticalMovement";

      /// <summary>
      /// The common name for animations with visibility methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to set an attribut that is defined in the SE_CoreDefinitionModel:
      /// <code>
      /// PE_BaseAnimationPropertyModel propModel =(PE_PropertyModel) dynam.DynamicProperties[CI_CommonDefinitions.DefinitionName];
      /// propModel.SetValue(DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_Visibility);
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_Visibility = "Visibility";

      /// <summary>
      /// The common name for animations with property tag methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// if (string.IsNullOrEmpty(modelTrigger.CoreDefinitionModel.DefinitionName))
      ///   modelTrigger.CoreDefinitionModel.DefinitionName = DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyTag;
      /// else if(modelTrigger.CoreDefinitionModel.DefinitionName != DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyTag )
      /// {
      ///   canAddTrigger = false;
      ///   break;
      /// }
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_PropertyTag = "PropertyTag";

      /// <summary>
      /// The common name for animations with property animation methods used in the IE. This value is defined in SE_CoreDefinitionModel.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value:
      /// <code>
      /// foreach (HmiConditionHandle defaultAppearanceConditionHandle in handle.AppearanceElseDynamicConditions)
      /// {
      ///   HmiCondition defaultAppearanceCondition = (HmiCondition)Access.GetObject(m_context.WAO, defaultAppearanceConditionHandle, CoordinationMode.Normal, CommonHmiException.s_RollbackOnException);
      ///   // Type check for handle
      ///   if (defaultAppearanceCondition.HmiName == DynamicDefinitions.DynamicPrefix + DynamicDefinitions.DynamicName_PropertyAnimation)
      ///   {              
      ///     conditionHandle = defaultAppearanceConditionHandle;
      ///   }
      /// }
      /// </code>
      /// </para>
      /// </remarks>
      public const string DynamicName_PropertyAnimation = "PropertyAnimation";

      #endregion

      #region new property link definitions

      /// <summary>
      /// Internal name for the expando id that contains the tag triggers.
      /// </summary>
      public const string ExpandoId_Tag = "Tag";

      /// <summary>
      /// Internal name for the expando id that contains the cycle triggers.
      /// </summary>
      public const string ExpandoId_Cycle = "Cycle";

      /// <summary>
      /// Internal name for the expando id that contains the scripting triggers.
      /// </summary>
      public const string ExpandoId_Scripting = "Scripting";

      /// <summary>
      /// Internal name for the expando id that contains the tag triggers.
      /// </summary>
      public const string FullExtensionExpandoId_Tag = s_SeparatorSymbol + ExpandoId_Tag + LinkPostfix;

      /// <summary>
      /// Internal name for the expando id that contains the cycle triggers.
      /// </summary>
      public const string FullExtensionExpandoId_Cycle = s_SeparatorSymbol + ExpandoId_Cycle + LinkPostfix;
       
      /// <summary>
      /// Internal name for the expando id that contains the scripting triggers.
      /// </summary>
      public const string FullExtensionExpandoId_Scripting = s_SeparatorSymbol + ExpandoId_Scripting + LinkPostfix;

      #endregion

      #region PropertyValueServices

      /// <summary>
      /// Returns whether a property name defines an animation property.
      /// </summary>
      /// <param name="propName">The property to identify.</param>
      /// <returns><b>True</b> if the property is an animation one. Otherwise, <b>false</b>.</returns>
      public static bool IsPropertyNameForDynamics(string propName)
      {
        // Null or empty input throws ArgumentException rather than returning false.
        if (String.IsNullOrEmpty(propName))
        {
          throw new ArgumentException("The parameter is a null reference or an empty string.", "propName");
        }

        // The match is case-sensitive. For example, "Dyn.Visibility" gives true, while
        // "dyn.Visibility" and "Visibility" give false.
        return propName.StartsWith(DynamicDefinitions.DynamicPrefix);
      }

      /// <summary>
      /// Returns whether a property name defines an animation object.
      /// </summary>
      /// <param name="propName">The property to identify.</param>
      /// <returns><b>True</b> if the property is an animation object. Otherwise, <b>false</b>.</returns>
      public static bool IsPropertyNameForDynamicObjects(string propName)
      {
        if (String.IsNullOrEmpty(propName))
        {
          throw new ArgumentException("The parameter is a null reference or an empty string.", "propName");
        }

        // An animation object name must both start with "Dyn." and end with "#". For example,
        // "Dyn.PropertyTag.Tag#" gives true, while "Dyn.Visibility" and "Tag#" give false.
        bool result = IsPropertyNameForDynamics(propName);

        if (result)
        {
          result = propName.EndsWith(DynamicDefinitions.LinkPostfix);
        }

        return result;
      }

      #endregion

      #region DynamicRuntimePropertyWatcher

      /// <summary>
      /// Returns the prefixed dynamic key for a full animation type name.
      /// </summary>
      /// <remarks>
      /// <para>The following example shows the usage of this value to set the return string <b>typeKey</b>:
      /// <code>
      /// string typeKey = DynamicDefinitions.GetKeyForDynamicType(runtimeId.TypeName);
      /// </code>
      /// </para>
      /// </remarks>
      /// <param name="dynamicName">The full animation type name.</param>
      /// <returns>The prefixed key, or an empty string if the type is not supported.</returns>
      public static string GetKeyForDynamicType(string dynamicName)
      {
        // Null, empty and unsupported names all return this empty string, without the prefix.
        string returnValue = string.Empty;

        if (string.IsNullOrEmpty(dynamicName))
        {
          return returnValue;
        }

        // we have to handle the type names stored in the DynamicId here because
        // they are having the new type names.
        switch (dynamicName)
        {
          // Maps a full type name to its prefixed short key. For example,
          // FullAnimationName_Visibility gives "Dyn.Visibility".
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_Appearance:
            returnValue = DynamicDefinitions.DynamicName_Appearance;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_DirectMovement:
            returnValue = DynamicDefinitions.DynamicName_DirectMovement;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_DiagonalMovement:
            returnValue = DynamicDefinitions.DynamicName_DiagonalMovement;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_HorizontalMovement:
            returnValue = DynamicDefinitions.DynamicName_HorizontalMovement;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_ObjectEnable:
            returnValue = DynamicDefinitions.DynamicName_ObjectEnable;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_VerticalMovement:
            returnValue = DynamicDefinitions.DynamicName_VerticalMovement;
            break;
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_Visibility:
            returnValue = DynamicDefinitions.DynamicName_Visibility;
            break;
          // These three names, like any unknown name, return an empty string instead of a prefixed
          // key.
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_EventScript:
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_PropertyAnimation:
          case Siemens.Welrator.Hmi.Utah.Dynamics.AnimationDefinitions.FullAnimationName_PropertyTag:
          default:
            // we will not support this dynamics at the moment.
            return returnValue;
        }

        // Plain concatenation of prefix and short name, using the invariant culture.
        return string.Format(CultureInfo.InvariantCulture, "{0}{1}", DynamicPrefix, returnValue);
      }

      #endregion
    }
}
