using System.Collections.Generic;

namespace Siemens.Automation.Basics
{
    /// <summary>
    /// <para>This interface defines a common component to store creation and caching informations about
    /// <see cref="IDlc"/> objects. It abstracts from the special technolgy of loading a component before the
    /// <see cref="IDlc.Attach"/> method is called and tells what types of components exist depending on how
    /// they are cached or how single or global they have to be per instance.</para>
    /// <para>Components with the mode <see cref="DlcMode.SingletonNever">DlcMode.SingletonNever</see> are never cached/remembered in the environment
    /// and each <see cref="IDlcManager.Load">IDlcManager.Load</see> creates a new component. Dependent objects of this
    /// component will never share objects created by the same factory, since the factory won't be instatiated to
    /// create those objects. This kind of <see cref="IDlc">IDlc</see> can't be <see cref="IDlc.Clone">cloned</see>.</para>
    /// <para><see cref="DlcMode.SingletonGlobal">DlcMode.SingletonGlobal</see> components are per working context singletons. This means the factory of the component
    /// is required to be instantiate only once in a step. This component may be <see cref="IDlc.Clone">cloned</see> in a new
    /// working context.</para>
    /// <para>A third mode is <see cref="DlcMode.SingletonContext">DlcMode.SingletonContext</see>. Those components behave exactly like DlcMode.SingletonGlobal if they are used
    /// within the same working context tree. If they are to be attached to an independent working context if won't
    /// be <see cref="IDlc.Clone">cloned</see> but instantiated again using their factory.</para>
    /// <para>Implementers of this interface may use this information to make components in <see cref="DlcMode.SingletonGlobal">DlcMode.SingletonGlobal</see> or
    /// <see cref="DlcMode.SingletonContext">DlcMode.SingletonContext</see>
    /// independently of the current working context, the <see cref="IDlc"/> originates from by just making them
    /// singletons per application instance.</para>
    /// </summary>
    internal interface IDlcContainer
    {
        /// <summary>
        /// Enumerates all <see cref="DlcInfo"/> objects describing components which mode property is
        /// <see cref="DlcMode.SingletonNever">DlcMode.SingletonNever</see>.
        /// </summary>
        IEnumerable<DlcInfo> NonSingletons { get; }

        /// <summary>
        /// Enumerates all <see cref="DlcInfo"/> objects describing components which mode property is
        /// <see cref="DlcMode.SingletonContext">DlcMode.SingletonContext</see>.
        /// </summary>
        IEnumerable<DlcInfo> WorkingContextSingletons { get; }

        /// <summary>
        /// Enumerates all <see cref="DlcInfo"/> objects describing components which mode property is
        /// <see cref="DlcMode.SingletonGlobal">DlcMode.SingletonGlobal</see>.
        /// </summary>
        IEnumerable<DlcInfo> GlobalSingletons { get; }
    }
}
