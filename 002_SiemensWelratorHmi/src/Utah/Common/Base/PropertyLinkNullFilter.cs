/*
 * Selects objects whose link field in a given attribute set points to nothing, meaning the linked
 * core object has the null ObjectId. MatchesFilter checks this in memory by reading the field
 * through reflection. GetFilterExpression builds the same comparison for queries, and
 * GetExpressionTree builds the browsing form keyed by the full attribute name. Objects whose link
 * cannot be read pass the filter, both in memory and when browsing.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{

   #region Namespaces

   using System;
   using System.Collections.Generic;
   using System.Reflection;

   using Siemens.Automation.Basics.Browsing;
   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Filter;

   #endregion

   ///<summary>
   /// Summary description for PropertyLinkNullFilter.
   ///</summary>
   public class PropertyLinkNullFilter : IMemberSelectorFilter, ICloneable, IBrowsingFilter
   {
      #region Private Fields

      private IHmiObjectMemberSelector    m_MemberSelector;
      /// <summary>
      /// Names a public field of m_AttributeSetType; MatchesFilter reads it through reflection, and
      /// FullAttributeName joins it to the type's full name.
      /// </summary>
      private string                      m_PropertyName;
      private Type                        m_AttributeSetType;
      private Guid m_FilterId;

      #endregion

      #region Constructors

      /// <summary>
      /// Neither argument is checked here; each instance, clones included, gets a new FilterId.
      /// </summary>
      public PropertyLinkNullFilter(string propertyName, Type attributeSetType)
      {
         m_PropertyName = propertyName;
         m_AttributeSetType = attributeSetType;
         m_FilterId = Guid.NewGuid();
      }

      #endregion

      #region Public Methods
      public object Clone()
      {
         return new PropertyLinkNullFilter(m_PropertyName, m_AttributeSetType);
      }

      public IHmiObjectMemberSelector MemberSelector
      {
         get { return m_MemberSelector; }
         set { m_MemberSelector = value; }
      }

      /// <summary>
      /// Starts from true and turns false only when a link object is found whose Id is not
      /// ObjectId.Null.
      /// </summary>
      public bool MatchesFilter(IHmiObject hmiObject)
      {
         bool filterResult = true;

         if (hmiObject == null)
         {
            throw new ArgumentNullException("hmiObject");
         }

         // A missing attribute set, a missing public field or a field value that is not an
         // ICoreObject each leave the result true.
         Object attributeSet = hmiObject.CoreObject.GetAttributeSet(m_AttributeSetType);
         if (attributeSet != null)
         {
               // Type.GetField(string) finds only public fields, so a property of that name or a
               // non-public field is not seen, and the object passes.
               FieldInfo fieldInfo = m_AttributeSetType.GetField(m_PropertyName);
               if (fieldInfo != null)
               {
                  ICoreObject propertyLink =
                     fieldInfo.GetValue(attributeSet) as ICoreObject;
                  if (propertyLink != null)
                  {
                     filterResult = (propertyLink.Id == ObjectId.Null);
                  }
               }
         }

         return filterResult;
      }

      /// <summary>
      /// Returns null because the filter has no string form.
      /// </summary>
      public string GetFilterAsString()
      {
         return null;
      }

      public bool IterateOverSpecificTypes()
      {
         return false;
      }

      /// <summary>
      /// Query-side form of MatchesFilter: the link reference of the iterated object, resolved in
      /// the manager's PE context, must equal ObjectId.Null.
      /// </summary>
      public FilterExpression GetFilterExpression(IHmiObjects manager, Iterator iterator)
      {
         if (manager == null)
         {
            throw new ArgumentNullException("manager", "Parameter IHmiObjects manager is null");
         }

         PropertyLinkReferenceExpression left = new PropertyLinkReferenceExpression(manager.Context.PeCoreContext, m_AttributeSetType, m_PropertyName, iterator);
         ConstantExpression right = new ConstantExpression(ObjectId.Null);
         return new EqualExpression(left, right);
      }

      /// <summary>
      /// Supplies no iterators or start objects of its own; it only adds a condition to the
      /// caller's iteration.
      /// </summary>
      public IList<Iterator> GetIterators(IHmiObjects manager, Iterator iterator)
      {
         return null;
      }

      public IList<ICoreObject> GetStartObjects(IHmiObjects manager)
      {
         return null;
      }

      #endregion

      #region Private/Protected Methods and Properties

      /// <summary>
      /// For example, attribute set type N.Attrs and property Link give N.Attrs.Link, the key that
      /// GetExpressionTree compares against ObjectId.Null.
      /// </summary>
      private string FullAttributeName
      {
         get
         {
            return (m_AttributeSetType.FullName + "." + m_PropertyName);
         }
      }
      #endregion

      #region IBrowsingFilter Members

      public Guid FilterId
      {
         get { return m_FilterId; }
      }

      /// <summary>
      /// Browsables that do not resolve to an HMI object pass the filter.
      /// </summary>
      bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
      {
         IHmiObject hmiObject = HmiObjectConstants.GetHmiObjectFromObject(browsable, false);
         if (hmiObject == null)
         {
            return true;
         }
         return this.MatchesFilter(hmiObject);
      }

      object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
      {
         if (treeGenerator == null)
         {
            throw new ArgumentNullException("treeGenerator");
         }
         return treeGenerator.EqualsOperation(this.FullAttributeName, ObjectId.Null, false);
      }

      IBrowsingFilter IBrowsingFilter.Clone()
      {
         return (Clone() as IBrowsingFilter);
      }
      #endregion
   }
}
