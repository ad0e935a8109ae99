/*
 * Reads XML documents whose root element is ROOT_NODE. loadAndParseDocAsync yields validateDoc's
 * result, then loadDoc's, then calls the subclass's parseNodes, which works on the doc and
 * rootNode that loadDoc sets and cleanUp clears. The static helpers turn a node's localized text
 * or file children into dictionaries keyed by locale. getLocalizedValue picks from such a
 * dictionary, with the fallback entry as second choice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Dradato.Commons.Logging;
using Dradato.Commons.XML.Common;

namespace Dradato.Commons.XML
{
    /// <summary>
    /// Base of the XML documents: loads a file whose root element is ROOT_NODE and reads its
    /// docHeader. Localized values are child elements with a "locale" attribute; the one without
    /// is keyed "fallback".
    /// </summary>
    public abstract class AbstractXMLParser
    {
        public const string FALLBACK = "fallback";

        public static string ROOT_NODE = "SevenTouch4U";
        public static string VERSION = "1.0.0";

        protected XmlDocument doc;
        protected XmlNode rootNode;
        protected XmlReader reader;
        protected string xmlFilename;

        /// <summary>
        /// The constructor only stores the file name; nothing is read until validateDoc or loadDoc.
        /// </summary>
        protected AbstractXMLParser(string filename)
        {
            this.xmlFilename = filename;
        }

        public XmlDocument XmlDocument
        {
            get { return doc; }
        }

        /// <summary>
        /// The root element.
        /// </summary>
        public XmlNode XmlNode
        {
            get { return rootNode; }
        }

        public DocHeader DocHeader
        {
            get
            {
                // Null before loadDoc, after cleanUp, or when the root has no header child. Each
                // read builds a new DocHeader.
                XmlNode node = rootNode == null ? null : rootNode.SelectSingleNode(DocHeader.NODE_NAME);
                return node == null ? null : new DocHeader(node);
            }
        }

        /// <summary>
        /// True when the file exists and is well-formed XML whose root element is ROOT_NODE.
        /// </summary>
        public bool validateDoc()
        {
            if (!File.Exists(xmlFilename))
            {
                ApplicationLogger.Instance.error("XML missing: " + xmlFilename);
                return false;
            }
            try
            {
                // The check loads into a separate document and leaves doc and rootNode untouched.
                // Only XmlException is caught and logged.
                XmlDocument test = new XmlDocument();
                test.Load(xmlFilename);
                if (test.DocumentElement.Name != ROOT_NODE)
                {
                    ApplicationLogger.Instance.error("XML " + xmlFilename + " has no root element " + ROOT_NODE);
                    return false;
                }
            }
            catch (XmlException e)
            {
                ApplicationLogger.Instance.error("XML invalid: " + xmlFilename + " " + e.Message);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the document, closes the reader and sets rootNode to its root element.
        /// </summary>
        public bool loadDoc()
        {
            if (!File.Exists(xmlFilename))
            {
                ApplicationLogger.Instance.error("XML missing: " + xmlFilename);
                return false;
            }
            reader = XmlReader.Create(xmlFilename);
            doc = new XmlDocument();
            try
            {
                doc.Load(reader);
            }
            finally
            {
                // The reader is closed even when Load throws. That exception still reaches the
                // caller, and rootNode then keeps its earlier value.
                reader.Close();
            }
            rootNode = doc.DocumentElement;
            return true;
        }

        public abstract void parseNodes();

        public virtual IEnumerator loadAndParseDocAsync()
        {
            // Each step's bool is handed to the enumerator's caller as the yielded value.
            yield return validateDoc();
            yield return loadDoc();
            parseNodes();
        }

        public void cleanUp()
        {
            if (reader != null)
            {
                reader.Close();
            }
            // A second call finds reader null and just clears the fields again.
            reader = null;
            doc = null;
            rootNode = null;
        }

        public static Dictionary<string, string> parseLocalizedText(XmlNode node)
        {
            Dictionary<string, string> texts = new Dictionary<string, string>();
            // Only direct text children count, and a later element with the same locale replaces
            // an earlier one. Example: a text element Hi without a locale and one Hallo with
            // locale de give fallback Hi and de Hallo.
            foreach (XmlNode text in node.SelectNodes("text"))
            {
                texts[getLocale(text)] = text.InnerText;
            }
            return texts;
        }

        public static Dictionary<string, ContentFile> parseLocalizedFiles(XmlNode node)
        {
            Dictionary<string, ContentFile> files = new Dictionary<string, ContentFile>();
            foreach (XmlNode file in node.SelectNodes("file"))
            {
                // A missing encrypted attribute means false. A present one must parse as true or
                // false in any letter case, or Boolean.Parse throws.
                bool encrypted = file.Attributes["encrypted"] != null && Boolean.Parse(file.Attributes["encrypted"].Value);
                files[getLocale(file)] = new ContentFile(file.Attributes["src"].Value, encrypted);
            }
            return files;
        }

        /// <summary>
        /// The value for the locale, else the fallback, else the type's default.
        /// </summary>
        public static T getLocalizedValue<T>(Dictionary<string, T> values, string locale)
        {
            T value;
            // Example: for locale fr with only de and fallback present, the fallback value is
            // returned. With no fallback either, the result is default(T), which is null for
            // strings.
            if (locale != null && values.TryGetValue(locale, out value))
            {
                return value;
            }
            values.TryGetValue(FALLBACK, out value);
            return value;
        }

        private static string getLocale(XmlNode node)
        {
            return node.Attributes["locale"] == null ? FALLBACK : node.Attributes["locale"].Value;
        }
    }
}
