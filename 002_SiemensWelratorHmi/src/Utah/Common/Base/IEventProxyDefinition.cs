namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// An event proxy definition built from the event proxy meta; definitions for the same event
    /// are chained through Next.
    /// </summary>
    /// <typeparam name="T">The definition type itself.</typeparam>
    public interface IEventProxyDefinition<T> where T : EventProxyDefinitionBase
    {
        T Next { get; set; }

        void Initialize(EventProxyDefinitionBase baseProxy);

        bool UseForInitialization(EventProxyDefinitionBase baseProxy);
    }
}
