/*
 * Builds the known-types table by reading every *.xml file in the meta directory and collecting
 * TypeName/AssemblyName pairs from its Type elements. Each file is opened through the file service
 * and closed in a finally block, even if parsing throws. Files merge into one dictionary in the
 * order the file service returns them. An entry with an unknown (null) assembly can be filled in
 * by a later file, but a known assembly is never overwritten.
 */
using System;
using System.IO;
using System.Xml;
using Siemens.Automation.Basics.FileService;
using Siemens.Automation.Basics.Xml;


namespace Siemens.Welrator.Hmi.Utah.Common.Base.TypeResolving
{
    internal class KnownTypesReader : IKnownTypesReader
    {
        private readonly FilePath s_MetaDirectory;

        internal KnownTypesReader(FilePath metaDirectory)
        {
            s_MetaDirectory = metaDirectory;

        }

        KnownTypesDictionary IKnownTypesReader.Read()
        {
            KnownTypesDictionary knownTypes = new KnownTypesDictionary();
            // The table is rebuilt on each call; the reader keeps no result between calls.
            foreach (FilePath filePath in FileServiceFacade.FileService.GetFiles(s_MetaDirectory, "*.xml"))
            {
                AddFileContent(filePath, knownTypes);
            }
            return knownTypes;
        } //IKnownTypesReader.Read()

        /// <summary>
        /// Reads the one stream of a class type list.
        /// </summary>
        /// <param name="filePath">The file to be read.</param>
        /// <param name="knownTypes">All the types that have been read so far from other class type lists.</param>
        private void AddFileContent(FilePath filePath, KnownTypesDictionary knownTypes)
        {
            XmlReader reader = null;
            try
            {
                reader = OpenRead(filePath);
                ReadStream(reader, knownTypes);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        private XmlReader OpenRead(Siemens.Automation.Basics.FileService.FilePath filePath)
        {
            return SecureXmlReader.Create(FileServiceFacade.FileService.OpenFile(filePath.RelativePath));
        }

        private void ReadStream(XmlReader reader, KnownTypesDictionary knownTypes)
        {
            if (AdvanceToFirstType(reader))
            {
                Tuple<string, string> nextType;
                while (ReadNextType(reader, out nextType))
                {
                    // Example: if a.xml lists T with "not found" and b.xml lists T with "Lib", T
                    // ends with "Lib". If a.xml already gave "Lib", b.xml's "Other" is ignored.
                    if (knownTypes.ContainsKey(nextType.Item1))
                    {
                        ReplaceKnownType(knownTypes, nextType);
                    }
                    else
                    {
                        AddKnownType(knownTypes, nextType);
                    }
                }
            }
        }

        private void ReplaceKnownType(KnownTypesDictionary knownTypes, Tuple<string, string> nextType)
        {
            // Only a null, meaning unknown, assembly is replaced.
            if (knownTypes.ContainsKey(nextType.Item1) && (knownTypes[nextType.Item1] == null))
            {
                knownTypes[nextType.Item1] = nextType.Item2;
            }
        }

        private void AddKnownType(KnownTypesDictionary knownTypes, Tuple<string, string> nextType)
        {
            knownTypes.Add(nextType.Item1, nextType.Item2);
        }

        // Returns false, if there aren't any <Type>.
        private bool AdvanceToFirstType(XmlReader reader)
        {
            bool foundType = false;
            while (!foundType && reader.Read())
            {
                // This matches any node named TypeList, start or end tag. The reader is left
                // there, and Type elements are searched from that point on.
                if (reader.Name == "TypeList")
                {
                    foundType = true;
                }
            }
            return foundType;
        }

        // Returns false, if there are not any more <Type> elements;
        private bool ReadNextType(XmlReader reader, out Tuple<string, string> nextType)
        {
            bool foundType = false;
            while (!foundType && reader.Read())
            {
                // Type elements are found at any depth after the TypeList node, not only as its
                // direct children.
                if (reader.NodeType == XmlNodeType.Element && reader.Name == "Type")
                {
                    foundType = true;
                }
            }
            if (foundType)
            {
                string assemblyName = reader["AssemblyName"];
                // The literal "not found" marks an unresolved assembly and is stored as null,
                // which is the value ReplaceKnownType and KnownTypes test for.
                if (assemblyName == "not found")
                {
                    assemblyName = null;
                }
                // A missing attribute reads as null. A null TypeName makes ContainsKey in
                // ReadStream throw ArgumentNullException.
                nextType = new Tuple<string, string>(reader["TypeName"], assemblyName);
            }
            else
            {
                nextType = null;
            }
            return foundType;
        }
    }
}
