/*
 * Wraps a void callback delegate in a new delegate of the same type. When called, the new delegate
 * runs the callback through an ICallbackScope, but only if that scope is still alive. Create
 * validates the input and builds a ProxyClosure holding the scope, the callback, the
 * synchronization mode and an optional job id. It then binds one of the closure's generic Invoke
 * methods, chosen by parameter count, as the new delegate's target method. Calling the proxy packs
 * its arguments into an array and passes a DynamicInvoke of the original callback to
 * ExecuteIfAlive.
 */
using Siemens.Automation.ComponentConcept;
using System;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace Siemens.Automation.Basics.Online
{
    [ComponentContracts.PublicUse]
    public static class CallbackProxy
        {
            /// <summary>
            /// Marks a closure that has no job id. The public Create overload with a jobId
            /// parameter rejects this value, so it never collides with a real id.
            /// </summary>
            private const int NoJobId = -1;

            /// <summary>
            /// Collects the nine Invoke methods of ProxyClosure sorted by parameter count, so index
            /// n holds the overload with n parameters, from 0 to 8.
            /// </summary>
            private static readonly Lazy<MethodInfo[]> s_miActions =
                Lazy.Create<MethodInfo[]>(() =>
                    typeof(ProxyClosure)
                        .GetMethods()
                        .Where(m => m.Name == "Invoke")
                        .OrderBy(m => m.GetParameters().Length)
                        .ToArray(), LazyThreadSafetyMode.None);

            private sealed class ProxyClosure
            {
                private readonly ICallbackScope m_scope;
                private readonly Delegate m_delegate;
                private readonly CallbackSynchronization m_synchronization;
                private readonly int m_jobId;

                public ProxyClosure(ICallbackScope scope, Delegate d,
                    CallbackSynchronization synchronization, int jobId)
                {
                    m_scope = scope;
                    m_delegate = d;
                    m_synchronization = synchronization;
                    m_jobId = jobId;
                }

                public void Invoke()
                {
                    InvokeDelegate(new object[] { });
                }

                public void Invoke<T1>(T1 a1)
                    => InvokeDelegate(new object[] { a1 });

                public void Invoke<T1, T2>(T1 a1, T2 a2)
                    => InvokeDelegate(new object[] { a1, a2 });

                public void Invoke<T1, T2, T3>(T1 a1, T2 a2, T3 a3)
                    => InvokeDelegate(new object[] { a1, a2, a3 });

                public void Invoke<T1, T2, T3, T4>(T1 a1, T2 a2, T3 a3, T4 a4)
                    => InvokeDelegate(new object[] { a1, a2, a3, a4 });

                public void Invoke<T1, T2, T3, T4, T5>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5)
                    => InvokeDelegate(new object[] { a1, a2, a3, a4, a5 });

                public void Invoke<T1, T2, T3, T4, T5, T6>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6)
                    => InvokeDelegate(new object[] { a1, a2, a3, a4, a5, a6 });

                public void Invoke<T1, T2, T3, T4, T5, T6, T7>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7)
                    => InvokeDelegate(new object[] { a1, a2, a3, a4, a5, a6, a7 });

                public void Invoke<T1, T2, T3, T4, T5, T6, T7, T8>(T1 a1, T2 a2, T3 a3, T4 a4, T5 a5, T6 a6, T7 a7, T8 a8)
                    => InvokeDelegate(new object[] { a1, a2, a3, a4, a5, a6, a7, a8 });

                /// <summary>
                /// Every Invoke overload funnels here; the callback is not called directly but
                /// handed to the scope wrapped in an Action.
                /// </summary>
                private void InvokeDelegate(params object[] args)
                {
                    Action a = () => m_delegate.DynamicInvoke(args);

                    // Uses the ExecuteIfAlive overload that takes a job id only when the closure
                    // was created with one.
                    if (m_jobId != NoJobId)
                    {
                        m_scope.ExecuteIfAlive(m_synchronization, a, m_jobId);
                    }
                    else
                    {
                        m_scope.ExecuteIfAlive(m_synchronization, a);
                    }
                }
            }

            private static TDelegate CreateInternal<TDelegate>(ICallbackScope scope,
                TDelegate callback,
                CallbackSynchronization synchronization,
                int jobId)
                where TDelegate : class
            {
                if (scope == null) throw new ArgumentNullException(nameof(scope));

                // The generic constraint only requires a reference type, so the check that the
                // argument is a delegate has to happen at run time.
                if (!(callback is Delegate d))
                {
                    throw new ArgumentException("Must be of type Delegate", nameof(callback));
                }

                // Only void callbacks fit, because every Invoke overload returns void and
                // CreateDelegate needs matching return types.
                if (d.Method.ReturnType != typeof(void))
                {
                    throw new ArgumentException("Delegate must have return type void", nameof(callback));
                }

                var closure = new ProxyClosure(scope, d, synchronization, jobId);
                var argTypes = d.Method.GetParameters().Select(i => i.ParameterType).ToArray();
                // An Action<int, string> gives argTypes [int, string] and selects Invoke<T1, T2>
                // at index 2. A delegate with more than eight parameters indexes past the array
                // and throws IndexOutOfRangeException.
                var m = s_miActions.Value[argTypes.Length];

                if (argTypes.Length > 0)
                {
                   // Closes the generic method over the callback's own parameter types, for
                   // example Invoke<int, string>, so its signature matches the delegate type.
                   m = m.MakeGenericMethod(argTypes);
                }

                // Binds the closure as the target, so the result has the callback's delegate type
                // and holds references to the scope and the callback.
                return Delegate.CreateDelegate(d.GetType(), closure, m) as TDelegate;
            }

            public static TDelegate Create<TDelegate>(
                ICallbackScope scope,
                TDelegate callback,
                CallbackSynchronization synchronization,
                int jobId)
                where TDelegate : class
            {
                if (jobId == NoJobId)
                {
                    throw new ArgumentOutOfRangeException(nameof(jobId));
                }

                return CreateInternal(scope, callback, synchronization, jobId);
            }

            /// <summary>
            /// Builds a proxy without a job id, so ExecuteIfAlive is later called without one.
            /// </summary>
            public static TDelegate Create<TDelegate>(
                ICallbackScope scope,
                TDelegate callback,
                CallbackSynchronization synchronization)
                where TDelegate : class
            {
                return CreateInternal(scope, callback, synchronization, NoJobId);
            }
        }
}
