using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ComponentContracts;
using Siemens.Automation.Features;
using System;
using System.Runtime.Serialization;

namespace Siemens.Automation.Basics.Browsing
{
  /// <summary>
  /// This exception is thrown in "Debug" Configuration if an Object of same Type and 
  /// ObjectFrame.ICoreAttributes.Name was inserted in CollectionContainer which
  /// has set ApprovalToInsertDuplicateObjects set to false.
  /// </summary>
  [Serializable]
  [PublicUse]
  public sealed class DebugCollectionsException : Exception
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    public DebugCollectionsException()
      : base()
    {
    }


    /// <summary>
    /// Constructor.
    /// </summary>
    public DebugCollectionsException(String message)
      : base(message)
    {
    }


    /// <summary>
    /// Constructor.
    /// </summary>
    public DebugCollectionsException(String message, Exception innerException)
      : base(message, innerException)
    {
    }


    /// <summary>
    /// Used when a serialized instance is deserialized, which the Serializable attribute requires.
    /// </summary>
    private DebugCollectionsException(SerializationInfo info, StreamingContext context)
      : base(info, context)
    {
    }

    internal static string CreateExceptionMessage(IBrowsable browsable)
    {
      string hierImgName = browsable.GetBrowsableType().TypeName;
      string name = browsable.GetBrowsableType().GetNameOfNameAttribute();
      // Fallback attribute name for types that declare no name attribute.
      if (string.IsNullOrEmpty(name)) name = "Siemens.Automation.ObjectFrame.ICoreAttributes.Name";

      // Without a property container or that property, this yields null.
      object objToken = ServiceProviderHelper.AccessService<IPropertyContainer>(browsable)?[name]?.PropertyValue;
      // A value that is not a string also becomes null through "as", and concatenation prints null
      // as empty, so a message is always produced.
      var nameToken = objToken != null ? objToken as string : "";

      return "Object called: " + nameToken
          + " of type: " + hierImgName + " already exists in this collection!";
    }
  }
}
