/*
 * Represents one change element: a version attribute, optional author and date attributes, and the
 * description as inner text. One constructor wraps an existing element. The other creates an
 * element, appends it to a given parent, then parses it back, so fields and XML start in
 * agreement. The Author and Description setters update both field and element. DateString writes
 * the element only for a non-empty value.
 */
using System;
using System.Xml;

namespace Dradato.Commons.XML
{
    public class DocHeaderChangeLogEntry:IXmlDoc
    {
        public const string NODE_NAME = "change";

		/// <summary>
		/// Overwritten by parseNodes, which requires a version attribute.
		/// </summary>
		private String version = "0.0.0";
        private String author;
        private String description;
        private String date;

        private XmlNode xmlNode;

        public DocHeaderChangeLogEntry(XmlNode node)
        {
            initialize(node);
        }

        public DocHeaderChangeLogEntry(XmlDocument doc, XmlNode parent, String version, String author, String description, String date)
        {
            XmlElement changelogEntry = doc.CreateElement(NODE_NAME);
            changelogEntry.SetAttribute("version", version);
            // Null arguments add no attribute or text, so no empty attributes are written.
            if (description != null)
            {
                changelogEntry.InnerText = description;
            }
            if (author != null)
            {
                changelogEntry.SetAttribute("author", author);
            }
            if (date != null)
            {
                changelogEntry.SetAttribute("date", date);
            }
            parent.AppendChild(changelogEntry);
            // Parsing the new element runs the same path as for existing entries.
            initialize(changelogEntry);
        }

        public XmlNode XmlNode
        {
            get
            {
                return xmlNode;
            }
        }

        public String Version
        {
            get
            {
                return version;
            }
        }

        public String Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
                // SetAttribute adds the attribute where the element was created without one.
                ((XmlElement)xmlNode).SetAttribute("author", value);
            }
        }

        public String Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
                // Replacing InnerText removes any child markup the element had.
                xmlNode.InnerText = value;
            }
        }
        public String DateString
        {
            get
            {
                return date;
            }
            set
            {
                date = value;
                // A null or empty date changes only the field; any existing date attribute keeps
                // its old value.
                if (value != null && !value.Equals(String.Empty))
                {
                    ((XmlElement)xmlNode).SetAttribute("date", value);
                }
            }
        }

        private void initialize(XmlNode node)
        {
            xmlNode = node;
            parseNodes();
        }


        public void parseNodes()
        {
            version = xmlNode.Attributes["version"].Value;
            if (xmlNode.Attributes["author"] != null)
            {
                author = xmlNode.Attributes["author"].Value;
            }
            // An element's InnerText is never null, so description becomes "" when the element has
            // no text.
            if (xmlNode.InnerText != null)
            {
                description = xmlNode.InnerText;
            }
            if (xmlNode.Attributes["date"] != null)
            {
                date = xmlNode.Attributes["date"].Value;
            }
        }

        public void cleanUp()
        {
            xmlNode = null;
        }

    }
}
