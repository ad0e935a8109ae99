/*
 * Wraps one language element of the config: parseNodes copies its code, isActive, srcIcon and text
 * into fields, and the setters write changes back to the same element so that saving the document
 * keeps them. Locale codes use an underscore, as in de_DE, and are turned into .NET culture names
 * with a hyphen, de-DE. The static helpers give a culture's language name in English, natively, or
 * in another locale.
 */
using System;
using System.Xml;
using System.Globalization;
using System.Threading;

namespace Dradato.Commons.XML.Config
{
    public class Language : IXmlDoc
    {
		public const string NODE_NAME = "language";

        private XmlNode xmlNode;

        private string localecode;
		private string srcIcon;
		private string customDisplayName;
		
        private CultureInfo cultureInfo;
		
		private bool isActive = true;

        public Language( XmlNode node = null)
        {
            initialize(node);
        }

		public Language(XmlDocument doc, XmlNode parent, Language lang )
		{
			// The new object wraps the copy, so later changes through it leave lang's own node
			// untouched.
			XmlNode elem = doc.ImportNode( lang.XmlNode, true ); // make a copy of the xml node to attach it to the document

			parent.AppendChild(elem);
			initialize( elem );
		}
		
		
		public Language(XmlDocument doc, XmlNode parent, string code, string label, bool active)
		{
			XmlElement elem = doc.CreateElement( NODE_NAME );

			elem.SetAttribute("code", code);
			// bool.ToString gives True or False; parseNodes reads it back with bool.Parse, which
			// ignores case.
			elem.SetAttribute("isActive", active.ToString() );
			
			elem.InnerText = label;

			parent.AppendChild(elem);
			initialize( elem ); // initialize basevars
		}
		
        public XmlNode XmlNode
        {
            get { return xmlNode; }
        }

        public string LocaleCode
        {
            get { return localecode; }
            set 
            { 
				localecode = value; 
				
				if( localecode != null ) // prevent error when loading file
				{
	  				// A code the culture table does not know makes the CultureInfo constructor
	  				// throw before the XML attribute is written.
	  				cultureInfo = new CultureInfo( localecode.Replace("_","-") );
		                
					if( xmlNode != null )
						xmlNode.Attributes["code"].Value = localecode;
				}
            }
        }

		public bool IsActive
		{
			get { return isActive; }
			set
			{
				isActive = value;
				
				// Written in lowercase, true or false.
				if( xmlNode != null )
					xmlNode.Attributes["isActive"].Value = isActive.ToString().ToLower();
			}
		}

		public string SrcIcon
		{
			get { return srcIcon; }
		}

        public string CustomDisplayName
        {
            get { return customDisplayName; }
            set 
			{ 
				customDisplayName = value;
				
				// A null name changes the field but leaves the element's text as it was.
				if( xmlNode != null && customDisplayName != null )
					xmlNode.InnerText = customDisplayName; 
			}
        }
        
       
        public CultureInfo CulturInfo
        {
	        get { return cultureInfo; }
        }

        private void initialize( XmlNode node )
        {
            xmlNode = node;            
            
            parseNodes();
        } 
        
        public static string getLocaleCode( CultureInfo ci )
        {
	        return ci.Name.Replace("-","_");
        }
        
        public static string getLanguageNameEnglish( CultureInfo ci )
        {
	        // For a specific culture such as de-DE the parent neutral culture supplies the name,
	        // so the result is German rather than German (Germany).
	        if( ci.IsNeutralCulture )
	        {
		    	return ci.EnglishName;
	        }
			else
			{
				return ci.Parent.EnglishName;
			}
        }

        public static string getLanguageNameNative( CultureInfo ci )
        {
	        if( ci.IsNeutralCulture )
	        {
		    	return ci.NativeName;
	        }
			else
			{
				return ci.Parent.NativeName;
			}
        }
        
        public static string getLanguageNameIn( CultureInfo ci, string localecode )
        {
			// The thread's UI culture, which DisplayName follows, is switched only for reading it and
			// is restored before returning.
			CultureInfo ciOld = Thread.CurrentThread.CurrentUICulture;
			// localecode is in the underscore form, as in fr_FR.
			CultureInfo ciCurrent = new CultureInfo( localecode.Replace("_","-") );

			if( ciCurrent == null )
				return "undefined";

	        Thread.CurrentThread.CurrentUICulture = ciCurrent;
	        
	        string strLang = string.Empty;
	        
	        if( ci.IsNeutralCulture )
	        {
		    	strLang = ci.DisplayName;
	        }
			else
			{
				strLang = ci.Parent.DisplayName;
			}
	        
	        Thread.CurrentThread.CurrentUICulture = ciOld;
		        
	        return strLang;
        }


        /// <summary>
        /// Used to parse values from the XmlNode into values stored in variables.
        /// </summary>
        public void parseNodes()
        {
            // A Language built without a node keeps its defaults: active, with no code or culture.
            if( xmlNode == null )
                return;

            // The code and isActive attributes must be present; srcIcon is optional.
            localecode = xmlNode.Attributes["code"].Value;
	  		cultureInfo = new CultureInfo( localecode.Replace("_","-") );

			isActive = bool.Parse( xmlNode.Attributes["isActive"].Value );
			
			if( xmlNode.Attributes["srcIcon"] != null )
				srcIcon = xmlNode.Attributes["srcIcon"].Value;

			if( xmlNode.InnerText != null )
                customDisplayName = xmlNode.InnerText;
        }
		
		/// <summary>
		/// Drops only the node reference; from then on the setters stop writing to XML.
		/// </summary>
		public void cleanUp()
		{
			this.xmlNode = null;
		}
    }
}
