/*
 * Loads the event proxy meta lazily, caches it for the process and serves it filtered by a working
 * context's environment. GetMeta reads every file on the first call under a lock. ReadMeta turns
 * each EventProxy element into one definition, paired with each environment it names.
 * GetMetaForContext keeps the pairs of the context's environment in the order they were read.
 * GetEventProxyDefinitions lets each new T accept or reject a base definition, copies it in and
 * groups the results by event name. One base definition instance serves every environment it
 * lists, and the base Initialize takes over its hint, target and filter collection objects.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;

namespace Siemens.Welrator.Hmi.Utah.Common.Base
{
    /// <summary>
    /// Reads the event proxy meta, every *.xml in the installation's Data\Hmi\EventProxies folder,
    /// once per process, and builds the event proxy definitions of a working context from it.
    /// Each EventProxy element names its event (EventId, EventName), its real listener
    /// (RealListenerType, RealListenerId), the environments it is used in (Environment elements)
    /// and optionally IsCoreEvent, Target and Filter type names and Hint elements (Key, Value).
    /// </summary>
    public static class EventProxyMetaHelper
    {
        #region Fields
        private const string s_MetaPattern = "*.xml";
        private static readonly object s_Lock = new object();
        private static IList<KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>> s_Meta;
        #endregion

        #region Methods
        /// <summary>
        /// Whether the meta holds event proxies for the environment of the working context.
        /// </summary>
        public static bool ExistsEventProxyMetaForContext(IWorkingContext context)
        {
            // Filters the whole cached meta on each call and throws ArgumentNullException for a
            // null context.
            return GetMetaForContext(context).Count > 0;
        }

        /// <summary>
        /// Builds the event proxy definitions of the working context, keyed by event name;
        /// definitions for the same event are chained through Next.
        /// </summary>
        public static IDictionary<string, T> GetEventProxyDefinitions<T>(IWorkingContext context)
            where T : EventProxyDefinitionBase, IEventProxyDefinition<T>, new()
        {
            IDictionary<string, T> definitions = new Dictionary<string, T>();
            foreach (EventProxyDefinitionBase baseProxy in GetMetaForContext(context))
            {
                T definition = new T();
                // T decides whether it handles this base definition; rejected ones are skipped
                // before Initialize, so they leave no entry.
                if (!definition.UseForInitialization(baseProxy))
                {
                    continue;
                }
                definition.Initialize(baseProxy);
                // Definitions for an event name already present go to the end of its Next chain:
                // with A then B for one event, the dictionary holds A and A.Next is B, in meta
                // order.
                T first;
                if (definitions.TryGetValue(definition.EventName, out first))
                {
                    T last = first;
                    while (last.Next != null)
                    {
                        last = last.Next;
                    }
                    last.Next = definition;
                }
                else
                {
                    definitions.Add(definition.EventName, definition);
                }
            }
            return definitions;
        }

        private static IList<EventProxyDefinitionBase> GetMetaForContext(IWorkingContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            List<EventProxyDefinitionBase> result = new List<EventProxyDefinitionBase>();
            foreach (KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase> entry in GetMeta())
            {
                // Only exact environment matches count, and the order in which the meta was read
                // is kept.
                if (entry.Key == context.WorkingContextEnvironment)
                {
                    result.Add(entry.Value);
                }
            }
            return result;
        }

        private static IList<KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>> GetMeta()
        {
            lock (s_Lock)
            {
                // s_Meta is set only after every file has been read, so a file that fails to load
                // leaves it null and the next call reads all files again.
                if (s_Meta == null)
                {
                    List<KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>> meta = new List<KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>>();
                    FilePath folder = FilePath.CreateFilePath(FileServiceStrategy.Installation, "Data\\Hmi\\EventProxies");
                    // A missing folder yields an empty meta, and then no context has event
                    // proxies.
                    if (FileServiceFacade.FileService.ExistsDirectory(folder))
                    {
                        foreach (FilePath file in FileServiceFacade.FileService.GetFiles(folder, s_MetaPattern))
                        {
                            ReadMeta(file, meta);
                        }
                    }
                    s_Meta = meta;
                }
                return s_Meta;
            }
        }

        private static void ReadMeta(FilePath file, IList<KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>> meta)
        {
            XmlDocument document = new XmlDocument();
            using (Stream stream = FileServiceFacade.FileService.ReadFile(file))
            using (XmlReader reader = SecureXmlReader.Create(stream, SecureXmlReaderSettings.CreateXmlReaderSettings()))
            {
                document.Load(reader);
            }
            // GetElementsByTagName searches all descendants, so EventProxy elements at any depth
            // are read.
            foreach (XmlElement element in document.DocumentElement.GetElementsByTagName("EventProxy"))
            {
                EventProxyDefinitionBase definition = new EventProxyDefinitionBase();
                definition.EventId = element.GetAttribute("EventId");
                definition.EventName = element.GetAttribute("EventName");
                // Only the exact text true sets the flag; a missing attribute reads as an empty
                // string and gives false.
                definition.IsCoreEvent = element.GetAttribute("IsCoreEvent") == "true";
                // Enum.Parse throws for a missing or unknown listener type, which stops reading
                // the meta.
                definition.RealListenerType = (RealListenerType)Enum.Parse(typeof(RealListenerType), element.GetAttribute("RealListenerType"));
                definition.RealListenerId = element.GetAttribute("RealListenerId");
                definition.Targets = ReadTexts(element, "Target");
                definition.Filter = ReadTexts(element, "Filter");
                XmlNodeList hints = element.GetElementsByTagName("Hint");
                // EventHints stays null when there are no Hint elements, and a repeated Key keeps
                // its last Value.
                if (hints.Count > 0)
                {
                    definition.EventHints = new Dictionary<string, string>();
                    foreach (XmlElement hint in hints)
                    {
                        definition.EventHints[hint.GetAttribute("Key")] = hint.GetAttribute("Value");
                    }
                }
                // The same definition instance is paired with each environment, so an element
                // without Environment children is read but never used.
                foreach (string environment in ReadTexts(element, "Environment"))
                {
                    meta.Add(new KeyValuePair<WorkingContextEnvironment, EventProxyDefinitionBase>(
                        (WorkingContextEnvironment)Enum.Parse(typeof(WorkingContextEnvironment), environment), definition));
                }
            }
        }

        private static IList<string> ReadTexts(XmlElement element, string name)
        {
            List<string> texts = new List<string>();
            foreach (XmlElement child in element.GetElementsByTagName(name))
            {
                // Trimming keeps whitespace around the text in the XML out of the type and
                // environment names.
                texts.Add(child.InnerText.Trim());
            }
            return texts;
        }
        #endregion
    }
}
