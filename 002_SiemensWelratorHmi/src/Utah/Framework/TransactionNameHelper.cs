/*
 * Builds localized undo transaction names for a selection of objects. Both public overloads pass
 * the first selected object and the selection size to one private routine. That routine first lets
 * the object, its base HMI object or a service it offers produce the name. Otherwise it formats
 * the resource ID itself, using the object's type name and display name, or the plural type name
 * and the ".Plural" ID when the count is not 1. A null result means no name could be determined.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Common.Services;
using Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers;


namespace Siemens.Welrator.Hmi.Utah.Framework
{
    /// <summary>
    /// Helper class for generating suitable TransactionNames for common object types
    /// </summary>
    public class TransactionNameHelper
    {
        /// <summary>
        /// Creates a TransactionName for an single object or a list of multiple objects
        /// </summary>
        private static MultiLanguageString CreateTransactionName(string resID, Type resProvider, object selObject, int count, params object[] parameters)
        {
            // A count of 0 is not rejected here; it takes the multi-object branch below.
            if (selObject == null || count < 0)
                return null;

            // Providers are tried in order and the first one found wins: the object itself, then
            // its base HMI object, then a service from IServiceProvider. The provider receives
            // resID, resProvider, count and parameters unchanged, and its result is returned as
            // is, even when null.
            ITransactionNameProvider transactionNameProvider = selObject as ITransactionNameProvider;

            if (transactionNameProvider == null)
            {
                IHmiObject hmiSelObject = selObject as IHmiObject;
                if (hmiSelObject != null)
                    transactionNameProvider = hmiSelObject.BaseHmiObject as ITransactionNameProvider;
            }

            if (transactionNameProvider != null)
                return transactionNameProvider.CreateTransactionName(resID, resProvider, count, parameters);

            var serviceProvider = selObject as IServiceProvider;
            transactionNameProvider = serviceProvider != null ? serviceProvider.GetService(typeof(ITransactionNameProvider)) as ITransactionNameProvider : null;
            if (transactionNameProvider != null)
                return transactionNameProvider.CreateTransactionName(resID, resProvider, count, parameters);

            MultiLanguageString ret = null;
            object hmiTypeName = null;
            object displayName = null;
            IHmiObject hmiObject = null;

			if (selObject is HmiObjectHandle)
			{
				HmiObjectHandle handle = (HmiObjectHandle)selObject;

				// A cross-process handle yields null, so no name is built for it.
				if (handle is CrossProcessHandle)
					return null;

				hmiObject = handle.GetHmiBaseObject();
			}
			else
				hmiObject = Siemens.Welrator.Hmi.Utah.Common.Utils.Helpers.HmiObjectHelper.IHmiObjectFromObject(selObject, true);

            if (hmiObject != null)
            {
                // Only a count of exactly 1 reads the singular type name and the display name;
                // every other count uses the manager's plural type name. The casts require the
                // object to implement IHmiObjectResources and its manager to implement
                // IHmiObjectManagerResources, otherwise they throw InvalidCastException.
                if (count == 1)
                {
                    hmiTypeName = ((IHmiObjectResources)hmiObject).HmiTypeName;
                    displayName = hmiObject.DisplayNameLocalized;
                }
                else
                {
                    hmiTypeName = ((IHmiObjectManagerResources)hmiObject.Manager).HmiTypeNamePlural;
                }
            }
            else
                return null;

            // create the new transaction name and return it
            int parameterCount = parameters.GetLength(0);
            // Missing names become empty strings, so the formatted text still receives a value in
            // those argument slots.
            if (hmiTypeName == null)
                hmiTypeName = string.Empty;
            if (displayName == null)
                displayName = string.Empty;

            if (count == 1)
            {
                // Single-object argument order: type name first, display name second, then the
                // caller's parameters; for example, the parameter "x" gives [type name, display
                // name, "x"].
                object[] parms = new object[parameterCount+2];
                parms[0] = hmiTypeName;
                parms[1] = displayName;

                if (parameterCount > 0)
                    parameters.CopyTo(parms, 2);

                ret = new MultiLanguageString(resID, resProvider, parms);
            }
            else
            {
                // Multi-object argument order: plural type name first, then the caller's
                // parameters; no display name is passed. For example, "Undo.DeleteObject" with
                // three objects becomes "Undo.DeleteObject.Plural" with [plural type name].
                object[] parms = new object[parameterCount + 1];
                parms[0] = hmiTypeName;

                if (parameterCount > 0)
                    parameters.CopyTo(parms, 1);

                string newResID = GetResourceIDForMultipleObjects(resID);

                ret = new MultiLanguageString(newResID, resProvider, parms);
            }

            return ret;

        }


        public static MultiLanguageString CreateTransactionName(object[] selectedObjects, string resID, params object[] parameters)
        {
            if (selectedObjects == null)
                throw new ArgumentNullException("selectedObjects", "Parameter object[] selectedObjects is null");

            // Only selectedObjects[0] is inspected; the other elements count toward the size only.
            // An empty array throws IndexOutOfRangeException here. The provider defaults to
            // CommonTransactionNames.ResourceType.
            return CreateTransactionName(resID, CommonTransactionNames.ResourceType, selectedObjects[0], selectedObjects.Length, parameters);
        }

        public static MultiLanguageString CreateTransactionName(object[] selectedObjects, string resID, Type resProvider, params object[] parameters)
        {
            if (selectedObjects == null)
                throw new ArgumentNullException("selectedObjects", "Parameter object[] selectedObjects is null");

            // Same as the overload above, except that the caller chooses the resource provider.
            return CreateTransactionName(resID, resProvider, selectedObjects[0], selectedObjects.Length, parameters);

        }

        /// <summary>
        /// Returns a corresponding ResourceID-string for a complex object transaction of multiple objects
        /// </summary>
        /// <param name="resIDForSingleObject">The object specific textParam (e.g. "Status und Steuerung").</param>
        public static string GetResourceIDForMultipleObjects(string resIDForSingleObject)
        {
            // Plain concatenation, so a null input yields ".Plural".
            string resID = resIDForSingleObject + ".Plural";
            return resID;
        }

    }

}
