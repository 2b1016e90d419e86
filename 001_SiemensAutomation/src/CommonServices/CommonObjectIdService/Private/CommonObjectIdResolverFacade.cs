/*
 * Wraps a DLC's object ID resolver behind one abstract facade, so resolution code can resolve a
 * segment, compare resolvers and test prefixes the same way for every resolver kind.
 * CreateResolverFacade probes the DLC in a fixed order: the strong interface implemented directly,
 * then the compatibility interface directly, then each of the two as a service, and it throws if
 * none is found. The compatibility facade passes its stored format to the older Resolve signature
 * and rejects IsPrefix. The strong facades forward Resolve, and forward IsPrefix only when the
 * resolver also supports prefix detection. Equality is based on resolver type (plus format for
 * compatibility), not on resolver instance.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;


namespace Siemens.Automation.CommonServices.CommonObjectIdService.Private
{
	internal abstract class CommonObjectIdResolverFacade
	{
		/// <summary>
		/// Exposes the wrapped resolver instance untyped; each subclass returns its own stored
		/// field.
		/// </summary>
		public abstract object Resolver { get; }


		/// <summary>
		/// Reading this forces the lazy id. It yields null when the facade was built with a null
		/// Lazy.
		/// </summary>
		public string ResolverId
		{
			get
			{
				return m_ResolverId?.Value;
			}
		}


		/// <summary>
		/// ResolutionStrategy.Resolve asks for this only after Resolve returned null for a segment,
		/// so each subclass decides which error type that failure reports.
		/// </summary>
		public abstract ResolveErrorInfo GetErrorInfo();
		/// <summary>
		/// The parent is the object resolved from the previous segment, the base object for the
		/// first segment of a relative ID, or null for the first segment of an absolute ID. A null
		/// result means the segment could not be resolved.
		/// </summary>
		internal abstract object Resolve(CommonObjectIdReader reader, object parent);
		public abstract bool IsPrefix(ICommonObjectIdReader leftReader, CommonObjectIdReader rightReader, object commonObject);
		/// <summary>
		/// Equality is abstract so every facade defines it. ResolutionStrategy.IsPrefix relies on
		/// it to check that two last segments use the same resolver before delegating the prefix
		/// test.
		/// </summary>
		public abstract override bool Equals(object obj);
		public abstract override int GetHashCode();


		/// <summary>
		/// The id is passed lazily, so its string is computed only when ResolverId or the error
		/// message below actually reads it.
		/// </summary>
		internal static CommonObjectIdResolverFacade CreateResolverFacade(IDlc resolverDlc, Lazy<string> resolverId, CommonObjectIdFormat format)
		{
			// IStrongCommonObjectIdResolver is preferred over ICommonObjectIdResolver, so try to
			// create a 'strong' resolver first, and if it cannot be created, try the compatibility
			// facade. If neither is implemented directly, try both as services of the dlc.
			var facade = TryGetStrongFacade(resolverDlc, resolverId)
							?? TryGetCompatibilityFacade(resolverDlc, resolverId, format)
								?? TryGetStrongFacadeAsService(resolverDlc, resolverId)
									?? TryGetCompatibilityFacadeAsService(resolverDlc, resolverId, format);
			if (facade == null)
				throw new NonRecoverableException("Dlc '" + resolverId?.Value + "' needs to properly support either the IStrongCommonObjectIdResolver (preferred) or ICommonObjectIdResolver interface");

			return facade;
		}

		
		protected CommonObjectIdResolverFacade(Lazy<string> resolverId)
		{
			m_ResolverId = resolverId;
		}


		private static CommonObjectIdResolverFacade TryGetCompatibilityFacade(IDlc resolverDlc, Lazy<string> resolverId, CommonObjectIdFormat format)
		{
			// A direct cast finds resolvers implemented by the DLC object itself. Service lookups
			// run only after both direct casts have failed.
			var resolver = resolverDlc as ICommonObjectIdResolver;
			if (resolver == null)
				return null;

			return new CompatibilityResolverFacade(resolver, resolverId, format);
		}


		private static CommonObjectIdResolverFacade TryGetStrongFacade(IDlc resolverDlc, Lazy<string> resolverId)
		{
			var resolver = resolverDlc as IStrongCommonObjectIdResolver;
			if (resolver == null)
				return null;

			return new StrongResolverFacade(resolver, resolverId);
		}


		private static CommonObjectIdResolverFacade TryGetCompatibilityFacadeAsService(IDlc resolverDlc, Lazy<string> resolverId, CommonObjectIdFormat format)
		{
			var resolver = resolverDlc.AccessService<ICommonObjectIdResolver>();
			if (resolver == null)
				return null;

			return new CompatibilityResolverFacade(resolver, resolverId, format);
		}


		private static CommonObjectIdResolverFacade TryGetStrongFacadeAsService(IDlc resolverDlc, Lazy<string> resolverId)
		{
			var resolver = resolverDlc.AccessService<IStrongCommonObjectIdResolver>();
			if (resolver == null)
				return null;

			return new StrongResolverFacade(resolver, resolverId);
		}
		

		/// <summary>
		/// Shared by all subclasses through ResolverId, including in the error info they build.
		/// </summary>
		private readonly Lazy<string> m_ResolverId;
	}







	/// <summary>
	/// Adapts a resolver that only implements ICommonObjectIdResolver. That interface needs the ID
	/// format on each call, so the facade captures the format once at creation.
	/// </summary>
	internal sealed class CompatibilityResolverFacade : CommonObjectIdResolverFacade
	{
		public CompatibilityResolverFacade(ICommonObjectIdResolver resolver, Lazy<string> resolverId, CommonObjectIdFormat format) : base(resolverId)
		{
			m_Resolver = resolver;
			m_Format = format;
		}


		public override object Resolver
		{
			get
			{
				return m_Resolver;
			}
		}


		public override ResolveErrorInfo GetErrorInfo()
		{
			// A null result from the resolver is always reported as "could not resolve", never as
			// "unloadable".
			return new ResolveErrorInfo(ResolveErrorType.ResolverCouldNotResolve, ResolverId);
		}


		internal override object Resolve(CommonObjectIdReader reader, object parent)
		{
			return m_Resolver.Resolve(m_Format, reader, parent);
		}


		public override bool IsPrefix(ICommonObjectIdReader leftReader, CommonObjectIdReader rightReader, object commonObject)
		{
			// The older interface has no prefix detection, so IsPrefix is rejected for any
			// compatibility resolver.
			throw new NotSupportedException("IsPrefix is not supported for resolver " + m_Resolver.GetType().FullName + " not providing IStrongCommonObjectIdResolver ");
		}


		public override bool Equals(object obj)
		{
			var other = obj as CompatibilityResolverFacade;
			if (other == null)
				return false;

			// Two facades are equal when their format and resolver runtime type match, even if the
			// resolver instances differ. A different format therefore counts as a different
			// resolver.
			return m_Format == other.m_Format && m_Resolver.GetType() == other.m_Resolver.GetType();
		}


		public override int GetHashCode()
		{
			// XOR-combines the same two inputs Equals compares, so equal facades always produce
			// equal hashes.
			return m_Format.GetHashCode() ^ m_Resolver.GetType().GetHashCode();
		}

		
		private readonly ICommonObjectIdResolver m_Resolver;
		private readonly CommonObjectIdFormat m_Format;
	}







	internal sealed class StrongResolverFacade : StrongResolverFacadeBase
	{
		public StrongResolverFacade(IStrongCommonObjectIdResolver resolver, Lazy<string> resolverId) : base(resolver, resolverId)
		{
		}


		public override ResolveErrorInfo GetErrorInfo()
		{
			return new ResolveErrorInfo(ResolveErrorType.ResolverCouldNotResolve, ResolverId);
		}
	}





	/// <summary>
	/// Shared base for facades over IStrongCommonObjectIdResolver. It implements resolving, prefix
	/// testing and type-based equality, leaving only the error type to subclasses.
	/// </summary>
	internal abstract class StrongResolverFacadeBase : CommonObjectIdResolverFacade
	{
		protected StrongResolverFacadeBase(IStrongCommonObjectIdResolver resolver, Lazy<string> resolverId) : base(resolverId)
		{
			m_Resolver = resolver;
		}


		public override object Resolver
		{
			get
			{
				return m_Resolver;
			}
		}


		internal override object Resolve(CommonObjectIdReader reader, object parent)
		{
			// Unlike the compatibility facade, no format is passed, because the strong interface
			// resolves from the reader and parent alone.
			return m_Resolver.Resolve(reader, parent);
		}


		public override bool IsPrefix(ICommonObjectIdReader leftReader, CommonObjectIdReader rightReader, object commonObject)
		{
			// Prefix detection is an optional extra interface. Without it, asking for IsPrefix
			// throws instead of returning false.
			var resolverWithPrefixDetection = m_Resolver as IStrongCommonObjectIdResolverWithPrefixDetection;
			if (resolverWithPrefixDetection == null)
				throw new NotSupportedException("Resolver " + m_Resolver.GetType().FullName + " does not implement IStrongCommonObjectIdResolverWithPrefixDetection");

			return resolverWithPrefixDetection.IsPrefix(leftReader, rightReader, commonObject);
		}


		public override bool Equals(object obj)
		{
			// Casts to StrongResolverFacade, so an UnloadableResolverFacade is equal only to
			// itself.
			if (ReferenceEquals(this, obj))
				return true;

			var other = obj as StrongResolverFacade;
			if (other == null)
				return false;

			// As in the compatibility facade, only the resolver runtime type is compared, so two
			// StrongResolverFacade instances over different objects of one resolver class are
			// equal.
			return m_Resolver.GetType() == other.m_Resolver.GetType();
		}


		public override int GetHashCode()
		{
			// Uses the resolver type only, which matches the type-only comparison in Equals.
			return m_Resolver.GetType().GetHashCode();
		}

		
		private readonly IStrongCommonObjectIdResolver m_Resolver;
	}








	/// <summary>
	/// Represents a resolver id with no usable resolver. Every Resolve returns null, so resolution
	/// stops at that segment with ResolverUnloadable, and IsPrefix throws because NullResolver
	/// lacks prefix detection.
	/// </summary>
	internal sealed class UnloadableResolverFacade : StrongResolverFacadeBase
	{
		/// <summary>
		/// The id is already known as a string, so it is wrapped in a Lazy that simply returns it,
		/// to match the base constructor.
		/// </summary>
		public UnloadableResolverFacade(string resolverId) : base(new NullResolver(), new Lazy<string>(() => resolverId))
		{
		}


		public override ResolveErrorInfo GetErrorInfo()
		{
			return new ResolveErrorInfo(ResolveErrorType.ResolverUnloadable, ResolverId);
		}


		/// <summary>
		/// Implements only the required Resolve and ignores both the reader and the parent.
		/// </summary>
		private class NullResolver : IStrongCommonObjectIdResolver
		{
			object IStrongCommonObjectIdResolver.Resolve(ICommonObjectIdReader reader, object parent)
			{
				return null;
			}
		}
	}
}
