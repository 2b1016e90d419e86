/*
 * A sensor with a settable Input, a protection flag and a Timestamp. Output tests the current
 * state against one or several positive states, and delegates added with such states are
 * SensorChanged handlers that take the sensor and a bool.
 */
using System;
using Siemens.Automation.CommonTrace;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.CommonServices {
    /// <summary>
    /// Summary description for Sensor.
    /// </summary>
    
    [PublicImplements]
    public interface ISensor {
        object Input { get; set; }
        bool IsProtected { get;}
        void AddDelegate(SensorChanged changed, object positiveState);
        void AddDelegate (SensorChanged changed, object[] positiveStates);
        void RemoveDelegate (SensorChanged changed);
        bool Output(object positiveState);
        bool Output (object[] positiveStates);
        DateTime Timestamp {get; }
    }

}
