/*
 * Loads two copies of config.xml, a reference copy under DATA/system and an editable copy under
 * DATA/user, and exposes them through a singleton that is created lazily. The first read of
 * Instance runs instatiate, which seeds the user file from the system file if it is missing, loads
 * the system config and then calls loadUserConfig. loadUserConfig compares the header fields of
 * both files. On any mismatch the user file is replaced by the system file and reloaded; otherwise
 * the user language list is brought in line with the system one.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

using Dradato.Commons.Logging;

namespace Dradato.Commons.XML.Config
{
  /**
   * Singleton class
   * 
   * Represents the ST4U Configuration XML file
  **/
  public class ST4UConfig
  {
    public const string FILE_NAME = "config.xml";

    #region singleton impl.
    /// <summary>
    /// Stays null until Instance is first read, and again after cleanUp, so the next read reloads
    /// both files from disk.
    /// </summary>
    protected static ST4UConfig instance;

    protected ST4UConfig() { }

    public static ST4UConfig Instance
    {
      get
      {
        if (instance == null)
          instatiate();
        return instance;
      }
    }

    /// <summary>
    /// Lets callers check for a loaded config without starting a load, which reading Instance would
    /// do.
    /// </summary>
    public static bool IsAvailable
    {
      get
      {
        if(instance == null)
          return false;

        return true;
      }
    }
    #endregion

    /// <summary>
    /// userConfig comes from DATA/user and may be reset or rewritten; systemConfig is only read, as
    /// the reference for header comparison and the language list.
    /// </summary>
    protected ConfigModel userConfig;
    protected ConfigModel systemConfig;

    public ConfigModel UserConfig { get { return userConfig; } }
    public ConfigModel SystemConfig { get {return systemConfig; }}

    /// <summary>
    /// These pass-throughs all read userConfig, so they throw NullReferenceException on an instance
    /// whose cleanUp has run.
    /// </summary>
    public Language DefaultLanguage { get { return userConfig.Languages.DefaultLanguage; } }
    public int IdleTimeout { get { return userConfig.IdleTimeout; } }
    public int TeaserTimeout { get { return userConfig.TeaserTimeout; } }
    public Updating Updating { get { return userConfig.Updating; } }
    public List<ST4UGraphics> Graphics { get { return userConfig.Graphics; } }
    public List<Language> AllLanguages { get { return userConfig.Languages.AllLanguages; } }
    public ApplicationLogger.DebugLevel DebugLvl { get { return userConfig.DebugLvl; } }
    public ST4UInput Input { get { return userConfig.Input; } }

    /// <summary>
    /// The relative paths resolve against the process working directory. The user file must exist
    /// before loadUserConfig reads it, hence the copy first. The system config is also loaded
    /// before the user config, because updateHeader compares against it.
    /// </summary>
    private static void instatiate()
    {
      if (!System.IO.File.Exists("DATA/user/" + FILE_NAME))
      {
        System.IO.Directory.CreateDirectory("DATA/user/");
        System.IO.File.Copy("DATA/system/" + FILE_NAME, "DATA/user/" + FILE_NAME);
      }

      instance = new ST4UConfig();
      ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "Loading System Config (silent)...");
      instance.systemConfig = ConfigModel.newDocInstance("DATA/system/" + FILE_NAME, true);

      instance.loadUserConfig();
    }

    public void loadUserConfig()
    {
      this.userConfig = null;
      ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "Loading User Config ...");
      userConfig = ConfigModel.newDocInstance("DATA/user/" + FILE_NAME, false);

      // After a reset the loaded model still holds the old file, so it is read again. updateData
      // is skipped because the fresh copy already matches the system file.
      if (this.updateHeader())
        userConfig = ConfigModel.newDocInstance("DATA/user/" + FILE_NAME, false);
      else
        this.updateData();
    }

    /// <summary>
    /// A change in any one of the root XSDVersion attribute, header Version or AppName counts. Both
    /// roots must carry XSDVersion, because the attribute indexer yields null otherwise.
    /// </summary>
    protected bool updateHeader()
    {
      bool hasChanged = false;

      if (userConfig.XmlNode.Attributes["XSDVersion"].Value != systemConfig.XmlNode.Attributes["XSDVersion"].Value ||
        userConfig.DocHeader.Version != systemConfig.DocHeader.Version ||
        userConfig.DocHeader.AppName != systemConfig.DocHeader.AppName)
      {
        hasChanged = true;
        // The file is deleted first because File.Copy without the overwrite flag throws when the
        // target exists.
        System.IO.File.Delete("DATA/user/" + FILE_NAME);
        System.IO.File.Copy("DATA/system/" + FILE_NAME, "DATA/user/" + FILE_NAME);
        ApplicationLogger.Instance.log(ApplicationLogger.DebugLevel.All, "XSD Changed - user config is reset.");
      }

      return hasChanged;
    }

    protected void updateData()
    {
      updateLanguages();
      updateUpdating();
    }

    /// <summary>
    /// Matches by LocaleCode in two passes. Example: with system {de, en} and user {en, fr}, de is
    /// added and fr removed, so the user ends with en and de.
    /// </summary>
    private void updateLanguages()
    {
      bool hasChanged = false;
      foreach (Language l in systemConfig.Languages.AllLanguages)
      {
        bool isInUserConfig = false;
        foreach (Language ll in userConfig.Languages.AllLanguages)
        {
          if (l.LocaleCode == ll.LocaleCode)
            isInUserConfig = true;         
        }

        if (!isInUserConfig)
        {
          userConfig.Languages.addLanguage(l);
          hasChanged = true;
        }
      }

      //remove language nodes in userconfig
      List<Language> removeNodes = new List<Language>();
      foreach (Language l in userConfig.Languages.AllLanguages)
      {
        bool isInSystemConfig = false;
        foreach (Language ll in systemConfig.Languages.AllLanguages)
        {
          if (l.LocaleCode == ll.LocaleCode)
            isInSystemConfig = true;
        }

        if (!isInSystemConfig)
        {
          removeNodes.Add(l);
        }
      }
      foreach (Language l in removeNodes)
      {
        hasChanged = userConfig.Languages.removeLanguage(l);
      }

      if (hasChanged)
      {
        // Writes the user config back only when hasChanged is set.
        userConfig.save(null);
      }
    }

    private void updateUpdating()
    {
    }

    public List<Language> getAvailableLanguages()
    {
      return userConfig.Languages.getAvailableLanguages();
    }


    public ST4UGraphics getActiveGraphicPreset()
    {
      return userConfig.getActiveGraphicPreset();
    }

    public void setActiveGraphicPreset(string name)
    {
      userConfig.setActiveGraphicPreset(name);
    }

    public bool hasUpdatingConfig()
    {
      return userConfig.hasUpdatingConfig();
    }

    /// <summary>
    /// Clears the static instance and this object's fields. Any reference still held to this object
    /// then fails on the pass-through members.
    /// </summary>
    public void cleanUp()
    {
      ST4UConfig.instance = null;
      this.systemConfig = null;
      this.userConfig = null;
    }
  }
}
