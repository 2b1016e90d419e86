/*
 * Activates types through a strategy chosen by the interfaces the type implements and falls back
 * to a default strategy when none matches.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Collections.Generic;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// SetStrategy maps interface types to strategies. ChooseStrategy returns the first entry, in
    /// dictionary enumeration order, whose interface the requested type is assignable to. A type
    /// that implements two registered interfaces gets whichever matching entry is enumerated first.
    /// </summary>
    internal sealed class AutomaticActivator : IActivationStrategy
    {
        IActivationStrategy DefaultStrategy { get; }
        PEDictionary<Type, IActivationStrategy> StrategyDictionary { get; } = new PEDictionary<Type, IActivationStrategy>();

        public AutomaticActivator(IActivationStrategy defaultStrategy)
        {
            if (defaultStrategy == null)
            {
                throw new ArgumentNullException(nameof(defaultStrategy));
            }

            DefaultStrategy = defaultStrategy;
        }

        public object Activate(Type type)
        {
            return ChooseStrategy(type).Activate(type);
        }

        /// <summary>
        /// Only the registered strategies are reset; DefaultStrategy is untouched unless it is also
        /// registered for an interface.
        /// </summary>
        public void Reset()
        {
            foreach (IActivationStrategy strategy in StrategyDictionary.Values)
            {
                strategy.Reset();
            }
        }

        public void SetStrategy(Type interfaceType, IActivationStrategy strategy)
        {
            if (interfaceType == null)
            {
                throw new ArgumentNullException(nameof(interfaceType));
            }

            if (strategy == null)
            {
                throw new ArgumentNullException(nameof(strategy));
            }

            if (!interfaceType.IsInterface)
            {
                throw new ArgumentException("Must be an interface type.", nameof(interfaceType));
            }

            // The indexer replaces any strategy already registered for the same interface.
            StrategyDictionary[interfaceType] = strategy;
        }

        private IActivationStrategy ChooseStrategy(Type type)
        {
            foreach (KeyValuePair<Type, IActivationStrategy> entry in StrategyDictionary)
            {
                if (entry.Key.IsAssignableFrom(type))
                {
                    return entry.Value;
                }
            }

            return DefaultStrategy;
        }
    }
}
