/*
 * Holds document header metadata and its change-log entries, read from a docHeader element. It is
 * built either from a node the caller passes, or by the parameterless constructor followed by
 * loadSnippet. loadSnippet loads a whole file and uses its root element. Only a snippet-loaded
 * header has docXml, so only it can saveSnippet or add entries through setLogEntry. save always
 * throws NotSupportedException. The Version setter writes back to the XML. The Name, Description
 * and AppName setters change only the fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Dradato.Commons.XML
{
    public class DocHeader : IXmlDocSnippet, IXmlDocRW
    {
        public const string NODE_NAME = "docHeader";

        private String version;
        private String name;
        private String description;
        private String creator;
        private String appName;

        /// <summary>
        /// Null until parseNodes runs on a node. LogEntries and getLogEntry need a header that was
        /// given or loaded a node.
        /// </summary>
        private List<DocHeaderChangeLogEntry> logEntries;

        private XmlDocument docXml;
        private System.Xml.XmlNode xmlNode;

        public DocHeader(XmlNode node)
        {
            xmlNode = node;
            parseNodes();
        }

        public DocHeader() { }

        public  XmlNode XmlNode
        {
            get
            {
                return xmlNode;
            }
        }

        public string Version
        {
            get
            {
                return version;
            }
            set
            {
                version = value;
                // Needs xmlNode, so it throws on a header made by the parameterless constructor
                // and never loaded.
                xmlNode.Attributes["version"].Value = version;
            }
        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public string Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }

        public string Creator
        {
            get
            {
                return creator;
            }
        }

        public string AppName
        {
            get
            {
                return appName;
            }
            set
            {
                appName = value;
            }
        }

        public DocHeaderChangeLogEntry[] LogEntries
        {
            get
            {
                // Returns a new array each call; the entry objects inside are shared with this
                // header.
                return logEntries.ToArray();    
            }
        }

        private void parseChangeLog(XmlNode node)
        {
            for (int i = 0; i < node.ChildNodes.Count; i++)
            {
                XmlNode childNode = node.ChildNodes[i];
                // Skips whitespace, text and comment nodes inside changelog.
                if (childNode.NodeType != XmlNodeType.Element) continue;
                DocHeaderChangeLogEntry entry = new DocHeaderChangeLogEntry(childNode);
                logEntries.Add(entry);
            }
        }

        public void parseNodes()
        {
            // Leaves every field unset for a header built without a node.
            if (xmlNode == null) return;

            // The version and application attributes and the name child are required.
            version = xmlNode.Attributes["version"].Value;
            appName = xmlNode.Attributes["application"].Value;
            name = xmlNode.SelectSingleNode("name").InnerText;
            // Recreated on each parse, so parsing again does not duplicate entries.
            logEntries = new List<DocHeaderChangeLogEntry>();
            for (int i = 0; i < xmlNode.ChildNodes.Count; i++)
            {
                XmlNode childNode = xmlNode.ChildNodes[i];
                // Names are matched with exact case. Other children are ignored. For a repeated
                // description, the last one wins.
                if (childNode.Name.Equals("description"))
                {
                    description = childNode.InnerText;
                }
                else if (childNode.Name.Equals("changelog"))
                {
                    parseChangeLog(childNode);
                }
                else if (childNode.Name.Equals("creator"))
                {
                    creator = childNode.Attributes["name"].Value;
                }
            }
        }

        public void save(string filename = null)
        {
            throw new NotSupportedException();
        }


        public void saveSnippet(string filename = null)
        {
            // Does nothing unless the header came from loadSnippet.
            if (docXml == null) return;
            docXml.Save(filename);
        }

        public void loadSnippet(string filename = null)
        {
            docXml= new XmlDocument();
            docXml.Load(filename);
            // The root element is the header; an XML declaration or comment before it is passed over.
            xmlNode = docXml.DocumentElement;
            parseNodes();
        }

        /// <summary>
        /// Keeps the node and document, unlike the other cleanUp methods.
        /// </summary>
        public void cleanUp()
        {
        }

        public DocHeaderChangeLogEntry getLogEntry(string version)
        {
            foreach (DocHeaderChangeLogEntry entry in logEntries)
            {
                // The first entry whose version equals the argument, case-sensitively, is
                // returned; no match gives null.
                if (entry.Version.Equals(version)) return entry;
            }
            return null;
        }

        public void setLogEntry(string version, string author, string description, string date)
        {
            // Only a snippet-loaded header can be changed; other headers are left untouched
            // without notice.
            if (docXml == null || xmlNode == null) return;
            DocHeaderChangeLogEntry entry = getLogEntry(version);
            if (entry != null)
            {
                // An existing entry writes each change through to its own XML element.
                entry.Author = author;
                entry.Description = description;
                entry.DateString = date;
            }
            else
            {
                // Uses an absolute XPath, so the snippet root must be docHeader; a missing changelog
                // child is added.
                XmlNode changelog = xmlNode.SelectSingleNode("/docHeader/changelog") ?? xmlNode.AppendChild(docXml.CreateElement("changelog"));
                // The entry's constructor appends a new change element under changelog. Adding it
                // to the list lets later getLogEntry calls find it. Changes reach disk only
                // through saveSnippet.
                DocHeaderChangeLogEntry changeLogEntry = new DocHeaderChangeLogEntry(docXml, changelog, version, author, description, date);
                logEntries.Add(changeLogEntry);
            }
        }

        public override string ToString()
        {
            // For example, version 1.0.0 and name Main give "DocHeader[ 1.0.0, Main ]".
            return "DocHeader[ " + version + ", " + name + " ]";
        }
    }
}
