/*
 * Defines code snippets and a collection of them, written to and read from XML with XmlSerializer.
 * Each snippet's Code field is skipped by the serializer and is instead written as a CDATA section
 * under a Code element through a proxy property. WriteXML stamps Version as 1 before writing, and
 * CodeSnippetsRead.ReadXML returns the deserialized collection. The collection can also rename
 * categories, remove snippets by an Index range and append another collection's snippets.
 */
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace iLogic
{
    public class CodeSnippet
    {
        public string Category;
        public string Name;
        [XmlIgnore]
        public string Code;
        public string ToolTip;
        public int Index;

        public CodeSnippet()
        {
        }

        public CodeSnippet(string cat, string nameA, string codeA, string tip, int indexA)
        {
            Category = cat;
            Name = nameA;
            Code = codeA;
            ToolTip = tip;
            // A negative index is clamped to 0, so -3 is stored as 0.
            if (indexA < 0)
                indexA = 0;
            Index = indexA;
        }

        // CDATA serialization support for left code box
        [XmlElement("Code")]
        public XmlCDataSection XmlContentLeft
        {
            get
            {
                return GetCData(Code);
            }
            set
            {
                Code = value.Value;
            }
        }
        private XmlCDataSection GetCData(string value)
        {
            // A new XmlDocument serves only as the factory for the CDATA node.
            XmlDocument doc = new XmlDocument();
            return doc.CreateCDataSection(value);
        }

        public void EnsureCategory(string newCategory)
        {
            // A null or empty category leaves the current one unchanged.
            if (string.IsNullOrEmpty(newCategory)) { return; }

            if (Category != newCategory)
            {
                Category = newCategory;
            }
        }
    }

    public class CodeSnippets
    {
        public int Version;
        public List<CodeSnippet> Snippets = new List<CodeSnippet>();

        public CodeSnippets()
        {
        }

        public void WriteXML(string fileName)
        {
            XmlSerializer ser = new XmlSerializer(typeof(iLogic.CodeSnippets));
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                Version = 1;
                ser.Serialize(writer, this);
            }
        }

        public void ReplaceCategoryNames(string oldName, string newName)
        {
            foreach (CodeSnippet cs in Snippets)
            {
                if (cs.Category == oldName)
                {
                    cs.Category = newName;
                }
            }

        }

        /// <summary>
        /// Finds the first and last list positions whose Index lies in the range startIndex to
        /// endIndex, inclusive, and removes every snippet between them. Example: Indexes 1, 5, 2
        /// with range 1 to 2 match positions 0 and 2, so all three snippets are removed, including
        /// the one with Index 5.
        /// </summary>
        public void RemoveIndexRange(int startIndex, int endIndex)
        {
            int startIndexList = -1;
            int endIndexList = -1;
            int i = 0;
            foreach (CodeSnippet cs in Snippets)
            {
                if (cs.Index >= startIndex && cs.Index <= endIndex)
                {
                    if (startIndexList == -1)
                        startIndexList = i;
                    endIndexList = i;
                }
                i++;
            }
            // When nothing matches, both positions stay -1 and nothing is removed.
            if (startIndexList >= 0 && endIndexList >= startIndexList)
            {
                Snippets.RemoveRange(startIndexList, endIndexList - startIndexList + 1);
            }
        }

        public void Add(CodeSnippets otherSnippets)
        {
            // The same snippet objects are added, not copies, so changing a snippet through either
            // collection changes it in both.
            Snippets.AddRange(otherSnippets.Snippets);
        }
    }

    [StandardModule()]
    public static class CodeSnippetsRead
    {

        public static CodeSnippets ReadXML(string fileName)
        {
            XmlSerializer ser = new XmlSerializer(typeof(iLogic.CodeSnippets));
            using (StreamReader reader = new StreamReader(fileName))
            {
                return (CodeSnippets)ser.Deserialize(reader);
            }
        }
    }
}
