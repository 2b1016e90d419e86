using System;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// Interface for activation strategy provider
    /// </summary>
    [ComponentContracts.InternalUse]
    internal interface IActivationStrategyProvider
    {
        /// <summary>
        /// Gets activation strategy.
        /// </summary>
        IActivationStrategy ActivationStrategy
        {
            get;
        }
    }

    /// <summary>
    /// Interface for activation strategy.
    /// </summary>
    [ComponentContracts.InternalUse]
    internal interface IActivationStrategy
    {
        /// <summary>
        /// Creates an instance of the given type according to the strategy; Reset clears whatever
        /// state the strategy keeps.
        /// </summary>
        object Activate(Type type);
        void Reset();
    }
}
