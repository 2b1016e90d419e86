/*
 * Keeps feedback messages in a tree of lists and sorts them by a configurable sequence of fields.
 * Each list holds its direct entries, and a message with children owns a nested list whose parent
 * item is that message. Insertion, removal and clearing link or unlink each entry's list item, and
 * keep a side list of entries that own children so sorting can recurse into them. Removals are
 * reported to the removal handler of the top-most list, and change events are raised as well.
 * Events go first to the list where the change happened, then climb container lists until one has
 * subscribers. Bulk events end at the root, whose view-update flag governs the whole tree, while
 * bulk logging gates count nested suppressions of view updates.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Linq;
using System.ComponentModel;
using System.Collections;
using System.Collections.Generic;
using Siemens.Automation.Basics;
using ListChangedEventArgs = Siemens.Automation.Basics.ListChangedEventArgs;
using ListChangedEventHandler = Siemens.Automation.Basics.ListChangedEventHandler;

namespace Siemens.Automation.CommonServices
{
   /// <summary>
   /// This comparer is used to sort <see cref="IList{IMessageListItemProvider}">list of messages</see> using a
   /// <see cref="List{IMessageListItemProvider}.Sort(IComparer{IMessageListItemProvider})">Sort</see> method.
   /// </summary>
   internal class MessageComparer : IComparer<IMessageListItemProvider>
   {
      /// <summary>
      /// Keeps the caller's arrays by reference, so later changes to them affect later comparisons.
      /// sortAscending is matched to sortOrder by position, and a field with no matching flag sorts
      /// ascending.
      /// </summary>
      public MessageComparer(SortOrderFields[] sortOrder, bool[] sortAscending)
      {
         m_SortOrder = sortOrder;
         m_SortAscending = sortAscending;
      }

      #region IComparer<IMessageListItemProvider> Members
      /// <summary>
      /// Compares field by field in the order of m_SortOrder, negating a field's result when its
      /// flag is false, and stops at the first field that differs. Example: order {ErrorCount,
      /// Title} with flags {false, true} and error counts 3 and 1 gives 1, negated to -1, so the
      /// message with 3 errors comes first; equal counts fall through to Title.
      /// </summary>
      int IComparer<IMessageListItemProvider>.Compare(IMessageListItemProvider firstMessage,
                                                      IMessageListItemProvider secondMessage)
      {
         // Preliminary result from reference equality and nulls: the same instance gives 0, a null
         // second message gives 1, and anything else gives -1, so a null first message sorts
         // before a non-null one.
         int result = firstMessage == secondMessage ? 0 : (secondMessage == null ? 1 : -1);

         // Without sort settings, or with a null message, the preliminary result is returned as it
         // is and no field is read.
         if ((m_SortOrder == null) || (m_SortAscending == null) || (firstMessage == null) || (secondMessage == null))
         {
            return result;
         }

         // Position in m_SortAscending that belongs to the field being compared; it is advanced
         // only while fields compare equal.
         int index = 0;

         foreach (SortOrderFields field in m_SortOrder)
         {
            switch (field)
            {
                  #region predefined sort field sections
               case SortOrderFields.Timestamp:
                  //always sort timestamps with utc time
                  result = Compare(firstMessage.Timestamp, secondMessage.Timestamp);
                  break;

               case SortOrderFields.LocalTimestamp:
                  result = Compare(firstMessage.LocalTimestamp, secondMessage.LocalTimestamp);
                  break;

               case SortOrderFields.ServiceId:
                  // The Id itself may be null; CompareInternal orders a null Id first before
                  // ServiceId or MessageId is read.
                  result = CompareInternal(firstMessage.Id, secondMessage.Id,
                                           () => Compare(firstMessage.Id.ServiceId, secondMessage.Id.ServiceId));
                  break;

               case SortOrderFields.MessageId:
                  result = CompareInternal(firstMessage.Id, secondMessage.Id,
                                           () => Compare(firstMessage.Id.MessageId, secondMessage.Id.MessageId));
                  break;

               case SortOrderFields.ServiceNumber:
                  result = Compare(firstMessage.ServiceNumber, secondMessage.ServiceNumber);
                  break;

               case SortOrderFields.MessageNumber:
                  result = Compare(firstMessage.MessageNumber, secondMessage.MessageNumber);
                  break;

               case SortOrderFields.Title:
                  // Title and DetailText go through Compare and so use the culture-sensitive
                  // string CompareTo, while Text below is compared ordinally by character code.
                  result = Compare(firstMessage.Title.ToString(), secondMessage.Title.ToString());
                  break;

               case SortOrderFields.Text:
                  result = string.CompareOrdinal(firstMessage.Text.ToString(), secondMessage.Text.ToString());
                  break;

               case SortOrderFields.DetailText:
                  result = Compare(firstMessage.DetailText.ToString(), secondMessage.DetailText.ToString());
                  break;

               case SortOrderFields.SequentialNumber:
                  result = Compare(firstMessage.SequentialNumber, secondMessage.SequentialNumber);
                  break;

               case SortOrderFields.LocationText:
                  // Either navigator and its LocationText may be null; each level is checked by
                  // CompareInternal, so a missing navigator or text sorts before a present one.
                  ILocationNavigator firstNavigator = firstMessage.LocationNavigator;
                  ILocationNavigator secondNavigator = secondMessage.LocationNavigator;

                  result = CompareInternal(firstNavigator, secondNavigator,
                                           () =>
                                           {
                                              MultiLanguageString firstLocationText = firstNavigator.LocationText;
                                              MultiLanguageString secondLocationText = secondNavigator.LocationText;
                                              return CompareInternal(firstLocationText, secondLocationText,
                                                                     () => Compare(firstLocationText.ToString(),
                                                                                   secondLocationText.ToString()));
                                           });
                  break;

               case SortOrderFields.FeedbackMessageClass:
                  result = Compare(firstMessage.FeedbackMessageClass, secondMessage.FeedbackMessageClass);
                  break;

               case SortOrderFields.CollectFeedbackMessageClass:
                  result = Compare(firstMessage.CollectFeedbackMessageClass, secondMessage.CollectFeedbackMessageClass);
                  break;

               case SortOrderFields.ErrorCount:
                  result = Compare(firstMessage.ErrorCount, secondMessage.ErrorCount);
                  break;

               case SortOrderFields.WarningCount:
                  result = Compare(firstMessage.WarningCount, secondMessage.WarningCount);
                  break;

               case SortOrderFields.Username:
                  result = Compare(firstMessage.Username, secondMessage.Username);
                  break;

                  #endregion predefined sort field sections

               default:
                  // Field values from 99 upward select an entry of AttributeList, e.g. 101 selects
                  // index 2. Lower values not handled above leave result as it was before this
                  // field.
                  int attributeIndex = (int) field - 99;
                  if (attributeIndex >= 0)
                  {
                     // Null attribute lists sort first. When only one list is long enough, the
                     // message lacking the entry sorts before the one that has it, and two
                     // messages both lacking it compare equal.
                     result = CompareInternal(firstMessage.AttributeList, secondMessage.AttributeList,
                                              () =>
                                              {
                                                 bool firstValid = attributeIndex < firstMessage.AttributeList.Length;
                                                 bool secondValid = attributeIndex < secondMessage.AttributeList.Length;

                                                 if (!(firstValid && secondValid))
                                                 {
                                                    if (!firstValid)
                                                    {
                                                       return secondValid ? -1 : 0;
                                                    }

                                                    return 1;
                                                 }

                                                 return Compare(firstMessage.AttributeList[attributeIndex],
                                                                secondMessage.AttributeList[attributeIndex]);
                                              });
                  }

                  break;
            }

            // The direction flag is applied after the null handling, so descending order also
            // moves missing values to the end: null against non-null gives -1, negated to 1.
            if ((index < m_SortAscending.Length) && !m_SortAscending[index])
            {
               result = -result;
            }

            // The first non-zero field decides and the remaining fields are not examined.
            if (result != 0)
            {
               break;
            }

            index++;
         }

         // If every field compared equal this is 0; with an empty sort order it is still the
         // preliminary result.
         return result;
      }
      #endregion

      // -------------------------------------- implementation --------------------------------------

      #region comparison methods
      private static int Compare(IComparable a, IComparable b)
      {
         // Null-aware wrapper: either argument may be null, and CompareTo runs only when both are
         // present.
         return CompareInternal(a, b, () => a.CompareTo(b));
      }

      /// <summary>
      /// Orders null before non-null and treats two nulls as equal. The delegate is called only
      /// when both are non-null, so it can dereference them.
      /// </summary>
      private static int CompareInternal(object a, object b, CompareTo compareToDelegate)
      {
         if (a != null)
         {
            if (b != null)
            {
               return compareToDelegate();
            }
            return 1;
         }

         if (b != null)
         {
            return -1;
         }

         return 0;
      }
      #endregion

      /// <summary>
      /// Deferred comparison supplied by callers, so the null checks in CompareInternal run before
      /// any member is read.
      /// </summary>
      private delegate int CompareTo();

      #region Members
      /// <summary>
      /// Fields to compare, in priority order.
      /// </summary>
      readonly SortOrderFields[] m_SortOrder;
      /// <summary>
      /// Per-position direction flags; false means descending for the field at the same index.
      /// </summary>
      readonly bool[] m_SortAscending;
      #endregion Members
   }

   /// <summary>
   /// Implementation of a list co collect reports.
   /// </summary>
   internal sealed class MessageList :
      IMessageListInternal,
      IMessageListForBulkLoggingGate,
      IWorkingContextProvider
   {
      // -------------------------------------- public declarations --------------------------------------

      #region construction/deconstruction

      /// <summary>
      /// Create a message list.
      /// </summary>
      internal MessageList(IWorkingContext workingContext, IMessageListItem parent)
      {
         // parent is the message item whose children this list holds, or null for a top-level
         // list. It decides how events, the view-update state and removal reporting climb the
         // tree, and the removal handler starts as the no-op handler.
         m_MessageList = new List<IMessageListItemProvider>();
         m_MessagesHavingOwnChildren = new List<IMessageListItem>();
         ResetRemovalHandlers();
         m_WorkingContext = workingContext;
         this.m_Parent = parent;
      }

      #endregion construction/deconstruction

      #region incapsulated (internal) from messages

      /// <summary>
      /// Appends at the end. allowDuplicates is inverted into the uniqueness check, so with false
      /// an entry already present is not added again but reported as Modified.
      /// </summary>
      void IMessageListInternal.Add(IMessageCell message, bool allowDuplicates)
      {
         Insert(-1, message, !allowDuplicates);
      }

      /// <summary>
      /// Lets a contained message register once it gains children after insertion, so Sort reaches
      /// its child list.
      /// </summary>
      void IMessageListInternal.AddToHavingOwnChildren(IMessageListItem messageCell)
      {
         m_MessagesHavingOwnChildren.Add(messageCell);
      }

      void IMessageListInternal.RemoveFromHavingOwnChildren(IMessageListItem messageCell)
      {
         m_MessagesHavingOwnChildren.Remove(messageCell);
      }

      /// <summary>
      /// An empty list yields Action with zero counts. Otherwise the smallest
      /// CollectFeedbackMessageClass value among direct entries wins, and the error and warning
      /// counts of direct entries are summed; child lists are not visited here.
      /// </summary>
      void IMessageListInternal.AggregatedMessageStatus(out MessageClass messageClass, out int errorCount, out int warningCount)
      {
         messageClass = MessageClass.Action;
         errorCount = 0;
         warningCount = 0;

         foreach (IMessageListItemProvider message in m_MessageList)
         {
            if (message.CollectFeedbackMessageClass < messageClass)
            {
               messageClass = message.CollectFeedbackMessageClass;
            }

            errorCount += message.ErrorCount;
            warningCount += message.WarningCount;
         }
      }

      /// <summary>
      /// Counts every message in the subtree, each entry plus its child list recursively; e.g. two
      /// entries where one has three children and no grandchildren give 5. The cast requires
      /// ChildrenMessage to be null or an IMessageListInternal.
      /// </summary>
      long IMessageListInternal.GetOverallCount()
      {
         long result = 0;

         foreach (IMessageListItemProvider message in m_MessageList)
         {
            result++;
            IMessageListInternal childrenList = (IMessageListInternal) message.ChildrenMessage;
            if (childrenList != null)
            {
               result += childrenList.GetOverallCount();
            }
         }

         return result;
      }

      IMessageListItem IMessageListInternal.GetParent()
      {
         return m_Parent;
      }

      void IMessageListInternal.FireLocalEvent(object item, ListChangedReason reason,
                                               IMessageListItem oldParent, IMessageListItem newParent)
      {
         FireLocalEvent(item, reason, oldParent, newParent);
      }

      /// <summary>
      /// Returning false when nobody subscribes lets FireLocalEvent pass the event up to the next
      /// container list. Handlers run on a snapshot, so one that subscribes or unsubscribes while
      /// being invoked does not disturb the HashSet enumeration.
      /// </summary>
      bool IMessageListInternal.TryFireListChangedEvent(IMessageListInternal list, ListChangedEventArgs eventArgs)
      {
         if (m_ListChangedEventHandlers.Count == 0)
         {
            return false;
         }

         foreach (ListChangedEventHandler handler in m_ListChangedEventHandlers.ToArray())
         {
            // ReSharper disable once PossibleNullReferenceException
            handler.Invoke(list, eventArgs);
         }

         return true;
      }

      bool IMessageListInternal.IsViewUpdateEnabled
      {
         // The getter reports the root list's flag, not this list's own field.
         get { return IsViewUpdateEnabled(); }
         set
         {
            // Bulk events are due only on a change from disabled to enabled; setting true while
            // already true fires nothing.
            bool fireBulkEvents = !m_IsViewUpdateEnabled & value;
            m_IsViewUpdateEnabled = value;

            // A nested list forwards the new value to the list above and stops there, so only the
            // root fires the bulk event. The local flag is still stored, but the getter does not
            // read it while a container list exists above.
            if (m_Parent != null)
            {
               IMessageListInternal parent = m_Parent.ContainerList;
               if (parent != null)
               {
                  parent.IsViewUpdateEnabled = m_IsViewUpdateEnabled;
                  return;
               }
            }

            if (fireBulkEvents)
            {
               FireBulkEventHierarchy();
            }
         }
      }

      /// <summary>
      /// Searches the whole subtree, child lists included, for the highest SequentialNumber; on
      /// ties the first one found is kept, and an empty list returns null. A nested message wins
      /// when it is later than every entry seen so far.
      /// </summary>
      IMessageListItemProvider IMessageListInternal.GetLastMessage()
      {
         IMessageListItemProvider result = null;

         foreach (IMessageListItemProvider item in m_MessageList)
         {
            if ((result == null) || (result.SequentialNumber < item.SequentialNumber))
            {
               result = item;
            }

            IMessageListInternal childList = item.ChildrenMessage as IMessageListInternal;
            if (childList != null)
            {
               IMessageListItemProvider lastInList = childList.GetLastMessage();
               if ((lastInList != null) && (result.SequentialNumber < lastInList.SequentialNumber))
               {
                  result = lastInList;
               }
            }
         }

         return result;
      }

      /// <summary>
      /// Only the handler of the top-most list is used, because removals and clears anywhere in the
      /// tree are reported through GetTopMostAncestor.
      /// </summary>
      void IMessageListInternal.SetRemovalHandlers(IRemovalEventing removalEventHandler)
      {
         m_RemovalHandler = removalEventHandler;
      }

      void IMessageListInternal.ResetRemovalHandlers()
      {
         ResetRemovalHandlers();
      }

      IRemovalEventing IMessageListInternal.RemovalHandlers
      {
         get { return m_RemovalHandler; }
      }

      /// <summary>
      /// Unlinking and notifications happen only if the message was a direct entry here; otherwise
      /// the call has no effect.
      /// </summary>
      void IMessageListInternal.RemoveInternal(IMessageListItemProvider message)
      {
         if (m_MessageList.Remove(message))
         {
            ExcludeEntry(message);
         }
      }
      #endregion incapsulated (internal) from messages

      #region implementation of IMessageListForBulkLoggingGate

      /// <summary>
      /// Each gate increments the count and disables view updates, which a nested list forwards to
      /// the root. The lock on this instance serializes the three gate methods with each other.
      /// </summary>
      void IMessageListForBulkLoggingGate.RegisterBulkLoggingGate()
      {
         lock (this)
         {
            ++m_BulkLoggingGates;
            ((IMessageListInternal) this).IsViewUpdateEnabled = false;
         }
      }

      /// <summary>
      /// Toggling to enabled and straight back fires one bulk event from the root, so views refresh
      /// while the gate stays closed. Nothing happens when updates are already enabled.
      /// </summary>
      void IMessageListForBulkLoggingGate.RefreshMessageListView()
      {
         lock (this)
         {
            IMessageListInternal ml = this;
            if (!ml.IsViewUpdateEnabled)
            {
               ml.IsViewUpdateEnabled = true;
               ml.IsViewUpdateEnabled = false;
            }
         }
      }

      /// <summary>
      /// Updates are re-enabled only once every registered gate has been released; e.g. after two
      /// registrations the first unregister leaves the count at 1 and updates stay off. The &lt; 1
      /// test also covers a count driven below zero by extra unregisters.
      /// </summary>
      void IMessageListForBulkLoggingGate.UnregisterBulkLoggingGate()
      {
         lock (this)
         {
            --m_BulkLoggingGates;
            if (m_BulkLoggingGates < 1)
            {
               ((IMessageListInternal) this).IsViewUpdateEnabled = true;
            }
         }
      }
      #endregion implementation of IMessageListForBulkLoggingGate

      #region from IMessageList

      /// <summary>
      /// Update a message contained in the list.
      /// </summary>
      /// <param name="message">
      /// The message to update.
      /// </param>
      /// <param name="updateParameters">
      /// The parameters of the update operation.
      /// </param>
      void IMessageList.Update(IMessageCell message, FeedbackService.NotificationUpdateParameters updateParameters)
      {
         if (message == null)
         {
            throw new ArgumentNullException("message");
         }

         IFeedbackMessageInternal m = message as IFeedbackMessageInternal;
         if (m == null)
         {
            throw new ArgumentException("Specified message is a custom implementation of IMessageCell and cannot be updated.",
                                        "message");
         }

         // The message may be a direct entry or nested at any depth under one; messages in
         // unrelated lists are rejected.
         if (!IsMessageInTheTree(m))
         {
            throw new ArgumentException("Specified message could not be found in the list.", "message");
         }

         m.UpdateMessageCell(updateParameters);

         IMessageListItem item = m.MessageListItem;
         IMessageListItem parent = item.ParentItem;

         // The message stays where it is, so its parent item is passed as both old and new parent.
         // The first container list above that parent gets ChildChange, and this list raises
         // ItemModified.
         FireEventHierarchy(item, ListChangedReason.ItemModified, parent, parent);
      }

      /// <summary>
      /// Sorts the elements in an entire list using the specified comparer.
      /// </summary>
      void IMessageList.Sort(SortOrderFields[] sortOrder, bool[] sortAscending)
      {
         // Sorts direct entries in place. List.Sort is not stable, so entries that compare equal
         // on every field may change order.
         m_MessageList.Sort(new MessageComparer(sortOrder, sortAscending));

         // Child lists are sorted recursively through the owners recorded when they were added or
         // gained children. Each nested Sort raises its own bulk event before this list raises
         // one.
         foreach (IMessageListItem item in m_MessagesHavingOwnChildren)
         {
            if (item.Children != null)
            {
               item.Children.Sort(sortOrder, sortAscending);
            }
         }

         FireBulkEventHierarchy();
      }

      /// <summary>
      /// Removes the actual message from the message list.
      /// </summary>
      /// <param name="index">
      /// The index of the <see cref="IMessageCell"/> message to remove.
      /// </param>
      /// <returns>
      /// Removed <see cref="IMessageCell"/> message or <b>null</b> if index is out of range.
      /// </returns>
      IMessageCell IMessageList.RemoveAt(int index)
      {
         // index addresses direct entries only; an out-of-range index returns null without any
         // change.
         IMessageListItemProvider item = GetItem(index);

         if (item == null)
         {
            return null;
         }

         IMessageListInternal list = item.MessageListItem.ContainerList;

         // The item is removed only if its container is this list or lies under it; otherwise it
         // is returned without being removed.
         if (IsSelfOrAncestorOf(list))
         {
            list.RemoveInternal(item);
         }

         return item;
      }

      IMessageCell IMessageList.Get(FeedbackId id, int startIndex)
      {
         // Linear search from startIndex over direct entries, matching by FeedbackId.CompareTo. It
         // returns null when nothing matches, when feedbackId is null, or when startIndex is past
         // the last entry.
         int index = IndexOf(id, startIndex);
         return index >= 0 ? m_MessageList[index] : null;
      }

      /// <summary>
      /// Notify the list that the currently selected language has changed.
      /// </summary>
      void IMessageList.LanguageHasBeenSwitched()
      {
         // A single bulk event tells views to redraw every entry rather than reporting each one.
         FireBulkEventHierarchy();
      }

      /// <summary>
      /// Exports the current message list.
      /// </summary>
      /// <param name="format">The <see cref="FileFormat"/> to export.</param>
      /// <param name="fileName">Name of the file.</param>
      /// <returns>Returns <b>true</b>, if successfull</returns>
      bool IMessageList.ExportToFile(FileFormat format, string fileName)
      {
         bool exportResult = true;

         try
         {
            // FileMode.Create creates the file or truncates an existing one.
            FileStream fileStream = new FileStream(fileName, FileMode.Create, FileAccess.Write);
            XmlTextWriter xmlTextWriter = null;

            // For XML, the declaration, a comment and the MessageList root element are written
            // first, so each message writes inside the root element.
            if (FileFormat.XML == format)
            {
               xmlTextWriter = new XmlTextWriter(fileStream, Encoding.UTF8)
                              {
                                 Formatting = Formatting.Indented
                              };

               xmlTextWriter.WriteStartDocument();
               //<!-- comment -->
               xmlTextWriter.WriteComment("Exported Siemens.Automation.CommonServices.MessageList");
               //<MessageList>
               xmlTextWriter.WriteStartElement("MessageList");
            }

            // Only direct entries are visited here. The loop stops at the first message whose
            // export returns false, and that false is returned; a format other than XML or CSV
            // writes nothing and leaves an empty file with a true result.
            foreach (IMessageListItemProvider m in m_MessageList)
            {
               switch (format)
               {
                  case FileFormat.XML:
                     exportResult = ((IMessageCell) m).ExportToFile(xmlTextWriter);
                     break;

                  case FileFormat.CSV:
                     exportResult = ((IMessageCell) m).ExportToFile(fileStream);
                     break;
               }

               if (!exportResult)
               {
                  break;
               }
            }

            // The root element and the document are closed even after a message failed.
            if (xmlTextWriter != null)
            {
               xmlTextWriter.WriteEndElement();
               xmlTextWriter.WriteEndDocument();
               xmlTextWriter.Close();
            }
            fileStream.Close();
         }
         catch (ArgumentException)
         {
            // Errors from opening or writing the file are reported as a false result instead of
            // being thrown.
            exportResult = false;
         }
         catch (FormatException)
         {
            exportResult = false;
         }
         catch (IOException)
         {
            exportResult = false;
         }
         catch (InvalidOperationException)
         {
            exportResult = false;
         }
         catch (NotSupportedException)
         {
            exportResult = false;
         }
         catch (UnauthorizedAccessException)
         {
            exportResult = false;
         }

         return (exportResult);
      }

      /// <summary>
      /// Insert an element into the message list at the specified index.
      /// </summary>
      /// <param name="index">
      /// The zero-based index at which item flushed by connector should be inserted.
      /// </param>
      /// <param name="message">
      /// The <see cref="IMessageCell"/> flushed by connector to insert.
      /// </param>
      /// <returns>
      /// The index at which <see cref="IMessageCell"/> message has been inserted, -1 if not flushed by connector.
      /// </returns>
      int IMessageList.Insert(int index, IMessageCell message)
      {
         // Public insertion always checks uniqueness. An entry already present is not inserted
         // twice; its current index is returned and a Modified event is raised.
         return Insert(index, message, true);
      }

      int IMessageList.IndexOf(IMessageCell messageCell)
      {
         // Matches direct entries with Equals, so nested messages give -1.
         return IndexOfItem(messageCell);
      }

      /// <summary>
      /// Adds <see cref="IMessageCell"/> message to the list.
      /// </summary>
      /// <param name="message">
      /// The <see cref="IMessageCell"/> to add.
      /// </param>
      /// <returns>
      /// The position into which item is inserted, -1 if not flushed by connector.
      /// </returns>
      int IMessageList.Add(IMessageCell message)
      {
         // Appends at the end; see Insert for the -1 and duplicate cases.
         return Insert(-1, message, true);
      }

      int IMessageListInternal.AddRange(IEnumerable<IMessageCell> messages, bool allowDuplicates)
      {
         // Returns how many messages were added, not an index.
         return InsertRange(messages, !allowDuplicates);
      }

      /// <summary>
      /// Finds the specified <see cref="IMessageCell"/> message and removes the first occurance of it.
      /// </summary>
      /// <param name="message">
      /// The <see cref="IMessageCell"/> to remove.
      /// </param>
      void IMessageList.Remove(IMessageCell message)
      {
         // Messages that are not list item providers are ignored silently.
         IMessageListItemProvider item = message as IMessageListItemProvider;

         if (item == null)
         {
            return;
         }

         IMessageListInternal list = item.MessageListItem.ContainerList;

         // Unlike RemoveAt, this can remove a message nested anywhere below this list. The removal
         // runs on the message's own container, provided that container is this list or a
         // descendant of it.
         if (IsSelfOrAncestorOf(list))
         {
            list.RemoveInternal(item);
         }
      }

      /// <summary>
      /// Clear the list.
      /// </summary>
      void IMessageList.Clear()
      {
         // An empty list returns at once, so no OnClear and no bulk event are raised.
         if (m_MessageList.Count <= 0)
         {
            return;
         }

         foreach (var message in m_MessageList)
         {
            // Each entry is unlinked from this list before the entries are dropped; null entries
            // are skipped.
            message?.MessageListItem.UnsetContainerList();
         }

         m_MessageList.Clear();
         m_MessagesHavingOwnChildren.Clear();

         // A nested list that became empty lets its owner update. It also takes the owner out of
         // its container's list of messages with children, so sorting no longer descends here.
         if (m_Parent != null)
         {
            m_Parent.PopupUpdateOnExclude();
            m_Parent.ContainerList?.RemoveFromHavingOwnChildren(m_Parent);
         }

         // One OnClear to the root's removal handler takes the place of per-message OnRemove
         // calls, followed by one bulk event.
         GetTopMostAncestor().RemovalHandlers.OnClear();
         FireBulkEventHierarchy();
      }

      /// <summary>
      /// Determines whether the specified value <see cref="IMessageCell"/> message is in the
      /// message list and therefore was flushed by connector or not.
      /// </summary>
      /// <param name="item">The  <see cref="IMessageCell"/> to locate.</param>
      /// <returns>
      /// <b>true</b> if item is found in the message list flushed by connector; otherwise, <b>false</b>.
      /// </returns>
      bool IMessageList.Contains(IMessageCell item)
      {
         return IndexOfItem(item) >= 0;
      }

      /// <summary>
      /// Number of messages in the list not yet displayed
      /// </summary>
      int IMessageList.NumberOfMessagesNotDisplayedYet
      {
         get
         {
            int result = 0;

            // Counts direct entries only. Insert and InsertRange mark entries as displayed, so
            // only entries whose flag is cleared after being added are counted.
            foreach (IMessageListItemProvider message in m_MessageList)
            {
               if (!message.AlreadyDisplayed)
               {
                  result++;
               }
            }

            return result;
         }
      }

      /// <summary>
      /// Returns the number of views connected to this list.
      /// </summary>
      int IMessageList.NumberOfListViewsAttached
      {
         get
         {
            int result = 0;

            // Counts subscribers whose delegate target implements IMessageListView; handlers on
            // static methods have no target and are not counted.
            foreach (var messageListChangedEventhandler in m_ListChangedEventHandlers)
            {
               if (messageListChangedEventhandler?.Target is IMessageListView)
               {
                  result++;
               }
            }

            return result;
         }
      }

      /// <summary>
      /// Get the element at the specified index.
      /// </summary>
      IMessageCell IMessageList.this[int index]
      {
         get { return GetItem(index); }
      }

      /// <summary>
      /// Get the number of elements contained in the list.
      /// </summary>
      int IMessageList.Count
      {
         get { return m_MessageList.Count; }
      }

      event ListChangedEventHandler IMessageList.ListChanged
      {
         add
         {
            // Null handlers are ignored. Because the store is a HashSet, subscribing the same
            // delegate twice keeps one entry, and a single remove unsubscribes it.
            if (value != null)
            {
               m_ListChangedEventHandlers.Add(value);
            }
         }

         remove
         {
            if (value != null)
            {
               m_ListChangedEventHandlers.Remove(value);
            }
         }
      }

      /// <summary>
      /// Returns an enumerator that iterates through the message list.
      /// </summary>
      IEnumerator IEnumerable.GetEnumerator()
      {
         // Yields direct entries only; changing the list during enumeration makes the List
         // enumerator throw InvalidOperationException.
         foreach (IMessageListItemProvider messageListItemProvider in m_MessageList)
         {
            yield return messageListItemProvider;
         }
      }

      #endregion from IMessageList

      #region from IDisposable

      void IDisposable.Dispose()
      {
         // Only drops subscribers; entries and their links to this list stay as they are.
         m_ListChangedEventHandlers.Clear();
      }
      #endregion

      #region IWorkingContextProvider Members
      IWorkingContext IWorkingContextProvider.WorkingContext
      {
         get { return m_WorkingContext; }
      }

      #endregion

      // -------------------------------------- implementation --------------------------------------

      #region IndexOf methods
      /// <summary>
      /// Find a message contained in the list from the specified position on
      /// using a specified feedback id.
      /// </summary>
      /// <param name="feedbackId">
      /// The <see cref="FeedbackId"/> of the message to find.
      /// </param>
      /// <param name="startIndex">
      /// The zero-based starting index of the search.
      /// </param>
      /// <returns>
      /// The zero-based index of the found message or -1 if no message with
      /// specified feedback id has been found.
      /// </returns>
      private int IndexOf(FeedbackId feedbackId, int startIndex)
      {
         if ((m_MessageList != null) && (feedbackId != null))
         {
            for (int index = startIndex; index < m_MessageList.Count; index++)
            {
               if (m_MessageList[index].Id.CompareTo(feedbackId) == 0)
               {
                  return index;
               }
            }
         }

         return -1;
      }
      #endregion IndexOf methods


      /// <summary>
      /// Method for firing a massive changed event through the whole stratus messageList
      /// </summary>
      private void FireBulkEventHierarchy()
      {
         // A top-level list raises MassChange on itself with no parents, so the event is offered
         // only to its own handlers.
         if (m_Parent == null)
         {
            // the list is not included in a parent message trough event requires handling
            FireLocalEvent(this, ListChangedReason.MassChange, null, null);
            return;
         }

         // we have to step through the complete hierarchy of parent messages
         // second change list type handling
         for (IMessageListItemProvider parentMessage = m_Parent.Message; parentMessage != null;
              parentMessage = parentMessage.ParentMessage as IMessageListItemProvider)
         {
            // Each list holding an ancestor message gets MassChange with this nested list as the
            // item and no parents, so it goes only to that list's own handlers.
            parentMessage.MessageListItem.ContainerList?.FireLocalEvent(this, ListChangedReason.MassChange, null,
                                                                        null);
         }

         // Finally this list raises MassChange with its owner as old parent; without local
         // subscribers it climbs to the owner's container list.
         FireLocalEvent(this, ListChangedReason.MassChange, m_Parent, null);
      }

      /// <summary>
      /// FireEventHierarchy is used to fire change events through the whole hierarchy of messages
      /// </summary>
      /// <param name="listItem"> message item calling the fire event </param>
      /// <param name="reason"> firing reason of type ListChangedReason</param>
      /// <param name="oldParent"> old parent of the message item</param>
      /// <param name="newParent"> new parent of the message item</param>
      private void FireEventHierarchy(IMessageListItem listItem, 
                                      ListChangedReason reason,
                                      IMessageListItem oldParent, 
                                      IMessageListItem newParent)
      {
         IMessageListItemProvider message = listItem.Message;

         // depend on the values being passed to child
         for (IMessageListItem parentItem = listItem.ParentItem; parentItem != null; parentItem = parentItem.ParentItem)
         {
            // Walks up from the item's parent to the first parent item that sits in a list. That
            // list alone gets ChildChange, carrying the same old and new parent.
            IMessageListInternal list = parentItem.ContainerList;
            if (list != null)
            {
               // normal event to child
               list.FireLocalEvent(message, ListChangedReason.ChildChange, oldParent, newParent);
               break;
            }
         }

         // Then this list raises the actual reason. For a nested list, an Added event is dropped
         // in FireLocalEvent, which leaves only the ChildChange above.
         FireLocalEvent(message, reason, oldParent, newParent);
      }

      /// <summary>
      /// True if message is a direct entry, found via Equals, or if it or any ancestor reached
      /// through ParentMessage is linked to this list as its container. Messages whose ancestor
      /// chain ends elsewhere give false.
      /// </summary>
      private bool IsMessageInTheTree(IMessageListItemProvider message)
      {
         if (message == null)
         {
            return false;
         }

         if (m_MessageList.IndexOf(message) >= 0)
         {
            return true;
         }

         for (IMessageListItemProvider t = message; t != null; t = t.ParentMessage as IMessageListItemProvider)
         {
            if (ReferenceEquals(t.MessageListItem.ContainerList, this))
            {
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// Climbs from list through each owner item to its container until it meets this list. For a
      /// grandchild list L2 under L1 under this, L2's owner sits in L1 and L1's owner sits here, so
      /// the result is true. A null list, a list without owner, or an owner outside any list gives
      /// false.
      /// </summary>
      private bool IsSelfOrAncestorOf(IMessageListInternal list)
      {
         while (!ReferenceEquals(list, this))
         {
            if (list == null)
            {
               return false;
            }

            IMessageListItem ownerMessageList = list.GetParent();
            if (ownerMessageList == null)
            {
               return false;
            }

            list = ownerMessageList.ContainerList;
         }

         return true;
      }

      /// <summary>
      /// Called after the message has left m_MessageList. The owner, the root removal handler and
      /// the Deleted event, with the item's parent as old parent, are all handled while the item is
      /// still linked to this list. Only then is the link cleared and this list's owner told about
      /// the removed child.
      /// </summary>
      private void ExcludeEntry(IMessageListItemProvider message)
      {
         IMessageListItem item = message.MessageListItem;
         m_MessagesHavingOwnChildren.Remove(item);

         IMessageListItem oldParent = item.ParentItem;
         IMessageListItem finalParent = null;

         if (oldParent != null)
         {
            oldParent.PopupUpdateOnExclude();
            finalParent = oldParent;
         }

         GetTopMostAncestor().RemovalHandlers.OnRemove(message);
         FireEventHierarchy(item, ListChangedReason.Deleted, finalParent, null);
         item.UnsetContainerList();
         m_Parent?.ChildRemoved(message);
      }

      /// <summary>
      /// Defers to the list above, so the effective flag is the root's; a list's own field is used
      /// only while it has no container list above.
      /// </summary>
      private bool IsViewUpdateEnabled()
      {
         if (m_Parent != null)
         {
            IMessageListInternal list = m_Parent.ContainerList;

            if (list != null)
            {
               return list.IsViewUpdateEnabled;
            }
         }

         return m_IsViewUpdateEnabled;
      }

      /// <summary>
      /// An out-of-range index, including a negative one, returns null instead of throwing.
      /// </summary>
      private IMessageListItemProvider GetItem(int index)
      {
         if ((index >= 0) && (index < m_MessageList.Count))
         {
            return m_MessageList[index];
         }

         return null;
      }

      private void FireLocalEvent(object item, ListChangedReason reason,
                                  IMessageListItem oldParent, IMessageListItem newParent)
      {
         // For an insert into a nested list, the Added event is not raised here, because
         // FireEventHierarchy already reported it to the list above as ChildChange.
         if ((reason == ListChangedReason.Added) && (newParent != null))
         {
            return;
         }

         bool calledByConnector = false;
         IMessageListItem messageListItem;
         IMessageListItem itemToFire;

         IMessageListItemProvider provider = item as IMessageListItemProvider;

         if (provider != null)
         {
            messageListItem = provider.MessageListItem;

            // A message flagged Information_ForceFlush is downgraded to Information here, so the
            // flag is consumed by the first event raised for it and later events do not report
            // calledByConnector.
            if ((messageListItem != null)
                && (messageListItem.MessageClass == MessageClass.Information_ForceFlush))
            {
               messageListItem.SetMessageClass(MessageClass.Information);
               calledByConnector = true;
            }
         }

         // Parents are passed as their messages, and the view-update flag is the root's.
         ListChangedEventArgs eventArgs = new ListChangedEventArgs(reason, item,
                                                                   oldParent == null ? null : oldParent.Message,
                                                                   newParent == null ? null : newParent.Message,
                                                                   IsViewUpdateEnabled(),
                                                                   calledByConnector);

         // Climbing starts from the new parent if one is given, otherwise from the old one.
         itemToFire = newParent ?? oldParent;

         IMessageListInternal list = this;
         // Offers the event to this list, then to each container list above, until one has
         // subscribers or the chain ends; the sender is always this list. Example: with handlers
         // only at the root, a Deleted event in a grandchild list skips both empty lists and
         // reaches the root.
         do
         {
            if (list.TryFireListChangedEvent(this, eventArgs))
            {
               break;
            }

            if (itemToFire == null)
            {
               //we have reached the bottom
               break;
            }

            list = itemToFire.ContainerList;

            if (list == null)
            {
               break;
            }

            itemToFire = list.GetParent();
         } while (true);
      }

      private int IndexOfItem(IMessageCell message)
      {
         if ((m_MessageList != null) && (message != null))
         {
            for (int i = 0; i < m_MessageList.Count; i++)
            {
               if (m_MessageList[i].Equals(message))
               {
                  return i;
               }
            }
         }

         return -1;
      }

      /// <summary>
      /// Shared by Add, Insert and the internal Add. Returns the index used, the index of an
      /// existing equal entry when checkUniqueness finds one, or -1 when messageCell is not a list
      /// item provider.
      /// </summary>
      private int Insert(int index, IMessageCell messageCell, bool checkUniqueness)
      {
         IMessageListItemProvider itemProvider = messageCell as IMessageListItemProvider;

         if (itemProvider == null)
         {
            return -1;
         }

         IMessageListItem messageItem = itemProvider.MessageListItem;
         int insertIndex;

         if (checkUniqueness)
         {
            // Duplicates are found with Equals. Instead of inserting, a Modified event is raised
            // with the existing entry's own item as both old and new parent.
            insertIndex = m_MessageList.IndexOf(itemProvider);

            if (insertIndex > -1)
            {
               IMessageListItem parent = m_MessageList[insertIndex].MessageListItem;
               FireEventHierarchy(messageItem, ListChangedReason.Modified, parent, parent);
               return insertIndex;
            }
         }

         // A negative index appends; a non-negative index beyond Count makes List.Insert throw
         // ArgumentOutOfRangeException.
         insertIndex = index >= 0 ? index : m_MessageList.Count;

         m_MessageList.Insert(insertIndex, itemProvider);

         // Children are checked only at insertion; a message that gains children later registers
         // through AddToHavingOwnChildren so Sort reaches them.
         if (messageItem.Children != null)
         {
            //message has at least one child
            m_MessagesHavingOwnChildren.Add(messageItem);
         }

         // Entries added to a list count as displayed; see NumberOfMessagesNotDisplayedYet.
         itemProvider.AlreadyDisplayed = true;

         messageItem.IncludeEntry(this);

         // second change list type handling
         FireEventHierarchy(messageItem, ListChangedReason.Added, null, m_Parent);

         return insertIndex;
      }

      /// <summary>
      /// Batch variant: accepted messages are appended together after the loop and reported by one
      /// bulk event instead of one Added event each. A null sequence throws, elements that are not
      /// providers are skipped, and uniqueness is checked against entries present before the call.
      /// </summary>
      private int InsertRange(IEnumerable<IMessageCell> messageCells, bool checkUniqueness)
      {
         if (messageCells == null)
         {
            throw new ArgumentNullException("messageCells");
         }

         // Captured before the loop, since the whole batch goes to the end.
         int firstAddedIndex = m_MessageList.Count;
         var accepted = new List<IMessageListItemProvider>();

         foreach (IMessageCell messageCell in messageCells)
         {
            IMessageListItemProvider itemProvider = messageCell as IMessageListItemProvider;
            if (itemProvider != null)
            {
               IMessageListItem messageItem = itemProvider.MessageListItem;
               if (!checkUniqueness || !m_MessageList.Contains(itemProvider))
               {
                  if (messageItem.Children != null)
                  {
                     //message has at least one child
                     m_MessagesHavingOwnChildren.Add(messageItem);
                  }

                  itemProvider.AlreadyDisplayed = true;

                  messageItem.IncludeEntry(this);

                  accepted.Add(itemProvider);
               }
            }
         }

         // When nothing is accepted there is no insertion and no event, and 0 is returned.
         if (accepted.Count > 0)
         {
            m_MessageList.InsertRange(firstAddedIndex, accepted);

            FireBulkEventHierarchy(); // second change list type handling
         }

         return accepted.Count;
      }

      #region RemovalEvents

      /// <summary>
      /// Restores the shared no-op handler, so OnRemove and OnClear can be called without a null
      /// check.
      /// </summary>
      private void ResetRemovalHandlers()
      {
         m_RemovalHandler = s_NullRemovalHandler;
      }

      /// <summary>
      /// Climbs from this list through its owner item to that item's container, again and again,
      /// and stops at a list without owner or at an owner outside any list. Example: this list's
      /// owner P1 sits in root R, which has no owner, so R is returned.
      /// </summary>
      private IMessageListInternal GetTopMostAncestor()
      {
         IMessageListInternal result = this;
         IMessageListItem item = m_Parent;

         while (item != null)
         {
            IMessageListInternal list = item.ContainerList;

            if (list == null)
            {
               break;
            }

            result = list;
            item = result.GetParent();
         }

         return result;
      }

      #endregion

      #region Members

      // ReSharper disable once InconsistentNaming
      private readonly List<IMessageListItemProvider> m_MessageList;

      // ReSharper disable once InconsistentNaming
      private readonly List<IMessageListItem> m_MessagesHavingOwnChildren;

      // ReSharper disable once InconsistentNaming
      private readonly ICollection<ListChangedEventHandler> m_ListChangedEventHandlers =
         new HashSet<ListChangedEventHandler>();

      // ReSharper disable once InconsistentNaming
      private bool m_IsViewUpdateEnabled = true;

      //Number of bulk logging gate registered in MessageList (not in represented Feedback)
      private int m_BulkLoggingGates;

      // ReSharper disable once InconsistentNaming
      private readonly IWorkingContext m_WorkingContext;

      // ReSharper disable once InconsistentNaming
      private IRemovalEventing m_RemovalHandler;

      /// <summary>
      /// One shared no-op instance serves every list, and it keeps no state.
      /// </summary>
      private static readonly IRemovalEventing s_NullRemovalHandler = new NullRemovalHandler();

      /// <summary>
      /// Owning message item of this list, null at the top level; it is fixed at construction.
      /// </summary>
      private readonly IMessageListItem m_Parent;

      /// <summary>
      /// Null-object handler whose methods do nothing, used until a real handler is set.
      /// </summary>
      private sealed class NullRemovalHandler : IRemovalEventing
      {
         #region IRemovalEventHandler Members
         void IRemovalEventing.OnRemove(IMessageCell message)
         {
         }

         void IRemovalEventing.OnClear()
         {
         }
         #endregion
      }
      #endregion Members
   }
}
