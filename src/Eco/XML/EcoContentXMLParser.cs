/*
 * Reads content.xml from the streaming assets through a single, lazily made instance. In
 * parseNodes it turns the docContent element into three results: the product list, the calculator
 * view's labels and sliders, and base labels keyed by id. The language code is fixed once, in the
 * constructor, from the system language. The callback overload of loadAndParseDocAsync runs the
 * base class's parameterless load as a nested coroutine and then calls back. Each parse replaces
 * all three results, so references taken before a reparse keep the old content.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using Dradato.Commons.XML;
using UnityEngine;

namespace Eco.XML
{
    /// <summary>
    /// The app's content in the streaming assets: the products, the calculator's texts and sliders
    /// and the texts beside the calculation.
    /// </summary>
    public class EcoContentXMLParser : AbstractXMLParser
    {
        public const string DOC_NODE = "docContent";

        private static EcoContentXMLParser instance;

        private string currentLanguage;
        private List<EcoItemElement> itemList = new List<EcoItemElement>();
        private CalcViewContent calcView = new CalcViewContent();
        private Dictionary<string, EcoLabel> calcBaseContent = new Dictionary<string, EcoLabel>();

        /// <summary>
        /// Any other system language, Spanish for example, gives en_GB.
        /// </summary>
        private EcoContentXMLParser() : base(Application.streamingAssetsPath + "/content.xml")
        {
            // The language follows the system's, as the sliders' decimal comma does.
            if (Application.systemLanguage == SystemLanguage.German)
            {
                currentLanguage = "de_DE";
            }
            else if (Application.systemLanguage == SystemLanguage.French)
            {
                currentLanguage = "fr_FR";
            }
            else
            {
                currentLanguage = "en_GB";
            }
        }

        public static EcoContentXMLParser Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new EcoContentXMLParser();
                }
                return instance;
            }
        }

        public string CurrentLanguage
        {
            get { return currentLanguage; }
        }

        public List<EcoItemElement> ItemList
        {
            get { return itemList; }
        }

        public CalcViewContent CalcView
        {
            get { return calcView; }
        }

        public Dictionary<string, EcoLabel> CalcBaseContent
        {
            get { return calcBaseContent; }
        }

        /// <summary>
        /// Yielding the base coroutine makes this one wait until it ends; a null whenDone then
        /// throws.
        /// </summary>
        public IEnumerator loadAndParseDocAsync(Action whenDone)
        {
            yield return loadAndParseDocAsync();
            whenDone();
        }

        public override void parseNodes()
        {
            // A document without a docContent element makes content null, and the next SelectNodes
            // throws.
            XmlNode content = rootNode.SelectSingleNode(DOC_NODE);
            itemList = new List<EcoItemElement>();
            calcBaseContent = new Dictionary<string, EcoLabel>();

            foreach (XmlNode info in content.SelectNodes("calcBase/info"))
            {
                // A repeated id keeps the last info; an info without an id throws.
                calcBaseContent[info.Attributes["id"].Value] = new EcoLabel(info);
            }

            Dictionary<string, EcoLabel> infos = new Dictionary<string, EcoLabel>();
            foreach (XmlNode info in content.SelectNodes("calcView/info"))
            {
                infos[info.Attributes["id"].Value] = new EcoLabel(info);
            }
            List<EcoSliderValues> sliders = new List<EcoSliderValues>();
            foreach (XmlNode s in content.SelectNodes("calcView/slider"))
            {
                float[] steps = null;
                if (s.Attributes["steps"] != null)
                {
                    // Steps are separated by spaces, e.g. "0.5 1 2.5" gives {0.5, 1, 2.5}; a
                    // double space yields an empty piece that float.Parse rejects.
                    steps = Array.ConvertAll(s.Attributes["steps"].Value.Split(' '), parseFloat);
                }
                // min, max, whole and start are required; the sixth argument tells whether steps
                // were given, and bool.Parse takes only true or false, in any letter case.
                sliders.Add(new EcoSliderValues(s.Attributes["id"].Value, parseFloat(s.Attributes["min"].Value), parseFloat(s.Attributes["max"].Value),
                    bool.Parse(s.Attributes["whole"].Value), parseFloat(s.Attributes["start"].Value), steps != null, steps));
            }
            calcView = new CalcViewContent(infos, sliders);

            foreach (XmlNode item in content.SelectNodes("items/item"))
            {
                // display must be an integer, and techData and materials must exist, as
                // parseEntries reads its node without a check.
                itemList.Add(new EcoItemElement(item.Attributes["id"].Value, int.Parse(item.Attributes["display"].Value),
                    new EcoLabel(item.SelectSingleNode("link")), new EcoLabel(item.SelectSingleNode("subtitle")),
                    new EcoLabel(item.SelectSingleNode("info")), new EcoLabel(item.SelectSingleNode("emailInfo")),
                    parseEntries(item.SelectSingleNode("techData")), parseEntries(item.SelectSingleNode("materials"))));
            }
        }

        private static Dictionary<string, EcoLabel> parseEntries(XmlNode node)
        {
            Dictionary<string, EcoLabel> entries = new Dictionary<string, EcoLabel>();
            foreach (XmlNode entry in node.SelectNodes("entry"))
            {
                entries[entry.Attributes["id"].Value] = new EcoLabel(entry);
            }
            return entries;
        }

        /// <summary>
        /// Numbers in the file use a dot in every culture, so "1.5" reads as 1.5 on a German system
        /// too.
        /// </summary>
        private static float parseFloat(string value)
        {
            return float.Parse(value, CultureInfo.InvariantCulture);
        }
    }
}
