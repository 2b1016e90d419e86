/*
 * Keeps a per-instance map from service type full names to concrete implementation types. A lazily
 * created BindingResolver reads that map through IBindingLookup and creates instances through the
 * activation strategy that this binder also provides. Bind validates and records one binding, then
 * resets any activation strategy that already exists. The resolver and the activator are each
 * created on first access and reused afterwards.
 */
using System;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.Basics
{
   //SkipCCodeReview
   //-> Geschlossene Kapsel; Binder und Binding sind so gekoppelt, dass sie immer gemeinsam verwendet werden,
   //sonst ist die Kapsel verletzt!
   [ComponentContracts.PublicUse]
   internal sealed class Binder : IBinder, IDisposable, IBindingLookup, IActivationStrategyProvider
   {
      /// <summary>
      /// The parent resolver used for unbound types and for service-id lookups; it is null when
      /// Create was called without one.
      /// </summary>
      private readonly IResolver m_ParentResolver;

      private IResolver m_BindingResolver;
      private IActivationStrategy m_ActivationStrategy;

      /// <summary>
      /// Keyed by Type.FullName, so two distinct types with the same full name would share one
      /// entry.
      /// </summary>
      readonly PEDictionary<string, Type> m_Bindings = new PEDictionary<string, Type>();

      public static IBinder Create(IResolver parentResolver = null)
      {
         return new Binder(parentResolver);
      }

      private Binder(IResolver parentResolver)
      {
         m_ParentResolver = parentResolver;
      }

      public IResolver Resolver // -> Interface properties
      {
         get
         {
            // Passes itself twice, because this binder serves as both the binding lookup and the
            // activation-strategy provider.
            return m_BindingResolver ?? (m_BindingResolver = new BindingResolver(this, this));
         }
      }

      public IBindingBuilder Bind<TService>() where TService : class // -> Interface methods
      {
         return new BindingBuilder<TService>(this);
      }

      public void Bind<TService, TImplementation>(bool overwriteExistingBinding = false)
         where TService : class
         where TImplementation : class // -> Interface methods
      {
         Type serviceType = typeof(TService);
         string serviceTypeName = serviceType.FullName;
         Type implementationType = typeof(TImplementation);

         // The checks run in order: duplicate, then concrete, then assignable. For example,
         // Bind<IFoo, IFoo>() fails as not concrete, but if IFoo is already bound and overwrite is
         // false, the duplicate check fires first.
         if (!overwriteExistingBinding && m_Bindings.ContainsKey(serviceTypeName))
            throw new NotSupportedException($"Binding for service type {serviceTypeName} already defined.");

         if (implementationType.IsAbstract || implementationType.IsInterface)
            throw new NotSupportedException($"{implementationType.Name} is not a concrete class.");

         if (!serviceType.IsAssignableFrom(implementationType))
            throw new NotSupportedException($"{serviceType.Name} is not assignable from {implementationType.Name}.");

         m_Bindings[serviceTypeName] = implementationType;

         // Only a strategy that has already been created is reset; before first access there is
         // nothing to reset.
         m_ActivationStrategy?.Reset();
      }

      IResolver IBindingLookup.ParentResolver // -> Interface properties
      {
         get { return m_ParentResolver; }
      }

      bool IBindingLookup.ContainsBinding(Type serviceType) // -> Interface methods
      {
         if (serviceType == null) throw new ArgumentNullException("serviceType");
         return m_Bindings.ContainsKey(serviceType.FullName);
      }

      Type IBindingLookup.GetBoundType(Type serviceType) // -> Interface methods
      {
         if (serviceType == null) throw new ArgumentNullException("serviceType");
         Type boundType;
         m_Bindings.TryGetValue(serviceType.FullName, out boundType);
         return boundType;
      }

      IActivationStrategy IActivationStrategyProvider.ActivationStrategy // -> Interface properties
      {
         get
         {
            // Built over this binder's Resolver and kept; Bind calls Reset on it instead of
            // replacing it.
            return m_ActivationStrategy ?? (m_ActivationStrategy = new DependencyInjectingActivator(Resolver));
         }
      }

      void IDisposable.Dispose()
      {
      }
   }
}
