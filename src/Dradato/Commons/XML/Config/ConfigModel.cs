/*
 * Loads the application configuration XML and turns the sections under its docConfig element into
 * typed objects: debug level, languages, timeouts, graphics presets, updating, input and Azure
 * tenant. Callers use newDocInstance or newNodeInstance, which first call initStatics so the root
 * name and XPath strings are set before any parsing. The file constructor validates, loads and
 * then parses; the node constructor only wraps an existing node. The parsers read from doc and
 * save writes doc back, so only changes made on the XML nodes, as the Language setters do, reach
 * the saved file.
 */
using System.Xml;
using System.Collections;
using System.Collections.Generic;

using Dradato.Commons.Logging;


namespace Dradato.Commons.XML.Config
{
	public class ConfigModel : AbstractXMLParser, IXmlDocRW
	{
		#region VARS
		public const string DOC_NODE = "docConfig";

		/// <summary>
		/// Set by initStatics to /SevenTouch4U/docConfig/debugging; parseDebugging relies on that
		/// having run.
		/// </summary>
		public static string XPATH_DEBUGGING = "Not_Ready";

		/// <summary>
		/// -1 stays when the timeouts element lacks the matching attribute.
		/// </summary>
		private int idleTimeout = -1;
		private int teaserTimeout = -1;
		private bool isSilent;
		private Languages languages;
		private Updating updating;
		private List<ST4UGraphics> graphics;
		private ApplicationLogger.DebugLevel debugLvl;
		private ST4UInput input;
		private AzureTenant azureTenant;

		#endregion


		#region CONSTRUCTOR
		protected ConfigModel( string filename, bool silent ) : base ( filename )
		{
			isSilent = silent;
			
			// On an invalid document construction stops here, so no section is parsed and the
			// fields keep their defaults.
			if( ! validateDoc() )
				return; // document is invalid. no need to continue
			
			loadDoc();
			
			parseNodes();
		}
		
		/// <summary>
		/// Unlike the file constructor this parses nothing; it only points doc and rootNode at the
		/// given node.
		/// </summary>
		protected ConfigModel(XmlNode node) : base(null)
		{
			this.doc = node.OwnerDocument;
			this.rootNode = node; // root node is non-standard in this case, it can also be a docConfig node!
		}
		#endregion
		
		#region PROPERTIES
		[System.Obsolete( "use Languages.DefaultLanguage instead" )]
		public Language DefaultLanguage
		{
			get { return languages.DefaultLanguage; }
			set { languages.DefaultLanguage = value; }
		}

		public int IdleTimeout
		{
			get { return idleTimeout; }
			set { idleTimeout = value; }
		}
		
		public int TeaserTimeout
		{
			get { return teaserTimeout; }
			set { teaserTimeout = value; }
		}
		
		public Updating Updating
		{
			get { return updating; }
		}

		public Languages Languages 
		{
			get { return languages; }
		}
		
		/// <summary>
		/// Created empty on first read, so callers get a list even before parseGraphics runs.
		/// </summary>
		public List<ST4UGraphics> Graphics
		{
			get 
			{
				if( graphics == null )
					graphics = new List<ST4UGraphics>();
				
				return graphics; 
			}
		}
		
		[System.Obsolete( "use Languages.AllLanguages instead" )]
		public List<Language> AllLanguages
		{
			get { return languages.AllLanguages; }
			set { languages.AllLanguages = value; }
		}
		
		public ApplicationLogger.DebugLevel DebugLvl
		{
			get { return debugLvl; }
			set { debugLvl = value; }
		}
		
		public ST4UInput Input
		{
			get { return input; }
		}

		public AzureTenant AzureTenant
		{
			get { return azureTenant; }
		}

		#endregion
		
		
		#region METHODS
		/// <summary>
		/// Sets shared static names on the base class; both factories call it before constructing
		/// because every parser builds its XPath from ROOT_NODE.
		/// </summary>
		static protected void initStatics()
		{
			ROOT_NODE = "SevenTouch4U";
			VERSION = "1.0.0";
			XPATH_DEBUGGING = "/" + ROOT_NODE + "/" + DOC_NODE + "/debugging";
		}
		
		public static ConfigModel newDocInstance(string filename, bool silent = false)
		{
			initStatics();
			return new ConfigModel(filename, silent);
		}

		public static ConfigModel newNodeInstance(XmlNode node)
		{
			initStatics();
			// Returns null for any node not named docConfig.
			if( node.Name.Equals( DOC_NODE ) )
				return new ConfigModel(node);
			else
				return null;
		}

		#region PARSING
		bool parseDebugging()
		{
			// The XPath is absolute, so the search starts at the document root even when rootNode
			// is a docConfig node. The debugging element and its debugLevel attribute must exist
			// and hold an integer, or parsing throws.
			XmlNode node = rootNode.SelectSingleNode(XPATH_DEBUGGING);
			
			ApplicationLogger.setCurrentDebugLevel( int.Parse ( node.Attributes["debugLevel"].Value ));
			
			
			if( ! isSilent )
				ApplicationLogger.Instance.log( ApplicationLogger.DebugLevel.All, 
				                           "DebugLevel: " + ApplicationLogger.CurrentDebugLevel.ToString() );
			
			debugLvl = ApplicationLogger.CurrentDebugLevel;
			
			return true;
		}

