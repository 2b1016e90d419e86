using System.Diagnostics.CodeAnalysis;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// ConditionedInfo is a generic utility container for constructing delegate 
    /// (e.g. the ConditionedBrowsingFilter) results that are in charge of passing 
    /// both the generic Info and the (optional but at all recommended) output parameter
    /// for indicating that the filter was engaged by a dependency (e.g. a device 
    /// for which the softlink was browsed or some other depending object).
    /// The device proxy is optional so that some other dependency being engaged 
    /// can be supported also.
    /// The dependency type passed as the second type argument will later have to be cast 
    /// back at the sender side to work with the type.
    /// </summary>
    public class ConditionedInfo<T, U> where U : class
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConditionedInfo&lt;T,U&gt;"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="deviceProxyInfo">The device proxy information.</param>
        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public ConditionedInfo(T info, U deviceProxyInfo)
        {
            // Info and Dependency are only set here; the private setters keep an instance
            // unchanged after construction.
            this.Info = info;
            this.Dependency = deviceProxyInfo;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is conditioned.
        /// </summary>
        /// <value><c>true</c> if this instance is conditioned; otherwise, <c>false</c>.</value>
        public bool IsConditioned
        {
            // Whether an instance is conditioned is decided by the dependency alone: a null
            // dependency means unconditioned, whatever Info holds.
            get { return null != this.Dependency; }
        }

        /// <summary>
        /// The actual info provided
        /// </summary>
        public T Info { get; private set; }

        /// <summary>
        /// Contains the device proxy info if conditioned
        /// At the sender side this must be cast back to the corresponding proxy type.
        /// </summary>
        public U Dependency { get; private set; }
    }
}
