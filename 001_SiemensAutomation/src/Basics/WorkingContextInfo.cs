/*
 * An immutable record of one working context, passed to the snapshot document. Id becomes the
 * context's node id. IsViewContext selects "UI" or "BL". Scope and Environment appear in the node
 * label and attributes.
 */
namespace Siemens.Automation.Basics
{
   internal struct WorkingContextInfo
   {
      private readonly int m_Id;
      private readonly bool m_IsViewContext;
      private readonly string m_Scope;
      private readonly WorkingContextEnvironment m_Environment;

      public WorkingContextInfo(int id, bool isViewContext, string scope, WorkingContextEnvironment environment)
      {
         m_Id = id;
         m_IsViewContext = isViewContext;
         m_Scope = scope;
         m_Environment = environment;
      }

      public int Id
      {
         get { return m_Id; }
      }

      public bool IsViewContext
      {
         get { return m_IsViewContext; }
      }

      public string Scope
      {
         get { return m_Scope; }
      }

      public WorkingContextEnvironment Environment
      {
         get { return m_Environment; }
      }
   }
}
