/*
 * Disposable listener whose single Start method begins listening; the contract has no separate
 * stop method.
 */
namespace Siemens.Automation.CommonServices.FeedbackService {
    using Siemens.Automation.ComponentContracts;
    using System;
    
    [Private]
    public interface IMessageListener  : IDisposable { 
        
        void Start();
    }
}
