/*
 * Pairs an application display name with its executable filename. The filename is kept lower-case
 * so comparisons ignore case, and both values are written as XML attributes.
 */
using System;
using System.Xml;

using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types
{
  public sealed class ApplicationFilename : DalsavioObject, IEquatable<ApplicationFilename>
  {
    private string _ApplicationFilename = string.Empty;
    private string _ApplicationName = string.Empty;

    #region Properties

    /// <summary>
    /// Every assignment stores the value lowered, so C:\App.EXE is kept as c:\app.exe; a null value
    /// throws at ToLower.
    /// </summary>
    public string ApplicationRealFilename
    {
      get { return _ApplicationFilename; }
      set
      {
        _ApplicationFilename = value;
        _ApplicationFilename = _ApplicationFilename.ToLower();
      }
    }

    public string ApplicationName
    {
      get { return _ApplicationName; }
      // Trimmed on set, so " Editor " becomes "Editor"; the two-string constructor stores the name
      // untrimmed.
      set
      {
        _ApplicationName = value;
        _ApplicationName = _ApplicationName.Trim();
      }
    }

    public override string ToString()
    {
      return _ApplicationFilename;
    }

    #endregion

    #region constructor

    public ApplicationFilename()
    {
    }

    public ApplicationFilename(ApplicationFilename from)
    {
      _ApplicationName = from._ApplicationName;
      _ApplicationFilename = from._ApplicationFilename.ToLower();
    }

    public ApplicationFilename(string applicationName, string applicationFilename)
    {
      _ApplicationName = applicationName;
      _ApplicationFilename = applicationFilename.ToLower();
    }
    #endregion

    #region Xml
    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      // Reads from sender rather than this, so the caller must pass an ApplicationFilename as
      // sender.
      ApplicationFilename a = sender as ApplicationFilename;
      XmlUtils.WriteAttribute(a, "ApplicationName", a.ApplicationName, w);
      XmlUtils.WriteAttribute(a, "ApplicationRealFilename", a.ApplicationRealFilename, w);
    }

    public void ToConfXml(XmlTextWriter writer)
    {
    }
    #endregion

    public bool Equals(ApplicationFilename other)
    {
      if (other == null) return false;
      // Equality ignores the display name: only the filename counts, compared case-insensitively.
      return this.ApplicationRealFilename.Equals(other.ApplicationRealFilename, StringComparison.InvariantCultureIgnoreCase);
    }
  }
}
