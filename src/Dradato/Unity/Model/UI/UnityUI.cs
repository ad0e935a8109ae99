/*
 * Reads fonts and texts from a UI XML file and answers lookups by label id and locale code. One
 * lazily created instance holds two dictionaries. The parse methods fill them, either
 * synchronously through parseNodes or over several frames through loadAndParseDocAsync, and the
 * get methods read them. Until parsing has run, every lookup returns null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Dradato.Commons.Logging;
using Dradato.Commons.XML;
using UnityEngine;

namespace Dradato.Unity.Model.UI
{
    /// <summary>
    /// Holds the UI settings in one place:
    /// the fonts and the texts.
    /// </summary>
    public class UnityUI : AbstractUnityXMLParser
    {
        public const string SYSTEM_FILE_PATH = "DATA/system/ui.xml"; // the system-level settings file

        /// <summary>
        /// Created on the first read of Instance and then returned to every later caller.
        /// </summary>
        protected static UnityUI instance;

        /// <summary>
        /// Element under the root node whose children are the UIFont and UIText entries read below.
        /// </summary>
        public const string DOC_NODE = "docUI";

        /// <summary>
        /// Fonts
        /// </summary>
        protected Dictionary<string, List<UIFont>> uifonts;

        /// <summary>
        /// Texts
        /// </summary>
        protected Dictionary<string, UIText> uitexts;

        protected UnityUI() : base(SYSTEM_FILE_PATH)
        {
            uifonts = new Dictionary<string, List<UIFont>>();
            uitexts = new Dictionary<string, UIText>();
        }

        public static UnityUI Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new UnityUI();
                }
                return instance;
            }
        }

        public override void parseNodes()
        {
            parseUIFont();
            parseUIText();
        }

        /// <summary>
        /// Loads and parses the XML over several frames.
        /// </summary>
        public override IEnumerator loadAndParseDocAsync()
        {
            yield return validateDoc();
            yield return loadDoc();
            // Each parse returns true, so each yield hands a plain value to the Unity coroutine,
            // which resumes on the next frame.
            yield return parseUIFont();
            yield return parseUIText();
        }

        /// <summary>
        /// Parses the UIFonts.
        /// </summary>
        protected bool parseUIFont()
        {
            XmlNodeList nodes = rootNode.SelectNodes("/" + AbstractXMLParser.ROOT_NODE + "/" + DOC_NODE + "/" +
                                                     UIFont.NODE_NAME);
            foreach (XmlNode node in nodes)
            {
                UIFont uiFont = new UIFont(node);
                List<UIFont> fonts;
                // Several fonts may share one label id. The first font for a label creates its
                // list, and later ones are appended in document order, which decides the winner in
                // getFont.
                if (!uifonts.ContainsKey(uiFont.LabelID))
                {
                    fonts = new List<UIFont>();
                    uifonts.Add(uiFont.LabelID, fonts);
                }
                else
                    uifonts.TryGetValue(uiFont.LabelID, out fonts);

                fonts.Add(uiFont);
            }
            return true;
        }

        /// <summary>
        /// Parses the UITexts.
        /// </summary>
        protected bool parseUIText()
        {
            XmlNodeList nodes = rootNode.SelectNodes("/" + AbstractXMLParser.ROOT_NODE + "/" + DOC_NODE + "/" +
                                                     "UIText");
            foreach (XmlNode node in nodes)
            {
                UIText uiText = new UIText(node);
                // Dictionary.Add throws on a duplicate key, so two UIText nodes with the same id
                // stop parsing. Parsing twice on the same instance also throws.
                uitexts.Add(uiText.Id, uiText);
            }
            return true;
        }

        #region Font

        public UIFont getFont(string labelid, string localecode)
        {
            if (!uifonts.ContainsKey(labelid))
            {
                ApplicationLogger.Instance.error("No UIFont with id:" + labelid + " !");
                return null;
            }
            List<UIFont> fonts = uifonts[labelid];
            foreach (UIFont font in fonts)
            {
                // The first font in list order whose Languages contain the exact locale code wins.
                // For example, with fonts A:{en,fr} then B:{fr}, asking for fr returns A.
                if (Array.IndexOf(font.Languages, localecode) > -1) return font;
            }
            ApplicationLogger.Instance.error("No UIFont for locale:" + localecode + " id:" + labelid + " !");
            return null;
        }

        #endregion Font

        #region Text

        public UIText getUITextForLabel(string labelid)
        {
            if (uitexts.ContainsKey(labelid))
            {
                return uitexts[labelid];
            }
            // Unknown labels give null without logging, unlike getFont.
            return null;
        }

        /// <summary>
        /// The label's text in the given language.
        /// </summary>
        /// <param name="labelid"></param>
        /// <param name="localecode"></param>
        /// <returns></returns>
        public string getLocalizedTextForLabel(string labelid, string localecode)
        {
            UIText theText = getUITextForLabel(labelid);
            // A missing label yields null here; the result for an unknown locale is left to
            // UIText.getLocalizedText.
            if (theText == null) return null;
            return theText.getLocalizedText(localecode);
        }

        #endregion Text
    }
}
