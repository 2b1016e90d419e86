using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
   /// <summary>
   ///    Represents an application id.
   /// </summary>
   /// <devgroup>SELRABEX_CENTRAL_BasicsUtilities,Basics</devgroup>
   [PublicUse]
   public sealed class ApplicationId
   {
      /// <summary>
      /// Holds the raw string; it may be null.
      /// </summary>
      private readonly string m_Id;

      private ApplicationId()
      {
      }

      /// <summary>
      ///    Constructor.
      /// </summary>
      /// <param name="id">Id of the Application</param>
      public ApplicationId(string id) : this()
      {
         m_Id = id;
      }

      /// <summary>
      ///    Implicit Cast-Operator
      /// </summary>
      /// <param name="appId">application id instance</param>
      public static implicit operator string(ApplicationId appId)
      {
         // Null-propagating, so a null ApplicationId converts to a null string.
         return appId?.m_Id;
      }

      /// <summary>
      ///    Implicit Cast-Operator
      /// </summary>
      /// <param name="newApplicationId">new application id</param>
      public static implicit operator ApplicationId(string newApplicationId)
      {
         // Every conversion creates a new instance, and a null string gives a wrapper around null
         // rather than null. The class does not override Equals, so two wrappers of the same id
         // are not equal.
         return new ApplicationId(newApplicationId);
      }

      /// <summary>
      ///    Override of Object.ToString
      /// </summary>
      public override string ToString()
      {
         return string.Format("ApplicationId='{0}'", m_Id);
      }
   }

   /// <summary>
   ///    Represents a user id. Similar to the ApplicationId.
   /// </summary>
   /// <seealso cref="ApplicationId" />
   [PublicUse]
   public sealed class UserId
   {
      /// <summary>
      /// Holds the raw string; it may be null.
      /// </summary>
      private readonly string m_Id;

      private UserId()
      {
      }

      /// <summary>
      ///    Constructor.
      /// </summary>
      /// <param name="id">Id of the User</param>
      public UserId(string id) : this()
      {
         m_Id = id;
      }

      /// <summary>
      ///    Implicit cast operator from UserId to string
      /// </summary>
      /// <param name="userId">user id instance</param>
      public static implicit operator string(UserId userId)
      {
         // Null-propagating, so a null UserId converts to a null string.
         return userId?.m_Id;
      }

      /// <summary>
      ///    Implicit cast operator from string to UserId
      /// </summary>
      /// <param name="newUserId">new user id</param>
      public static implicit operator UserId(string newUserId)
      {
         // Every conversion creates a new instance, and a null string gives a wrapper around null
         // rather than null.
         return new UserId(newUserId);
      }

      /// <summary>
      ///    Override of Object.ToString
      /// </summary>
      public override string ToString()
      {
         return string.Format("UserId='{0}'", m_Id);
      }
   }
}
