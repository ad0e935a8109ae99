/*
 * Holds a font setup read from an XML node: font name, label id, size, color and the language
 * codes that use it. Each apply call loads the font from Resources under "Fonts/" by name, then
 * copies font, color and size onto a UI Text or a LabeledButton, and sets the text only when one
 * is passed. If the font cannot be loaded, loadFont logs an error and the target is left
 * unchanged.
 */
using Dradato.Commons.Logging;
using Dradato.Unity.UI.Buttons;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

namespace Dradato.Unity.Model.UI
{
    public class UIFont
    {    
        public const string NODE_NAME = "UIFont";
	    public const string FONT_RESOURCE_PATH = "Fonts/";

        private string labelId;
        private string name;
        private int size;
        private Color color;
        private string[] languages;

        public UIFont(XmlNode node)
        {
            // The name, labelID and size attributes are required and throw if missing; a missing
            // color yields null, and the cast to Color throws InvalidOperationException.
            name = node.Attributes["name"].Value;
		    labelId = node.Attributes["labelID"].Value;
            size = int.Parse(node.Attributes["size"].Value);
            color = (Color)AbstractUnityXMLParser.parseColorAttribute(node);
            
            // This relative XPath selects only direct children named usedByLanguage, and each one
            // needs a code attribute.
            XmlNodeList languageNodes = node.SelectNodes("usedByLanguage");  
            languages = new string[languageNodes.Count];

            for(int i=0; i<languageNodes.Count; i++)
            {
                languages[i] = languageNodes.Item(i).Attributes["code"].Value;
            }
        }

        public string LabelID
        {
            get { return labelId; }
        }

        public string Name
        {
            get { return name; }
        }

        public int Size
        {
            get { return size; }
        }

        public Color Color
        {
            get { return color; }
        }

        public string[] Languages
        {
            get { return languages; }
        }

	    private Font loadFont()
	    {
            // The path is relative to a Resources folder, so name "Arial" loads "Fonts/Arial"; "as
            // Font" gives null if the asset is missing or is not a Font.
            Font f = Resources.Load(FONT_RESOURCE_PATH + name) as Font;

            if (f == null)
            {                
                ApplicationLogger.Instance.error("Font '" + FONT_RESOURCE_PATH + name + "' not found in resources!");
            }

            return f;
	    }

        public void applyFontSetup(GameObject go, string text = null)
	    {
            // A Text component is added first if the object has none, so the Text overload always
            // gets a component.
            if(go.GetComponent<Text>() == null)
            {
                go.AddComponent<Text>();
            }

            applyFontSetup(go.GetComponent<Text>(), text);
	    }

        public void applyFontSetup(Text component, string text = null)
	    {
		    Font f = loadFont();

            if (f == null || component == null)
            {                
                return;
            }

            // The font is reassigned only when it differs from the current one.
            if (!f.Equals(component.font))
            {
                component.font = f;
            }            

            // The style is reset to Normal on each call; the LabeledButton overload leaves style
            // alone.
            component.fontStyle = FontStyle.Normal;
            component.color = color;
            component.fontSize = size;

            if (text != null)
            {
                component.text = text;
            }
	    }

        /// <summary>
        /// Unlike the Text overload, this one does not check btn for null.
        /// </summary>
        public void applyFontSetup(LabeledButton btn, string text = null)
	    {
		    Font f = loadFont();

            if (f == null)
            {                
                return;
            }

            if (!f.Equals(btn.labelFont))
            {
                btn.labelFont = f;
            }
            
            btn.labelColor = color;
            btn.labelSize = size;

            if (text != null)
            {
                btn.labelText = text;
            }
	    }
    }
}
