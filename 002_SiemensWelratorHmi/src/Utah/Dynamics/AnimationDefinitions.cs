using System;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Dynamics
{
  /// <summary>
  /// Defines path names for animation editors and animation XML file.
  /// </summary>
  public static class AnimationDefinitions
  {

    #region Abstract animaiton

    /// <summary>
    /// Entry name for dynamic state.
    /// </summary>
    public const string DynamicState = "DynamicState";

    /// <summary>
    /// Dynamic state is enabled.
    /// </summary>
    public const string DynamicStateEnabled = "Enabled";

    /// <summary>
    /// Dynamic state is disabled.
    /// </summary>
    public const string DynamicStateDisabled = "Disabled";

    #region Appearance

    /// <summary>
    /// Entry name for appearance data type.
    /// </summary>
    public const string AppearanceDataType = "AppearanceDataType";

    /// <summary>
    /// Appearance data type value: Integer.
    /// </summary>
    public const string AppearanceDataTypeInteger = "Integer";

    /// <summary>
    /// Appearance data type value: Binary.
    /// </summary>
    public const string AppearanceDataTypeBinary = "Binary";

    /// <summary>
    /// Appearance data type value: Bit.
    /// </summary>
    public const string AppearanceDataTypeBit = "Bit";

    /// <summary>
    /// Entry name for appearance bit position.
    /// </summary>
    public const string AppearanceBitPosition = "AppearanceBitPosition";

    #endregion

    /// <summary>
    /// Entry name for property modifications.
    /// </summary>
    public const string PropertyModifications = "PropertyModifications";

    /// <summary>
    /// Entry name for use as offset.
    /// </summary>
    public const string UseAsOffset = "UseAsOffset";

    /// <summary>
    /// Property "Use as offset" true.
    /// </summary>
    public const string UseAsOffsetValueTrue = "True";

    /// <summary>
    /// Property "Use as offset" false.
    /// </summary>
    public const string UseAsOffsetValueFalse = "False";

    /// <summary>
    /// Entry name for unique internal id.
    /// </summary>
    public const string TriggerInternalId = "TriggerInternalId";

    #endregion

    #region Full animation names

    /// <summary>
    /// Full name for appearance aniamtion.
    /// </summary>
    public const string FullAnimationName_Appearance = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.Appearance";

    /// <summary>
    /// Full name for diagonalmovement animation.
    /// </summary>
    public const string FullAnimationName_DiagonalMovement = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.DiagonalMovement";

    /// <summary>
    /// Full name for directmovement animation.
    /// </summary>
    public const string FullAnimationName_DirectMovement = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.DirectMovement";

    /// <summary>
    /// Full name for event script animation.
    /// </summary>
    public const string FullAnimationName_EventScript = "Siemens.Welrator.Hmi.Utah.Dynamics.EventScript";

    /// <summary>
    /// Full name for horizontalmovement animation.
    /// </summary>
    public const string FullAnimationName_HorizontalMovement = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.HorizontalMovement";

    /// <summary>
    /// Full name for objectenable animation.
    /// </summary>
    public const string FullAnimationName_ObjectEnable = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.ObjectEnable";

    /// <summary>
    /// Full name for property animation.
    /// </summary>
    public const string FullAnimationName_PropertyAnimation = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.PropertyAnimation";

    /// <summary>
    /// Full name for property tag animation.
    /// </summary>
    public const string FullAnimationName_PropertyTag = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyTag";

    /// <summary>
    /// Full name for verticalmovement animation.
    /// </summary>
    public const string FullAnimationName_VerticalMovement = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.VerticalMovement";

    /// <summary>
    /// Full name for visibility animation.
    /// </summary>
    public const string FullAnimationName_Visibility = "Siemens.Welrator.Hmi.Utah.Dynamics.PropertyViews.Visibility";

    #endregion

    #region Short animation names

    /// <summary>
    /// Shortname for appearance animation.
    /// </summary>
    public const string ShortAnimationName_Appearance = "Appearance";

    /// <summary>
    /// Shortname for diagonalmovement animation.
    /// </summary>
    public const string ShortAnimationName_DiagonalMovement = "DiagonalMovement";

    /// <summary>
    /// Shortname for directmovement animation.
    /// </summary>
    public const string ShortAnimationName_DirectMovement = "DirectMovement";

    /// <summary>
    /// Shortname for event script animation.
    /// </summary>
    public const string ShortAnimationName_EventScript = "EventScript";

    /// <summary>
    /// Shortname for horizontalmovement animation.
    /// </summary>
    public const string ShortAnimationName_HorizontalMovement = "HorizontalMovement";

    /// <summary>
    /// Shortname for objectenable animation.
    /// </summary>
    public const string ShortAnimationName_ObjectEnable = "ObjectEnable";

    /// <summary>
    /// Shortname for property animation.
    /// </summary>
    public const string ShortAnimationName_PropertyAnimation = "PropertyAnimation";

    /// <summary>
    /// Shortname for property tag animation.
    /// </summary>
    public const string ShortAnimationName_PropertyTag = "PropertyTag";

    /// <summary>
    /// Shortname for verticalmovement animation.
    /// </summary>
    public const string ShortAnimationName_VerticalMovement = "VerticalMovement";

    /// <summary>
    /// Shortname for visibility animation.
    /// </summary>
    public const string ShortAnimationName_Visibility = "Visibility";

    /// <summary>
    /// Shortname for Range appearance animation
    /// </summary>
    public const string ShortAnimationName_RangeAppearance = "RangeAppearance";

    /// <summary>
    /// Shortname for Multiple Bits appearance animation
    /// </summary>
    public const string ShortAnimationName_MultipleBitsAppearance = "MultipleBitsAppearance";

    /// <summary>
    /// Shortname for Single Bit appearance animation
    /// </summary>
    public const string ShortAnimationName_SingleBitAppearance = "SingleBitAppearance";

    #endregion

    /// <summary>
    /// XML Name Entry
    /// </summary>
    public const string XML_NameEntry = "Name";

    /// <summary>
    /// Returns the short name of an animation.
    /// </summary>
    /// <param name="fullName">Full name of the animation.</param>
    /// <returns>Short animation name, or an empty string if the full name is unknown.</returns>
    public static string GetShortNameFromFullAnimationName(string fullName)
    {
      // Unknown or null names fall through every case and return an empty string.
      string shortName = string.Empty;

      // Cases match exactly and are case-sensitive. EventScript and the Range, MultipleBits and
      // SingleBit appearance names have no case here and yield an empty string.
      switch (fullName)
      {
        case FullAnimationName_Appearance:
          shortName = ShortAnimationName_Appearance;
          break;
        case FullAnimationName_DiagonalMovement:
          shortName = ShortAnimationName_DiagonalMovement;
          break;
        case FullAnimationName_DirectMovement:
          shortName = ShortAnimationName_DirectMovement;
          break;
        case FullAnimationName_HorizontalMovement:
          shortName = ShortAnimationName_HorizontalMovement;
          break;
        case FullAnimationName_ObjectEnable:
          shortName = ShortAnimationName_ObjectEnable;
          break;
        case FullAnimationName_VerticalMovement:
          shortName = ShortAnimationName_VerticalMovement;
          break;
        case FullAnimationName_Visibility:
          shortName = ShortAnimationName_Visibility;
          break;
        case FullAnimationName_PropertyAnimation:
          shortName = ShortAnimationName_PropertyAnimation;
          break;
        case FullAnimationName_PropertyTag:
          shortName = ShortAnimationName_PropertyTag;
          break;
      }

      return shortName;
    }

  }
}