		bool parseLanguages()
		{
			XmlNode node = rootNode.SelectSingleNode( "/" + ROOT_NODE + "/" + DOC_NODE + "/" + Languages.NODE_NAME );
			if( node != null )
				languages = new Languages(node, isSilent);
			
			return true;
		}

		bool parseTimeouts()
		{
			// The timeouts element must exist; each of its attributes is optional.
			XmlNode node = rootNode.SelectSingleNode( "/" + ROOT_NODE + "/" + DOC_NODE + "/timeouts" );
			if( node.Attributes["idle"] != null )
				idleTimeout = int.Parse( node.Attributes["idle"].Value );

			if( node.Attributes["teaser"] != null )
				teaserTimeout = int.Parse( node.Attributes["teaser"].Value );

			return true;
		}

		bool parseGraphics()
		{
			XmlNodeList nodelist = rootNode.SelectNodes( "/" + ROOT_NODE + "/" + DOC_NODE + "/" + ST4UGraphics.NODE_NAME );
			
			// Replaces any earlier list, so parsing again does not duplicate presets; no matching
			// elements leaves it empty.
			graphics = new List<ST4UGraphics>();
			
			foreach( XmlNode n in nodelist )
			{
				ST4UGraphics graph = new ST4UGraphics(n);
				graphics.Add( graph );
			}
			return true;
		}

		bool parseUpdating()
		{
			XmlNode node = rootNode.SelectSingleNode( "/" + ROOT_NODE + "/" + DOC_NODE + "/" + Updating.NODE_NAME );
			
			if( node != null )
				updating = new Updating(node);
			
			return true;
		}

		bool parseInput()
		{
			XmlNode node = rootNode.SelectSingleNode( "/" + ROOT_NODE + "/" + DOC_NODE + "/" + ST4UInput.NODE_NAME );
			
			if( node != null )
				input = new ST4UInput(node);
			
			return true;
		}
		
		bool parseAzureTenants()
		{
			XmlNode node = rootNode.SelectSingleNode( "/" + ROOT_NODE + "/" + DOC_NODE + "/azure" );
			
			if( node != null )
				azureTenant = new AzureTenant(node);
			
			return true;
		}
		#endregion
		
		/// <summary>
		/// Debugging is parsed first, so the debug level is applied before the language parser
		/// logs.
		/// </summary>
		public override void parseNodes()
		{
			parseDebugging();
			parseLanguages();
			parseTimeouts();
			parseGraphics();
			parseUpdating();
			parseInput();
			parseAzureTenants();
		}
		
		/// <summary>
		/// Loads nothing itself: each MoveNext runs the next parser in the same order as
		/// parseNodes, and Current is that parser's result, always true, so a caller can spread
		/// parsing over several steps.
		/// </summary>
		public override IEnumerator loadAndParseDocAsync()
		{
			yield return parseDebugging();
			yield return parseLanguages();
			yield return parseTimeouts();
			yield return parseGraphics();
			yield return parseUpdating();
			yield return parseInput();
			yield return parseAzureTenants();
		}

		[System.Obsolete( "use Languages.getAvailableLanguages" )]
		public List<Language> getAvailableLanguages()
		{
			return languages.getAvailableLanguages();
		}

		/// <summary>
		/// Returns the first active preset in list order, or null.
		/// </summary>
		public ST4UGraphics getActiveGraphicPreset()
		{
			foreach( ST4UGraphics gfx in Graphics )
			{
				if( gfx.IsActive )
					return gfx;
			}
			
			return null;
		}
		
		/// <summary>
		/// Turns on every preset whose Preset equals name and turns off the rest; with no match all
		/// end inactive.
		/// </summary>
		public void setActiveGraphicPreset(string name)
		{
			foreach( ST4UGraphics gfx in Graphics )
			{
				if( gfx.Preset.Equals(name) )
				{
					gfx.IsActive = true;
					continue;
				}
				
				gfx.IsActive = false;
			}
		}

		public bool hasUpdatingConfig()
		{
			if( updating == null )
				return false;
			
			return true;
		}

		public new void cleanUp()
		{
			base.cleanUp();
		}
		
		/// <summary>
		/// Writes doc as it stands; the IdleTimeout, TeaserTimeout and DebugLvl setters change only
		/// fields, so their values are not saved.
		/// </summary>
		public void save(string filepath = null)
		{
			if( filepath == null )
				filepath = this.xmlFilename;
			
			if( filepath == null )
			{
				ApplicationLogger.Instance.error( "cannot save config.xml no file was set." );
				return;
			}
			
			doc.Save( filepath );
		}
		
		#region UNSUPPORTED
		#endregion // UNSUPPORTED
		#endregion // METHODS
	}
}
