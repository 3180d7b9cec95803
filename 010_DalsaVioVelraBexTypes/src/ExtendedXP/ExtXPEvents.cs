/*
 * Holds static lookup tables for event display: action codes mapped to colors for system and
 * software events, and enum values mapped to localized column or comparison labels. The static
 * constructor fills all three dictionaries once, before any member reads them, and fetches every
 * label from Messages at that moment. Event codes arrive as text of the form ACTION@STATE. The
 * color and label methods look up only the part before the first '@', and fall back to gray or to
 * a generic label when the action is not listed.
 */
using System;
using System.Text;
using System.Drawing;
using System.Collections.Generic;

using DalsaVio._Utils;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Types.AntiVirus;
using DalsaVio.VelraBex.Plugins;

namespace DalsaVio.VelraBex._Types.ExtendedXP {
  /// <summary>A dictionnary maker for the events.</summary>
  public static class ExtXPEvents {

    /// <summary>Return the index of key in the list of System actions.</summary>
    /// <param name="key">The key to look for.</param>
    /// <returns>The index.</returns>
    public static int GetSystemIndex(string key) {
      // The position counts entries in the dictionary's enumeration order. When the key is absent,
      // the loop runs to the end and the result equals the number of system actions (27 here), so
      // a caller must compare against Count to tell a miss from a real index.
      int i = 0;
      foreach (KeyValuePair<string, Color> kp in listSystemActions) {
        if (kp.Key == key) {
          return i;
        }
        i++;
      }
      return i;
    }

    /// <summary>Returns a labelled Action statut (i.e "READ (BLOCKED)").</summary>
    /// <param name="code">Action.</param>
    /// <returns>Labelled status.</returns>
    public static string GetSystemActionStatusLabel(string code) {

      // The code must contain at least one '@' because word[1] is read, and anything after a
      // second '@' is dropped. For "AV@BLOCKED", the result is the message for "__AV__" followed
      // by " (BLOCKED)". "READ@BLOCKED" is not a system action, so it gets the message for
      // "__other_action__" with the same suffix.
      string[] word = code.Split(new char[] { '@' });
      string action = word[0];
      string stateof = word[1];

      string labelAction = string.Empty;
      if (listSystemActions.ContainsKey(action)) {
        labelAction = Messages.GetString("__" + action + "__");
      }
      else {
        labelAction = Messages.GetString("__other_action__");
      }
      return labelAction + " (" + stateof + ")";

    }

    /// <summary>Dictionnary of Events for system info.</summary>
    public static readonly Dictionary<string, Color> listSystemActions = new Dictionary<string, Color>();
    /// <summary>Dictionnary of Events for software info.</summary>
    public static readonly Dictionary<string, Color> listSoftwareActions = new Dictionary<string, Color>();
    /// <summary>Dictionnary for Event's string representation.</summary>
    public static readonly Dictionary<Enum, string> listEventNames = new Dictionary<Enum, string>();

