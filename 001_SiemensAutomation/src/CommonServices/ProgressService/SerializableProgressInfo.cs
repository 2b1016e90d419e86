/*
 * Wraps a progress message definition so it can be serialized field by field under string keys and
 * rebuilt on the other side. Writing stores the scalar properties, then a success-message flag
 * followed by its three values when present. After that come a count and, for each alternate
 * message, one key and two texts, with the index built into each key name. The deserialization
 * constructor reads the same keys in the same way, so any change to a key or a type must be made
 * in both methods together.
 */
using System;
using System.Runtime.Serialization;
using Siemens.Automation.CommonServices.FeedbackService.Private;

namespace Siemens.Automation.CommonServices.ProgressService
{
    [Serializable]
    internal class SerializableProgressInfo : ISerializable
    {
        #region Construction

        /// <summary>
        /// Null is rejected so that Info is never null for instances built through this
        /// constructor.
        /// </summary>
        public SerializableProgressInfo(ProgressInfo info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            Info = info;
        }
        
        #endregion

        public ProgressInfo Info { get; private set; }

        #region ISerializable Members

        protected SerializableProgressInfo(SerializationInfo ser, StreamingContext context)
        {
            var assemblyName = ser.GetString("AssemblyName");
            var dialogTitle = ser.GetString("DialogTitle");
            var isFinite = ser.GetBoolean("IsFinite");
            var coreText = ser.GetString("CoreText");
            var detailedText = ser.GetString("DetailedText");
            var isInterruptable = ser.GetBoolean("IsInterruptable");
            var messageId = ser.GetInt32("MessageId");
            // Read back through GetInt16, so the value stored under ServiceNumber is converted to
            // a 16-bit integer.
            var serviceNumber = ser.GetInt16("ServiceNumber");
            var resourceBaseTypeName = ser.GetString("ResourceBaseTypeName");

            // The flag tells whether the three success-message keys were written;
            // SerializationInfo throws for names it does not hold, so they are read only when the
            // flag is set.
            var hasSuccessMessage = ser.GetBoolean("HasSuccessMessage");
            SuccessMessage successMessage = null;
            if (hasSuccessMessage)
            {
                var coreTextSM = ser.GetString("SuccessMessage.CoreText");
                var detailedTextSM = ser.GetString("SuccessMessage.DetailedText");
                // Read as a nullable bool so that a stored null stays null instead of becoming
                // false.
                var doNotShowAgainCheckboxSM = ser.GetValue("SuccessMessage.DoNotShowAgainCheckbox", typeof(bool?)) as bool?;

                successMessage = new SuccessMessage(coreTextSM, detailedTextSM, doNotShowAgainCheckboxSM);
            }

            Info = new ProgressInfo(
                serviceNumber,
                assemblyName,
                resourceBaseTypeName,
                messageId,
                dialogTitle,
                coreText,
                detailedText,
                isFinite,
                isInterruptable, 
                successMessage);

            // Keys are rebuilt from the index; for example, entry 1 reads AlternateMessageKey1,
            // AlternateMessageValue1CoreText and AlternateMessageValue1DetailedText.
            int alternateMessageCount = ser.GetInt32("AlternateMessage.Count");
            for (int alternateMessageIdx = 0; alternateMessageIdx < alternateMessageCount; alternateMessageIdx++)
            {
                var alternateMessageKey = ser.GetString("AlternateMessageKey" + alternateMessageIdx.ToString());

                var coreTextAM = ser.GetString("AlternateMessageValue" + alternateMessageIdx.ToString() + "CoreText");
                var detailedTextAM = ser.GetString("AlternateMessageValue" + alternateMessageIdx.ToString() + "DetailedText");

                // Alternate messages are added after the definition is built, in the order they
                // were written.
                Info.AddAlternateMessage(alternateMessageKey, new AlternateMessage(coreTextAM, detailedTextAM));
            }
        }

        public void GetObjectData(SerializationInfo ser, StreamingContext context)
        {
            if (ser == null)
                throw new ArgumentNullException("ser");

            ser.AddValue("AssemblyName", Info.AssemblyName);
            ser.AddValue("DialogTitle", Info.DialogTitle);
            ser.AddValue("IsFinite", Info.IsFinite);
            ser.AddValue("CoreText", Info.CoreText);
            ser.AddValue("DetailedText", Info.DetailedText);
            ser.AddValue("IsInterruptable", Info.IsInterruptable);
            ser.AddValue("MessageId", Info.MessageId);
            ser.AddValue("ServiceNumber", Info.ServiceNumber);
            ser.AddValue("ResourceBaseTypeName", Info.ResourceBaseTypeName);

            ser.AddValue("HasSuccessMessage", Info.SuccessMessage != null);
            if (Info.SuccessMessage != null)
            {
                ser.AddValue("SuccessMessage.CoreText", Info.SuccessMessage.CoreText);
                ser.AddValue("SuccessMessage.DetailedText", Info.SuccessMessage.DetailedText);
                ser.AddValue("SuccessMessage.DoNotShowAgainCheckbox", Info.SuccessMessage.DoNotShowAgainCheckbox);
            }

            // A null alternate message collection is written as count 0, so the reader's loop runs
            // zero times.
            int alternateMessageCount = Info.AlternateMessages?.Count ?? 0;
            ser.AddValue("AlternateMessage.Count", alternateMessageCount);

            if (alternateMessageCount > 0)
            {
                // Counted by hand because the collection is enumerated as key/value pairs; entries
                // get the numbers 0 to count minus 1, matching the reader's loop.
                int alternateMessageIdx = 0;
                foreach (var keyValuePair in Info.AlternateMessages)
                {
                    ser.AddValue("AlternateMessageKey" + alternateMessageIdx.ToString(), keyValuePair.Key);
                    ser.AddValue("AlternateMessageValue" + alternateMessageIdx.ToString() + "CoreText", keyValuePair.Value.CoreText);
                    ser.AddValue("AlternateMessageValue" + alternateMessageIdx.ToString() + "DetailedText", keyValuePair.Value.DetailedText);

                    alternateMessageIdx++;
                }
            }
        }

        #endregion
    }
}
