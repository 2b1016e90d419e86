/*
 * Builds a support facade for a common object by asking it for services.
 * IStrongCommonObjectIdSupport is tried first and ICommonObjectIdSupport second, so an object
 * offering both always gets the strong facade. TryCreate reports failure through its return value,
 * while Create throws ArgumentException.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal class CommonObjectIdSupportFacadeFactory
	{
		/// <summary>
		/// On failure the out value is null and the result is false; no exception is thrown for
		/// unsupported objects.
		/// </summary>
		internal bool TryCreate(object commonObject, out CommonObjectIdSupportFacade commonObjectIdSupportFacade)
		{
			commonObjectIdSupportFacade = TryCreateStrongFacade(commonObject) ?? TryCreateCompatibilityFacade(commonObject);
			return commonObjectIdSupportFacade != null;
		}


		/// <summary>
		/// Virtual, so the factory can be overridden. ResolutionStrategy calls this to obtain a
		/// base object's resolver DLC id.
		/// </summary>
		public virtual CommonObjectIdSupportFacade Create(object commonObject)
		{
			var facade = TryCreateStrongFacade(commonObject) ?? TryCreateCompatibilityFacade(commonObject);
			if (facade == null)
				throw new ArgumentException(string.Format("commonObject and all its logical parents must provide either IStrongCommonObjectIdSupport (preferred) or ICommonObjectIdSupport. '{0}' type does not provide either interface", commonObject.GetType().FullName), "commonObject");

			return facade;
		}


		private static CommonObjectIdSupportFacade TryCreateStrongFacade(object commonObject)
		{
			var supports = commonObject.AccessService<IStrongCommonObjectIdSupport>();
			if (supports == null)
				return null;

			return new StrongSupportFacade(supports);
		}


		private static CommonObjectIdSupportFacade TryCreateCompatibilityFacade(object commonObject)
		{
			var supports = commonObject.AccessService<ICommonObjectIdSupport>();
			if (supports == null)
				return null;

			return new CompatibilitySupportFacade(supports);
		}
	}
}
