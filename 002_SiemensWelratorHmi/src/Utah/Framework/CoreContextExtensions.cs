using Siemens.Automation.DomainModel;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.GraphX;
using Siemens.Welrator.Hmi.Utah.Modules.ScreenModules;
using Siemens.Welrator.Hmi.Utah.Tag;

namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Defines Extension Methods for the ICoreContext Interface
    /// </summary>
    public static class CoreContextExtensions
	{
		/// <summary>
		/// Extracts the context type by evaluating the corecontext and the environmentfilerootobject from the context.
		/// </summary>
		/// <param name="coreContextPe">The core context.</param>
		/// <returns>Returns "other" if it is not possible to evaluate the context type.</returns>
		public static ContextType GetContextType(this ICoreContext coreContextPe)
		{
			var coreContext = coreContextPe;

			if (coreContext == null)
			{
				// A null context counts as Persistence, not Other.
				return ContextType.Persistence;
			}

			if (coreContext.EnvironmentType == EnvironmentType.RootObject)
			{
				// Compared by full type name with ordinal Equals, so case and namespace must match
				// exactly.
				string containedObjectType = coreContext.EnvironmentRootObject.GetObjectType().FullName;

				if (containedObjectType.Equals(HmiScreenModuleVersionData.FullName))
				{
					return ContextType.Faceplate;
				}

				else if (containedObjectType.Equals(HmiUdtVersionData.FullName))
				{
					return ContextType.Udt;
				}

				else if (containedObjectType.Equals(LibraryMasterCopyData.FullName))
				{
					return ContextType.Mastercopy;
				}

				else if (containedObjectType.Equals(HmiScreenInstanceVersion.FullName))
				{
					return ContextType.Screen;
				}
			}

			else if (coreContext.EnvironmentType == EnvironmentType.Project)
			{
				return ContextType.Project;
			}

			// Also reached for root objects whose type matches none of the four names above.
			return ContextType.Other;
		}
	}
}
