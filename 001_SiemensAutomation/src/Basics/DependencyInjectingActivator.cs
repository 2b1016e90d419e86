/*
 * Creates instances of arbitrary types by choosing a constructor and filling its parameters from
 * an IResolver. Activate marks the type in the recursion detector, takes the constructor from a
 * per-type cache or selects one, resolves each parameter and invokes the constructor. Selection
 * takes the single InjectAttribute constructor if there is one; otherwise constructor groups are
 * tried from the largest parameter count down. Generic holder classes turn each runtime parameter
 * Type into a call of Get<T> or GetAll<T>, optionally wrapped in Lazy<T>.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Siemens.Automation.Basics.Collections.Generic;

namespace Siemens.Automation.Basics
{

    internal sealed class DependencyInjectingActivator : IActivationStrategy
    {

        private readonly IResolver m_DependencyResolver;

        /// <summary>
        /// Filled per type on first use by GetConstructorForInjection and emptied only by Reset.
        /// </summary>
        private readonly Dictionary<Type, ConstructorInfo> m_ConstructorCache;

        private readonly CircularRecursionDetector m_CircularRecursionDetector;

        public DependencyInjectingActivator(IResolver dependencyResolver)
        {
            m_DependencyResolver = dependencyResolver ?? throw new ArgumentNullException("dependencyResolver");

            m_ConstructorCache = new Dictionary<Type, ConstructorInfo>();

            m_CircularRecursionDetector = new CircularRecursionDetector();
        }

        public object Activate(Type type)
        {
            // Parameters are resolved inside the scope, so any nested activation they trigger sees
            // this type as still in progress; disposal removes it even when resolution or
            // construction throws.
            using (m_CircularRecursionDetector.StartResolving(type))
            {
                ConstructorInfo constructorInfo = GetConstructorForInjection(type);
                object[] parameterInstances = ResolveConstructorParameters(type, constructorInfo);
                // Only the constructor call itself is rewrapped as DlcManagerInitException;
                // selection and parameter failures surface as DlcManagerException. Exceptions
                // thrown by the constructor arrive here wrapped by reflection in
                // TargetInvocationException.
                try
                {
                    return constructorInfo.Invoke(parameterInstances);
                }
                catch (Exception e)
                {
                    throw new DlcManagerInitException(String.Format("Instantiating type {0} failed.", type), e);
                }
            }
        }

        /// <summary>
        /// Selection probes the resolver, so after clearing, the next Activate of each type selects
        /// again against what the resolver can serve at that time.
        /// </summary>
        public void Reset()
        {
            m_ConstructorCache.Clear();
        }

        private ConstructorInfo GetConstructorForInjection(Type type)
        {
            ConstructorInfo constructorInfo;
            // A failed selection throws before Add, so nothing is cached and the next call
            // retries.
            if (!m_ConstructorCache.TryGetValue(type, out constructorInfo))
            {
                constructorInfo = FindConstructorForInjection(type);
                m_ConstructorCache.Add(type, constructorInfo);
            }
            return constructorInfo;
        }

        private ConstructorInfo FindConstructorForInjection(Type type)
        {
            // Non-public constructors are candidates too.
            ICollection<ConstructorInfo> constructorInfos = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).ToList();
            
            ConstructorInfo result = FindConstructorForInjection(type, constructorInfos);
            if (result == null)
            {
                throw new DlcManagerException(String.Format("No appropriate c'tor found for type {0}. Add bindings to resolve parameters or specify a default c'tor on {1}.", type, type.Name));
            }
            
            return result;
        }

        private ConstructorInfo FindConstructorForInjection(Type type, ICollection<ConstructorInfo> constructorInfos)
        {
            // An InjectAttribute constructor wins without any check that its parameters resolve;
            // only when there is none does the count-based search run.
            return FindSingleConstructorWithInjectAttribute(type, constructorInfos)
                ?? FindConstructorWithMostResolvableParametersOrDefault(type, constructorInfos);
        }

        private static ConstructorInfo FindSingleConstructorWithInjectAttribute(Type type, IEnumerable<ConstructorInfo> constructorInfos)
        {
            ICollection<ConstructorInfo> constructorInfosWithInjectAttribute = FindConstructorsWithInjectAttribute(constructorInfos);
            // Marking two constructors is an error regardless of their parameters.
            if (constructorInfosWithInjectAttribute.Count > 1)
            {
                throw new DlcManagerException(string.Format("Apply InjectAttribute to only one c'tor of '{0}'", type));
            }

            return constructorInfosWithInjectAttribute.FirstOrDefault();
        }

        private static ICollection<ConstructorInfo> FindConstructorsWithInjectAttribute(IEnumerable<ConstructorInfo> constructorInfos)
        {
            return constructorInfos.Where(ci => ci.GetCustomAttribute<InjectAttribute>() != null).ToList();
        }

        private ConstructorInfo FindConstructorWithMostResolvableParametersOrDefault(Type type, IEnumerable<ConstructorInfo> constructorInfos)
        {
            ConstructorSorter sorter = new ConstructorSorter(constructorInfos);
            return FindConstructorWithMostResolvableParametersOrDefault(type, sorter);
        }

        private ConstructorInfo FindConstructorWithMostResolvableParametersOrDefault(Type type, ConstructorSorter sorter)
        {
            // Counts arrive in descending order and the query is lazy, so FirstOrDefault stops at
            // the first count that yields a constructor and smaller counts are never probed.
            // Example: constructors (), (IFoo) and (IFoo, IBar) with IBar unresolvable give counts
            // 2, 1, 0; count 2 yields null and count 1 returns (IFoo). Null overall makes
            // FindConstructorForInjection throw.
            return sorter.GetDistinctParameterCounts()
                .Select(parameterCount => FindOneConstructorWithResolvableParameters(type, sorter, parameterCount))
                .FirstOrDefault(constructorInfo => constructorInfo != null);
        }

        private ConstructorInfo FindOneConstructorWithResolvableParameters(Type type, ConstructorSorter sorter, int parameterCount)
        {
            ICollection<ConstructorInfo> constructorInfosWithAllResolvableParameters =
                FindConstructorsWithResolvableParameters(sorter, parameterCount);
            // Only constructors whose parameters all resolve are returned, so null here means no
            // constructor of this count can be served and the next smaller count is tried.
            if (constructorInfosWithAllResolvableParameters.Count == 0)
            {
                return null;
            }
            // Two resolvable constructors with the same parameter count are ambiguous and throw
            // even if a smaller count would have had a single candidate.
            if (constructorInfosWithAllResolvableParameters.Count > 1)
            {
                throw new DlcManagerException(string.Format("Too much c'tors with {0} parameters on class {1} to choose from. ", 
                    parameterCount, type) + "Use InjectAttribute to mark c'tor to use for dependency injection.");
            }
            return constructorInfosWithAllResolvableParameters.First();
        }

        private ICollection<ConstructorInfo> FindConstructorsWithResolvableParameters(ConstructorSorter sorter, int parameterCount)
        {
            // All stops at the first parameter that fails, so the later parameters of that
            // constructor are not probed.
            return sorter.GetConstructorsWithParameterCount(parameterCount)
                .Where(constructorInfo => constructorInfo.GetParameters().All(CanResolveConstructorParameter)).ToList();
        }

        /// <summary>
        /// Probing performs a real resolution and discards the result, so on a cache miss each
        /// parameter of the chosen constructor is resolved here and again in
        /// ResolveConstructorParameters. Only DlcManagerException counts as unresolvable; any other
        /// exception escapes constructor selection.
        /// </summary>
        private bool CanResolveConstructorParameter(ParameterInfo parameterInfo)
        {
            try
            {
                ResolveConstructorParameter(parameterInfo);
                return true;
            }
            catch (DlcManagerException)
            {
                return false;
            }
        }

        private object[] ResolveConstructorParameters(Type type, ConstructorInfo constructorInfo)
        {
            ParameterInfo[] parameterInfos = constructorInfo.GetParameters();
            object[] parameterInstances = new object[parameterInfos.Length];
            // Parameters are resolved in declaration order, and the first failure stops the loop;
            // it is rewrapped with the parameter name and owning type, and the inner message is
            // kept.
            for (int index = 0; index < parameterInfos.Length; ++index)
            {
                ParameterInfo parameterInfo = parameterInfos[index];
                try
                {
                    parameterInstances[index] = ResolveConstructorParameter(parameterInfo);
                }
                catch (DlcManagerException e)
                {
                    throw new DlcManagerException(
                        string.Format("Resolving constructor parameter '{0}' of type '{1}' failed: {2}", 
                        parameterInfo.Name, type, e.Message), e);
                }
            }
            return parameterInstances;
        }

        private object ResolveConstructorParameter(ParameterInfo parameterInfo)
        {
            Type parameterType = parameterInfo.ParameterType;
            // Only the exact generic definitions listed below get special handling; other generic
            // types, such as List<T>, fall through to a plain Get.
            if (parameterType.IsGenericType)
            {
                Type genericTypeDefinition = parameterType.GetGenericTypeDefinition();
                if (genericTypeDefinition == typeof(IEnumerable<>)
                    || genericTypeDefinition == typeof(IReadOnlyCollection<>)
                    || genericTypeDefinition == typeof(IReadOnlyList<>))
                {
                    // Collections always use GetAll<T>, and a ServiceIdAttribute on the parameter
                    // is ignored here.
                    return CollectionDependency.Create(GetItemType(parameterType), m_DependencyResolver);
                }
                else if (genericTypeDefinition == typeof(Lazy<>))
                {
                    // The Lazy is built without calling the resolver, so a Lazy parameter passes
                    // the resolvability probe without the service being looked up; a missing
                    // service shows only when Value is read.
                    Type itemType = GetItemType(parameterType);
                    string serviceId = GetServiceId(parameterInfo);
                    return serviceId == null
                        ? LazyDependency.Create(itemType, m_DependencyResolver)
                        : LazyDependency.Create(itemType, m_DependencyResolver, serviceId);
                }
            }

            {
                // The bare block lets this serviceId reuse the name declared in the Lazy branch; a
                // null id selects the unnamed Get<T> overload.
                string serviceId = GetServiceId(parameterInfo);
                return serviceId == null 
                    ? Dependency.Create(parameterType, m_DependencyResolver)
                    : Dependency.Create(parameterType, m_DependencyResolver, serviceId);
            }
        }

        private static string GetServiceId(ParameterInfo parameterInfo)
        {
            // Returns the first ServiceIdAttribute's constructor argument as a string, or null
            // when the parameter has none; Single throws if that attribute carries anything other
            // than one constructor argument.
            return parameterInfo.CustomAttributes
                .Where(customAttribute => customAttribute.AttributeType == typeof(ServiceIdAttribute))
                .Select(customAttribute => customAttribute.ConstructorArguments.Single().Value.ToString())
                .FirstOrDefault();
        }

        private static Type GetItemType(Type parameterType)
        {
            // Every type routed here has exactly one generic argument, so Single cannot fail.
            return parameterType.GetGenericArguments().Single();
        }

        /// <summary>
        /// Bridges a runtime Type to the generic Get&lt;T&gt; call by constructing Holder&lt;T&gt;
        /// through reflection. The class constraint on Holder&lt;T&gt; means a value-type parameter
        /// makes MakeGenericType throw ArgumentException, which the resolvability probe does not
        /// catch.
        /// </summary>
        private static class Dependency
        {
            public static object Create(Type type, IResolver resolver)
            {
                return CreateHolder(type, resolver).CreateInstance();
            }

            public static object Create(Type type, IResolver resolver, string serviceId)
            {
                return CreateHolder(type, resolver).CreateInstance(serviceId);
            }

            private static Holder CreateHolder(Type type, IResolver resolver)
            {
                return (Holder)Activator.CreateInstance(typeof(Holder<>).MakeGenericType(type), resolver);
            }

            private sealed class Holder<T> : Holder
                where T : class
            {
                private readonly IResolver m_Resolver;

                public Holder(IResolver resolver)
                {
                    m_Resolver = resolver;
                }

                public override object CreateInstance()
                {
                    return m_Resolver.Get<T>();
                }

                public override object CreateInstance(string serviceId)
                {
                    return m_Resolver.Get<T>(serviceId);
                }
            }
        }

        private static class CollectionDependency
        {
            public static object Create(Type type, IResolver resolver)
            {
                // Uses the same reflection bridge as Dependency, but for GetAll<T>; BaseHolder
                // suffices because collections take no service id.
                BaseHolder holder = (BaseHolder)Activator.CreateInstance(typeof(Holder<>).MakeGenericType(type), resolver);
                return holder.CreateInstance();
            }

            private sealed class Holder<T> : BaseHolder
                where T : class
            {
                private readonly IResolver m_Resolver;

                public Holder(IResolver resolver)
                {
                    m_Resolver = resolver;
                }

                public override object CreateInstance()
                {
                    return m_Resolver.GetAll<T>();
                }
            }
        }

        private static class LazyDependency
        {
            public static object Create(Type type, IResolver resolver)
            {
                return CreateHolder(type, resolver).CreateInstance();
            }

            public static object Create(Type type, IResolver resolver, string serviceId)
            {
                return CreateHolder(type, resolver).CreateInstance(serviceId);
            }

            private static Holder CreateHolder(Type type, IResolver resolver)
            {
                return (Holder)Activator.CreateInstance(typeof(Holder<>).MakeGenericType(type), resolver);
            }

            private sealed class Holder<T> : Holder
                where T : class
            {
                private readonly IResolver m_Resolver;

                public Holder(IResolver resolver)
                {
                    m_Resolver = resolver;
                }

                public override object CreateInstance()
                {
                    return new Lazy<T>(m_Resolver.Get<T>);
                }

                public override object CreateInstance(string serviceId)
                {
                    // The closure captures serviceId, so the named lookup runs on the first Value
                    // access.
                    return new Lazy<T>(() => m_Resolver.Get<T>(serviceId));
                }
            }
        }

        /// <summary>
        /// Groups constructors by parameter count so that selection can walk the counts from
        /// largest to smallest.
        /// </summary>
        private class ConstructorSorter
        {
            private ICollection<int> ParameterCounts { get; set; }

            private IDictionary<int, ICollection<ConstructorInfo>> Buckets { get; }

            public ConstructorSorter(IEnumerable<ConstructorInfo> constructorInfos)
            {
                if (constructorInfos == null) throw new ArgumentNullException(nameof(constructorInfos));
                Buckets = new PEDictionary<int, ICollection<ConstructorInfo>>();
                AddConstructors(constructorInfos);
            }

            public IEnumerable<int> GetDistinctParameterCounts()
            {
                return ParameterCounts ?? Array.Empty<int>();
            }

            public IEnumerable<ConstructorInfo> GetConstructorsWithParameterCount(int parameterCount)
            {
                return Buckets.TryGetValue(parameterCount, out ICollection<ConstructorInfo> constructorInfos)
                    ? constructorInfos
                    : Array.Empty<ConstructorInfo>();
            }

            private void AddConstructors(IEnumerable<ConstructorInfo> constructorInfos)
            {
                foreach (ConstructorInfo constructorInfo in constructorInfos)
                {
                    AddConstructor(constructorInfo);
                }
                CreateParameterCountSet();
            }

            private void AddConstructor(ConstructorInfo constructorInfo)
            {
                int parameterCount = constructorInfo.GetParameters().Length;
                if (!Buckets.TryGetValue(parameterCount, out ICollection<ConstructorInfo> constructorInfosWithParameterCount))
                {
                    constructorInfosWithParameterCount = new List<ConstructorInfo>();
                    Buckets.Add(parameterCount, constructorInfosWithParameterCount);
                }
                constructorInfosWithParameterCount.Add(constructorInfo);
            }

            private void CreateParameterCountSet()
            {
                // SortedSet removes duplicate counts and sorts them ascending, and reversing gives
                // the descending order that selection needs. Example: constructors with 0, 2, 2
                // and 3 parameters give 3, 2, 0.
                ParameterCounts = new SortedSet<int>(Buckets.Keys).Reverse().ToList();
            }

        }

        /// <summary>
        /// CollectionDependency holders need only this parameterless CreateInstance; Holder adds
        /// the service-id overload for Dependency and LazyDependency.
        /// </summary>
        private abstract class BaseHolder
        {
            public abstract object CreateInstance();
        }

        private abstract class Holder : BaseHolder
        {
            public abstract object CreateInstance(string serviceId);
        }

    }
}
