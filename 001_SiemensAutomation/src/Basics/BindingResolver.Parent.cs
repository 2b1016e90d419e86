namespace Siemens.Automation.Basics
{
   /// <summary>
   /// The part of the resolver that asks the parent resolver.
   /// </summary>
   internal sealed partial class BindingResolver
   {
      /// <summary>
      /// Resolves T through the parent resolver; null if there is no parent or it cannot supply T.
      /// </summary>
      private object ParentResolveAndCreateInstance<T>() where T : class
      {
         IResolver parentResolver = m_BindingLookup.ParentResolver;
         if (parentResolver == null)
            return null;

         T service;
         return parentResolver.TryGet<T>(out service) ? service : null;
      }
   }
}
