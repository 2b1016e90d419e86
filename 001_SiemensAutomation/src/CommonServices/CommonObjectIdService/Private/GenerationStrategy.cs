/*
 * Builds a CommonObjectId by walking from an object up through its logical parents until it
 * reaches the base object or null. A subclass writes each level into a shared scratch buffer
 * through WriteResolver and WriteIdAndGetParent (or the relative variant), and the start and size
 * of every level are kept on stacks. CopyToBuffer then assembles the id: a format byte from the
 * subclass, a kind byte, the base resolver for relative ids, and the levels from the outermost
 * parent down to the object itself, each preceded by a compressed size. TryGenerate reports a
 * missing facade, an InvalidOperationException while writing a level, or an object outside the
 * base hierarchy as false; Generate throws for these instead.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{

    internal abstract class GenerationStrategy
    {
        #region fields and properties
        /// <summary>
        /// A single 64 KiB scratch buffer shared by all instances and threads. A caller takes it
        /// with Interlocked.Exchange and leaves null behind, so a concurrent caller allocates its
        /// own; whichever buffer is returned last in a finally block is kept for the next call.
        /// </summary>
        private static byte[] s_SharedByteBuffer;

        private readonly CommonObjectIdSupportFacadeFactory m_CommonObjectIdSupportFacadeFactory;
        private readonly IWorkingContext m_WorkingContext;
        private readonly ICommonObjectIdService m_CommonObjectIdService;

        protected abstract bool IsGuidBased { get; }
        #endregion

        #region constructor
        protected GenerationStrategy(
            CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory,
            IWorkingContext workingContext,
            ICommonObjectIdService commonObjectIdService)
        {
            m_CommonObjectIdSupportFacadeFactory = commonObjectIdSupportFacadeFactory;
            m_WorkingContext = workingContext;
            m_CommonObjectIdService = commonObjectIdService;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// On the failures handled below, returns false with EmptyId instead of throwing. The id is
        /// relative when baseObject is given and absolute otherwise.
        /// </summary>
        internal bool TryGenerate(object commonObject, object baseObject, out CommonObjectId commonObjectId)
        {
            Stack<int> hierarchySizes = new Stack<int>();
            Stack<int> hierarchyIndex = new Stack<int>();

            int bytesNeededForSizes = 0;

            object current = commonObject;

            // Use a shared buffer to avoid repeated large memory allocation.
            byte[] sharedByteBuffer = Interlocked.Exchange(ref s_SharedByteBuffer, null) ?? new byte[1 << 16];

            try
            {
                CommonObjectIdWriter writer = new CommonObjectIdWriter(sharedByteBuffer, 0, m_CommonObjectIdService, IsGuidBased);
                CommonObjectIdSupportFacade commonObjectIdSupportBaseObject = baseObject != null ? this.m_CommonObjectIdSupportFacadeFactory.Create(baseObject) : null;

                // With a null baseObject the walk runs until a parent is null. With a base object
                // it stops at the first ancestor equal to it, and if commonObject itself equals
                // it, no level is written.
                while (current != null && !current.Equals(baseObject))
                {
                    CommonObjectIdSupportFacade commonObjectIdSupport;

                    if (!this.m_CommonObjectIdSupportFacadeFactory.TryCreate(current, out commonObjectIdSupport))
                    {
                        // error, Cannot create wrapper instance!
                        commonObjectId = CommonObjectId.EmptyId;
                        return false;
                    }

                    // Levels lie next to each other in the scratch buffer; remembering each start
                    // lets CopyToBuffer copy them out in reverse order later.
                    int startIndex = writer.Offset;
                    hierarchyIndex.Push(startIndex);

                    // The subclass writes this level's resolver and id and returns the next parent
                    // in current.
                    if (!GetLogicalParent(baseObject, commonObject, current, writer, commonObjectIdSupport, commonObjectIdSupportBaseObject, true/* suppress exceptions */, out current))
                    {
                        commonObjectId = CommonObjectId.EmptyId;
                        return false;
                    }

                    // save hierarchy information
                    int hierarchySize = writer.Offset - startIndex;
                    hierarchySizes.Push(hierarchySize);
                    bytesNeededForSizes += hierarchySize > 127 ? 2 : 1; // save 2 bytes for each size >= 128, 128 <= 16383
                }

                // Anything written from here on is the base resolver, present only for relative
                // ids; CopyToBuffer copies that part first.
                int sourceOffset = writer.Offset;

                // current is now either null (the top was reached) or equal to baseObject. With a
                // base object and a null current, commonObject was not below it and the kind is
                // None.
                CommonObjectIdKind kind = this.ResolveBaseObject(commonObject, baseObject, current, commonObjectIdSupportBaseObject, writer, true);

                if (kind == CommonObjectIdKind.None)
                {
                    // error
                    commonObjectId = CommonObjectId.EmptyId;
                    return false;
                }

                // The shared buffer is only read up to here. The result is a fresh array, so
                // returning the buffer in finally does not affect the id.
                byte[] resultBuffer = CopyToBuffer(writer, bytesNeededForSizes, kind, sharedByteBuffer, sourceOffset, hierarchySizes, hierarchyIndex);

                commonObjectId = new CommonObjectId(resultBuffer);

                return true;
            }
            finally
            {
                Interlocked.Exchange(ref s_SharedByteBuffer, sharedByteBuffer);
            }
        }

        /// <summary>
        /// Same walk as TryGenerate, but facades come from Create and errors are thrown:
        /// GetLogicalParent wraps an InvalidOperationException with the object's text, and
        /// ResolveBaseObject throws when the object lies outside the base hierarchy.
        /// </summary>
        internal CommonObjectId Generate(object commonObject, object baseObject)
        {
            Stack<int> hierarchySizes = new Stack<int>();
            Stack<int> hierarchyIndex = new Stack<int>();

            int bytesNeededForSizes = 0;

            object current = commonObject;

            // Use a shared buffer to avoid repeated large memory allocation.
            byte[] sharedByteBuffer = Interlocked.Exchange(ref s_SharedByteBuffer, null) ?? new byte[1 << 16];

            try
            {
                CommonObjectIdWriter writer = new CommonObjectIdWriter(sharedByteBuffer, 0, m_CommonObjectIdService, IsGuidBased);
                CommonObjectIdSupportFacade commonObjectIdSupportBaseObject = baseObject != null ? this.m_CommonObjectIdSupportFacadeFactory.Create(baseObject) : null;

                while (current != null && !current.Equals(baseObject))
                {
                    CommonObjectIdSupportFacade commonObjectIdSupport = this.m_CommonObjectIdSupportFacadeFactory.Create(current);

                    int startIndex = writer.Offset;
                    hierarchyIndex.Push(startIndex);

                    // The bool result is ignored because, with suppression off, a failure throws
                    // instead of returning false.
                    this.GetLogicalParent(baseObject, commonObject, current, writer, commonObjectIdSupport, commonObjectIdSupportBaseObject, false/*throw exception*/, out current);

                    int hierarchySize = writer.Offset - startIndex;
                    hierarchySizes.Push(hierarchySize);
                    bytesNeededForSizes += hierarchySize > 127 ? 2 : 1; // save 2 bytes for each size >= 128, 128 <= 16383
                }

                int sourceOffset = writer.Offset;
                CommonObjectIdKind kind = this.ResolveBaseObject(commonObject, baseObject, current, commonObjectIdSupportBaseObject, writer, false);

                byte[] resultBuffer = CopyToBuffer(writer, bytesNeededForSizes, kind, sharedByteBuffer, sourceOffset, hierarchySizes, hierarchyIndex);

                return new CommonObjectId(resultBuffer);
            }
            finally
            {
                Interlocked.Exchange(ref s_SharedByteBuffer, sharedByteBuffer);
            }
        }
        #endregion

        #region protected methods

        protected abstract byte GetFormatByte();

        protected abstract void WriteResolver(
            IWorkingContext workingContext,
            string serviceId,
            CommonObjectIdWriter writer);

        protected abstract object WriteIdAndGetParent(
            CommonObjectIdSupportFacade commonObjectIdSupport,
            object logicalParent,
            CommonObjectIdWriter writer);

        protected abstract object WriteRelativeIdAndGetParent(
            CommonObjectIdSupportFacade commonObjectIdSupport,
            object logicalParent,
            CommonObjectIdWriter writer,
            object baseObject);
        #endregion

        #region private methods

        /// <summary>
        /// Writes one level: the resolver id of this object's support, then the id, either relative
        /// to baseObject or plain, as chosen by IsRelativeObjectIdSupportRequiredAndRequested. Only
        /// InvalidOperationException is handled here. With suppression on, logicalParent is left at
        /// the current object and false is returned; otherwise the exception is rethrown wrapped.
        /// Other exception types pass through unchanged.
        /// </summary>
        private bool GetLogicalParent(
            object baseObject,
            object commonObject,
            object currentLogicalParent,
            CommonObjectIdWriter writer,
            CommonObjectIdSupportFacade commonObjectIdSupport,
            CommonObjectIdSupportFacade commonObjectIdSupportBaseObject,
            bool suppressException,
            out object logicalParent)
        {
            try
            {
                // In this base class the check is always false, so relative level entries come
                // only from subclasses that override it.
                if (this.IsRelativeObjectIdSupportRequiredAndRequested(commonObjectIdSupport, commonObjectIdSupportBaseObject))
                {
                    this.WriteResolver(
                        m_WorkingContext,
                        commonObjectIdSupport,
                        writer);

                    logicalParent = this.WriteRelativeIdAndGetParent(commonObjectIdSupport, currentLogicalParent, writer, baseObject);

                }
                else
                {
                    this.WriteResolver(
                        m_WorkingContext,
                        commonObjectIdSupport,
                        writer);

                    logicalParent = this.WriteIdAndGetParent(commonObjectIdSupport, currentLogicalParent, writer);
                }
            }
            catch (InvalidOperationException exception)
            {
                if (!suppressException)
                {
                    throw new InvalidOperationException(
                        string.Format("Error occured while writing CommonObjectId for object {0}", commonObject), exception);
                }
                else
                {
                    logicalParent = currentLogicalParent;
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Decides the kind byte. Without a base object the id is absolute and nothing more is
        /// written. With one, the walk must have stopped at the base object; then the base object's
        /// resolver id is written after all levels and the kind is Relative.
        /// </summary>
        private CommonObjectIdKind ResolveBaseObject(object commonObject, object baseObject, object logicalParent, CommonObjectIdSupportFacade commonObjectIdSupportBaseObject, CommonObjectIdWriter writer, bool suppressException)
        {
            CommonObjectIdKind kind = CommonObjectIdKind.Absolute;
            if (baseObject != null)
            {
                if (logicalParent == null)
                {
                    if (!suppressException)
                    {
                        throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                            "commonObject '{0}' not within expected hierarchy of baseObject '{1}'", commonObject, baseObject));
                    }
                    else
                    {
                        return CommonObjectIdKind.None;
                    }
                }
                kind = CommonObjectIdKind.Relative;
                string baseResolverDlcID = commonObjectIdSupportBaseObject.ResolverDlcId;
                this.WriteBaseResolver(m_WorkingContext, baseResolverDlcID, writer);

            }
            return kind;

        }

        /// <summary>
        /// Output layout: [format][kind][base resolver bytes if relative], then [size][level]
        /// repeated. For example, take an absolute id for object C under parent P, with C taking 5
        /// bytes at offset 0 and P 3 bytes at offset 5. The result length is 8 + 2 + 2 = 12,
        /// holding format, kind, 03, P's bytes, 05, C's bytes.
        /// </summary>
        private byte[] CopyToBuffer(
            CommonObjectIdWriter writer,
            int bytesNeededForSize,
            CommonObjectIdKind kind,
            byte[] byteBuffer,
            int sourceOffset,
            Stack<int> hierarchySizes,
            Stack<int> hierarchyStartIndex)
        {
            byte[] result = new byte[writer.Offset + 2 + bytesNeededForSize]; // 1 byte format, 1 byte kind, <x> bytes size in compressed format

            result[0] = this.GetFormatByte();
            result[1] = (byte)kind;

            int targetOffset = 2; // skip format and CommonObjectIdKind
            if (kind == CommonObjectIdKind.Relative)
            {
                System.Array.Copy(byteBuffer, sourceOffset, result, targetOffset, writer.Offset - sourceOffset);
                targetOffset += (writer.Offset - sourceOffset);
            }

            // Enumerating a Stack yields the last-pushed size first, and Pop also returns the
            // last-pushed start, so both go from the outermost ancestor toward commonObject and
            // stay paired.
            foreach (var size in hierarchySizes)
            {
                targetOffset += CommonObjectIdWriter.WriteCompressedUInt16(result, targetOffset, (ushort)size);
                sourceOffset = hierarchyStartIndex.Pop();
                System.Array.Copy(byteBuffer, sourceOffset, result, targetOffset, size);
                targetOffset += size;
            }

            return result;
        }
        #endregion

        /// <summary>
        /// Hook for subclasses to encode the base object's resolver differently; by default it is
        /// written like any level resolver.
        /// </summary>
        protected virtual void WriteBaseResolver(IWorkingContext workingContext, string baseResolverDlcID, CommonObjectIdWriter writer)
        {
            this.WriteResolver(workingContext, baseResolverDlcID, writer);
        }

        protected virtual bool IsRelativeObjectIdSupportRequiredAndRequested(CommonObjectIdSupportFacade commonObjectIdSupport, CommonObjectIdSupportFacade commonObjectIdSupportBaseObject)
        {
            return false;
        }

        /// <summary>
        /// Rejects a support whose ResolverDlcId is null or empty with InvalidOperationException,
        /// which GetLogicalParent treats as a failed level. Otherwise the id string is handed to
        /// the subclass writer.
        /// </summary>
        private void WriteResolver(IWorkingContext workingContext, CommonObjectIdSupportFacade commonObjectIdSupport, CommonObjectIdWriter writer)
        {
            string serviceId = commonObjectIdSupport.ResolverDlcId;
            if (string.IsNullOrEmpty(serviceId))
            {
                throw new InvalidOperationException(string.Format("Error in implementation of IStrongCommonObjectIdSupport or ICommonObjectIdSupport in type:'{0}'. The implementation has to return a valid ServiceId.", commonObjectIdSupport.GetCommonObjectIdSupportImplementationInfo()));
            }

            this.WriteResolver(workingContext, serviceId, writer);
        }
    }
}
