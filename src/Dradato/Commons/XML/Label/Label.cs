using System;
using System.Collections.Generic;
using System.Xml;

namespace Dradato.Commons.XML.Label
{
    /// <summary>
    /// Holds one label's texts keyed by locale code.
    /// </summary>
    public class Label
    {
        /**
		 * A dictionary containing the given texts for a label by their localecode as key
		 */ 
        protected Dictionary<string, string> labelText = new Dictionary<string, string>();

		public Label (XmlNode node)
		{
            labelText = AbstractXMLParser.parseLocalizedText(node);
		}

        public String getLabelText(String localecode)
        {
            // Lookup and fallback for missing locales are delegated to
            // AbstractXMLParser.getLocalizedValue.
            return AbstractXMLParser.getLocalizedValue<string>(labelText, localecode);
        }
	}
}
