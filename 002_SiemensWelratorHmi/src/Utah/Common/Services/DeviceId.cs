/*
 * Pairs a device type with a runtime type as a value key: equal pairs compare equal and hash
 * alike.
 */
#region Using directives
using System;

#endregion

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    /// <summary>
    /// Identifiziert ein Device per device type und runtime type
    /// </summary>
    public class DeviceId : IEquatable<DeviceId>
    {
        public DeviceId(Type deviceType, Type runtimeType)
        {
            DeviceType = deviceType;
            RuntimeType = runtimeType;
        }

        public Type DeviceType { get; private set;}
        public Type RuntimeType { get; private set;}

        public bool Equals(DeviceId other)
        {
            // Types are compared by reference; two null types match, and a null other yields
            // false.
            if(other != null && DeviceType == other.DeviceType && RuntimeType == other.RuntimeType)
            {
                return true;
            }

            return false;
        }
        public override bool Equals(Object obj)
        {
            // A non-DeviceId argument becomes null through the cast and so compares unequal.
            return Equals(obj as DeviceId);
        }
        public override int GetHashCode()
        {
            // A null type adds 0; a swapped pair gets the same hash, which Equals then tells
            // apart.
            return (DeviceType != null ? DeviceType.GetHashCode() : 0)
                + (RuntimeType != null ? RuntimeType.GetHashCode() : 0);
        }
        public override string ToString()
        {
            return "Device: '" + (DeviceType != null ? DeviceType.Name : "null")
                + "'; Runtime: '" + (RuntimeType != null ? RuntimeType.Name : "null") + "'";
        }
            
    }
}