    /// <summary>Fills the action colors and the event names.</summary>
    static ExtXPEvents() {
      // Add throws on a duplicate key, so each action code may appear only once. A code added here
      // also gains its own label lookup "__CODE__" in GetSystemActionStatusLabel, so Messages
      // needs a matching entry.
      listSystemActions.Add("AV", ColorTranslator.FromHtml("#FF0000"));
      listSystemActions.Add("OVERFLOW", ColorTranslator.FromHtml("#FF1109"));
      listSystemActions.Add("KEYLOG", ColorTranslator.FromHtml("#FF2213"));
      listSystemActions.Add("BLOCKED-DRIVER", ColorTranslator.FromHtml("#FF341D"));
      listSystemActions.Add("HOOKED-DRIVER", ColorTranslator.FromHtml("#FF4527"));
      listSystemActions.Add("SUSPECT-DRIVER", ColorTranslator.FromHtml("#FF5730"));
      listSystemActions.Add("ATTACH-PROCESS", ColorTranslator.FromHtml("#FF683A"));
      listSystemActions.Add("SU", ColorTranslator.FromHtml("#FF7944"));
      listSystemActions.Add("CHECKSUM", ColorTranslator.FromHtml("#FF8B4E"));
      listSystemActions.Add("TERMINATE-PROCESS", ColorTranslator.FromHtml("#FF9C58"));
      listSystemActions.Add("LOAD-DRIVER", ColorTranslator.FromHtml("#FFAE61"));
      listSystemActions.Add("LOAD-OBJECT", ColorTranslator.FromHtml("#FFBF6B"));
      listSystemActions.Add("LOCK-KEY", ColorTranslator.FromHtml("#FFD075"));
      listSystemActions.Add("COPY-PASTE", ColorTranslator.FromHtml("#FFE27F"));
      listSystemActions.Add("CREATE", ColorTranslator.FromHtml("#FAEA84"));
      listSystemActions.Add("EXE_ON_USB", ColorTranslator.FromHtml("#EEE683"));
      listSystemActions.Add("ACCESS-REG", ColorTranslator.FromHtml("#E3E383"));
      listSystemActions.Add("HOOK", ColorTranslator.FromHtml("#CFDE82"));
      listSystemActions.Add("OPEN", ColorTranslator.FromHtml("#C4DA81"));
      listSystemActions.Add("OPEN-PROCESS", ColorTranslator.FromHtml("#B7D780"));
      listSystemActions.Add("RENAME", ColorTranslator.FromHtml("#ACD380"));
      listSystemActions.Add("REBOOT", ColorTranslator.FromHtml("#9FD07F"));
      listSystemActions.Add("SOCK-BIND", ColorTranslator.FromHtml("#93CC7E"));
      listSystemActions.Add("SOCK-ACCEPT", ColorTranslator.FromHtml("#88C97E"));
      listSystemActions.Add("SOCK-CONNECT", ColorTranslator.FromHtml("#7BC57D"));
      listSystemActions.Add("SOCK-RAWIP", ColorTranslator.FromHtml("#6FC27C"));
      listSystemActions.Add("PROCESS-INFORMATION", ColorTranslator.FromHtml("#63BE7B"));
      // Software levels use a separate dictionary, so a code such as INFO gets its color only
      // through GetSoftwareEventColor, and gray from GetSystemEventColor.
      listSoftwareActions.Add("INFO", ColorTranslator.FromHtml("#edebc8"));
      listSoftwareActions.Add("WARN", ColorTranslator.FromHtml("#c4f7b3"));
      listSoftwareActions.Add("ERROR", ColorTranslator.FromHtml("#f5b3b3"));
      // Keys are boxed enum values, so eSoftwareInfo.Action and eSystemInfo.Action are separate
      // entries even though they share a label. Labels are fetched once here, so they keep the
      // text Messages returned when this class was first used.
      listEventNames.Add(eSoftwareInfo.Action, Messages.GetString("__g_column_action__"));
      listEventNames.Add(eSoftwareInfo.AD, Messages.GetString("__g_column_ad__"));
      listEventNames.Add(eSoftwareInfo.HostName, Messages.GetString("__g_column_hostname__"));
      listEventNames.Add(eSoftwareInfo.IP, Messages.GetString("__g_column_ip__"));
      listEventNames.Add(eSoftwareInfo.Log, Messages.GetString("__g_column_log__"));
      listEventNames.Add(eSoftwareInfo.LogMode, Messages.GetString("__g_column_logmode__"));
      listEventNames.Add(eSoftwareInfo.Status, Messages.GetString("__g_column_status__"));
      listEventNames.Add(eSoftwareInfo.Type, Messages.GetString("__g_column_type__"));
      listEventNames.Add(eSoftwareInfo.UserName, Messages.GetString("__g_column_username__"));
      listEventNames.Add(eSystemInfo.Action, Messages.GetString("__g_column_action__"));
      listEventNames.Add(eSystemInfo.Status, Messages.GetString("__g_column_status__"));
      listEventNames.Add(eSystemInfo.Source, Messages.GetString("__g_column_source__"));
      listEventNames.Add(eSystemInfo.Destination, Messages.GetString("__g_column_detail__"));
      listEventNames.Add(eSystemInfo.UserName, Messages.GetString("__g_column_username__"));
      listEventNames.Add(eSystemInfo.LogMode, Messages.GetString("__g_column_logmode__"));
      listEventNames.Add(eSystemInfo.HostName, Messages.GetString("__g_column_hostname__"));
      listEventNames.Add(eSystemInfo.IP, Messages.GetString("__g_column_ip__"));
      listEventNames.Add(eSystemInfo.AD, Messages.GetString("__g_column_ad__"));
      // Comparison operators share this dictionary with column names. Their keys come from a
      // different enum type, so they cannot collide with the column entries.
      listEventNames.Add(eComparison.LIKE, Messages.GetString("contains"));
      listEventNames.Add(eComparison.NOT_LIKE, Messages.GetString("doesn't contain"));
      listEventNames.Add(eComparison.EQUALS, Messages.GetString("is"));
      listEventNames.Add(eComparison.NOT_EQUALS, Messages.GetString("is not"));
    }

    /// <summary>Return a software event's color.</summary>
    /// <param name="code">The event's code.</param>
    /// <returns>The color.</returns>
    public static Color GetSoftwareEventColor(string code) {
      // Unknown or unlisted software codes come back as gray rather than throwing.
      return GetEventColor(code, listSoftwareActions);
    }

    /// <summary>Return a system event's color.</summary>
    /// <param name="code">The event's code.</param>
    /// <returns>The color.</returns>
    public static Color GetSystemEventColor(string code) {
      // Uses only the system table, so a software level such as WARN resolves to gray here.
      return GetEventColor(code, listSystemActions);
    }

    /// <summary>Return a Event color.</summary>
    /// <param name="code">The event's code.</param>
    /// <param name="colorDictionary">The dictionary to look into.</param>
    /// <returns>The color.</returns>
    private static Color GetEventColor(string code, Dictionary<string, Color> colorDictionary) {
      // Only the text before the first '@' is looked up, and a code without '@' is used whole. For
      // example, "OPEN@ALLOWED" yields the OPEN color, while an unlisted action yields Color.Gray.
      // A missing key therefore never throws, unlike the direct indexer.
      Color c = new Color();
      string[] word = code.Split(new char[] { '@' });
      string cod = word[0];
      if (colorDictionary.ContainsKey(cod)) {
        c = colorDictionary[cod];
      }
      else {
        c = Color.Gray;
      }
      return c;
    }

  }

}
