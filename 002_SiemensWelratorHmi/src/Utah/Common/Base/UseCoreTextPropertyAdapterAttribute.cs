using System;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Used to force the use of the UnderlyingPropertyAdapter on a value of type IHmiReference.
    /// An IHmiReference will be returned as value.
    /// By default the value will be converted to text. In this mode the specialcy of the value (full name,...) will get lost.
    /// The normal ChromIdentity is loosing the specialcy as well. An underlying core text adapter instead knows these specialcy and
    /// converts the value using the ToPresentationString method. In this case also special parameters are provided (e.g. prepend type flag for faceplates).
    /// If the UnderlyingPropertyAdapter cannot be used, this attribute should not be used because also the ChromIdentityPropertyAdapter can handle the value. 
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class UseCoreTextPropertyAdapterAttribute : Attribute
    {
    }

}
