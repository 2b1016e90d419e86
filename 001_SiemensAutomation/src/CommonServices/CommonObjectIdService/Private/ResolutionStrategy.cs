/*
 * Turns a serialized object ID into an object and tests whether one ID is a prefix of another. An
 * ID is a kind byte followed by segments, and each segment is a compressed length followed by
 * content. Subclasses decide how a segment names its resolver and how a relative ID's base
 * resolver is checked. Resolve walks the segments, feeding each resolved object to the next
 * resolver as its parent. It also switches to the working context provided by each resolved
 * object, falling back to the current context when none is provided.
 */
using System;
using System.Collections.Generic;

using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal abstract class ResolutionStrategy
	{
		public abstract bool IsGuidBased
		{
			get;
		}


		/// <summary>
		/// The reader is positioned just after a segment's length prefix. The facade's Resolve or
		/// IsPrefix continues reading from where this method leaves the reader.
		/// </summary>
		protected abstract CommonObjectIdResolverFacade GetResolverFacade(CommonObjectIdReader reader, IWorkingContext workingContext);


		/// <summary>
		/// baseResolverId is the DLC manager's temporary id for the base object's resolver DLC.
		/// Implementations compare it with what the reader holds for a relative ID.
		/// </summary>
		protected abstract void VerifyBaseObjectResolverId(CommonObjectIdReader reader, int baseResolverId, IWorkingContext workingContext);


		protected ResolutionStrategy(CommonObjectIdSupportFacadeFactory commonObjectIdSupportFacadeFactory, IWorkingContext workingContext)
		{
			if (commonObjectIdSupportFacadeFactory == null)
				throw new ArgumentNullException(nameof(commonObjectIdSupportFacadeFactory));

			if (workingContext == null)
				throw new ArgumentNullException(nameof(workingContext));

			m_CommonObjectIdSupportFacadeFactory = commonObjectIdSupportFacadeFactory;
			m_WorkingContext = workingContext;
		}


		/// <summary>
		/// Both readers must be positioned at the kind byte. They are consumed, and afterwards
		/// their offsets point into the IDs.
		/// </summary>
		public bool IsPrefix(CommonObjectIdReader leftReader, CommonObjectIdReader rightReader,
							 object baseObject)
		{
			if (baseObject == null)
				throw new NonRecoverableException("A base object must be provided.");

			byte kind = leftReader.ReadByte();
			var rightKind = (CommonObjectIdKind) rightReader.ReadByte();
			if (kind != (byte) rightKind)
			{
				// IDs of different kinds cannot be a prefix of one another
				throw new NonRecoverableException("The kinds of the specified IDs must be equal");
			}

			// The base object's own working context, if it provides one, takes priority over the
			// context the strategy was created with.
			var workingContext = GetWorkingContextOrDefault(baseObject, m_WorkingContext);
			if (rightKind == CommonObjectIdKind.Relative)
			{
				VerifyBaseObject(leftReader, baseObject, workingContext);
				VerifyBaseObject(rightReader, baseObject, workingContext);
			}

			// Segments include their length prefixes, and GetSegments restores each reader's
			// offset after the kind byte.
			var leftSegments = GetSegments(leftReader);
			var rightSegments = GetSegments(rightReader);
			// Equal counts with zero segments have no last segment to compare.
			if (leftSegments.Length == rightSegments.Length && leftSegments.Length > 0)
			{
				var leftSegment = leftSegments[leftSegments.Length - 1];
				var rightSegment = rightSegments[rightSegments.Length - 1];

				leftReader.Offset = leftSegment.Offset;
				// Skips the length prefix so GetResolverFacade starts reading at the segment
				// content.
				leftReader.ReadCompressedUInt16();
				var leftResolverFacade = GetResolverFacade(leftReader, workingContext);

				rightReader.Offset = rightSegment.Offset;
				rightReader.ReadCompressedUInt16();
				var rightResolverFacade = GetResolverFacade(rightReader, workingContext);

				return leftResolverFacade.Equals(rightResolverFacade) &&
					   leftResolverFacade.IsPrefix(leftReader, rightReader, baseObject);
			}

			// Left can also be a prefix when it has exactly one segment fewer and every shared
			// segment matches byte for byte. For example, a left ID with 2 segments and a right ID
			// with 3 compares segments 0 and 1. Any other count difference, or two empty IDs,
			// returns false.
			if (leftSegments.Length + 1 == rightSegments.Length)
			{
				for (int i = 0; i < leftSegments.Length; i++)
				{
					if (!AreSegmentsEqual(leftSegments[i], rightSegments[i]))
						return false;
				}

				return true;
			}
			return false;
		}


		/// <summary>
		/// Returns false with the error info of the resolver that returned null. For a relative ID
		/// the chain starts at the base object, so a relative ID with no segments resolves to the
		/// base object itself.
		/// </summary>
		public bool Resolve(CommonObjectIdReader reader, object baseObject, out object commonObject,
							out ResolveErrorInfo errorInfo)
		{
			var kind = (CommonObjectIdKind) reader.ReadByte();
			if (kind != CommonObjectIdKind.Absolute && kind != CommonObjectIdKind.Relative)
			{
				throw new NonRecoverableException(
					string.Format("CommonObjectId contains unknown format kind '{0}'", kind));
			}

			if (kind == CommonObjectIdKind.Relative && baseObject == null)
				throw new NonRecoverableException("CommonObjectId of kind relative requires reference object");
			if (kind == CommonObjectIdKind.Absolute && baseObject != null)
				throw new NonRecoverableException("CommonObjectId of kind absolute must not provide reference object");

			var workingContext = GetWorkingContextOrDefault(baseObject, m_WorkingContext);

			commonObject = null;

			if (kind == CommonObjectIdKind.Relative)
			{
				VerifyBaseObject(reader, baseObject, workingContext);
				commonObject = baseObject;
			}

			while (reader.Offset != reader.Length)
			{
				ushort length = reader.ReadCompressedUInt16();
				int contentOffset = reader.Offset;

				// Limits reads to this segment's length while the resolver id and content are
				// read, so a resolver cannot consume the next segment.
				reader.EnablePositionValidation(length);
				var resolverFacade = GetResolverFacade(reader, workingContext);

				commonObject = resolverFacade.Resolve(reader, commonObject);
				reader.DisablePositionValidation();

				// Jumps to the end of the segment whatever the resolver actually read, so unread
				// trailing bytes of a segment are skipped.
				reader.Offset = contentOffset + length;

				if (commonObject == null)
				{
					errorInfo = resolverFacade.GetErrorInfo();
					return false;
				}

				// Later segments resolve in the context of the object just resolved, if it
				// provides one.
				workingContext = GetWorkingContextOrDefault(commonObject, workingContext);
			}

			errorInfo = null;
			return true;
		}


		private void VerifyBaseObject(CommonObjectIdReader reader, object baseObject, IWorkingContext workingContext)
		{
			// Throws ArgumentException if the base object offers neither support interface.
			var commonObjectIdSupportFacade = m_CommonObjectIdSupportFacadeFactory.Create(baseObject);
			int baseResolverId = workingContext.DlcManager.LookupDlcTemporaryId(commonObjectIdSupportFacade.ResolverDlcId);

			VerifyBaseObjectResolverId(reader, baseResolverId, workingContext);
		}


		private static IWorkingContext GetWorkingContextOrDefault(object commonObject, IWorkingContext defaultWorkingContext)
		{
			var logicalParentWorkingContext = defaultWorkingContext;
			var workingContextProvider = commonObject.AccessService<IWorkingContextProvider>();
			if (workingContextProvider != null)
				logicalParentWorkingContext = workingContextProvider.WorkingContext ?? defaultWorkingContext;

			return logicalParentWorkingContext;
		}


		/// <summary>
		/// Each returned segment covers its length prefix plus content. For example, a segment
		/// starting at offset 1 with a one-byte prefix holding 5 yields 6 bytes from offset 1, and
		/// the next segment starts at 7.
		/// </summary>
		private static ArraySegment<byte>[] GetSegments(CommonObjectIdReader reader)
		{
			int baseOffset = reader.Offset;
			var segments = new List<ArraySegment<byte>>();

			while (reader.Offset != reader.Length)
			{
				int offset = reader.Offset;
				ushort length = reader.ReadCompressedUInt16();
				reader.Offset += length;
				segments.Add(reader.PeekBytes(offset, (ushort)(reader.Offset - offset)));
			}

			reader.Offset = baseOffset;
			return segments.ToArray();
		}


		/// <summary>
		/// Compares the bytes of both views, including the length prefixes, so segments of
		/// different lengths are never equal.
		/// </summary>
		private static bool AreSegmentsEqual(ArraySegment<byte> left, ArraySegment<byte> right)
		{
			if (left.Count != right.Count)
				return false;

			int length = left.Count;
			for (int i = 0; i < length; i++)
			{
				if (left.Array[left.Offset + i] != right.Array[right.Offset + i])
					return false;
			}
			return true;
		}


		private readonly CommonObjectIdSupportFacadeFactory m_CommonObjectIdSupportFacadeFactory;
		private readonly IWorkingContext m_WorkingContext;
	}
}
