/*
 * Holds the languages element of the config: parseNodes builds a Language for each child and picks
 * the default by matching its code to the defaultLanguage attribute. The add and remove methods
 * change both the list and the XML under the element, so the owning document reflects them when
 * saved. loadSnippet can instead load a standalone file whose root is the languages element.
 */
using System;
using System.Xml;
using System.Collections.Generic;

using Dradato.Commons.Logging;

namespace Dradato.Commons.XML.Config
{
	public class Languages : IXmlDocSnippet
	{
		public const string NODE_NAME = "languages";

		private XmlDocument docXml;
		private XmlNode xmlNode;
		
		private Language defaultLanguage;
		private List<Language> allLanguages = new List<Language>();

		private bool isSilent;

		public Languages( XmlNode node, bool silent)
		{
			xmlNode = node;
			docXml = node.OwnerDocument;
			isSilent = silent;
			parseNodes();
		}
		
		/// <summary>
		/// Leaves docXml and xmlNode unset; loadSnippet must run before parsing or adding
		/// languages.
		/// </summary>
		public Languages()
		{
			this.isSilent = false;
		}
		
		public XmlNode XmlNode
		{
			get { return xmlNode; }
		}

		public Language DefaultLanguage
		{
			get { return defaultLanguage; }
			set { defaultLanguage = value; }
		}

		public List<Language> AllLanguages
		{
			get { return allLanguages; }
			set { allLanguages = value; }
		}
		
		
		public void parseNodes()
		{
			string strdefaultLanguage = this.xmlNode.Attributes["defaultLanguage"].Value;			
			
			if( ! isSilent )
				ApplicationLogger.Instance.log( ApplicationLogger.DebugLevel.All, 
				                           "Default Language: " + strdefaultLanguage );
			
			// The relative XPath matches only direct language children, and results are appended
			// to allLanguages without clearing it.
			foreach( XmlNode n in xmlNode.SelectNodes( Language.NODE_NAME ) )
			{
				Language l = new Language(n);
				allLanguages.Add( l );
				
				if( ! isSilent )
					ApplicationLogger.Instance.log( ApplicationLogger.DebugLevel.All, 
					                           "Language: " + l.LocaleCode );
				
				// If no code matches, defaultLanguage stays null; if several match, the last one
				// wins.
				if( l.LocaleCode.Equals( strdefaultLanguage ) )
					defaultLanguage = l;
			}
		}
		
		public List<Language> getAvailableLanguages()
		{
			List<Language> availLanguages = new List<Language>();
			foreach( Language lang in allLanguages )
			{
				if( lang.IsActive )
				{
					availLanguages.Add( lang );
				}
			}
			
			return availLanguages;
		}
		
		public void addLanguage( Language lang )
		{
			// lang itself is not listed; its element is copied into this document and the Language
			// wrapping the copy is added.
			Language elem = new Language( docXml, xmlNode, lang );
			allLanguages.Add( elem );
		}
		
		public Language addLanguage( string code, string label, bool active )
		{
			Language elem = new Language( docXml, xmlNode, code, label, active );
			allLanguages.Add( elem );
			return elem;
		}
		
		public bool removeLanguage( Language lang )
		{
			bool removed = false;
			
			// Removes the first element whose code equals lang's code; lang leaves the list only
			// when such an element was found.
			foreach( XmlNode n in xmlNode.SelectNodes( Language.NODE_NAME ) )
			{
				if( n.Attributes["code"].Value == lang.LocaleCode )
				{
					xmlNode.RemoveChild( n );
					allLanguages.Remove( lang );
					removed = true;
					break;
				}
			}
			
			
			// The first remaining language becomes the default and its code is written to the
			// attribute, so at least one language must remain.
			if( DefaultLanguage == lang )
			{
				DefaultLanguage = allLanguages[0];
				xmlNode.Attributes["defaultLanguage"].Value = allLanguages[0].LocaleCode;
			}
			
			return removed;
		}

		public void loadSnippet( string filepath = null )
		{
			docXml = new XmlDocument();
			docXml.XmlResolver = null;
			docXml.Load(filepath);

			// The root element is the <languages> element; an XML declaration before it is passed over.
			xmlNode = docXml.DocumentElement;
			parseNodes();
		}

		public void saveSnippet(string filepath = null)
		{
			// Does nothing unless the snippet has a document.
			if( docXml == null )
				return;

			docXml.Save(filepath);
		}
		
		
		public void cleanUp()
		{
			allLanguages = null;
		}
		
		public void save(string filepath = null) // IXmlDocRw inherited methode which should not be used on the snippet
		{
			throw new System.NotSupportedException();
		}
	}
}
