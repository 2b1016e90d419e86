/*
 * Resolves services for one binder. A local binding is activated through the provider's activation
 * strategy, and the parent resolver is asked only when no local binding exists. Every object
 * returned by Get and TryGet passes through ServiceProviderHelper.AccessService to obtain the
 * requested type. A DlcManagerException is thrown when nothing resolves or when the object yields
 * no such service. Lookups by service id always go to the parent resolver.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
   //SkipCCodeReview
   //-> Geschlossene Kapsel; Binder und Binding sind so gekoppelt, dass sie immer gemeinsam verwendet werden,
   //sonst ist die Kapsel verletzt!
   internal sealed partial class BindingResolver : IResolver
   {
      private readonly IBindingLookup m_BindingLookup;
      private readonly IActivationStrategyProvider m_ActivationStrategyProvider;

      internal BindingResolver(IBindingLookup bindingLookup, IActivationStrategyProvider activationStrategyProvider)
      {
         if(bindingLookup == null) throw new ArgumentNullException("bindingLookup");
         if(activationStrategyProvider == null) throw new ArgumentNullException("activationStrategyProvider");

         m_BindingLookup = bindingLookup;
         m_ActivationStrategyProvider = activationStrategyProvider;
      }

      T IResolver.Get<T>()
      {
         // Throws DlcManagerException if neither the local binding nor the parent yields an
         // object.
         return AccessService<T>(ResolveAndCreateInstance<T>());
      }

      T IResolver.Get<T>(string serviceId)
      {
         if (string.IsNullOrEmpty(serviceId)) throw new ArgumentNullException("serviceId");

         // Service ids are never looked up locally, so this overload needs a parent resolver and
         // throws NotSupportedException without one.
         IResolver parentResolver = m_BindingLookup.ParentResolver;
         if (parentResolver == null)
            throw new NotSupportedException("Resolving by service id only possible through a parent resolver.");

         return parentResolver.Get<T>(serviceId);
      }

      IReadOnlyList<T> IResolver.GetAll<T>()
      {
         var result = new List<T>();

         // Unlike Get, a missing local binding is not an error here. For example, a local binding
         // plus a parent returning two instances gives a list of three, with the local one first.
         var localResolvedObject = LocalResolveAndCreateInstance<T>();
         if(localResolvedObject != null)
         {
            result.Add(AccessService<T>(localResolvedObject));
         }

         // Parent results are appended as the parent returned them, without passing through
         // AccessService.
         foreach (var obj in ParentResolveAndCreateAllInstances<T>())
            result.Add(obj);

         return result;
      }

      bool IResolver.TryGet<T>(out T service)
      {
         try
         {
            object serviceObject = ResolveAndCreateInstance<T>();
            service = AccessService<T>(serviceObject);
            return true;
         }
         catch (DlcManagerException )
         {
            // Only a DlcManagerException, from resolving or from AccessService, becomes false;
            // exceptions of other types still propagate.
            service = default(T);
            return false;
         }
      }

      bool IResolver.TryGet<T>(string serviceId, out T service)
      {
         try
         {
            // A missing parent raises NotSupportedException, which the catch below does not
            // handle, so it escapes rather than returning false.
            IResolver parentResolver = m_BindingLookup.ParentResolver;
            if (parentResolver == null)
               throw new NotSupportedException("Resolving by service id only possible through a parent resolver.");

            return parentResolver.TryGet<T>(serviceId, out service);
         }
         catch (DlcManagerException )
         {
            service = default(T);
            return false;
         }
      }

      private object ResolveAndCreateInstance<T>() where T : class
      {
         //try to resolve a local binding
         object obj = LocalResolveAndCreateInstance<T>();

         //try to resolve via parent resolver
         if (obj == null)
            obj = ParentResolveAndCreateInstance<T>();

         if (obj == null)
         {
            throw new DlcManagerException(
               $"Cannot resolve type '{typeof(T)}'.");
         }

         return obj;
      }

      private object LocalResolveAndCreateInstance<T>()
      {
         Type type = m_BindingLookup.GetBoundType(typeof (T));
         // Asks only the local bindings; null here means unbound, not failure.
         return type != null ? m_ActivationStrategyProvider.ActivationStrategy.Activate(type) : null;
      }

      private IEnumerable<T> ParentResolveAndCreateAllInstances<T>()
         where T : class
      {
         IReadOnlyList<T> enumerable = m_BindingLookup.ParentResolver?.GetAll<T>();
         // A missing parent becomes an empty array, so GetAll can iterate without a null check.
         if (enumerable == null)
            enumerable = new T[0];

         return enumerable;
      }

      private static T AccessService<T>(object serviceObject)
         where T : class
      {
         T serviceAsT = ServiceProviderHelper.AccessService<T>(serviceObject);
         // A null result is turned into a DlcManagerException that names both the actual object
         // type and T.
         if (serviceAsT == null)
         {
            throw new DlcManagerException(
               $"Type '{serviceObject.GetType()}' does not implement or provide a service of type '{typeof (T)}'.");
         }

         return serviceAsT;
      }
   }
}
