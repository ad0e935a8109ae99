/*
 * Label built from an XML node whose text is looked up per locale.
 */
using Dradato.Commons.XML;
using Dradato.Commons.XML.Label;
using System.Xml;
using Eco.XML;

public class EcoLabel : Label
{
    public EcoLabel(XmlNode node) : base(node) {
	}

	public string getLabelText(string localecode = null)
    {
        // With no locale given, the content parser's current language is used, so labels follow
        // the language chosen there.
        if (localecode == null) localecode = EcoContentXMLParser.Instance.CurrentLanguage;

        return AbstractXMLParser.getLocalizedValue<string>(this.labelText, localecode);
    }
}
