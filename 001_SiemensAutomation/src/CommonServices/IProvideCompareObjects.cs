/*
 * Supplies three browsable objects for a comparison, named left, bracket and right, and raises
 * CompareObjectsChanged with CompareObjectsChangedEventArgs.
 */
namespace Siemens.Automation.CommonServices {
    using System;
    
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    
    using Siemens.Automation.ComponentContracts;

    [Private]
    public interface IProvideCompareObjects {   
        IBrowsable Left { get; }
        IBrowsable Bracket { get; }
        IBrowsable Right { get; }
        
        event EventHandler<CompareObjectsChangedEventArgs> CompareObjectsChanged;
    }

}
