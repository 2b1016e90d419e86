/*
 * Filters HMI objects in memory by a textual condition that a FilterInterpreter evaluates. The
 * filter string is trimmed, and a blank string is stored as null, which matches every object. The
 * interpreter and tokenizer are created lazily on first use and are then kept in step with
 * FilterString. The query-side methods all return null, so the filter plays no part in building
 * queries and works only per object.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   #region Namespaces

   using System;
   using System.Collections.Generic;

   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Filter;

   using Siemens.Welrator.Hmi.Utah.Common.Base.Interpreter;
   using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;

   #endregion
   
   #pragma warning disable 1591

   ///<summary>
   /// Summary description for StringFilter.
   ///</summary>
   [Obsolete("This class will be removed in Incr. 18.2!!! Please prepare for this if you still use it. Please contact Jan Example or Kim Sample for assistance if you encounter problems.")]
   public class StringFilter : IMemberSelectorFilter, ICloneable
   {
      #region Private Fields

      private IHmiObjectMemberSelector memberSelector;
      private string              filterString;
      /// <summary>
      /// Created on the first MatchesFilter call with a non-null string, then retargeted by the
      /// FilterString setter.
      /// </summary>
      private FilterInterpreter   filterInterpreter;
      /// <summary>
      /// Created on the first Contains call with a non-null string; the setter updates its
      /// BaseString.
      /// </summary>
      private Tokenizer           filterTokenizer;

      #endregion

      #region Constructors

      /// <summary>
      /// For example, "  Name = 'x'  " is stored as "Name = 'x'", while null, "" and "   " are all
      /// stored as null.
      /// </summary>
      public StringFilter(string filterString)
      {
         this.filterString = (filterString != null) ? filterString.Trim() : null;
         if (this.filterString != null && this.filterString.Length == 0)
         {
            this.filterString = null;
         }
      }
      #endregion

      #region Public Methods

      public string FilterString
      {
         get { return this.filterString; }
         // Normalizes like the constructor and acts only on a real change, so assigning the same
         // trimmed text raises no notification.
         set
         {
            string val = value;
            if (val != null)
            {
               val = val.Trim();
               if (val.Length == 0)
               {
                  val = null;
               }
            }
            if (this.filterString != val)
            {
               this.filterString = val;
               // Clearing to null leaves the interpreter and tokenizer on the old text. They go
               // unused while the string is null and are retargeted when a new non-null string is
               // set.
               if (this.filterString != null)
               {
                  // reset interpreter
                  if (this.filterInterpreter != null)
                  {
                     this.filterInterpreter.SetFilter(this.filterString);
                  }
                  // reset tokenizer
                  if (this.filterTokenizer != null)
                  {
                     this.filterTokenizer.BaseString = this.filterString;
                  }
               }
               // The notification is also sent when the filter is cleared to null.
               if (this.memberSelector != null)
               {
                  this.memberSelector.OnMemberSelectorChanged(MemberSelectorChangedFlags.Filter);
               }
            }
         }
      }

      /// <summary>
      /// The tokenizer is created lazily over the filter string, with operator and quote delimiters
      /// and whitespace separators. A null filter string never contains any token.
      /// </summary>
      public bool Contains(string token)
      {
         if (this.filterString != null)
         {
            if (this.filterTokenizer == null)
            {
               this.filterTokenizer = new Tokenizer(this.filterString, "=<>!()'", "\t\n ");
            }
            return this.filterTokenizer.Contains(token);
         }
         return false;
      }

      /// <summary>
      /// The clone gets the already normalized string, a fresh interpreter and tokenizer, and no
      /// member selector.
      /// </summary>
      public object Clone()
      {
         return new StringFilter(this.filterString);
      }

      public IHmiObjectMemberSelector MemberSelector
      {
         get { return this.memberSelector; }
         set { this.memberSelector = value; }
      }

      /// <summary>
      /// A null filter string matches every object; otherwise the interpreter decides.
      /// </summary>
      public bool MatchesFilter(IHmiObject hmiObject)
      {
         bool isMatching = true;
         if (this.filterString != null)
         {
            // lazy create of interpreter
            if (this.filterInterpreter == null)
            {
               this.filterInterpreter = new FilterInterpreter();
               this.filterInterpreter.SetFilter(this.filterString);
            }
            isMatching = this.filterInterpreter.MatchesFilter(hmiObject);
         }
         return isMatching;
      }

      /// <summary>
      /// Supplies no types, expression, iterators or start objects, so the caller's iteration is
      /// unchanged and only MatchesFilter narrows the result.
      /// </summary>
      public bool IterateOverSpecificTypes()
      {
         return false;
      }

      public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
      {
         return null;
      }

      public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
      {
         return null;
      }

      public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
      {
         return null;
      }
      #endregion Public Methods
   }
}
