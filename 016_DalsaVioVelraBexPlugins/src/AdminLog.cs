/*
 * Holds one row of the administration event log, turns its raw type and action codes into
 * localized labels for display, and writes rows out as XML. A static constructor fills two
 * ignore-case code-to-label tables once. ActionShow and TypeShow look codes up in those tables,
 * and TypeShow falls back to a numeric policy type name. AdminlogCollection is a list of these
 * rows whose ToXmlFile wraps each row's ToXml output in a single root element. The exported XML
 * keeps the formatted time and the raw codes, not the labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;

namespace DalsaVio.VelraBex.Plugins
{
  /// <summary>
  /// The property getters read only the private fields below, and [Browsable(false)] on each one
  /// hides it from property grids.
  /// </summary>
  class AdminLog
  {
    [Browsable(false)]
    public string LogId { get { return _logId; } set { _logId = value; } }

    /// <summary>
    /// Write-only: the stored date is what DateUtils.DateTimeUtcToLocal returns for the incoming
    /// value, so LogDate shows that result and not the raw database time.
    /// </summary>
    [Browsable(false)]
    public DateTime _logdate_database { set { _logDate = DateUtils.DateTimeUtcToLocal(value); } }

    /// <summary>
    /// Formatted with the console's time format on every read; if no date was ever set, this
    /// formats DateTime.MinValue.
    /// </summary>
    [Browsable(false)]
    public string LogDate { get { return _logDate.ToString(_Types.ConsoleConfiguration.sTimeFormat); } }

    [Browsable(false)]
    public string UserName { get { return _userName; } set { _userName = value; } }

    /// <summary>
    /// Stored upper-cased with the invariant culture, so 'ad' becomes 'AD'; a null value throws
    /// here instead of being stored.
    /// </summary>
    [Browsable(false)]
    public string ActionType { get { return _actionType; } set { _actionType = value.ToUpperInvariant(); } }

    [Browsable(false)]
    public string ActionShow
    {
      get
      {
        // Unknown codes, including the initial empty string, give an empty label rather than an
        // exception.
        string action = string.Empty;
        if (_actionLabel.ContainsKey(_actionType))
          action = _actionLabel[_actionType];
        return action;
      }
    }

    [Browsable(false)]
    public string xType { get { return _xType; } set { _xType = value; } }

    [Browsable(false)]
    public string TypeShow
    {
      get
      {
        string type = string.Empty;
        // Keys are two characters, so a one-letter code needs its trailing space: 'U ' matches but
        // 'U' does not.
        if (_typeLabel.ContainsKey(_xType))
          type = _typeLabel[_xType];
        else
        {
          int idx = -1;
          // Codes missing from the table that parse as integers are treated as a GpoType, so '12'
          // asks GpoName for (GpoType)12; anything else, such as 'ZZ', leaves the label empty.
          if (int.TryParse(_xType, out idx))
          {
            // If GpoName.GetLocalized throws ArgumentException, the label stays empty and the
            // exception does not reach the caller.
            try
            {
              type = GpoName.GetLocalized((GpoType)idx);
            }
            catch (ArgumentException)
            { }
          }
        }
        return type;
      }
    }

    [Browsable(false)]
    public string ObjectInfo { get { return _objectInfo; } set { _objectInfo = value; } }

    private string _logId;
    private DateTime _logDate = DateTime.MinValue;
    private string _userName = string.Empty;
    private string _actionType = string.Empty;
    private string _xType = string.Empty;
    private string _objectInfo = string.Empty;

    /// <summary>
    /// Shared by all instances and filled once by the static constructor; the ignore-case comparer
    /// lets 'av' and 'AV' find the same entry.
    /// </summary>
    private static Dictionary<string, string> _typeLabel = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
    private static Dictionary<string, string> _actionLabel = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);

    /// <summary>
    /// Runs once before the class is first used, so the labels use the language active at that
    /// moment and do not follow later language changes. Two codes can share one message key, as
    /// 'AV' and '3 ' do.
    /// </summary>
    static AdminLog() 
    {
      _typeLabel["U "] = Messages.GetString("__enum_obj_user__", true);
      _typeLabel["E "] = Messages.GetString("__enum_obj_environment__", true);
      _typeLabel["M "] = Messages.GetString("__enum_obj_master__", true);
      _typeLabel["S "] = Messages.GetString("server", true);
      _typeLabel["ID"] = Messages.GetString("__g_internal_directory__", true);
      _typeLabel["N "] = Messages.GetString("__enum_obj_network__", true);
      _typeLabel["C "] = Messages.GetString("__enum_obj_configuration__", true);
      _typeLabel["PS"] = Messages.GetString("__enum_obj_securpolicy__", true);
      _typeLabel["PC"] = Messages.GetString("__enum_obj_cipherpolicy__", true);
      _typeLabel["AV"] = Messages.GetString("__enum_obj_antivirus__", true);
      _typeLabel["3 "] = Messages.GetString("__enum_obj_antivirus__", true);
      _typeLabel["WT"] = Messages.GetString("__whitelisting_templates__", true);
      _typeLabel["T "] = Messages.GetString("__enum_obj_test__", true);
      _typeLabel["A "] = Messages.GetString("__enum_obj_action__", true);
      _typeLabel["B "] = Messages.GetString("__enum_obj_batch__", true);
      _typeLabel["F "] = Messages.GetString("__enum_obj_file__", true);
      _typeLabel["GA"] = Messages.GetString("__enum_obj_collection_agents__", true);
      _typeLabel["LM"] = Messages.GetString("log manager", true);
      _typeLabel["R "] = Messages.GetString("__enum_obj_role__", true);
      _typeLabel["CE"] = Messages.GetString("__enum_obj_certificate__", true);
      _typeLabel["AI"] = Messages.GetString("__enum_obj_application_identifier__", true);


      _actionLabel["CN"] = Messages.GetString("__enum_hist_connection__", true);
      _actionLabel["AD"] = Messages.GetString("__enum_hist_add__", true);
      _actionLabel["RE"] = Messages.GetString("__enum_hist_rename__", true);
      _actionLabel["UP"] = Messages.GetString("__enum_hist_update__", true);
      _actionLabel["SE"] = Messages.GetString("__enum_hist_send__", true);
      _actionLabel["DE"] = Messages.GetString("__enum_hist_delete__", true);
      _actionLabel["RL"] = Messages.GetString("__enum_hist_remove_lock__", true);

      _actionLabel["LA"] = Messages.GetString("__link_creation__", true);
      _actionLabel["LE"] = Messages.GetString("__link_edition__", true);
      _actionLabel["LO"] = Messages.GetString("__link_order_change__", true);
      _actionLabel["LD"] = Messages.GetString("__link_deletion__", true);

      _actionLabel["MA"] = Messages.GetString("__server_link_creation__", true);
      _actionLabel["MD"] = Messages.GetString("__server_link_deletion__", true);
      _actionLabel["MS"] = Messages.GetString("__server_links_deletion__", true);
      _actionLabel["CU"] = Messages.GetString("__gpo_link_condition_update__", true);

      _actionLabel["RA"] = Messages.GetString("__Role_creation__", true);
      _actionLabel["RD"] = Messages.GetString("__Role_deletion__", true);
      _actionLabel["RU"] = Messages.GetString("__Role_update__", true);
      _actionLabel["RC"] = Messages.GetString("__user_role_change__", true);

      _actionLabel["FA"] = Messages.GetString("__file_add__", true);
      _actionLabel["FD"] = Messages.GetString("__file_remove__", true);
      _actionLabel["FU"] = Messages.GetString("__file_update__", true);
      _actionLabel["DP"] = Messages.GetString("__g_m_duplication__", true);
      _actionLabel["EA"] = Messages.GetString("__env_assignation__", true);
      _actionLabel["ER"] = Messages.GetString("__env_unassignation__", true);
    }

    public AdminLog()
    {
    }

    /// <summary>
    /// Copies every field from another row; strings are immutable and DateTime is a value type, so
    /// the copy does not change when the source does.
    /// </summary>
    public AdminLog(AdminLog from)
    {
      this._logId = from._logId;
      this._logDate = from._logDate;
      this._userName = from._userName;
      this._xType = from._xType;
      this._actionType = from._actionType;
      this._objectInfo = from._objectInfo;
    }

    /// <summary>
    /// Writes one log element inside whatever element the writer has open. Its attributes carry the
    /// formatted time and the raw action and type codes, not their localized labels.
    /// </summary>
    public void ToXml(XmlTextWriter xmlTextWriter)
    {
      xmlTextWriter.WriteStartElement("log");
      xmlTextWriter.WriteAttributeString("time", this.LogDate);
      xmlTextWriter.WriteAttributeString("user", this.UserName);
      xmlTextWriter.WriteAttributeString("action", this.ActionType);
      xmlTextWriter.WriteAttributeString("type", this.xType);
      xmlTextWriter.WriteAttributeString("data", this.ObjectInfo);
      xmlTextWriter.WriteEndElement();
    }
  }

  class AdminlogCollection : List<AdminLog>
  {
    /// <summary>
    /// Any existing file is deleted first, so the new document fully replaces it.
    /// </summary>
    internal void ToXmlFile(string filename)
    {
      try
      {
        if (File.Exists(filename))
          File.Delete(filename);
        using (XmlTextWriter xmlTextWriter = new XmlTextWriter(filename, Encoding.UTF8))
        {
          xmlTextWriter.Formatting = Formatting.Indented;
          xmlTextWriter.WriteStartDocument();
          xmlTextWriter.WriteStartElement("root");
          // Rows are written in list order under the single root element.
          foreach (AdminLog adminLog in this)
          {
            adminLog.ToXml(xmlTextWriter);
          }
          xmlTextWriter.WriteEndElement();
          xmlTextWriter.WriteEndDocument();
          xmlTextWriter.Flush();
        }
      }
      catch(Exception e)
      {
        // Errors from deleting or writing are shown through the logger and not rethrown, so the
        // caller cannot tell whether the file was written.
        Logger.Instance.ShowException(e);
      }
    }
  }
}
