using System;
using System.ComponentModel;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.BusinessLogic;
using Siemens.Automation.ObjectFrame.Conversion;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base;
using Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction;
using Siemens.Welrator.Hmi.Utah.Device;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Handler for texualreferences.
    /// </summary>
    // _______________________________________________________________________
    public class HmiTextualReference
        : HmiUnknown
        , IConvertInstanceHook
        , ICoreHook
    {
        /// <summary>
        /// Initializes a new instance of the HmiTextualReference class.
        /// </summary>
        // ___________________________________________________________________
        internal HmiTextualReference()
        {
        }
        
        /// <summary>
        /// Makes the proper settings that are needed to work as TextualReference.
        /// </summary>
        /// <param name="coreObject"> The underlying core object for this instance. </param>
        /// <param name="manager"> The hmi object manager creating this Hmi object. </param>
        /// <param name="device">Device to be set or depend upon</param>
        // ___________________________________________________________________
        protected override void DoSetupBusinessLogic(ICoreObject coreObject, IHmiObjects manager, IHmiObject device)
        {
            // Setup checks its arguments and then calls the base setup in HmiUnknownBase, which
            // stores context and device.
            if (null == coreObject)
            {
                throw new ArgumentNullException("coreObject");
            }
            // This business logic may only wrap textual references, and any other core object is
            // rejected at setup.
            if (!coreObject.IsTRef)
            {
                throw new ArgumentException("This class can only be used with textual references.", "coreObject");
            }
            base.DoSetupBusinessLogic(coreObject, manager, device);
        }

        /// <summary>
        /// HMIs the type of the textual reference.
        /// </summary>
        /// <returns></returns>
        internal static HmiTextualReference CreateHmiTextualReference()
        {
            // always create one object
            return new HmiTextualReference(); 
        }

        /// <summary>
        /// Gets the instance proxy, which is always this instance.
        /// </summary>
        /// <returns> the instance proxy. </returns>
        // ___________________________________________________________________
        protected override IHmiObject DoGetInstanceProxy()
        {
            // A textual reference serves as its own proxy, so proxy-based calls act directly on
            // this instance.
            return this;
        }

        /// <summary>
        /// Returns the hmi type.
        /// </summary>
        public override Type HmiType
        {
            get
            {
                // The result stays null when no HmiObjectFactory is available, so callers must
                // allow for a null HMI type.
                Type result = null;
                
                var factory = HmiObjectFactory;
                if (factory != null)
                {
                    // The type is resolved from the core object type, unlike HmiUnknownBase, which
                    // returns its own CLR type.
                    result = factory.GetHmiType(this.CoreObject.GetObjectType());
                }

                return result;
            }
        }

        /// <summary>
        /// Gets a bool flag to indicate whether this object is deleted (marked as deleted) or not.
        /// </summary>
        // ___________________________________________________________________
        [Browsable (false)]
        [NotScan]
        public override bool IsDeleted
        {
            // Always reporting deleted makes the base class restrict property access through
            // IsPropertyAccessibleForDeletedObject, so any property that must stay readable has to
            // be listed there.
            get { return true; } // a textual reference can always be treated as DELETED in the sense of this attribute
        }

        /// <summary>
        /// Validates given properties concerning to certain restrictions (like character restrictions etc.)
        /// For preobjects is something in name specified, e.g. an LSP-name.format. 
        /// only the free part is validated.
        /// </summary>
        // ___________________________________________________________________
        protected override bool DoIsValid(string propertyName, object valueToValidate, out HmiMultiLanguageString invalidReason, ValidationScenario reason)
        {
            invalidReason = null;

            // Only names are checked here, and only when a manager exists; all other properties go
            // to the base validation.
            if (propertyName == "Name" && Manager != null)
            {
                // Is the name of TextualReference correct? It must have a correct prefix.
                if (!string.IsNullOrEmpty(valueToValidate as string))
                {
                    // SupportsPrefix holds one or more prefixes separated by ';', which may have
                    // blanks around them, e.g. "A_; B_" gives "A_" and "B_".
                    var supportsPrefix = "";
                    if (Manager.GetStaticPropertyValue(this.Device, SubType, "SupportsPrefix", out supportsPrefix) && (!string.IsNullOrEmpty(supportsPrefix as string)))
                    {
                        foreach (var prefix in supportsPrefix.ToString().Split(';'))
                        {
                            var prefixWithoutBlank = prefix.Trim();
                            // The first prefix that matches wins, and only the part after it is
                            // checked against the character restrictions. For example, "B_Motor"
                            // with prefix "B_" checks "Motor".
                            if ((valueToValidate as string).StartsWith(prefixWithoutBlank))
                            {
                                // The remaining text replaces valueToValidate, so later steps in
                                // this branch see only the free part of the name.
                                valueToValidate = (valueToValidate as string).Substring(prefixWithoutBlank.Length);
                                var staticProxy = GetStaticProxy() as ICharacterRestrictions;
                                if (null == staticProxy)
                                {
                                    // When no restriction proxy, attribute, parameters or service
                                    // is available, the loop ends and the name goes to base
                                    // validation; that validation receives the text without its
                                    // prefix.
                                    break;
                                }
                                var restrictionAttribute = staticProxy.GetCachedAttribute<CharacterRestrictionAttribute>(HmiType, "Name");
                                if (null == restrictionAttribute)
                                {
                                    break;
                                }

                                // check character restrictions
                                var parameters = DeviceProxyService.GetCharacterRestrictionParameters(this, restrictionAttribute, "Name", (valueToValidate as string), true);
                                var service = Context.LoadDlc("Siemens.Welrator.HwConfiguration.BusinessLogic.Hmi.Base.CharacterRestriction.CharacterRestrictionService") as ICharacterRestrictionService;

                                if (null == parameters || null == service)
                                {
                                    break;
                                }

                                MultiLanguageString reasonText;
                                var result = service.CheckCharacterRestrictions(parameters, out reasonText);
                                // The result of the restriction service is returned directly, so
                                // base validation does not run for a prefixed name that was
                                // checked successfully.
                                invalidReason = (HmiMultiLanguageString)reasonText;
                                return result;
                            }
                        }
                    }
                }
            }
            // Names with no matching prefix, empty names and names with no SupportsPrefix setting
            // reach this line without change.
            return base.DoIsValid(propertyName, valueToValidate, out invalidReason, reason);
        }

        /// <summary>
        /// Checks whether the given property is accessible even if the object is deleted (marked as deleted).
        /// </summary>
        // ___________________________________________________________________
        protected override bool IsPropertyAccessibleForDeletedObject(string name)
        {
            // These two properties stay readable even though IsDeleted is always true, so editors
            // can still see what the reference stands for.
            return base.IsPropertyAccessibleForDeletedObject(name) || "SubstituteObjectSubType".Equals(name) || "SubstituteObjectType".Equals(name); 
        }

        /// <summary>
        /// Gets the full name of the substitute core object type.
        /// If text list references a "normal" text list, it´s the full name of the text list type.
        /// If it´s a technological text list, the type of master text list is returned.
        /// If it´s a system text list, it´s the Protool text list type.
        /// </summary>
        /// <value>Type of substitute core object</value>
        /// <returns>Type of the core object it references to.</returns>
        // ___________________________________________________________________
        public string SubstituteObjectType
        {
            get
            {
                // Both substitute properties return null when the core object offers no
                // ITextualReference service.
                var textualreference = CoreObject.GetService<ITextualReference>(); 
                if (textualreference != null)
                {
                    return textualreference.SubstituteObjectType.FullName;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the subtype name if the refered object has an subtype. Otherwise <code>null</code>
        /// </summary>
        // ___________________________________________________________________
        public string SubstituteObjectSubType
        {
            get
            {
                var textualreference = CoreObject.GetService<ITextualReference>();
                if (textualreference != null)
                {
                    return textualreference.SubstituteObjectSubType;
                }
                else
                {
                    return null;
                }

            }
        }


        #region IConvertInstanceHook Implementation

        /// <summary>
        /// Hook method called in the conversion manager of the framework when the core object 
        /// was copied to convert the source instance.
        /// </summary>
        /// <param name="objectToConvert">The ICoreObject, this Hook is called for.</param>
        /// <param name="conversionInfo">Provides information about the conversion.</param>
        /// <returns>True if this object should be converted. False if the conversion process should stop.</returns>
        // ___________________________________________________________________
        public bool OnConvert(ICoreObject objectToConvert, IConvertInfo conversionInfo)
        {
            // Returning false for a null object or a non-textual object stops the conversion, so
            // only textual references are copied through this hook.
            if (objectToConvert == null || objectToConvert.IsTRef == false)
            {
                return false; // cancel - We don't want to convert Manager of this Core Object because we want to replace it
            }
            return true;
        }

        #endregion

    }

}
