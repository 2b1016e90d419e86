/*
 * Filters HMI objects with a property-engine query string. MatchesFilter compiles the query anew
 * in each object's context and binds its environment parameter before testing the object.
 * GetFilterExpression and GetIterators instead reuse one compiled expression per core context from
 * a lazily built cache. The filter requests no start objects or specific types, so the caller sets
 * the scope of iteration.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   #region Namespaces

   using System;
   using System.Collections.Generic;

   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Filter;

   using Siemens.Welrator.Hmi.Utah.Common.Base.Library;

   #endregion

   ///<summary>
   /// Summary description for PeStringFilter.
   ///</summary>
   public class PeStringFilter : IMemberSelectorFilter, ICloneable
   {
      #region Private Fields

      private IHmiObjectMemberSelector memberSelector;
      private string peFilterString;

      // cache expressions for each MD-context
      private IDictionary<ICoreContext, IQueryExpression> m_Expressions;

      #endregion

      #region Constructors

      /// <summary>
      /// The string is stored as given; nothing is parsed until a context asks for it.
      /// </summary>
      public PeStringFilter(string peFilterString)
      {
         this.peFilterString = peFilterString;
      }

      #endregion

      #region Public Methods
      /// <summary>
      /// The copy starts with an empty expression cache and no member selector.
      /// </summary>
      public object Clone()
      {
         return new PeStringFilter(this.peFilterString);
      }

      public IHmiObjectMemberSelector MemberSelector
      {
         get { return this.memberSelector; }
         set { this.memberSelector = value; }
      }

      public bool MatchesFilter(IHmiObject hmiObject)
      {
         if (hmiObject == null)
         {
            throw new ArgumentNullException("hmiObject");
         }

         // A fresh query is built on each call and not taken from the cache. Its ##Environment
         // parameter is bound to the context's environment root before matching.
         IQueryExpression query = hmiObject.Context.PeCoreContext.CreateQuery(this.peFilterString);

         query.Parameters["##Environment"].Value =
            hmiObject.Context.PeCoreContext.EnvironmentRootObject;

         ICoreObject coreObject = hmiObject.CoreObject;
         // Simulated objects are unwrapped so that the query runs against the core object they
         // wrap.
         if (coreObject is ISimulatedCoreObject)
         {
            coreObject = ((ISimulatedCoreObject)coreObject).CoreObject;
         }

         return query.MatchesFilter(coreObject);
      }

      /// <summary>
      /// Returns false, so the filter imposes no type of its own on iteration.
      /// </summary>
      public bool IterateOverSpecificTypes()
      {
         return false;
      }

      /// <summary>
      /// Returns the Filter part of the expression cached for the manager's core context; the
      /// cached expression's parameters are not bound here.
      /// </summary>
      public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
      {
         if (manager == null)
         {
            throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
         }
         return this.GetExpression(manager.Context.PeCoreContext).Filter;
      }

      public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
      {
         if (manager == null)
         {
            throw new ArgumentNullException("manager");
         }
         return this.GetExpression(manager.Context.PeCoreContext).Iterators;
      }

      /// <summary>
      /// Returns no start objects, so the caller decides where iteration begins.
      /// </summary>
      public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
      {
         return null;
      }
      #endregion

      #region Private Methods and Properties

      /// <summary>
      /// Compiles the query string once per core context and keeps it for later calls, so two
      /// managers sharing one context get the same expression object.
      /// </summary>
      private IQueryExpression GetExpression(ICoreContext coreContext)
      {
         if (this.m_Expressions == null)
         {
            this.m_Expressions = new Dictionary<ICoreContext, IQueryExpression>();
         }

         IQueryExpression expression = null;
         if (!this.m_Expressions.TryGetValue(coreContext, out expression))
         {
            expression = coreContext.CreateQuery(this.peFilterString);
            this.m_Expressions.Add(coreContext, expression);
         }

         return expression;
      }
      #endregion
   }
}
