/*
 * Keeps an in-memory map from object tokens to a protection flag, and answers authorization
 * requests. Each object is keyed by GetToken, which turns an ICoreObject's Id into a string, or
 * into an empty string for null, so every null object shares one entry. Attach stores the working
 * context that WorkingContext returns until Detach clears it. Both RequestAuthorization overloads
 * grant FullAccess whatever the command or token is. Two static helpers check an object's
 * attribute set or type name for know-how protection.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.CommonServices.AccessControl;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.Meta;


namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
   public sealed class AccessControlProviderBL : IDlc, IProtectionLevelService, IAccessControlProvider
   {
      public AccessControlProviderBL()
      {
         // The map starts with room for 10 entries and grows as needed; its keys are the strings
         // GetToken produces.
         m_AccessProtection = new Dictionary<string, bool>( 10 );
      }

      #region IDlc members

      /// <seealso cref="IDlc" />
      public PreDetachResults CanUnload
      {
         get
         {
            // Unloading is never held back by this provider.
            return PreDetachResults.CanClose;
         }
      }

      /// <seealso cref="IDlc" />
      public string ClassName
      {
         get
         {
            return this.GetType().FullName;
         }
      }

      /// <seealso cref="IDlc" />
      public IWorkingContext WorkingContext
      {
         get
         {
            return m_ApplicationContext;
         }
      }

      /// <seealso cref="IDlc" />
      public bool Attach( IWorkingContext workingContext )
      {
         m_ApplicationContext = workingContext;
         // A null context is still stored, but the call then reports false.
         return (m_ApplicationContext != null);
      }

      /// <seealso cref="IDlc" />
      public IDlc Clone( IWorkingContext workingContext )
      {
         // No copy is made; callers receive null.
         return null;
      }

      /// <seealso cref="IDlc" />
      public void Detach()
      {
         m_ApplicationContext = null;
      }

      /// <seealso cref="IDlc" />
      public void PostAttach()
      {
      }

      /// <seealso cref="IDlc" />
      public void PreDetach()
      {
      }

      #endregion


      #region IAccessControlProvider members

      /// <seealso cref="IAccessControlProvider.RequestAuthorization( ICommand )" />
      public AccessControlProviderResult RequestAuthorization( ICommand cmd )
      {
         if (cmd == null)
         {
            // Only this overload checks its argument; the token overload accepts any string, null
            // included.
            throw new ArgumentNullException( "cmd", "Parameter ICommand cmd is null" );
         }
         return new AccessControlProviderResult { Access = AccessRight.FullAccess };
      }

      /// <seealso cref="IAccessControlProvider.RequestAuthorization( string )" />
      public AccessControlProviderResult RequestAuthorization( string token )
      {
         return new AccessControlProviderResult { Access = AccessRight.FullAccess };
      }
      #endregion


      #region IProtectionLevelService members

      /// <seealso cref="IProtectionLevelService.TryGetProtectionLevel( string, out Boolean )" />
      public bool TryGetProtectionLevel( string id, out bool accessProtected )
      {
         // The id is used as the key as it is, so it must match the object Id's ToString form to
         // find an entry set through the ICoreObject overloads; a missing entry yields false with
         // accessProtected false, and a null id throws ArgumentNullException from the dictionary.
         return m_AccessProtection.TryGetValue( id, out accessProtected );
      }

      /// <seealso cref="IProtectionLevelService.TryGetProtectionLevel( ICoreObject, out Boolean )" />
      public bool TryGetProtectionLevel( ICoreObject coreObject, out bool accessProtected )
      {
         string token = GetToken( coreObject );
         // A null coreObject maps to the empty-string key, so it reads whatever was last set for a
         // null object.
         return m_AccessProtection.TryGetValue( token, out accessProtected );
      }

      /// <seealso cref="IProtectionLevelService.SetProtectionLevel( ICoreObject, bool )" />
      public void SetProtectionLevel( ICoreObject coreObject, bool accessProtected )
      {
         string token = GetToken( coreObject );
         // Indexer assignment adds or overwrites, so setting the same object twice keeps only the
         // latest flag.
         m_AccessProtection[token] = accessProtected;
      }

      /// <seealso cref="IProtectionLevelService.RemoveProtectionLevel( ICoreObject )" />
      public void RemoveProtectionLevel( ICoreObject coreObject )
      {
         string token = GetToken( coreObject );
         // Removing a token that has no entry does nothing.
         m_AccessProtection.Remove( token );
      }
      #endregion


      #region other public methods

      /// <summary>
      /// This public utility method returns a serialized reference to the 
      /// object that should be used as token for a command passed to the 
      /// IAccessControlProvider
      /// </summary>
      /// <param name="coreObject">points to the object, whose id shall be returned as token</param>
      /// <returns>the id of the object as string, or an empty string if there is no object</returns>
      public string GetToken( ICoreObject coreObject )
      {
         string token = "";
         if (coreObject != null)
         {
            // Two objects whose Ids give the same string share one entry.
            token = coreObject.Id.ToString();
         }
         return token;
      }

      /// <summary>
      /// True only when the object's core attributes report KnowHowProtect; a null object or a
      /// missing ICoreAttributes set gives false.
      /// </summary>
      public static bool IsKnowHowProtected( ICoreObject coreObject )
		{
			bool bResult = false;

			if (coreObject != null)
			{
				ICoreAttributes coreAttributes = coreObject.GetAttributeSet( typeof(ICoreAttributes) ) as ICoreAttributes;
				if (coreAttributes != null)
				{
					if (coreAttributes.Protection == ProtectionMode.KnowHowProtect)
					{
						bResult = true;
					}
				}
			}
			return bResult;
		}

		/// <summary>
		/// True when the object's type full name equals either of the two names below, ignoring
		/// case under the invariant culture; a null object or missing type info gives false.
		/// </summary>
		public static bool IsKnowHowProtectedAvailable(ICoreObject coreObject)
		{
			bool bResult = false;
			if (coreObject != null)
			{
				IObjectTypeInfo typeInfo = coreObject.GetObjectType();

				if (typeInfo != null)
				{
					string fullTypeName = typeInfo.FullName;
					string scriptTypeNameVBS = "Siemens.Welrator.Hmi.Utah.Scripting.HmiVBScriptGlobalData";
					string scriptTypeNameCS = "Siemens.Welrator.Hmi.Utah.Scripting.HmiCScriptGlobalData";

					if (string.Equals(fullTypeName, scriptTypeNameVBS, StringComparison.InvariantCultureIgnoreCase)
						 || string.Equals(fullTypeName, scriptTypeNameCS, StringComparison.InvariantCultureIgnoreCase))
					{
						bResult = true;
					}
				}
			}
			return bResult;
		}

      #endregion


      #region private members

      /// <summary>
      /// Set by Attach and cleared by Detach; null while detached.
      /// </summary>
      private IWorkingContext m_ApplicationContext;
      /// <summary>
      /// Per-token protection flags; entries exist only in this instance's memory.
      /// </summary>
      private IDictionary<string, bool> m_AccessProtection;

      #endregion
   }
}
