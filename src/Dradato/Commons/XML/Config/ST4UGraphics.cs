/*
 * Turns one graphics XML element into a settings object. The constructor stores the element and
 * parseNodes copies attributes from it and from its resolution and quality children into fields.
 * Missing optional attributes leave the current field values in place. The displayNum, isWindowed,
 * autoDetectResolution, width and height attributes on resolution are required. Width and height
 * are looked up among the WxH descriptions of DisplayResolution with the longer side first, and
 * every DisplayResolution is grouped into one of three aspect-ratio lists. Only IsActive and
 * MaxFPS write changes back into the element.
 */
using System.Xml;
using System.Collections.Generic;
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Dradato.Commons.XML.Config
{
  public class ST4UGraphics : IXmlDoc
  {
    public const string NODE_NAME = "graphics";

    /// <summary>
    /// This is the live element: the setters change it in place, and writing the document out is
    /// left to its owner.
    /// </summary>
    private XmlNode xmlNode;

    /// <summary>
    /// These initial values stand whenever the matching attribute is absent.
    /// </summary>
    private string preset = "custom";
    private bool isActive = true;
    private int maxFPS = -1;
    private int displayNum = 1;
    private bool isWindowed;
    private bool autoDetectResolution;
    private int width;
    private int height;
    private bool anisotropicFilteringEnabled;
    private int antiAliasing;
    /// <summary>
    /// AntiAliasingArr hands out this same array instance to every caller.
    /// </summary>
    private int[] antiAliasingArr = { 0, 2, 4, 8 };
    private bool vsyncEnabled;
    private TextureQuality textureResolutionQuality;
    private int maxLOD;
    private bool generallFXEnabled;
    private SSAOProMode ssaoMode;
    /// <summary>
    /// Parsed from the textureQuality attribute with case-insensitive Enum.Parse, so names or
    /// numbers 0 to 3 both work.
    /// </summary>
    public enum TextureQuality : int
    {
        FullRes = 0,
        HalfRes,
        QuaterRes,
        EighthRes
    }

    /// <summary>
    /// maxLOD is parsed as a plain int, not as this enum.
    /// </summary>
    public enum LOD
    {
        High = 0,
        Medium,
        Low
    }

    public enum SSAOProMode
    {
      Off = 0,
      Low,
      High

    }

    /// <summary>
    /// The Description texts are what EnumHelper works with when the aspectRatio attribute is read.
    /// </summary>
    public enum AspectRatio
    {
      [Description("3:2")]
      ar_3to2 = 0,
      [Description("16:9")]
      ar_16to9,
      [Description("16:10")]
      ar_16to10,
      [Description("unknown")]
      ar_none
    }

    /// <summary>
    /// Every description must be "WxH" with the longer side first. createDisplayResLists splits it
    /// on 'x' and parses both halves with Int32.Parse, and parseNodes builds its lookup key in the
    /// same form. Any other format makes the parse throw.
    /// </summary>
    public enum DisplayResolution
    {
      [Description("1360x906")]
      surface3small = 0,
      [Description("1920x1280")]
      surface3,
      [Description("2160x1440")]
      surfacePro3,
      [Description("1280x720")]
      WXGA,        //16:9
      [Description("1360x768")]
      HD1,         //16:9
      [Description("1366x768")]
      HD2,         //16:9
      [Description("1600x900")]
      HD_plus,     //16:9
      [Description("1920x1080")]
      Full_HD,     //16:9
      [Description("3840x2160")]
      _4K,        //16:9
      [Description("1680x1050")]
      WSXGA_plus,   //16:10
      [Description("1920x1200")]
      WUXGA        //16:10
    }

    /// <summary>
    /// Win32 User32 function; the value is a bitwise combination of the ORIENTATION_PREFERENCE
    /// flags, whose values 1, 2, 4 and 8 occupy separate bits.
    /// </summary>
    [DllImport("User32.dll")]
    public static extern bool SetDisplayAutoRotationPreferences(Int32 value);

    public enum ORIENTATION_PREFERENCE
    {
      ORIENTATION_PREFERENCE_NONE = 0x0,
      ORIENTATION_PREFERENCE_LANDSCAPE = 0x1,
      ORIENTATION_PREFERENCE_PORTRAIT = 0x2,
      ORIENTATION_PREFERENCE_LANDSCAPE_FLIPPED = 0x4,
      ORIENTATION_PREFERENCE_PORTRAIT_FLIPPED = 0x8
    }


    private AspectRatio configAspectRatio;
    private DisplayResolution displayRes;
    private string displayResString;
    private List<DisplayResolution> displayResList_3to2;
    private List<DisplayResolution> displayResList_16to9;
    private List<DisplayResolution> displayResList_16to10;
    private bool upright;
    /// <summary>
    /// Parsing runs at once, so a malformed element makes the constructor throw.
    /// </summary>
    public ST4UGraphics(XmlNode node)
    {
      this.initilize(node);
    }

    public XmlNode XmlNode
    {
      get
      {
        return this.xmlNode;
      }
    }

    public string Preset
    {
      get
      {
        return this.preset;
      }
    }

    public bool IsActive
    {
      get
      {
        return this.isActive;
      }
      // Stored as lowercase true or false. The element must already carry an isActive attribute,
      // because the indexer returns null otherwise.
      set
      {
        this.isActive = value;
        this.xmlNode.Attributes["isActive"].Value = value.ToString().ToLower();
      }
    }

    public int MaxFPS
    {
      get
      {
        return this.maxFPS;
      }
      // As with IsActive, the maxFPS attribute must already exist on the element.
      set
      {
        this.maxFPS = value;
        this.xmlNode.Attributes["maxFPS"].Value = value.ToString();
      }
    }

    public int DisplayNum
    {
      get
      {
        return this.displayNum;
      }
    }

    public bool IsWindowed
    {
        get
        {
            return this.isWindowed;
        }
    }
    public bool AutoDetectResolution
    {
      get
      {
        return this.autoDetectResolution;
      }
    }

    public int Width
    {
        get
        {
            return this.width;
        }
    }

    public int Height
    {
        get
        {
            return this.height;
        }
    }

    public bool AnisotropicFilteringEnabled
    {
        get
        {
            return this.anisotropicFilteringEnabled;
        }
    }

    public int AntiAliasing
    {
        get
        {
            return this.antiAliasing;
        }
    }

    public int[] AntiAliasingArr
    {
      get
      {
        return this.antiAliasingArr;
      }
    }

    public bool VSyncEnabled
    {
        get
        {
            return this.vsyncEnabled;
        }
    }

    public bool GenerallFXEnabled
    {
      get
      {
        return this.generallFXEnabled;
      }
    }

    public SSAOProMode SSAOMode
    {
      get
      {
        return this.ssaoMode;
      }
    }

    public int MaxLOD
    {
      get
      {
        return this.maxLOD;
      }
    }

    public TextureQuality TextureResolutionQuality
    {
      get
      {
        return this.textureResolutionQuality;
      }
    }

    public AspectRatio ConfigAspectRatio
    {
      get
      {
        return configAspectRatio;
      }
    }

    public DisplayResolution DisplayRes
    {
      get
      {
        return displayRes;
      }
    }

    public string DisplayResString
    {
      get
      {
        return displayResString;
      }
    }

    public List<DisplayResolution> DisplayResList_3to2
    {
      get
      {
        return displayResList_3to2;
      }
    }

    public List<DisplayResolution> DisplayResList_16to9
    {
      get
      {
        return displayResList_16to9;
      }
    }

    public List<DisplayResolution> DisplayResList_16to10
    {
      get
      {
        return displayResList_16to10;
      }
    }

    public bool Upright
    {
      get
      {
        return upright;
      }
    }

    private void initilize(XmlNode node)
    {
      this.xmlNode = node;
      this.parseNodes();
    }

    /// <summary>
    /// Public, so it can be run again to re-read the element. Optional attributes that are absent
    /// keep their previous values instead of being reset.
    /// </summary>
    public void parseNodes()
    {
      if (xmlNode.Attributes["preset"] != null)
        preset = xmlNode.Attributes["preset"].Value;

      if (xmlNode.Attributes["isActive"] != null)
        this.isActive = Boolean.Parse(this.xmlNode.Attributes["isActive"].Value);

      if (xmlNode.Attributes["maxFPS"] != null)
        this.maxFPS = Int32.Parse(this.xmlNode.Attributes["maxFPS"].Value);

      // SelectSingleNode returns null when no resolution child exists, and the required reads
      // below then throw.
      XmlNode rNode = this.xmlNode.SelectSingleNode("resolution");

      this.displayNum = Int32.Parse(rNode.Attributes["displayNum"].Value);
      this.isWindowed = Boolean.Parse(rNode.Attributes["isWindowed"].Value);
      this.autoDetectResolution = Boolean.Parse(rNode.Attributes["autoDetectResolution"].Value);
      this.width = Int32.Parse(rNode.Attributes["width"].Value);
      this.height = Int32.Parse(rNode.Attributes["height"].Value);
      // An explicit aspectRatio attribute wins; otherwise the ratio is computed from width and
      // height.
      if (rNode.Attributes["aspectRatio"] != null)
      {
        this.configAspectRatio = EnumHelper<AspectRatio>.getEnumFromDesc(rNode.Attributes["aspectRatio"].Value);
      }
      else
      {
        Console.WriteLine("attr: " + rNode.Attributes["displayNum"]);
        calcAspectRatio(this.width, this.height);
      }

      // The key puts the longer side first. For example, width 1080 and height 1920 give upright
      // true and the key "1920x1080". Equal sides take the upright branch.
      if (width > height)
      {
        this.upright = false;
        this.displayRes = EnumHelper<DisplayResolution>.getEnumFromDesc(width + "x" + height);
      }
      else
      {
        this.upright = true;
        this.displayRes = EnumHelper<DisplayResolution>.getEnumFromDesc(height + "x" + width);
      }
      // Taken from the matched member, so it is in landscape form even when upright is true.
      this.displayResString = EnumHelper<DisplayResolution>.GetDescFromEnum(displayRes);
      this.createDisplayResLists();

      // The quality child is required, but each of its attributes is optional.
      XmlNode qNode = this.xmlNode.SelectSingleNode("quality");

      if (qNode.Attributes["anisotropicFilteringEnabled"] != null)
        this.anisotropicFilteringEnabled = Boolean.Parse(qNode.Attributes["anisotropicFilteringEnabled"].Value);
      if (qNode.Attributes["antiAliasing"] != null)
        this.antiAliasing = Int32.Parse(qNode.Attributes["antiAliasing"].Value);
      if (qNode.Attributes["vsyncEnabled"] != null)
        this.vsyncEnabled = Boolean.Parse(qNode.Attributes["vsyncEnabled"].Value);
      if (qNode.Attributes["textureQuality"] != null)
        this.textureResolutionQuality = (TextureQuality)Enum.Parse(typeof(TextureQuality), qNode.Attributes["textureQuality"].Value,true);
      if (qNode.Attributes["maxLOD"] != null)
        this.maxLOD = Int32.Parse(qNode.Attributes["maxLOD"].Value);
      if (qNode.Attributes["generallFX"] != null)
        this.generallFXEnabled = Boolean.Parse(qNode.Attributes["generallFX"].Value);
      if (qNode.Attributes["ssaoMode"] != null)
        this.ssaoMode = (SSAOProMode)Enum.Parse(typeof(SSAOProMode), qNode.Attributes["ssaoMode"].Value, true);
    }

    /// <summary>
    /// Divides the longer side by the shorter, so orientation does not matter, and accepts ±0.01
    /// around 1.5, 16/9 and 1.6. Example: 1366x768 gives 1.7786, which is 16:9; 768x1366 gives the
    /// same result and sets upright. Zero sides give Infinity or NaN, which match no window and
    /// yield ar_none. When called from parseNodes, the upright value set here is then replaced by
    /// the width/height comparison.
    /// </summary>
    public void calcAspectRatio(int w, int h)
    {
      this.upright = false;
      float res = (float)w / (float)h;
      if (h > w)
      {
        this.upright = true;
        res = (float)h / (float)w;
      }

      //three to two
      if (res <= 1.51 && res >= 1.49)
      {
        this.configAspectRatio = AspectRatio.ar_3to2;
      }
      // 16:9
      else if (res <= 1.7877777777777777 && res >= 1.7677777777777777)
      {
        this.configAspectRatio = AspectRatio.ar_16to9;
      }
      // 16:10
      else if (res <= 1.61 && res >= 1.59)
      {
        this.configAspectRatio = AspectRatio.ar_16to10;
      }else
      {
        this.configAspectRatio = AspectRatio.ar_none;
      }
    }

    /// <summary>
    /// Built from the enum, not from the element, and rebuilt on every parse. With the current
    /// members, each falls into exactly one list: for example 1360x906 gives 1.501 (3:2), 1360x768
    /// gives 1.771 (16:9) and 1680x1050 gives 1.6 (16:10). A description outside all three windows
    /// would land in none.
    /// </summary>
    private void createDisplayResLists()
    {
      this.displayResList_16to10 = new List<DisplayResolution>();
      this.displayResList_16to9 = new List<DisplayResolution>();
      this.displayResList_3to2 = new List<DisplayResolution>();

      DisplayResolution[] values = (DisplayResolution[])Enum.GetValues(typeof(DisplayResolution));
      foreach (DisplayResolution res in values)
      {
        String[] parts = EnumHelper<DisplayResolution>.GetDescFromEnum(res).Split('x');
        int w = Int32.Parse(parts[0]);
        int h = Int32.Parse(parts[1]);

        //3 to 2
        float aspectRatio = (float)w / (float)h;
        if (aspectRatio <= 1.51 && aspectRatio >= 1.49)
        {
          this.displayResList_3to2.Add(res);
        }
        // 16:9
        else if (aspectRatio <= 1.7877777777777777 && aspectRatio >= 1.7677777777777777)
        {
          this.displayResList_16to9.Add(res);
        }
        // 16:10
        else if (aspectRatio <= 1.61 && aspectRatio >= 1.59)
        {
          this.displayResList_16to10.Add(res);
        }
      }
    }
    /// <summary>
    /// Only the element reference is dropped; the IsActive and MaxFPS setters then throw.
    /// </summary>
    public void cleanUp()
    {
      this.xmlNode = null;
    }
  }
}
