/*
 * Keeps track of field references and field definitions inside one ftml XmlDocument: field
 * elements give a name in their ref attribute, and fieldinfo elements carry a name attribute.
 * FieldPairs lazily builds a dictionary that pairs them by name and also lists fields without a
 * fieldinfo and fieldinfos without a field. The dictionary is kept until a document event reports
 * a field, fieldinfo, name or ref change. Import, Remove, RenameAll and the name normalization
 * edit the document directly and rely on that handler, or on a later rebuild, to bring the
 * dictionary in line. NormalizeNames returns the array that RestoreNames expects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Xml;
using Siemens.Automation.ComponentContracts;

namespace Siemens.Automation.Basics.FormattedText
{
    [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope", Justification = "The XmlDocument is not disposable")]
    [PublicUse]
    public sealed class FieldInfoBuilder
    {
        /// <summary>
        /// The document is shared with the caller; this class subscribes to its node events in the
        /// constructor and edits it in place.
        /// </summary>
        private readonly XmlDocument m_XmlDocument;
        /// <summary>
        /// Null means stale: ResetCache clears it and the next FieldPairs access rebuilds it.
        /// </summary>
        private IDictionary<string, FieldRefInfoPair> m_FieldPairsCache;

        internal FieldInfoBuilder(XmlDocument xmlDocument)
        {
            m_XmlDocument = xmlDocument;
            // Subscribing here means every later change to the document, made by any code, can
            // clear the cache.
            SubscribeOnChanges();
        }

        #region cache handling

        private void ResetCache()
        {
            m_FieldPairsCache = null;
        }

        private void SubscribeOnChanges()
        {
            m_XmlDocument.NodeChanged += XmlDocument_NodeChanged;
            m_XmlDocument.NodeInserted += XmlDocument_NodeChanged;
            m_XmlDocument.NodeRemoved += XmlDocument_NodeChanged;
        }

        private void UnsubscribeOnChanges()
        {
            m_XmlDocument.NodeChanged -= XmlDocument_NodeChanged;
            m_XmlDocument.NodeInserted -= XmlDocument_NodeChanged;
            m_XmlDocument.NodeRemoved -= XmlDocument_NodeChanged;
        }

        /// <summary>
        /// Runs after each insert, removal or value change anywhere in the document.
        /// </summary>
        private void XmlDocument_NodeChanged(object sender, XmlNodeChangedEventArgs e)
        {
            switch (e.Action)
            {
                case XmlNodeChangedAction.Insert:
                case XmlNodeChangedAction.Remove:
                    if (e.Node.NodeType == XmlNodeType.Element)
                    {
                        // Only element inserts or removals of field and fieldinfo, or of elements
                        // containing them, invalidate the cache. Other structural edits leave it in place.
                        if (e.Node.LocalName == "fieldinfo" || e.Node.LocalName == "field" ||
                            e.Node.SelectSingleNode(".//*[local-name()='field' or local-name()='fieldinfo']") != null)
                        {
                            ResetCache();
                        }
                    }
                    break;
                case XmlNodeChangedAction.Change:
                    // Value changes count only for the text inside an attribute whose local name
                    // is name or ref, on any element; edits to element text never reset the cache.
                    if (e.Node.NodeType == XmlNodeType.Text &&
                        e.Node.ParentNode != null &&
                        e.Node.ParentNode.NodeType == XmlNodeType.Attribute)
                    {
                        if (e.Node.ParentNode.LocalName == "name" || e.Node.ParentNode.LocalName == "ref")
                        {
                            ResetCache();
                        }
                    }
                    break;
            }
        }
        #endregion

        #region public properties and methods

        public bool HasFieldInfos
        {
            get
            {
                // Counts every entry, so a field with no fieldinfo also makes this true.
                return FieldPairs != null && FieldPairs.Count > 0;
            }
        }

        public IDictionary<string, FieldRefInfoPair> FieldPairs
        {
            get
            {
                if (m_FieldPairsCache == null)
                {
                    // The new dictionary is assigned before it is filled, and AddPairToCache
                    // writes into it through the field.
                    m_FieldPairsCache = new Dictionary<string, FieldRefInfoPair>();
                    using (XmlNodeList ftmlReferences = m_XmlDocument.GetElementsByTagName("field"))
                    {
                        // Both arrays are sorted by FieldInfoHelper and then merged in one pass;
                        // the merge compares with the invariant-culture comparer, so the sorted
                        // order has to agree with it.
                        XmlNode[] references = FieldInfoHelper.ToArraySortedByRef(ftmlReferences);
                        using (XmlNodeList ftmlInfos = m_XmlDocument.GetElementsByTagName("fieldinfo"))
                        {
                            XmlNode[] infos = FieldInfoHelper.ToArraySortedByName(ftmlInfos);
                            int refId = 0;
                            int nameId = 0;
                            // Equal names pair up, and the smaller side is added alone and
                            // advanced. Example: refs [a, c] and names [a, b] give a paired; then
                            // b as a fieldinfo without a field, since c > b; then c as a field
                            // without a fieldinfo from the trailing loop.
                            while (refId < references.Length && nameId < infos.Length)
                            {
                                string refName = FieldInfoHelper.GetAttributevalue(references[refId], "ref");
                                string name = FieldInfoHelper.GetAttributevalue(infos[nameId], "name");
                                int comparison = StringComparer.InvariantCulture.Compare(refName, name);
                                
                                if (comparison == 0)
                                {
                                    // pair exists
                                    FieldRefInfoPair pair = new FieldRefInfoPair(references[refId], infos[nameId]);
                                    AddPairToCache(refName, pair);
                                    refId++;
                                    nameId++;
                                }
                                else if (comparison < 0)
                                {
                                    //this field has no fieldInfo = missing
                                    FieldRefInfoPair pair = new FieldRefInfoPair(references[refId], null);
                                    AddPairToCache(refName, pair);
                                    refId++;
                                }
                                else //comparison > 0
                                {
                                    //no field for this fieldInfo = unused.
                                    FieldRefInfoPair pair = new FieldRefInfoPair(null, infos[nameId]);
                                    AddPairToCache(name, pair);
                                    nameId++;
                                }
                            }
                            // Once one list runs out, the rest of the other is added unpaired.
                            while (refId < references.Length)
                            {
                                string refName = FieldInfoHelper.GetAttributevalue(references[refId], "ref");
                                FieldRefInfoPair pair = new FieldRefInfoPair(references[refId], null);
                                AddPairToCache(refName, pair);
                                refId++;
                            }
                            while (nameId < infos.Length)
                            {
                                string name = FieldInfoHelper.GetAttributevalue(infos[nameId], "name");
                                FieldRefInfoPair pair = new FieldRefInfoPair(null, infos[nameId]);
                                AddPairToCache(name, pair);
                                nameId++;
                            }
                        }
                    }
                }
                return m_FieldPairsCache;
            }
        }

        /// <summary>
        /// Each name may appear once across all three cases; a repeated ref or name goes to
        /// ThrowDublicateFieldInfoException.
        /// </summary>
        private void AddPairToCache(string refName, FieldRefInfoPair infoPair)
        {
            if (m_FieldPairsCache.ContainsKey(refName))
            {
                FieldInfoHelper.ThrowDublicateFieldInfoException(refName);
            }
            m_FieldPairsCache.Add(refName, infoPair);
        }

        /// <summary>
        /// Deep-imports the node into this document and appends it under fieldinfos, creating that
        /// element if needed; if the copy is a fieldinfo element, the insert event clears the
        /// cache.
        /// </summary>
        public XmlNode Import(XmlNode fieldInfo)
        {
            return FieldInfos.AppendChild(m_XmlDocument.ImportNode(fieldInfo, true));
        }

        public XmlNode Import(XmlNode fieldInfo, out string uniqueName)
        {
            const string nameAttrc = "name";
            string proposedName = FieldInfoHelper.GetAttributevalue(fieldInfo, nameAttrc);

            // avoids name overlapping
            uniqueName = GetUniqueName(proposedName);
            // The name is made unique against the cache before the import, then written onto the
            // copy; e.g. with keys a, 0 and 1, proposed "a" becomes "3".
            XmlNode imported = Import(fieldInfo);
            // Only the imported copy is renamed; the node passed in keeps its name.
            imported.Attributes[nameAttrc].Value = uniqueName;
            return imported;
        }

        public XmlNode Remove(XmlNode fieldInfo)
        {
            if (fieldInfo == null)
            {
                throw new ArgumentNullException("fieldInfo");
            }
            // A node with no parent is returned unchanged.
            if (fieldInfo.ParentNode == null)
            {
                // Nothing to do.
                return fieldInfo;
            }
            XmlNode parent = fieldInfo.ParentNode;
            XmlNode removed = parent.RemoveChild(fieldInfo);
            // A container emptied by this removal, such as fieldinfos, is removed too, unless it
            // has no parent itself.
            if (parent.HasChildNodes == false && parent.ParentNode != null) //avoid using parent without children
            {
                parent.ParentNode.RemoveChild(parent);
            }
            return removed;
        }

        public XmlNode Remove(string name)
        {
            XmlNode fieldInfo = FindFieldInfoByName(name);
            // Returns null both when the name is unknown and when the name belongs only to a field
            // without a fieldinfo.
            return fieldInfo==null ? null : Remove(fieldInfo);
        }

        public XmlNode FindFieldInfoByName(string name)
        {
            return FieldPairs.ContainsKey(name) ? FieldPairs[name].Info : null;
        }

        internal XmlNode FindFieldInfoByName(string name, bool throwException)
        {
            XmlNode infoNode = FindFieldInfoByName(name);
            if (throwException && infoNode == null)
            {
                FieldInfoHelper.ThrowMissingFieldInfoException(name);
            }
            return infoNode;
        }

        public bool RenameAll(string search, string replace)
        {
            // Names equal under the invariant culture count as success with nothing changed.
            if (StringComparer.InvariantCulture.Compare(search, replace) == 0)
            {
                return true;
            }
            // Fails without change when there is nothing to rename or the target name is already
            // used by another field or fieldinfo.
            if (!FieldPairs.ContainsKey(search) || FieldPairs.ContainsKey(replace))
            {
                return false;
            }
            FieldRefInfoPair pair = FieldPairs[search];
            // Both sides of the pair are renamed, so the field keeps pointing at its fieldinfo; an
            // unpaired side is renamed alone.
            if (pair.Info != null)
            {
                pair.Info.Attributes["name"].Value = replace;
            }
            if (pair.Ref != null)
            {
                pair.Ref.Attributes["ref"].Value = replace;
            }
            return true;
        }

        public string GetUniqueName(string proposedName)
        {
            // A free name is returned unchanged; a taken one is replaced by the first free number,
            // not by a variant of the proposal.
            return FieldPairs.ContainsKey(proposedName) ? GetUniqueName() : proposedName;
        }

        /// <summary>
        /// Renames every pair to its position "0", "1", … in dictionary enumeration order and
        /// returns the old names at those positions; e.g. keys x and y become "0" and "1", and the
        /// result is [x, y].
        /// </summary>
        public string[] NormalizeNames()
        {
            int index = 0;
            var originalNames = new string[FieldPairs.Keys.Count];
            // The foreach works on the dictionary fetched once here, so a cache reset triggered by
            // the renames does not disturb the loop.
            foreach (KeyValuePair<string, FieldRefInfoPair> pair in FieldPairs)
            {
                originalNames[index] = pair.Key;
                pair.Value.Rename(index.ToString(CultureInfo.InvariantCulture));
                index++;
            }
            return originalNames;
        }

        /// <summary>
        /// Expects the array from NormalizeNames, where entry i is the original name of the pair
        /// now called i; a missing numeric name makes the dictionary indexer throw
        /// KeyNotFoundException.
        /// </summary>
        public void RestoreNames(string[] originalNames)
        {
            if (originalNames == null)
            {
                throw new ArgumentNullException("originalNames");
            }
            // All pairs are looked up before any is renamed, because a restored name can equal a
            // numeric name still pending; e.g. if pair "0" goes back to "1", a later lookup of "1"
            // would no longer find a single right pair.
            var pairs = new FieldRefInfoPair[originalNames.Length];
            for (int i = 0; i < originalNames.Length; i++)
            {
                string index = i.ToString(CultureInfo.InvariantCulture);
                pairs[i] = FieldPairs[index];
            }
            for (int i = 0; i < originalNames.Length; i++)
            {
                string originalName = originalNames[i];
                FieldRefInfoPair pair = pairs[i];
                pair.Rename(originalName);
            }
        }
        #endregion

        #region private helper methods

        private string GetUniqueName()
        {
            // Starts at the entry count and counts up to the first number not used as a key; with
            // keys 0, 1 and x it tries "3" first.
            int index = FieldPairs.Keys.Count;
            while (true)
            {
                string proposedName = index.ToString(CultureInfo.InvariantCulture);
                if (!FieldPairs.ContainsKey(proposedName))
                {
                    return proposedName;
                }
                index++;
            }
        }
        #endregion

        #region private properties

        private XmlNode FieldInfos
        {
            get
            {
                // The indexer looks for the child element named ProjectText in
                // Common.TextNamespace, which is the document element.
                var ftmlNode = m_XmlDocument["ProjectText", Common.TextNamespace];
                if (ftmlNode != null)
                {
                    XmlNode infosNode = ftmlNode["fieldinfos", Common.TextNamespace];
                    if (infosNode == null)
                    {
                        var sourceNode = ftmlNode["source", Common.TextNamespace];
                        if (sourceNode != null)
                        {
                            //must insert prior to source node, otherwise source is added twice
                            infosNode = ftmlNode.InsertBefore(m_XmlDocument.CreateElement(
                                "fieldinfos", Common.TextNamespace), sourceNode);
                        }
                        else
                        {
                            infosNode = ftmlNode.AppendChild(
                                m_XmlDocument.CreateElement("fieldinfos", Common.TextNamespace));
                        }
                    }
                    if (infosNode != null)
                    {
                        return infosNode;
                    }
                }
                // Reached only when there is no ProjectText element; the message includes the
                // whole document XML.
                var msg = string.Format(CultureInfo.InvariantCulture, "The tag [{0}] is expected but not found in XML {1}", "fieldinfos", m_XmlDocument.OuterXml);
                throw new InvalidOperationException(msg);
            }
        }
        #endregion

        /// <summary>
        /// Rebuilds the pairs from the current document and removes every fieldinfo that no field
        /// refers to.
        /// </summary>
        internal void RemoveRedundantFieldInfos()
        {
            // Makes the dictionary reflect the document as it is now, not an older cached state.
            ResetCache();
            // Each removal fires the remove event and clears the cache, but the loop keeps
            // enumerating the dictionary obtained before the first removal, which is not itself
            // modified.
            foreach (FieldRefInfoPair pair in FieldPairs.Values)
            {
                if (pair.Ref == null)
                {
                    // Remove also deletes fieldinfos when its last child goes.
                    Remove(pair.Info);
                }
            }
        }
    }
}
