/*
 * Converts between an object-referencing property on an HMI object and an open link as text, in
 * both directions. Each interface method first lets the IHmiOpenLinkSupport source answer by
 * itself. Only when the source declines does the service map the relation to an HMI property, take
 * that property's TypeConverter and try the HmiOpenLink form before the plain string form.
 * Resolving a link also writes the converted handle into the property, after a CanWrite check, and
 * then returns the browsable target. The context stored by Attach feeds both the type descriptor
 * context and error reporting, so these calls need an attached service.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Hmi.Utah.Common.Base;

namespace Siemens.Welrator.Hmi.Utah.Common.Services
{
    public class HmiOpenLinkService : IHmiOpenLinkService, ILoadable
    {
        #region Private FIELDS
        /// <summary>
        /// Set by Attach and cleared by Detach; the conversion and error paths read it, so they
        /// rely on the service being attached between those two calls.
        /// </summary>
        private IContext m_Context;
        #endregion
        #region PUBLIC METHODS
        bool ILoadable.Attach(IContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            m_Context = context;
            return true;
        }
        void ILoadable.PostAttach()
        {
        }
        PreDetachResult ILoadable.PreDetach(bool canCloseQuery)
        {
            return PreDetachResult.CanClose;
        }
        void ILoadable.Detach()
        {
            m_Context = null;
        }
        /// <summary>
        /// Builds a multilanguage reason from a resource id, a resource type and format parameters,
        /// then passes it to the overload below.
        /// </summary>
        private void ThrowOpenLinkSupportException(string resId, Type resType, params object[] parameters)
        {
            HmiMultiLanguageString invalidReason = new HmiMultiLanguageString(resId, resType, parameters);
            ThrowOpenLinkSupportException(invalidReason);
        }
        /// <summary>
        /// Looks up the helper service through the attached context and hands the reason to its
        /// ThrowNonRecoverableException, so each conversion failure is reported by the same route.
        /// </summary>
        private void ThrowOpenLinkSupportException(HmiMultiLanguageString invalidReason)
        {
            IHmiHelperService hmiHelperService = m_Context.GetService(typeof(IHmiHelperService)) as IHmiHelperService;
            hmiHelperService.ThrowNonRecoverableException(invalidReason);
        }
        /// <summary>
        ///     Returns the open link for the given <paramref name="source"/> and <paramref name="destination"/> Id.
        /// </summary>
        /// <returns>The open link.</returns>
        string IHmiOpenLinkService.GetOpenLink(IHmiOpenLinkSupport source, string relation, IBrowsable destination)
        {
            if (null == source)
            {
                throw new ArgumentNullException("source");
            }
            if (string.IsNullOrEmpty(relation))
            {
                throw new ArgumentNullException("relation");
            }
            if (null == destination)
            {
                throw new ArgumentNullException("destination");
            }
            string link;
            // The source may produce the link itself and return true; otherwise the link is
            // derived from the property's current value by the private GetOpenLink.
            if (!source.GetOpenLink(relation, destination, out link))
            {
                link = GetOpenLink(source, relation, destination);
            }
            return link;
        }

        IEnumerable<KeyValuePair<string, IBrowsable>> IHmiOpenLinkService.ResolveOpenLinks(IHmiOpenLinkSupport source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
        {
            if (null == source)
            {
                throw new ArgumentNullException("source");
            }
            // An empty sequence is rejected with the same ArgumentNullException as null; Count()
            // enumerates the sequence once for this check.
            if (null == relationToOpenLink || relationToOpenLink.Count() <= 0)
            {
                throw new ArgumentNullException("relationToOpenLink");
            }
            // A non-null result from the source is returned as it is, with no sorting and no
            // per-link resolution.
            IEnumerable<KeyValuePair<string, IBrowsable>> resolvedRelations = source.ResolveOpenLinks(relationToOpenLink);
            if (resolvedRelations != null)
            {
                return resolvedRelations;
            }
            // When the source does not resolve the links itself, they are resolved one by one in
            // the order the source sorts them, since setting one property can affect the next; the
            // resolved list is returned.
            IEnumerable<KeyValuePair<string, string>> sortedRelationToOpenLink = source.SortOpenLinks(relationToOpenLink);
            return ResolveOpenLinks(source, sortedRelationToOpenLink);
        }
        IBrowsable IHmiOpenLinkService.ResolveOpenLink(IHmiOpenLinkSupport source, string relation, string openLink)
        {
            if (null == source)
            {
                throw new ArgumentNullException("source");
            }
            // Only the link is checked here; the relation goes on to the source unchecked.
            if (string.IsNullOrEmpty(openLink))
            {
                ThrowOpenLinkSupportException("ResolveOpenLinkWithEmptyLinkError", typeof(HmiOpenLinkService));
            }
            // When the source returns a destination, the call ends here and no property is
            // written.
            IBrowsable destination = source.ResolveOpenLink(relation, openLink);
            if (destination != null)
            {
                return destination;
            }
            // The relation maps to the HMI property whose descriptor and converter drive the
            // conversion; a missing descriptor or converter raises InvalidOperationException
            // instead of a multilanguage reason.
            string hmiProperty = source.GetHmiPropertyForBrowsableRelation(relation);
            PropertyDescriptor propertyDescriptor = source.GetPropertyDescriptor(hmiProperty);
            if (propertyDescriptor == null)
            {
                throw new InvalidOperationException("The returned property descriptor for property >" + hmiProperty + "> is null!");
            }
            HmiTypeDescriptorContext HmiTypeDescriptorContext = new HmiTypeDescriptorContext(m_Context, null, source, propertyDescriptor);
            TypeConverter typeConverter = propertyDescriptor.Converter;
            if (typeConverter == null)
            {
                throw new InvalidOperationException("The returned type converter for property >" + hmiProperty + "> is null!");
            }
            HmiObjectHandle convertedValue = null;
            HmiMultiLanguageString invalidReason = null;
            // The HmiOpenLink form is tried first, and the raw string is offered only when the
            // converter cannot take an HmiOpenLink. Whichever attempt ran leaves its invalid
            // reason, which is reported before any write.
            if (!TryConvertFromHmiOpenLink(openLink, HmiTypeDescriptorContext, typeConverter, out convertedValue, out invalidReason))
            {
                TryConvertFromString(openLink, HmiTypeDescriptorContext, typeConverter, out convertedValue, out invalidReason);
            }
            if (invalidReason != null)
            {
                ThrowOpenLinkSupportException(invalidReason);
            }
            // The true argument and the InvalidReasonRequired scenario make CanWrite supply a
            // reason when it refuses, and that reason is reported; the property is set only after
            // this check passes.
            if (!source.CanWrite(hmiProperty, convertedValue, true, out invalidReason, ValidationScenario.InvalidReasonRequired))
            {
                ThrowOpenLinkSupportException(invalidReason);
            }
            if (PropertyResults.Successfull != source.SetProperty(hmiProperty, convertedValue))
            {
                throw new InvalidOperationException("Can not set the converted link to the property >" + hmiProperty + ">!");
            }
            // A softlink handle yields the browsable of its softlink; any other handle yields the
            // IBrowsable service of its core object.
            if (convertedValue is HmiSoftlinkHandle)
            {
                return ((HmiSoftlinkHandle)convertedValue).Softlink.Browsable;
            }
            else
            {
                return convertedValue.CoreObject.GetService(typeof(IBrowsable)) as IBrowsable;
            }
        }
        #endregion
        #region PRIVATE METHODS
        /// <summary>
        /// Derives the link from the property's current value: the relation becomes a property, its
        /// descriptor and value are read, and the converter is tried toward HmiOpenLink and then
        /// toward string. A missing descriptor or converter, a failed read, or a value that neither
        /// conversion accepts raises InvalidOperationException.
        /// </summary>
        private string GetOpenLink(IHmiOpenLinkSupport source, string relation, IBrowsable destination)
        {
            string hmiProperty = source.GetHmiPropertyForBrowsableRelation(relation);
            PropertyDescriptor propertyDescriptor = source.GetPropertyDescriptor(hmiProperty);
            if (propertyDescriptor == null)
            {
                throw new InvalidOperationException("The returned property descriptor for property >" + hmiProperty + "> is null!");
            }

            PropertyResults propertyResult;
            object propertyValue = source.GetProperty(hmiProperty, out propertyResult);
            if (PropertyResults.Successfull != propertyResult)
            {
                throw new InvalidOperationException("Can not read the actual value for property >" + hmiProperty + ">!");
            }

            HmiTypeDescriptorContext HmiTypeDescriptorContext = new HmiTypeDescriptorContext(m_Context, null, source, propertyDescriptor);
            TypeConverter typeConverter = propertyDescriptor.Converter;
            if (typeConverter == null)
            {
                throw new InvalidOperationException("The returned type converter for property >" + hmiProperty + "> is null!");
            }

            string result = string.Empty;
            if (TryConvertToHmiOpenLink(propertyValue, HmiTypeDescriptorContext, typeConverter, out result))
            {
                return result;
            }
            if (TryConvertToString(propertyValue, HmiTypeDescriptorContext, typeConverter, out result))
            {
                return result;
            }

            throw new InvalidOperationException("Can not convert the given property >" + hmiProperty + "> to an open link!");
        }
        /// <summary>
        /// Returns true only when the converter accepts HmiOpenLink as the target type and yields a
        /// non-null link; a null link returns false so the caller falls back to the string form.
        /// </summary>
        private bool TryConvertToHmiOpenLink(object propertyValue, HmiTypeDescriptorContext typeDescriptorContext, TypeConverter typeConverter, out string result)
        {
            result = string.Empty;
            if (typeConverter.CanConvertTo(typeDescriptorContext, typeof(HmiOpenLink)))
            {
                // Invariant culture keeps the link text the same whatever the current culture is.
                HmiOpenLink hmiOpenLink = (HmiOpenLink)typeConverter.ConvertTo(typeDescriptorContext, CultureInfo.InvariantCulture, propertyValue, typeof(HmiOpenLink));
                if (null != hmiOpenLink)
                {
                    result = hmiOpenLink.ToString();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Follows the same pattern for a string target: returns false, with result left empty,
        /// when the converter cannot produce a string or produces null or a value that is not a
        /// string.
        /// </summary>
        private bool TryConvertToString(object propertyValue, HmiTypeDescriptorContext typeDescriptorContext, TypeConverter typeConverter, out string result)
        {
            result = string.Empty;
            if (!typeConverter.CanConvertTo(typeDescriptorContext, typeof(string)))
            {
                return false;
            }
            string stringResult = typeConverter.ConvertTo(typeDescriptorContext, CultureInfo.InvariantCulture, propertyValue, typeof(string)) as string;
            if (stringResult == null)
            {
                return false;
            }
            result = stringResult;
            return true;
        }
        /// <summary>
        /// Resolves each pair through the public ResolveOpenLink in the given order and collects
        /// the relation with its resolved browsable. Each call sets its property, so if one pair
        /// throws, the properties of earlier pairs have already been written.
        /// </summary>
        private IEnumerable<KeyValuePair<string, IBrowsable>> ResolveOpenLinks(IHmiOpenLinkSupport source, IEnumerable<KeyValuePair<string, string>> relationToOpenLink)
        {
            List<KeyValuePair<string, IBrowsable>> result = new List<KeyValuePair<string, IBrowsable>>();
            foreach (var item in relationToOpenLink)
            {
                result.Add(new KeyValuePair<string, IBrowsable>(item.Key, ((IHmiOpenLinkService)this).ResolveOpenLink(source, item.Key, item.Value)));
            }
            return result;
        }
        private bool TryConvertFromHmiOpenLink(string openLink, HmiTypeDescriptorContext typeDescriptorContext, TypeConverter typeConverter, out HmiObjectHandle convertedValue, out HmiMultiLanguageString invalidReason)
        {
            convertedValue = null;
            invalidReason = null;
            // The HmiOpenLink is built before the capability check; its constructor rejects a null
            // or empty link, which ResolveOpenLink has already excluded.
            HmiOpenLink hmiOpenLink = new HmiOpenLink(openLink);
            if (typeConverter.CanConvertFrom(typeDescriptorContext, typeof(HmiOpenLink)))
            {
                // Returning true means the converter was tried, not that it succeeded; the caller
                // judges success by invalidReason.
                convertedValue = ConvertFrom(hmiOpenLink, typeDescriptorContext, typeConverter, out invalidReason);
                return true;
            }
            return false;
        }
        private bool TryConvertFromString(string openLink, HmiTypeDescriptorContext typeDescriptorContext, TypeConverter typeConverter, out HmiObjectHandle convertedValue, out HmiMultiLanguageString invalidReason)
        {
            convertedValue = null;
            invalidReason = null;
            if (typeConverter.CanConvertFrom(typeDescriptorContext, typeof(string)))
            {
                convertedValue = ConvertFrom(openLink, typeDescriptorContext, typeConverter, out invalidReason);
                return true;
            }
            return false;
        }
        /// <summary>
        /// An IHmiTypeConverter reports failure through its out reason, while a plain TypeConverter
        /// reports it by NotSupportedException, whose message becomes the reason; other exceptions
        /// propagate. A result that is not an HmiObjectHandle comes back as null.
        /// </summary>
        private static HmiObjectHandle ConvertFrom(object hmiOpenLink, HmiTypeDescriptorContext typeDescriptorContext, TypeConverter typeConverter, out HmiMultiLanguageString invalidReason)
        {
            invalidReason = null;
            HmiObjectHandle convertedValue = null;
            if (typeConverter is IHmiTypeConverter)
            {
                convertedValue = (typeConverter as IHmiTypeConverter).ConvertFrom(typeDescriptorContext, CultureInfo.InvariantCulture, hmiOpenLink, out invalidReason) as HmiObjectHandle;
            }
            else
            {
                try
                {
                    convertedValue = typeConverter.ConvertFrom(typeDescriptorContext, CultureInfo.InvariantCulture, hmiOpenLink) as HmiObjectHandle;
                }
                catch (NotSupportedException exception)
                {
                    invalidReason = new HmiMultiLanguageString(exception.Message);
                }
            }
            return convertedValue;
        }
        #endregion
    }
}
