/*
 * Matches objects whose text, reached through a named link, starts with a pattern. The match works
 * in memory for browsing and also as an expression tree for queries. Both paths read PropertyName
 * and Pattern from the LikeFilter base, which receives the relation and pattern in the
 * constructor. The browsing type limits the target type in the expression tree only.
 */
namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   #region Namespaces

   using System;
   using System.Diagnostics.CodeAnalysis;

   using Siemens.Automation.Basics.Browsing;
   using Siemens.Automation.ObjectFrame;
   using Siemens.Automation.ObjectFrame.Filter;

   #endregion


   ///<summary>
   /// Summary description for PropertyLinkLikeFilter.
   /// This filter test is there start with the pattern string.
   ///</summary>
   public class PropertyLikeFilter : LikeFilter, IBrowsingFilter
   {
      #region Private Fields

      /// <summary>
      /// Target type for the expression tree; the constructor overwrites this default with
      /// browsingType exactly as given.
      /// </summary>
      private string m_BrowsingTypeName = String.Empty;
      /// <summary>
      /// Each instance gets its own identifier for IBrowsingFilter.FilterId.
      /// </summary>
      private readonly Guid m_FilterId;

      #endregion

      #region Constructors

      /// <summary>
      /// Relation and pattern must be non-null; browsingType is not checked.
      /// </summary>
      public PropertyLikeFilter(string pattern, string relation, string browsingType)
         : base(relation, pattern)
      {
         if (relation == null)
         {
            throw new ArgumentNullException("relation");
         }

         if (pattern == null)
         {
            throw new ArgumentNullException("pattern");
         }

         this.m_BrowsingTypeName = browsingType;

         this.m_FilterId = Guid.NewGuid();
      }

      #endregion

      #region IBrowsingFilter Members

      IBrowsingFilter IBrowsingFilter.Clone()
      {
         return (this.Clone() as IBrowsingFilter);
      }

      Guid IBrowsingFilter.FilterId
      {
         get
         {
            return this.m_FilterId;
         }
      }

      object IBrowsingFilter.GetExpressionTree(IExpressionTreeGenerator treeGenerator)
      {
         if (treeGenerator == null)
         {
            throw new ArgumentNullException("treeGenerator");
         }
         // Combines a target-type test with a starts-with test on the ICoreText.Text of the object
         // reached through PropertyName. The pattern is passed in as a browsing parameter named
         // NameFilter.
         return treeGenerator.AndOperation(
            treeGenerator.TargetTypeOperation(this.m_BrowsingTypeName),
            treeGenerator.RelationOperation(
               this.PropertyName, treeGenerator.StartsWithOperation(
                  "Siemens.Automation.ObjectFrame.ICoreText.Text",
                  new BrowsingParameter("NameFilter", this.Pattern),
                  true)));
      }

      [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId="1"),
       SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
      bool IBrowsingFilter.MatchesFilter(IBrowsable browsable)
      {
         // Non-core browsables, a null browsable and objects without linked text do not match.
         bool matches = false;

         ICoreObject coreObject = browsable as ICoreObject;
         if (coreObject != null)
         {
            ICoreText text = coreObject.GetLinkedObject(this.PropertyName, GetLinkedObjectsFlags.None) as ICoreText;
            if (text != null)
            {
               // String.StartsWith(string) compares with the current culture and is
               // case-sensitive: pattern "Tag" matches "Tag_1" but not "tag_1" or "MyTag".
               matches = text.Text.StartsWith(this.Pattern);
            }
         }

         return matches;
      }
      #endregion
   }
}
