/*
 * Loads localized labels from a labels XML file and returns a label's text in the current
 * language. Instance creates one parser on first use. It first sets the base class's static
 * ROOT_NODE and VERSION, which loadDoc and parseNodes use to build paths. The constructor picks
 * the language from the UI culture, loads the file, and maps each label element by id. Language
 * selection per label is left to Label.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using System.Globalization;
using Dradato.Commons.Logging;
using System.IO;

using UnityEngine;

namespace Dradato.Commons.XML.Label
{
    public class LabelXMLParser : AbstractXMLParser
    {
        public const string DOC_NODE = "docLabels";
        private const string DEFAULT_LANGUAGE = "en_GB"; // Language used as default. All get..() without a specified langauge will use this one

        private static LabelXMLParser instance = null;

        private String currentLanguage = LabelXMLParser.DEFAULT_LANGUAGE;

        private Dictionary<string, Label> labels = new Dictionary<string, Label>();

        public LabelXMLParser(string filename)
            : base(filename)
        {
            // A culture such as "de-AT" starts with "de" and selects "de_DE"; any other culture
            // keeps en_GB.
            if (System.Globalization.CultureInfo.CurrentUICulture.Name.StartsWith("de"))
            {
                this.CurrentLanguage = "de_DE";
            }
            else
            {
                this.currentLanguage = LabelXMLParser.DEFAULT_LANGUAGE;
            }
            ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.Info, "Current language: " + currentLanguage);
            
            if (loadDoc()) parseNodes();
        }

        public static LabelXMLParser Instance
        {
            get
            {
                if (instance == null)
                {
                    // Set before construction because the constructor loads and parses
                    // immediately.
                    AbstractXMLParser.ROOT_NODE = "SevenTouch4U";
                    AbstractXMLParser.VERSION = "1.0.0";
                    instance = new LabelXMLParser("DATA/system/labels.xml");
                }
                return instance;
            }
        }

        public static string DefaultLanguage
        {
            get
            {
                return LabelXMLParser.DEFAULT_LANGUAGE;
            }
        }

        public String CurrentLanguage
        {
            get
            {
                return currentLanguage;
            }
            set
            {
                currentLanguage = value;
            }
        }

        public override void parseNodes()
        {
            // With the root set by Instance, this resolves to /SevenTouch4U/docLabels/labels; if
            // that path is missing, the next line throws.
            XmlNode labelsNode = rootNode.SelectSingleNode("/" + ROOT_NODE + "/" + DOC_NODE + "/labels");
            XmlNodeList labelList = labelsNode.SelectNodes("label");
            foreach (XmlNode labelNode in labelList)
            {
                // A repeated id replaces the earlier label.
                labels[labelNode.Attributes["id"].Value] = new Label(labelNode);
            }
        }

        public String getLabelText(string id)
        {
            // An unknown id, or an empty map after a failed load, gives null.
            if (labels != null && labels.ContainsKey(id))
            {
                return labels[id].getLabelText(this.CurrentLanguage);
            }
            return null;
        }
		
		/// <summary>
		/// Returns false when the file is missing. The constructor then skips parseNodes, so every
		/// lookup returns null.
		/// </summary>
		public virtual bool loadDoc()
		{
			// 1. Test if file exists
			if (!File.Exists(this.xmlFilename))
			{
                ApplicationLogger.Instance.error("LabelXMLParser - XML missing: " + this.xmlFilename);
                return(false);
			} else {
				this.reader = XmlReader.Create(this.xmlFilename);
				this.doc = new XmlDocument();
				try {
					// The finally block closes the reader even when the XML is malformed, and the
					// exception still propagates.
					this.doc.Load(this.reader);
				} finally {
					this.reader.Close();
				}
				// 2. Set node to root node of document
				this.rootNode = this.doc.DocumentElement.SelectSingleNode("/" + ROOT_NODE);
			}
			return true;
		}
    }
}
