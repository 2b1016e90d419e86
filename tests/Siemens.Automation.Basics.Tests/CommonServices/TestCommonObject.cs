/*
 * Provides the object type and the resolver for the common object id tests. Every TestCommonObject
 * registers itself by name in a shared static dictionary, writes its name as its id segment and
 * returns its parent from WriteId. The resolver reads one string and looks it up in that
 * dictionary, so resolution succeeds only while the name is still registered.
 */
using System.Collections.Concurrent;
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices.CommonObjectIdService;
using Siemens.Automation.CommonServices.CommonObjectIdService.Provider;

namespace Siemens.Automation.Basics.Tests.CommonServices
{
    /// <summary>
    /// An object with a common object id: its name, resolved by <see cref="TestCommonObjectIdResolver"/>.
    /// </summary>
    internal sealed class TestCommonObject : ICommonObjectIdSupport
    {
        /// <summary>
        /// Every object of this type reports this id through ResolverDlcId.
        /// </summary>
        internal const string ResolverId = "Siemens.Automation.Basics.Tests.TestCommonObjectIdResolver";
        internal static readonly ConcurrentDictionary<string, TestCommonObject> Objects = new ConcurrentDictionary<string, TestCommonObject>();

        internal TestCommonObject(string name, TestCommonObject parent = null)
        {
            Name = name;
            Parent = parent;
            // A later object with the same name replaces the earlier one, so resolving that name
            // afterwards yields the newer object.
            Objects[name] = this;
        }

        internal string Name { get; }

        /// <summary>
        /// The object whose id segment comes before this one's, or null for a top object.
        /// </summary>
        internal TestCommonObject Parent { get; }

        public string ResolverDlcId => ResolverId;

        /// <summary>
        /// Writes the object passed in rather than this instance. The returned parent is null for a
        /// top object.
        /// </summary>
        public object WriteId(object commonObject, CommonObjectIdFormat format, ICommonObjectIdWriter writer)
        {
            writer.WriteString(((TestCommonObject)commonObject).Name);
            return ((TestCommonObject)commonObject).Parent;
        }
    }

    /// <summary>
    /// The resolver DLC of <see cref="TestCommonObject"/> (registered in tests/data/Meta/DlcManager).
    /// </summary>
    public sealed class TestCommonObjectIdResolver : IDlc, ICommonObjectIdResolver
    {
        private IWorkingContext m_WorkingContext;

        public object Resolve(CommonObjectIdFormat format, ICommonObjectIdReader reader, object parent)
        {
            // The parent argument is not used. A name missing from the dictionary leaves
            // commonObject null, and null is returned.
            TestCommonObject.Objects.TryGetValue(reader.ReadString(), out TestCommonObject commonObject);
            return commonObject;
        }

        bool IDlc.Attach(IWorkingContext workingContext)
        {
            // The context is kept only to report it through IDlc.WorkingContext, and attaching
            // always succeeds.
            m_WorkingContext = workingContext;
            return true;
        }

        void IDlc.PostAttach()
        {
        }

        void IDlc.PreDetach()
        {
        }

        void IDlc.Detach()
        {
        }

        IDlc IDlc.Clone(IWorkingContext workingContext) => null;

        PreDetachResults IDlc.CanUnload => PreDetachResults.CanClose;

        string IDlc.ClassName => nameof(TestCommonObjectIdResolver);

        IWorkingContext IDlc.WorkingContext => m_WorkingContext;
    }
}
