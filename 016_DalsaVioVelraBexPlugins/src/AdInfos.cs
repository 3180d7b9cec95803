/*
 * Keeps AdInfo entries in a dictionary sorted by string key, with keys compared
 * case-insensitively, and writes their values to a file. ExportToFile picks the format from the
 * file extension: tab-separated text, comma-separated text or indented XML. Each writer logs its
 * own exceptions through the shared Logger and does not rethrow them, so callers never see a
 * failed export.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Security;
using DalsaVio;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Controls;

namespace DalsaVio.VelraBex.Plugins
{
  #region DalsaVio.VelraBex.Plugins.AdInfos

  public sealed class AdInfos : SortedDictionary<string, AdInfo>
  {
    #region Constructor(s)

    /// <summary>
    /// Keys are compared with the invariant culture and without case, so "Host" and "HOST" name the
    /// same entry, and enumeration follows that comparer's order.
    /// </summary>
    public AdInfos()
      : base(StringComparer.InvariantCultureIgnoreCase)
    {
    }

    #endregion

    #region Export methods

    /// <summary>
    /// Writes one line per entry in key order, each built by AdInfo.ToString(sep), with no header
    /// row; File.CreateText replaces any existing file.
    /// </summary>
    private void ToCsvFormat(string filename, string sep)
    {
      try
      {
        using (System.IO.StreamWriter stream = System.IO.File.CreateText(filename))
        {
          foreach (AdInfo adInfo in this.Values)
            stream.WriteLine(adInfo.ToString(sep));
        }
      }
      catch (System.Exception ex)
      {
        DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.Logging, false);
      }
    }

    private void ToXmlFormat(string filename)
    {
      try
      {
        // Any existing file is removed before the writer opens the path.
        if (System.IO.File.Exists(filename))
          System.IO.File.Delete(filename);

        using (System.Xml.XmlTextWriter xmlWriter = new System.Xml.XmlTextWriter(filename, System.Text.Encoding.UTF8))
        {
          xmlWriter.Formatting = System.Xml.Formatting.Indented;
          // A single root element wraps the output of each entry's ToXml, so the document stays
          // well-formed even when the dictionary is empty.
          xmlWriter.WriteStartElement("root");
          foreach (AdInfo adinfo in this.Values)
            adinfo.ToXml(xmlWriter);
          xmlWriter.WriteEndElement();
          xmlWriter.Flush();
        }
      }
      catch (System.Exception ex)
      {
        DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.Logging, false);
      }
    }

    /// <summary>
    /// The extension is lower-cased first, so "list.CSV" gives ".csv" and a comma separator. Any
    /// other extension, or none, falls to XML. A null or empty filename does nothing.
    /// </summary>
    public void ExportToFile(IWin32Window sender, string filename)
    {
      if (!string.IsNullOrEmpty(filename))
      {
        string extension = System.IO.Path.GetExtension(filename).ToLowerInvariant();
        try
        {
          switch (extension)
          {
            case ".txt":
              this.ToCsvFormat(filename, "\t");
              break;

            case ".csv":
              this.ToCsvFormat(filename, ",");
              break;

            default:
              this.ToXmlFormat(filename);
              break;
          }
        }
        catch (System.Exception ex)
        {
          DalsaVio._Utils.Logger.Instance.ShowException(ex, DalsaVio._Utils.Logger.eLogMode.Logging, false);
        }
      }
    }

    #endregion
  }

  #endregion
}
