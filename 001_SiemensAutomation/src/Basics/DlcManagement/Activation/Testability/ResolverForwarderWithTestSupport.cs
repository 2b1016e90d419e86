/*
 * Routes every IResolver lookup to one current target, which starts as the resolver given at
 * construction and can be swapped once for a test resolver through ICanReplaceResolver. Get,
 * TryGet and GetAll calls read m_Forwardee at call time, so a replacement affects all later
 * lookups while the first resolver stays reachable through OriginalResolver.
 */
using System;
using System.Collections.Generic;

namespace Siemens.Automation.Basics.DlcManagement.Activation.Testability {
    /// <summary>
    /// A resolver that forwards all calls to another implementation of IResolver
    /// that can be replaced during tests.
    /// </summary>
    internal sealed class ResolverForwarderWithTestSupport : IResolver, ICanReplaceResolver {
        /// <summary>
        /// Current target of every forwarded call; it is set to the original in the constructor and
        /// to the test resolver by ReplaceWith.
        /// </summary>
        private IResolver m_Forwardee;
        /// <summary>
        /// Stays null until ReplaceWith succeeds; a non-null value is what makes a second
        /// ReplaceWith throw.
        /// </summary>
        private IResolver m_ReplacedResolver;
        private readonly IResolver m_OriginalResolver;

        /// <summary>
        /// Constructs a new ResolverForwarderWithTestSupport with the original
        /// resolverImplementation.
        /// </summary>
        /// <param name="resolverImplementation"></param>
        public ResolverForwarderWithTestSupport(IResolver resolverImplementation) {
            // Rejecting null here keeps m_Forwardee non-null, since the forwarding members
            // dereference it without a check.
            if (resolverImplementation == null) {
                throw new ArgumentNullException("resolverImplementation");
            }
            m_OriginalResolver = resolverImplementation;
            m_Forwardee = resolverImplementation;
        }


        #region IResolver Members

        T IResolver.Get<T>() {
            return m_Forwardee.Get<T>();
        }

        bool IResolver.TryGet<T>(out T service) {
            return m_Forwardee.TryGet(out service);
        }

        T IResolver.Get<T>(string serviceId) {
            return m_Forwardee.Get<T>(serviceId);
        }

        bool IResolver.TryGet<T>(string serviceId, out T service) {
            return m_Forwardee.TryGet(serviceId, out service);
        }

        IReadOnlyList<T> IResolver.GetAll<T>() {
            return m_Forwardee.GetAll<T>();
        }

        #endregion

        #region ICanReplaceResolver Members

        void ICanReplaceResolver.ReplaceWith(IResolver resolverForTest) {
            if (resolverForTest == null) {
                throw new ArgumentNullException("resolverForTest");
            }
            // Only one replacement is allowed, and nothing here sets m_Forwardee back to the
            // original afterwards.
            if (m_ReplacedResolver != null) {
                throw new InvalidOperationException("Multiple replacement not supported. 'ReplaceWith' can only be called once.");
            }
            m_ReplacedResolver = resolverForTest;
            m_Forwardee = resolverForTest;
        }

        IResolver ICanReplaceResolver.OriginalResolver {
            get {
                return m_OriginalResolver;
            }
        }

        IResolver ICanReplaceResolver.ReplacedResolver {
            get {
                return m_ReplacedResolver;
            }
        }

        #endregion

    }
}
