/*
 * Reads a plugin assembly's attributes once, at construction, and exposes the plugin's name,
 * version, description and target console version. It also reports whether the plugin passed
 * validation. Validity needs an skPluginAttribute with a non-empty name and a console version
 * exactly equal to the required one; any failure leaves IsValid false.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
  public sealed class PluginInfo
  {
    private bool _isvalid = false;
    private Assembly _assembly = null;
    private string _name = string.Empty;
    private Version _version = new Version();
    private string _description = string.Empty;
    private Version _console_version = new Version();

    /// <summary>
    /// Matched with Version.Equals, so all four parts count: an attribute of "5.1" parses to 5.1
    /// with undefined build and revision and is rejected.
    /// </summary>
    private static Version _version_requiered = new Version("5.1.0.0");

    public PluginInfo(Assembly assembly)
    {
      _isvalid = GetInfos(assembly);
    }


    // Lecture des infos contenues dans le l'assembly du plugin
    private bool GetInfos(Assembly assembly)
    {
      if (assembly == null)
        return false;

      _assembly = assembly;

      try
      {
        object[] attrs = _assembly.GetCustomAttributes(typeof(skPluginAttribute), false);
        if (attrs.Length > 0)
        {
          skPluginAttribute plugin = attrs[0] as skPluginAttribute;
          if (plugin == null || String.IsNullOrEmpty(plugin.Name))
            return false;
          _name = plugin.Name;
          _description = plugin.Description;
          _version = plugin.Version;

          // The console attribute may be missing, but without it _console_version stays at 0.0 and
          // the equality check below fails.
          attrs = _assembly.GetCustomAttributes(typeof(skPluginConsoleAttribute), false);
          if (attrs.Length > 0)
          {
            skPluginConsoleAttribute temp = attrs[0] as skPluginConsoleAttribute;
            _console_version = temp.ConsoleVersion;
          }

          return _console_version.Equals(_version_requiered);
        }
      }
      catch (Exception exc)
      {
        // Errors are shown to the user and the plugin counts as invalid; name, description and
        // version may already be filled by then.
        Logger.Instance.ShowException(exc, Logger.eLogMode.Graphic);
      }
      return false;
    }

    [Browsable(false)]
    public bool IsValid
    {
      get { return _isvalid; }
    }

    [Browsable(false)]
    public Assembly MyAssembly
    {
      get { return _assembly; }
    }

    [Browsable(false)]
    public string Name
    {
      get { return _name; }
    }

    [Browsable(false)]
    public Version Version
    {
      get { return _version; }
    }

    [Browsable(false)]
    public string Description
    {
      get { return _description; }
    }

    [Browsable(false)]
    public Version ConsoleVersion
    {
      get { return _console_version; }
    }
  }
}
