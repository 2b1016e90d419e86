/*
 * Keeps a sorted map from service id to the feedback XML file for that id, and loads each file
 * only when its data is first asked for. An entry starts as UnreadMetaEntry, which holds only the
 * file name. GetFeedbackData opens the file through the installation meta service under
 * "FeedbackService", checks it against the embedded schema, and swaps the entry for a
 * RetrievedMetaEntry that caches the parsed data. The unload calls turn cached entries back into
 * unread ones with the same file name, so the next read parses the file again. GetFeedbackForFile
 * reads a file by path and leaves the table unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics.MetaService;

namespace Siemens.Automation.CommonServices
{
   internal class FeedbackMetaInfoTable
   {
      /// <summary>
      /// Counts distinct service ids, whether loaded or not.
      /// </summary>
      public int FilesCount => m_MetaInfoTable.Keys.Count;

      /// <summary>
      /// A new id is registered unread. For a known id, the file name changes only when the entry
      /// is already retrieved and the name differs. An entry that is still unread keeps the first
      /// file name registered for it.
      /// </summary>
      public void AddFeedbackFile(string serviceId, string filename)
      {
         if (!m_MetaInfoTable.ContainsKey(serviceId))
         {
            m_MetaInfoTable[serviceId] = new UnreadMetaEntry(filename);
         }
         else
         {
            MetaEntry metaEntry = m_MetaInfoTable[serviceId];

            if (metaEntry.Filename != filename && metaEntry as RetrievedMetaEntry != null)
            {
               m_MetaInfoTable[serviceId] = new UnreadMetaEntry(filename);
            }
         }
      }

      /// <summary>
      /// Parses a file given by path, using the same schema settings as GetFeedbackData, but
      /// neither reads nor changes the table. The first FeedbackMessages element decides the
      /// result. If that element does not parse, or no such element exists, the method returns
      /// null.
      /// </summary>
      public FeedbackData GetFeedbackForFile(string fileName)
      {
         if (fileName == null)
         {
            return null;
         }

         using (XmlReader reader = XmlReader.Create(fileName, s_ValidationSettings))
         {
            while (reader.Read())
            {
               if (reader.NodeType == XmlNodeType.Element && XmlDescriptors.FeedbackMessages.Equals(reader.Name))
               {
                  FeedbackData feedbackData = FeedbackData.InitFromXml(reader, fileName);

                  if (feedbackData == null)
                  {
                     return null;
                  }

                  feedbackData.FileSource = fileName;
                  return feedbackData;
               }
            }
         }

         return null;
      }

      public FeedbackData GetFeedbackData(string serviceId)
      {
         if (serviceId == null || m_MetaInfoTable == null || !m_MetaInfoTable.ContainsKey(serviceId))
         {
            return null;
         }

         MetaEntry metaEntry = m_MetaInfoTable[serviceId];

         // Only unread entries touch the file; a retrieved entry returns its cached data without
         // any I/O.
         if (metaEntry as UnreadMetaEntry != null)
         {
            string filename = metaEntry.Filename;
            using (IMetaAccess meta = MetaServiceFacade.InstallationMetaService.GetServiceMeta("FeedbackService"))
            {
               using (Stream stream = meta.Open(filename))
               {
                  using (XmlReader reader = XmlReader.Create(stream, s_ValidationSettings))
                  {
                     while (reader.Read())
                     {
                        if (reader.NodeType == XmlNodeType.Element && XmlDescriptors.FeedbackMessages.Equals(reader.Name))
                        {
                           FeedbackData feedbackData = FeedbackData.InitFromXml(reader, filename);

                           if (feedbackData == null)
                           {
                              return null;
                           }

                           feedbackData.FileSource = filename;
                           // Caching the data here means later calls for this id skip parsing
                           // until the id is unloaded.
                           m_MetaInfoTable[serviceId] = new RetrievedMetaEntry(feedbackData);
                           return feedbackData;
                        }
                     }
                  }
               }
            }

            // The entry stays unread when no FeedbackMessages element is found, so the next call
            // reads the file again and an unload of this id keeps its file name.
            m_MetaInfoTable[serviceId] = new UnreadMetaEntry(filename);
            return null;
         }

         // Any entry that is not unread is retrieved.
         return ((RetrievedMetaEntry)metaEntry).FeedbackData;
      }

      public void UnloadFeedbackData(string serviceId)
      {
         if (serviceId != null)
         {
            UnloadInternal(serviceId);
         }
      }

      public void UnloadAll()
      {
         // The keys are copied first because UnloadInternal writes values back into the dictionary
         // during the loop, which would invalidate an enumerator over the live key collection.
         foreach (string key in new List<string>(m_MetaInfoTable.Keys))
         {
            UnloadInternal(key);
         }
      }

      private void UnloadInternal(string serviceId)
      {
         // The parsed data is dropped but the file name is kept, so a later GetFeedbackData
         // reparses the same file.
         m_MetaInfoTable[serviceId] = new UnreadMetaEntry(m_MetaInfoTable[serviceId].Filename);
      }

      #region inner types
      private abstract class MetaEntry
      {
         public abstract string Filename { get; }
         public abstract FeedbackData FeedbackData { get; }
      }

      private sealed class UnreadMetaEntry : MetaEntry
      {
         private readonly string m_Filename;

         public UnreadMetaEntry(string filename)
         {
            // A null name is stored as "?" so that Filename never returns null.
            m_Filename = filename ?? "?";
         }

         public override string Filename => m_Filename;

         public override FeedbackData FeedbackData => null;
      }

      private sealed class RetrievedMetaEntry : MetaEntry
      {
         private readonly FeedbackData m_FeedbackData;

         public RetrievedMetaEntry(FeedbackData feedbackData)
         {
            m_FeedbackData = feedbackData;
         }

         public override FeedbackData FeedbackData => m_FeedbackData;

         /// <summary>
         /// The file name comes from the data's FileSource, which GetFeedbackData sets to the read
         /// file name before it builds this entry, so unloading restores the same name.
         /// </summary>
         public override string Filename => m_FeedbackData.FileSource;
      }
      #endregion

      #region private fields
      /// <summary>
      /// With the ordinal comparer, ids are matched case-sensitively and kept in ordinal order.
      /// </summary>
      private readonly SortedDictionary<string, MetaEntry> m_MetaInfoTable = new SortedDictionary<string, MetaEntry>(StringComparer.Ordinal);
      #endregion

      static FeedbackMetaInfoTable()
      {
         // configure validation of XML
         s_ValidationSettings = Basics.Xml.SecureXmlReaderSettings.CreateXmlReaderSettings();
         s_ValidationSettings.ValidationType = ValidationType.Schema;
         s_ValidationSettings.IgnoreWhitespace = true;

         // The schema is taken from an embedded resource; if the resource is absent, no schema is
         // added and reads go on with the other settings.
         using (Stream stream = typeof(FeedbackMetaInfoTable).Assembly.GetManifestResourceStream("Siemens.Automation.Basics._Feedback.Automation-CommonServices-Feedback-v11.xsd"))
         {
            if (stream != null)
            {
               s_ValidationSettings.Schemas.Add(null, new XmlTextReader(stream));
            }
         }
      }

      private static readonly XmlReaderSettings s_ValidationSettings; // holding the validation schema
   }
}
