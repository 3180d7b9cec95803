/*
 * Declares the attributes a plugin assembly carries: its name, description and version, and the
 * console version it targets. It also declares a marker for an init method and a name for a policy
 * wizard class. PluginInfo reads the first two from an assembly to decide whether the plugin is
 * usable.
 */
using System;
using System.ComponentModel;

namespace DalsaVio.VelraBex._Types
{
  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class skPluginAttribute : Attribute
  {
    private string _Name = string.Empty;
    private string _Description = string.Empty;
    private Version _Version = new Version();

    // Defini le nom du plugin
    public skPluginAttribute(string name, string description, string version)
    {
      _Name = name;
      _Description = description;
      // System.Version parses the string and throws on a malformed value such as "abc", so a bad
      // argument fails when the attribute is read.
      _Version = new Version(version);
    }

    [Browsable(false)]
    public string Name
    {
      get { return _Name; }
    }

    [Browsable(false)]
    public string Description
    {
      get { return _Description; }
    }


    [Browsable(false)]
    public Version Version
    {
      get { return _Version; }
    }

    public string TmpValue
    {
      get { return "toto"; }
      set { /* A ne jamais supprimer ! Besoin d'avoir un propertie avec les get et set pour la prise en compte de l'attribut !*/ }
    }

  }


  [AttributeUsage(AttributeTargets.Assembly)]
  public sealed class skPluginConsoleAttribute : Attribute
  {
    private Version console_version = new Version();
    public skPluginConsoleAttribute(string consoleversion)
    {
      this.console_version = new Version(consoleversion);
    }
    /// <summary>
    /// Write-only, so the version can also be given as a named argument; it is parsed the same way
    /// as in the constructor.
    /// </summary>
    public string sConsoleVersion
    {
      set { console_version = new Version(value); }
    }
    [Browsable(false)]
    public Version ConsoleVersion
    {
      get { return console_version; }
    }
  }

  [AttributeUsage(AttributeTargets.Method)]
  public sealed class PluginInitAttribute : Attribute
  {
    public PluginInitAttribute()
    {
    }
  }

  ////////////////////////////////
  // code associé au Wizard

  [AttributeUsage(AttributeTargets.Class)]
  public sealed class PolicyWizardAttribute : Attribute
  {
    string _name = string.Empty;

    public PolicyWizardAttribute(string name)
    {
      _name = name;
    }

    [Browsable(false)]
    public string Name
    {
      get { return _name; }
    }
  }
}
