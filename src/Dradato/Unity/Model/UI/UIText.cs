/*
 * Holds one localized text entry from an XML node, with a required id and a locale-to-text map
 * built by the shared parser. getLocalizedText passes the map and the requested locale to
 * getLocalizedValue to pick the string.
 */
using Dradato.Commons.XML;
using System.Collections.Generic;
using System.Xml;

namespace Dradato.Unity.Model.UI
{
    public class UIText
    {
        private string id;
        private Dictionary<string, string> text;

        public UIText(XmlNode node)
        {
            id = node.Attributes["id"].Value;
            text = AbstractXMLParser.parseLocalizedText(node);
        }

        public string Id
        {
            get { return id; }
        }

        public Dictionary<string, string> Text
        {
            get { return text; }
        }

        public string getLocalizedText(string locale = null)
        {           
            return AbstractXMLParser.getLocalizedValue(text, locale);
        }
    }
}
