/*
 * Writes informational ETW events for meta access lifetime, stream opening, stream read progress
 * and file reads, all through one shared EventSource instance. Each public [NonEvent] method first
 * asks IsEnabledInformational about its keyword. It then turns nulls and objects into strings or
 * ints, and only after that calls a private [Event] method that hands the values to WriteEvent.
 * The internal EnableEventSource flag can silence every event even while a listener is attached.
 */
using Siemens.Automation.Basics.IO;
using Siemens.Automation.Basics.FileService;
using System.Diagnostics.Tracing;

namespace Siemens.Automation.Basics.MetaService.Private
{
    [EventSource(Name = "Siemens-Automation-Basics-MetaService")]
    internal sealed class MetaServiceEventSource : EventSource, IMetaServiceEventSourceLogger
    {
        /// <summary>
        /// Returns the single instance created in m_Log's initializer; all logging in this type
        /// goes through it.
        /// </summary>
        internal static MetaServiceEventSource Log { get { return m_Log; } }

        /// <summary>
        /// Keyword values are separate bits so a listener can enable any combination, such as 0x3
        /// for meta access and platform stream events together.
        /// </summary>
        public static class Keywords
        {
            public const EventKeywords MetaAccess = (EventKeywords)0x1;
            public const EventKeywords PlatformStream = (EventKeywords)0x2;
            public const EventKeywords FileService = (EventKeywords)0x4;
        }

        /// <summary>
        /// Each task value also serves as the event id of its matching [Event] method, so the ids
        /// run from 1 to 7 and must stay unique.
        /// </summary>
        public static class Tasks
        {
            public const EventTask CreateMetaAccess = (EventTask)0x1;
            public const EventTask DisposeMetaAccess = (EventTask)0x2;
            public const EventTask OpenStream = (EventTask)0x3;
            public const EventTask BeginReadStream = (EventTask)0x4;
            public const EventTask EndReadStream = (EventTask)0x5;
            public const EventTask BeginReadFile = (EventTask)0x6;
            public const EventTask EndReadFile = (EventTask)0x7;
        }

        private static MetaServiceEventSource m_Log = new MetaServiceEventSource();


        /// <summary>
        /// Only code in this assembly can switch events off; the getter is private and is read only
        /// by IsEnabledInformational. Defaults to true.
        /// </summary>
        internal bool EnableEventSource { private get; set; } = true;


        /// <summary>
        /// Checks the keyword before calling the event method, so no event work is done when nobody
        /// listens; a null name is logged as an empty string.
        /// </summary>
        [NonEvent]
        public void CreateMetaAccess(string serviceName)
        {
            if (IsEnabledInformational(Keywords.MetaAccess))
            {
                MetaAccessCreated(serviceName ?? string.Empty);
            }
        }

        /// <summary>
        /// The message "{0}" makes the service name the whole formatted event text.
        /// </summary>
        [Event(eventId: (int)Tasks.CreateMetaAccess,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.CreateMetaAccess,
               Keywords = Keywords.MetaAccess)]
        private void MetaAccessCreated(string serviceName)
        {
            WriteEvent((int)Tasks.CreateMetaAccess, serviceName);
        }


        [NonEvent]
        public void DisposeMetaAccess(string serviceName)
        {
            if (IsEnabledInformational(Keywords.MetaAccess))
            {
                MetaAccessDisposed(serviceName ?? string.Empty);
            }
        }

        [Event(eventId: (int)Tasks.DisposeMetaAccess,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.DisposeMetaAccess,
               Keywords = Keywords.MetaAccess)]
        private void MetaAccessDisposed(string serviceName)
        {
            WriteEvent((int)Tasks.DisposeMetaAccess, serviceName);
        }


        [NonEvent]
        public void OpenStream(string fileName, PlatformStream openedStream)
        {
            // Stream opening is filed under the MetaAccess keyword, not PlatformStream, so a
            // listener that enables only PlatformStream does not see it.
            if (IsEnabledInformational(Keywords.MetaAccess))
            {
                // Only the stream's hash code is logged as an identifier, or 0 when no stream was
                // opened. For example, a null stream for file "a.xml" is logged as "a.xml - 0".
                OpenStream(fileName ?? string.Empty, openedStream != null ? openedStream.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Overload of the public OpenStream, told apart by its int second parameter; this is the
        /// method ETW treats as the event definition.
        /// </summary>
        [Event(eventId: (int)Tasks.OpenStream,
               Message = "{0} - {1}",
               Level = EventLevel.Informational,
               Task = Tasks.OpenStream,
               Keywords = Keywords.MetaAccess)]
        private void OpenStream(string fileName, int openedStream)
        {
            WriteEvent((int)Tasks.OpenStream, fileName, openedStream);
        }


        /// <summary>
        /// Begin and end are separate events that carry the same count, so a listener can pair them
        /// to see how long each read took.
        /// </summary>
        [NonEvent]
        public void BeginReadPlatformStream(int count)
        {
            if (IsEnabledInformational(Keywords.PlatformStream))
            {
                BeginReadStream(count);
            }
        }

        [NonEvent]
        public void EndReadPlatformStream(int count)
        {
            if (IsEnabledInformational(Keywords.PlatformStream))
            {
                EndReadStream(count);
            }
        }


        [Event(eventId: (int)Tasks.BeginReadStream,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.BeginReadStream,
               Keywords = Keywords.PlatformStream)]
        private void BeginReadStream(int count)
        {
            WriteEvent((int)Tasks.BeginReadStream, count);
        }

        [Event(eventId: (int)Tasks.EndReadStream,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.EndReadStream,
               Keywords = Keywords.PlatformStream)]
        private void EndReadStream(int count)
        {
            WriteEvent((int)Tasks.EndReadStream, count);
        }


        /// <summary>
        /// Logs the path relative to its root; a null FilePath or a null RelativePath becomes an
        /// empty string.
        /// </summary>
        [NonEvent]
        public void BeginReadFile(FilePath relativeFilePath)
        {
            if (IsEnabledInformational(Keywords.FileService))
            {
                BeginReadFile(relativeFilePath?.RelativePath ?? string.Empty);
            }
        }

        [NonEvent]
        public void EndReadFile(FilePath relativeFilePath)
        {
            if (IsEnabledInformational(Keywords.FileService))
            {
                EndReadFile(relativeFilePath?.RelativePath ?? string.Empty);
            }
        }


        [Event(eventId: (int)Tasks.BeginReadFile,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.BeginReadFile,
               Keywords = Keywords.FileService)]
        private void BeginReadFile(string relativeFilePath)
        {
            WriteEvent((int)Tasks.BeginReadFile, relativeFilePath);
        }

        [Event(eventId: (int)Tasks.EndReadFile,
               Message = "{0}",
               Level = EventLevel.Informational,
               Task = Tasks.EndReadFile,
               Keywords = Keywords.FileService)]
        private void EndReadFile(string relativeFilePath)
        {
            WriteEvent((int)Tasks.EndReadFile, relativeFilePath);
        }


        /// <summary>
        /// True only when three things hold: the internal flag is set, some listener is attached,
        /// and that listener asked for Informational or a more verbose level with this keyword. A
        /// listener at Warning level, for example, gets nothing.
        /// </summary>
        private bool IsEnabledInformational(EventKeywords keyword)
        {
            return EnableEventSource && IsEnabled() && IsEnabled(EventLevel.Informational, keyword);
        }
    }
}
