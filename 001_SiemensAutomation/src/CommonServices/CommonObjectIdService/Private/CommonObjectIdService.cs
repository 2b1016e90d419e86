using System;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
    /// <summary>
    /// Class for handling the CommonObjectIds
    /// </summary>
    internal sealed class CommonObjectIdService : ICommonObjectIdServiceWithPrefixDetection
    {
        private readonly ResolutionStrategyFactory m_ResolutionStrategyFactory;
        private readonly GenerationStrategyFactory m_GenerationStrategyFactory;

        /// <summary>
        /// Initializes a new instance of the CommonObjectIdService class.
        /// </summary>
        /// <param name="resolutionStrategyFactory">The factory to instantiate the resolution strategies.</param>
        /// <param name="generationStrategyFactory">The factory to instantiate the generation strategies.</param>
        public CommonObjectIdService(ResolutionStrategyFactory resolutionStrategyFactory, GenerationStrategyFactory generationStrategyFactory)
        {
            m_ResolutionStrategyFactory = resolutionStrategyFactory ??
                                          throw new ArgumentNullException("resolutionStrategyFactory");
            m_GenerationStrategyFactory = generationStrategyFactory ??
                                          throw new ArgumentNullException("generationStrategyFactory");
        }

        /// <summary>
        /// Generates a common object id for a given object using the given format.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <param name="commonObjectId">The created common object id.</param>
        /// <returns>
        /// True if the common object id could be created.
        /// </returns>
        public bool TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, out CommonObjectId commonObjectId)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            // A null base object selects absolute generation; the relative overloads supply a
            // non-null base.
            return TryGetCommonObjectId(commonObject, format, null, out commonObjectId);
        }

        /// <summary>
        /// Generates a common object id for a given object using the given format.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <returns>
        /// The created common object id.
        /// </returns>
        /// <exception cref="UnableToCreateIdException">Thrown if the id could not be created.</exception>
        public CommonObjectId GetCommonObjectId(object commonObject, CommonObjectIdFormat format)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            return GetCommonObjectId(commonObject, format, null);
        }

        /// <summary>
        /// Generates a relative common object id for a given object using the given format and base object.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <param name="baseObject">The object to use as base of the relative Id.</param>
        /// <param name="commonObjectId">The created common object id.</param>
        /// <returns>
        /// True if the common object id could be created.
        /// </returns>
        public bool TryGetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject, out CommonObjectId commonObjectId)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            if (baseObject == null)
            {
                throw new ArgumentNullException("baseObject");
            }

            return TryGetCommonObjectId(commonObject, format, baseObject, out commonObjectId);
        }


        /// <summary>
        /// Generates a relative common object id for a given object using the given format and base object.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <param name="baseObject">The object to use as base of the relative Id.</param>
        /// <returns>
        /// The created common object id.
        /// </returns>
        /// <exception cref="UnableToCreateIdException">Thrown if the id could not be created.</exception>
        public CommonObjectId GetRelativeCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject)
        {
            if (commonObject == null)
            {
                throw new ArgumentNullException("commonObject");
            }

            if (baseObject == null)
            {
                throw new ArgumentNullException("baseObject");
            }

            return GetCommonObjectId(commonObject, format, baseObject);
        }

        /// <summary>
        /// Generates a common object id for a given object using the given format.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <param name="baseObject">The object to use as base of the relative Id.</param>
        /// <param name="commonObjectId">The created common object id.</param>
        /// <returns>
        /// True if the common object id could be created.
        /// </returns>
        private bool TryGetCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject, out CommonObjectId commonObjectId)
        {
            // An unknown format is not an error here; the out value is set to the empty id and
            // false is returned.
            var strategy = TryGetGenerationStrategyForFormat(format);
            if (strategy == null)
            {
                commonObjectId = CommonObjectId.EmptyId;
                return false;
            }

            return strategy.TryGenerate(commonObject, baseObject, out commonObjectId);
        }

        /// <summary>
        /// Generates a common object id for a given object using the given format.
        /// </summary>
        /// <param name="commonObject">The object to generate a common object id for.</param>
        /// <param name="format">The format to use to generate the common object id.</param>
        /// <param name="baseObject">The object to use as base of the relative Id.</param>
        /// <returns>
        /// The created common object id.
        /// </returns>
        /// <exception cref="UnableToCreateIdException">Thrown if the id could not be created.</exception>
        private CommonObjectId GetCommonObjectId(object commonObject, CommonObjectIdFormat format, object baseObject)
        {
            var strategy = TryGetGenerationStrategyForFormat(format);
            if (strategy == null)
            {
                // Unknown formats throw ArgumentException here, not UnableToCreateIdException.
                throw new ArgumentException(string.Format("Could not determine generation strategy for format '{0}'", format), "format");
            }

            return strategy.Generate(commonObject, baseObject);
        }

        /// <summary>
        /// Resolves a given common object id and returns the represented object (class instance, interface or anything).
        /// </summary>
        /// <param name="commonObjectId">The id to resolve.</param>
        /// <returns>    The object to be returned.</returns>
        /// <exception cref="UnresolvableIdException">Thrown if the id could not be resolved.</exception>
        public object ResolveCommonObjectId(CommonObjectId commonObjectId)
        {
            object result;
            ResolveErrorInfo errorInfo;
            if (!TryResolveCommonObjectId(commonObjectId,
                                          null,
                                          out result,
                                          out errorInfo))
            {
                // The error info is read only when resolution failed, when it must be set by the
                // strategy.
                throw UnresolvableIdException.Create(errorInfo.ErrorType, commonObjectId, errorInfo.ResolverId);
            }

            return result;
        }

        /// <summary>
        /// Resolves a given common object id and returns the represented object (class instance, interface or anything).
        /// </summary>
        /// <param name="commonObjectId">The id to resolve.</param>
        /// <param name="commonObject">The object to be returned.</param>
        /// <returns>
        /// True if the id has been resolved successfully.
        /// </returns>
        public bool TryResolveCommonObjectId(CommonObjectId commonObjectId,
                                           out object commonObject)
        {
            ResolveErrorInfo errorInfo;
            return TryResolveCommonObjectId(commonObjectId,
                                            null,
                                            out commonObject,
                                            out errorInfo);
        }
        
        /// <summary>
        /// Resolves a given relative common object id and one of its base objects and returns the represented object (class instance, interface or anything).
        /// </summary>
        /// <param name="commonObjectId">The id to resolve.</param>
        /// <param name="baseObject">The base object of the id to resolve.</param>
        /// <returns>    The object to be returned.</returns>
        /// <exception cref="UnresolvableIdException">Thrown if the id could not be resolved.</exception>
        public object ResolveRelativeCommonObjectId(CommonObjectId commonObjectId, object baseObject)
        {
            if (baseObject == null)
            {
                throw new ArgumentNullException("baseObject");
            }

            object result;
            ResolveErrorInfo errorInfo;
            if (!TryResolveCommonObjectId(commonObjectId,
                                          baseObject,
                                          out result,
                                          out errorInfo))
            {
                throw UnresolvableIdException.Create(errorInfo.ErrorType, commonObjectId, errorInfo.ResolverId);
            }

            return result;
        }

        /// <summary>
        /// Resolves a given relative common object id and one of its base objects and returns the represented object (class instance, interface or anything).
        /// </summary>
        /// <param name="commonObjectId">The id to resolve.</param>
        /// <param name="baseObject">The base object of the id to resolve.</param>
        /// <param name="commonObject">The object to be returned.</param>
        /// <returns>
        /// True if the id has been resolved successfully.
        /// </returns>
        public bool TryResolveRelativeCommonObjectId(CommonObjectId commonObjectId,
                                                   object baseObject,
                                                   out object commonObject)
        {
            ResolveErrorInfo errorInfo;
            return TryResolveCommonObjectId(commonObjectId,
                                            baseObject,
                                            out commonObject,
                                            out errorInfo);
        }

        /// <summary>
        /// Prefix detection for CommonObjectIds.
        /// </summary>
        /// <param name="leftCommonObjectId">The left CommonObjectId</param>
        /// <param name="rightCommonObjectId">The right CommonObjectId</param>
        /// <param name="baseObject">The base object (may be null for absolute ids) </param>
        /// <returns>true if left CommonObjectId is a prefix of the right CommonObjectId</returns>
        public bool IsPrefix(CommonObjectId leftCommonObjectId, CommonObjectId rightCommonObjectId, object baseObject)
        {
            // Both ids must be non-empty and share one format byte; only then is the prefix test
            // delegated to that format's strategy.
            if (leftCommonObjectId == CommonObjectId.EmptyId)
            {
                throw new ArgumentOutOfRangeException("leftCommonObjectId", "COID must not be empty");
            }
            if (rightCommonObjectId == CommonObjectId.EmptyId)
            {
                throw new ArgumentOutOfRangeException("rightCommonObjectId", "COID must not be empty");
            }

            var leftReader = new CommonObjectIdReader(leftCommonObjectId.Data, this);
            var rightReader = new CommonObjectIdReader(rightCommonObjectId.Data, this);

            var leftFormat = (CommonObjectIdFormat)(leftReader.ReadByte());
            var rightFormat = (CommonObjectIdFormat)(rightReader.ReadByte());
            if (leftFormat != rightFormat)
            {
                throw new ArgumentException("CommonObjectId formats do not match", "leftCommonObjectId");
            }

            // The result is not null-checked, unlike in TryResolveCommonObjectId.
            var strategy = TryGetResolutionStrategyForFormat(leftFormat);

            // Both readers need the strategy's guid setting before reading, because the reader
            // defaults to false.
            leftReader.IsGuidBased = strategy.IsGuidBased;
            rightReader.IsGuidBased = strategy.IsGuidBased;

            return strategy.IsPrefix(leftReader, rightReader, baseObject);
        }

        /// <summary>
        /// Resolves a given common object id and returns the represented object (class instance, interface or anything).
        /// </summary>
        /// <param name="commonObjectId">The id to resolve.</param>
        /// <param name="baseObject">The object used as a base</param>
        /// <param name="commonObject">The object to be returned.</param>
        /// <param name="errorInfo">The error information in the case of an error</param>
        /// <returns>
        /// True if the id has been resolved successfully.
        /// </returns>
        private bool TryResolveCommonObjectId(CommonObjectId commonObjectId,
                                            object baseObject,
                                            out object commonObject,
                                            out ResolveErrorInfo errorInfo)
        {
            // The empty id resolves successfully to null with no error info; callers rely on this
            // rather than on a failure.
            if (commonObjectId == CommonObjectId.EmptyId)
            {
                commonObject = null; // post condition expected by the callers
                errorInfo = null;
                return true;
            }

            var reader = new CommonObjectIdReader(commonObjectId.Data, this);
            // The first byte always holds the format; the strategy continues reading from the next
            // byte.
            var format = (CommonObjectIdFormat)(reader.ReadByte());

            var strategy = TryGetResolutionStrategyForFormat(format);
            if (strategy == null)
            {
                throw new ArgumentException(string.Format("Could not determine resolution strategy for format '{0}' in CommonObjectId '{1}'", format, commonObjectId),
                                                            "commonObjectId");
            }

            reader.IsGuidBased = strategy.IsGuidBased;
            return strategy.Resolve(reader,
                               baseObject,
                               out commonObject,
                               out errorInfo);
        }

        /// <summary>
        /// Gets an instance of a resolution strategy for the given format.
        /// </summary>
        /// <param name="format">
        /// The format on which base the instance of the resolution strategy is determined.
        /// </param>
        /// <returns>
        /// The instance of the strategy - or null in the case of no configured strategy matching for the given format. 
        /// </returns>
        private ResolutionStrategy TryGetResolutionStrategyForFormat(CommonObjectIdFormat format)
        {
            return m_ResolutionStrategyFactory.TryCreate(format);
        }

        /// <summary>
        /// Gets an instance of a generation strategy for the given format.
        /// </summary>
        /// <param name="format">
        /// The format on which base the instance of the generation strategy is determined.
        /// </param>
        /// <returns>
        /// The instance of the strategy - or null in the case of no configured strategy matching for the given format. 
        /// </returns>
        private GenerationStrategy TryGetGenerationStrategyForFormat(CommonObjectIdFormat format)
        {
            return m_GenerationStrategyFactory.TryCreate(this, format);
        }
    }
}
