using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Multilingual;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics
{
    /// <summary>
    ///  Provides shortcut methods to create instances of <see cref="MultilingualText"/>.
    /// </summary>
    [PublicUse]
    public static class MultilingualTextFactory
    {
        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a resource file.
        /// </summary>
        /// <param name="resourceId">The id of the resource to retrieve the display string from.</param>
        /// <param name="creatorType">The type used to retrieve the resource manager.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateResourceBased(string resourceId, Type creatorType, params MultilingualText[] parameters)
        {
            // The non-failing variant passes throwOnError as false into the text source. The
            // OrFail overloads pass true, and the flag is kept with the text for later resolution.
            return CreateResourceBased(resourceId, creatorType, false, parameters);
        }

        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a resource file.
        /// </summary>
        /// <param name="resourceId">The id of the resource to retrieve the display string from.</param>
        /// <param name="creatorType">The type used to retrieve the resource manager.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateResourceBasedOrFail(string resourceId, Type creatorType, params MultilingualText[] parameters)
        {
            return CreateResourceBased(resourceId, creatorType, true, parameters);
        }

        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a resource file.
        /// </summary>
        /// <param name="resourceId">The id of the resource to retrieve the display string from.</param>
        /// <param name="assemblyName">The assembly name to retrieve the resource manager from.</param>
        /// <param name="typeName">The type name used to retrieve the resource manager.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateResourceBased(string resourceId, string assemblyName, string typeName, params MultilingualText[] parameters)
        {
            return CreateResourceBased(resourceId, assemblyName, typeName, false, parameters);
        }

        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a resource file.
        /// </summary>
        /// <param name="resourceId">The id of the resource to retrieve the display string from.</param>
        /// <param name="assemblyName">The assembly name to retrieve the resource manager from.</param>
        /// <param name="typeName">The type name used to retrieve the resource manager.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateResourceBasedOrFail(string resourceId, string assemblyName, string typeName, params MultilingualText[] parameters)
        {
            return CreateResourceBased(resourceId, assemblyName, typeName, true, parameters);
        }

        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a service.
        /// </summary>
        /// <param name="entryId">The id under which the service text is registered.</param>
        /// <param name="serviceId">The id of the service that provides the result of the multilingual text.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateServiceBased(string entryId, string serviceId, params MultilingualText[] parameters)
        {
            return CreateServiceBased(entryId, serviceId, false, parameters);
        }

        /// <summary>
        /// Creates a multilingual instance which retrieves its display string from a service.
        /// </summary>
        /// <param name="entryId">The id under which the service text is registered.</param>
        /// <param name="serviceId">The id of the service that provides the result of the multilingual text.</param>
        /// <param name="parameters">The initial display string parameters.</param>
        /// <returns>The created multilingual text.</returns>
        public static MultilingualText CreateServiceBasedOrFail(string entryId, string serviceId, params MultilingualText[] parameters)
        {
            return CreateServiceBased(entryId, serviceId, true, parameters);
        }

        /// <summary>
        /// Creates a multilingual text instance which is based on a  string with placeholders. The placeholders will be substituted with
        /// the additional parameters passed on to this method. If the parameters are multilingual text the will be replaced by their display
        /// strings. Otherwise the parameter values will be converted using the varaiant converters of the current culture.
        /// 
        /// The placeholders have the form {n} where n is an increasing number, starting with 0, depending on the number of additional parameters.
        /// </summary>
        /// <param name="baseString">The multilingual with placeholders.</param>
        /// <param name="parameters">The additional parameters which should substitute the placeholders.</param>
        /// <returns>The created multilingual text instance.</returns>
        public static MultilingualText CreateStringBased(string baseString, params MultilingualText[] parameters)
        {
            // The template itself is not checked, so a null or empty baseString is passed on to
            // StringBased.
            MultilingualStringProvider.ThrowIfNull("parameters", parameters);

            var serializableText = new PrimeSerializableMultilingual(parameters, new StringBased(baseString));
            return new MultilingualText(serializableText);
        }

        /// <summary>
        /// Concatenates two multilingual instances to create a new one. Therefore the display strings of both
        /// instances are also concatenated which might not be enough as the instances do not have fix positions.
        /// </summary>
        /// <param name="text1">The first text which which is used for concatenation.</param>
        /// <param name="text2">The second multilingual text which which is used for concatenation</param>
        /// <returns>The newly created multilingual text instance.</returns>
        public static MultilingualText Concat(MultilingualText text1, MultilingualText text2)
        {
            // Either text may be null here, because neither argument is checked before the
            // compound is built.
            var serializableText = new CompoundSerializableMultilingual(new SerializableMultilingual[] { (SerializableMultilingual)text1, (SerializableMultilingual)text2 });
            return new MultilingualText(serializableText);
        }

        /// <summary>
        /// Creates a new multilingual text instance from a multilingual URI.
        /// </summary>
        /// <param name="uri">The multilingual URI.</param>
        /// <returns>The newly created multilingual text instance.</returns>
        public static MultilingualText FromUri(string uri)
        {
            // The address is parsed here, before any text is built, so a malformed string fails at
            // this point whichever variant is called.
            return FromUri(MultilingualTextUri.Parse(uri), false);
        }

        /// <summary>
        /// Skips parsing for callers that already hold a parsed address. Like FromUri(string), it
        /// always builds the non-failing variant.
        /// </summary>
        internal static MultilingualText FromUri(MultilingualTextUri uri)
        {
            return FromUri(uri, false);
        }

        /// <summary>
        /// Creates a new multilingual text instance from a multilingual URI.
        /// </summary>
        /// <param name="uri">The multilingual URI.</param>
        /// <returns>The newly created multilingual text instance.</returns>
        public static MultilingualText FromUriOrFail(string uri)
        {
            return FromUri(MultilingualTextUri.Parse(uri), true);
        }

        /// <summary>
        /// The resource manager is looked up directly from creatorType, while the overload taking
        /// names defers the lookup to a lazy source. Both reject an empty resourceId.
        /// </summary>
        private static MultilingualText CreateResourceBased(string resourceId, Type creatorType, bool throwOnError,
                                                            IList<MultilingualText> parameters)
        {
            MultilingualStringProvider.ThrowIfNullOrEmpty("resourceId", resourceId);
            MultilingualStringProvider.ThrowIfNull("creatorType", creatorType);
            MultilingualStringProvider.ThrowIfNull("parameters", parameters);

            var serializableText = new PrimeSerializableMultilingual(parameters, new DirectResourceBased(resourceId, creatorType, throwOnError));
            return new MultilingualText(serializableText);
        }

        private static MultilingualText CreateResourceBased(string resourceId, string assemblyName, string typeName, bool throwOnError,
                                                            IList<MultilingualText> parameters)
        {
            CheckArguments(resourceId, assemblyName, typeName);
            return CreateResourceBasedCore(resourceId, assemblyName, typeName, throwOnError, parameters);
        }

        /// <summary>
        /// Checks run in the order typeName, assemblyName, resourceId, so the first missing value
        /// in that order is the one reported.
        /// </summary>
        private static void CheckArguments(string resourceId, string assemblyName, string typeName)
        {
            MultilingualStringProvider.ThrowIfNullOrEmpty("typeName", typeName);
            MultilingualStringProvider.ThrowIfNullOrEmpty("assemblyName", assemblyName);
            MultilingualStringProvider.ThrowIfNullOrEmpty("resourceId", resourceId);
        }

        /// <summary>
        /// Takes no parameters check of its own. The public overloads receive a params array, and
        /// address parsing passes the array built by FromUris.
        /// </summary>
        private static MultilingualText CreateResourceBasedCore(string resourceId, string assemblyName, string typeName, bool throwOnError, IList<MultilingualText> parameters)
        {
            var serializableText = new PrimeSerializableMultilingual(parameters, new LazyResourceBased(resourceId, assemblyName, typeName, throwOnError));
            return new MultilingualText(serializableText);
        }

        /// <summary>
        /// Only the parameter list is checked. entryId and serviceId go to ServiceBased as given,
        /// even when they are null or empty.
        /// </summary>
        private static MultilingualText CreateServiceBased(string entryId, string serviceId, bool throwOnError,
                                                           IList<MultilingualText> parameters)
        {
            MultilingualStringProvider.ThrowIfNull("parameters", parameters);

            var serializableText = new PrimeSerializableMultilingual(parameters, new ServiceBased(entryId, serviceId, throwOnError));
            return new MultilingualText(serializableText);
        }

        private static MultilingualText FromUri(MultilingualTextUri uri, bool throwOnError)
        {
            // Every address type passes throwOnError through to the texts it builds. Any type
            // without a case here is rejected with an ArgumentException naming the "uri" argument.
            switch (uri.Type)
            {
                case MultilingualTextType.Resource:
                    // Resource addresses carry the assembly name in host segment 1, the type name
                    // in segment 2 and the escaped resource id in segment 3. Only the id is
                    // unescaped, so assembly and type names must appear in the address exactly as
                    // they are.
                    return CreateResourceBased(Uri.UnescapeDataString(uri.Host[3]), uri.Host[1], uri.Host[2],
                                               throwOnError, FromUris(uri.Parameters, throwOnError));
                case MultilingualTextType.Service:
                    // Service addresses put the service id in host segment 1 and the entry id in
                    // segment 2. Both are unescaped before use, and the argument order here is the
                    // reverse of the segment order.
                    return CreateServiceBased(Uri.UnescapeDataString(uri.Host[2]),
                                              Uri.UnescapeDataString(uri.Host[1]), throwOnError,
                                              FromUris(uri.Parameters, throwOnError));
                case MultilingualTextType.PlainText:
                    // Plain text addresses keep the escaped template in host segment 1. Parameters
                    // are resolved first and then substituted into its placeholders.
                    return CreateStringBased(Uri.UnescapeDataString(uri.Host[1]), FromUris(uri.Parameters, throwOnError));
                case MultilingualTextType.Compound:
                    // A compound address must carry at least two parameters. Only the first two
                    // are used, and each is resolved recursively with the same failure mode.
                    return Concat(FromUri(uri.Parameters[0], throwOnError), FromUri(uri.Parameters[1], throwOnError));
                default:
                    throw new ArgumentException(string.Format("Unexpected multilingual text '{0}'", uri.Type), "uri");
            }
        }

        private static MultilingualText[] FromUris(IReadOnlyList<MultilingualTextUri> uris, bool throwOnError)
        {
            int count = uris.Count;
            // An empty parameter list produces an empty array, never null, so the parameters check
            // in the callers always passes.
            var result = new MultilingualText[count];
            for (int i = 0; i < count; i++)
            {
                // Each nested parameter inherits throwOnError, so a failing variant fails on any
                // broken nested text and not only on the outermost one.
                result[i] = FromUri(uris[i], throwOnError);
            }
            return result;
        }
    }
}
