using System;

namespace Siemens.Automation.Basics
{
   //SkipCCodeReview
   //-> Geschlossene Kapsel; Binder und BindingBuilder sind so gekoppelt, dass sie immer gemeinsam verwendet werden,
   //sonst ist die Kapsel verletzt!
   internal sealed class BindingBuilder<TService> : IBindingBuilder where TService : class
   {
      /// <summary>
      /// Every binding made through this builder is written into this binder, keyed by TService.
      /// </summary>
      private IBinder Binder { get; }
      internal BindingBuilder(IBinder binder)
      {
         if(binder == null) throw new ArgumentNullException("binder");
         Binder = binder;
      }

      /// <summary>
      /// Forwards to the binder, which rejects abstract or interface implementations and types not
      /// assignable to TService.
      /// </summary>
      void IBindingBuilder.To<TImplementation>(bool overwriteExistingBinding)
      {
         Binder.Bind<TService, TImplementation>(overwriteExistingBinding);
      }

      /// <summary>
      /// Binds TService to itself, so TService must be a concrete class or the binder throws.
      /// </summary>
      void IBindingBuilder.ToItself(bool overwriteExistingBinding)
      {
         Binder.Bind<TService, TService>(overwriteExistingBinding);
      }
   }
}
