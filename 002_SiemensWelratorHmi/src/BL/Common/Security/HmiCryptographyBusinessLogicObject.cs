/*
 * Routes password operations for one core object to a cryptography provider that the object itself
 * names. Each interface call first reads the provider's DLC name from the object's
 * "PasswordEncryptionProvider" property and loads that DLC through the working context's DLC
 * manager. It then passes the object's additional-attribute set and the caller's arguments to the
 * provider, returning the provider's result and out values unchanged. The attribute set is looked
 * up once and cached, while the provider is looked up again on every call. CoreObject must be set,
 * and must be an IWorkingContextProvider, before any of these methods run.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Welrator.Hmi.Utah.Common.Base;
using Siemens.Welrator.Hmi.Utah.Device.Dlc.Common;

namespace Siemens.Welrator.Hmi.BL.Common.Security
{
    /// <summary>
    /// BusinessLogic to handle all <see cref="ICoreObject"/> related cryptography methods.
    /// </summary>
    internal class HmiCryptographyBusinessLogicObject : IBusinessLogicObject, IServiceProvider, IHmiCryptographyBusinessLogicObject
    {
        #region IBusinessLogicObject implementation

        public ICoreObject CoreObject { get; set; }

        #endregion

        #region Fields

        /// <summary>
        /// Name of the core-object property whose value names the provider DLC to load.
        /// </summary>
        private const string s_PasswordProviderKey = "PasswordEncryptionProvider";

        /// <summary>
        /// Filled on first access of AdditionalAttributes; once a non-null set is found it is kept
        /// for the lifetime of this object.
        /// </summary>
        IGenericAttributeSet m_additionalAttributes;

        #endregion

        #region Properties

        private IWorkingContext WorkingContext
        {
            get
            {
                // Direct cast: a core object that is not an IWorkingContextProvider throws
                // InvalidCastException, and a null CoreObject throws NullReferenceException on the
                // member access.
                return ((IWorkingContextProvider)CoreObject).WorkingContext;
            }
        }

        private IGenericAttributeSet AdditionalAttributes
        {
            get
            {
                // If the lookup yields null (no set, or one that is not an IGenericAttributeSet),
                // nothing is cached and the next access tries again.
                return m_additionalAttributes ?? (m_additionalAttributes = CoreObject.GetAttributeSet(typeof(IAdditionalAttributes)) as IGenericAttributeSet);
            }
        }

        #endregion

        #region IServiceProvider implementation

        object IServiceProvider.GetService(Type serviceType)
        {
            // Only IHmiCryptographyBusinessLogicObject is served; every other type yields null.
            if (serviceType == typeof(IHmiCryptographyBusinessLogicObject))
            {
                return this;
            }

            return null;
        }

        #endregion

        #region IHmiCryptographyBusinessLogicObject implementation

        CryptographyResults IHmiCryptographyBusinessLogicObject.SetPassword(string plainPassword)
        {
            // All interface methods below follow this pattern: load the provider anew, then
            // forward the cached attribute set together with the arguments. Any exception from
            // loading or from the provider reaches the caller unchanged.
            return LoadHmiCryptographyProvider().SetPassword(AdditionalAttributes, plainPassword);
        }

        CryptographyResults IHmiCryptographyBusinessLogicObject.GetPassword(out byte[] password)
        {
            return LoadHmiCryptographyProvider().GetPassword(AdditionalAttributes, out password);
        }

        CryptographyResults IHmiCryptographyBusinessLogicObject.GetPlainPassword(out string plainPassword, string transportPassword, bool persistDecryptionData)
        {
            return LoadHmiCryptographyProvider().GetPlainPassword(AdditionalAttributes, out plainPassword, transportPassword, persistDecryptionData);
        }


        CryptographyResults IHmiCryptographyBusinessLogicObject.ValidatePassword(out bool result, out HmiMultiLanguageString reason)
        {
            return LoadHmiCryptographyProvider().ValidatePassword(AdditionalAttributes, out result, out reason);
        }

        CryptographyResults IHmiCryptographyBusinessLogicObject.Encrypt(string plainPassword, out byte[] password)
        {
            return LoadHmiCryptographyProvider().Encrypt(AdditionalAttributes, plainPassword, out password);
        }

        CryptographyResults IHmiCryptographyBusinessLogicObject.Decrypt(
            byte[] password, out string plainPassword, string transportPassword, bool persistDecryptionData)
        {
            return LoadHmiCryptographyProvider().Decrypt(AdditionalAttributes, password, out plainPassword, transportPassword, persistDecryptionData);
        }

        CryptographyResults IHmiCryptographyBusinessLogicObject.HandleDeviceTypeChange()
        {
            return LoadHmiCryptographyProvider().HandleDeviceTypeChange(AdditionalAttributes);
        }

        bool IHmiCryptographyBusinessLogicObject.CanDecryptWithoutTransportPassword()
        {
            return LoadHmiCryptographyProvider().CanDecryptWithoutTransportPassword(AdditionalAttributes);
        }

        #endregion

        #region Helpers

        private string GetPasswordProviderDlcNameFromProxy()
        {
            // Yields null when the property is missing or its value is not a string; a null name
            // is passed on to the DLC manager as is.
            return DlcCommon.GetPropertyValue(CoreObject, s_PasswordProviderKey) as string;
        }

        private IHmiCryptographyProvider LoadHmiCryptographyProvider()
        {
            string passwordProviderDlcName = GetPasswordProviderDlcNameFromProxy();

            // The 'as' cast turns a loaded DLC of the wrong type into null. A null result from
            // Load is treated the same way, so both cases end in the InvalidOperationException
            // below.
            var provider = WorkingContext.DlcManager.Load(passwordProviderDlcName) as IHmiCryptographyProvider;
            if (provider == null)
            {
                throw new InvalidOperationException(string.Format("Could not load the HmiCryptographicProvider: {0}", passwordProviderDlcName));
            }

            return provider;
        }

        #endregion
    }
}
