/*
 * Holds one log filter: regular expressions for action, status and up to fifteen positional
 * options, a 16-bit flag word whose bits ToFile through ToSmtp expose, a script Guid and one
 * message per language. The same patterns are used in three ways. Matches tests a concrete log
 * record against them. ToConfBuffer and GenerateFilterDump render them as text or bytes followed
 * by the message for a language. ToXmlCallBack and FromXml round-trip them as XML attributes, with
 * one child element per language. Option1 to Option15 wrap the _options dictionary, which the
 * constructor must fill with keys 1 to 15 before any of them is read.
 */
using System;
using System.Globalization;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Xml;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Reflection;
using DalsaVio.VelraBex.Types.GridViews;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.CustomTypeConverters;

namespace DalsaVio.VelraBex.Types.Monitoring.Logs.Resources 
{
  /// <summary>
  /// FromXml and ToXmlCallBack override XmlGenerable and are paired, so the child elements one
  /// writes are the ones the other reads.
  /// </summary>
  public sealed class FilterParams : XmlGenerable 
  {
    /// <summary>
    /// Stays Guid.Empty unless the filter is created as new or FromXml sees a child element; both
    /// of those assign a fresh Guid.
    /// </summary>
    private Guid _Identifier = Guid.Empty;
    private bool _isNewFilter = false;
    /// <summary>
    /// Evaluates to 0xff00, so each flag mask below (0x0100 to 0x1000) starts set, which the flag
    /// properties read as Disabled; the low byte starts at zero.
    /// </summary>
    private ushort _lid = 0x0000 | 0xff00;
    /// <summary>
    /// Actions and Status default to ".*", so a fresh filter accepts any action and status in
    /// Matches.
    /// </summary>
    private string _Actions = FilterParams.RegAll;
    private string _Status = FilterParams.RegAll;
    /// <summary>
    /// Plain field: unlike the five flag properties, State is not kept in _lid.
    /// </summary>
    private eEnabledDisabled _State;
    /// <summary>
    /// Single-bit masks into _lid; a set bit reads as Disabled and a clear bit as Enabled. They are
    /// private and not reassigned here, so they act as constants.
    /// </summary>
    private ushort _ToFile = 0x0100;
    private ushort _ToPopup = 0x0200;
    private ushort _ToDatabase = 0x0400;
    private ushort _ToSyslog = 0x0800;
    private ushort _ToSmtp = 0x1000;
    [Browsable(false)]
    public bool IsNewFilter {get { return _isNewFilter; } set { _isNewFilter = value; } }
    [Browsable(false)]
    public Guid Identifier { get { return _Identifier; } set { _Identifier = value; } }

    /// <summary>
    /// Built from the current patterns, e.g. ".* - .*" for a default filter.
    /// </summary>
    [SkyDiffKey()]
    public string Name { get { return String.Format(CultureInfo.InvariantCulture, "{0} - {1}", _Actions, _Status); } }
    /// <summary>
    /// Raw access to the flag word; setting it bypasses the file/popup coupling that ToFile and
    /// ToPopup keep.
    /// </summary>
    [Browsable(false)]
    public ushort Lid { get { return _lid; } set { _lid = value; } }

    // -----------------------------------------------------
    // General properties
    //
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" },
        typeof(EEnableState), typeof(EnumDisplayControl), false, true, true, false)]
    [LocalizableName("__g_column_state__")]
    [Rank(0)]
    public eEnabledDisabled State {
      get { return _State; }
      set { _State = value; }
    }
    [Browsable(false)]
    [LocalizableName("__g_column_action__")]
    [Rank(1)]
    public string Actions {
      get { return _Actions; }
      set { _Actions = value; }
    }
    [Browsable(false)]
    [LocalizableName("Status")]
    [Rank(2)]
    public string Status {
      get { return _Status; }
      set { _Status = value; }
    }

    [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
    [LocalizableName("__g_column_logtofile__")]
    [Rank(3)]
    public eEnabledDisabled ToFile {
      get { return ((_lid & _ToFile) == 0) ? eEnabledDisabled.Enabled : eEnabledDisabled.Disabled; }
      set {
        if (value == eEnabledDisabled.Disabled) {
          _lid |= _ToFile;
        } else {
          // Clearing the bit enables the flag; from the initial 0xff00 this gives 0xfe00, and the
          // next line clears 0x0200 too, leaving 0xfc00.
          _lid &= (ushort)~_ToFile;
          // Through these setters, file Enabled therefore implies popup Enabled. This does not
          // loop: the Enabled branch of ToPopup only clears its own bit.
          ToPopup = eEnabledDisabled.Enabled;
        }
      }
    }

    [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
    [LocalizableName("__g_column_notification__")]
    [Rank(4)]
    public eEnabledDisabled ToPopup {
      get { return ((_lid & _ToPopup) == 0) ? eEnabledDisabled.Enabled : eEnabledDisabled.Disabled; }
      set {
        if (value == eEnabledDisabled.Disabled) {
          _lid |= _ToPopup;
          // The mirror of the rule in ToFile: disabling popup also disables file. The Disabled
          // branch of ToFile only sets its bit, so the two setters do not call each other back.
          ToFile = eEnabledDisabled.Disabled;
        } else
          _lid &= (ushort)~_ToPopup;
      }
    }

    [LocalizableName("__g_column_logtodb__")]
    [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
    [Rank(5)]
    public eEnabledDisabled ToDatabase {
      get { return ((_lid & _ToDatabase) == 0) ? eEnabledDisabled.Enabled : eEnabledDisabled.Disabled; }
      set { 
        // Independent of the other flags: 0x0400 set means Disabled, so enabling it from 0xff00
        // yields 0xfb00.
        if (value == eEnabledDisabled.Disabled) 
          _lid |= _ToDatabase; 
        else 
          _lid &= (ushort)~_ToDatabase; 
      }
    }

    [LocalizableName("__g_column_syslog__")]
    [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
    [Rank(6)]
    public eEnabledDisabled ToSyslog {
      get { return ((_lid & _ToSyslog) == 0) ? eEnabledDisabled.Enabled : eEnabledDisabled.Disabled; }
      set {
        // Same scheme with mask 0x0800, with no coupling to other flags.
        if (value == eEnabledDisabled.Disabled)
          _lid |= _ToSyslog;
        else
          _lid &= (ushort)~_ToSyslog;
      }
    }

    [LocalizableName("__g_column_smtp__")]
    [EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(eEnabledDisabled), typeof(EnumDisplayControl), false, true, true, false)]
    [Rank(7)]
    public eEnabledDisabled ToSmtp {
      get { return ((_lid & _ToSmtp) == 0) ? eEnabledDisabled.Enabled : eEnabledDisabled.Disabled; }
      set {
        // Same scheme with mask 0x1000, with no coupling to other flags.
        if (value == eEnabledDisabled.Disabled)
          _lid |= _ToSmtp;
        else
          _lid &= (ushort)~_ToSmtp;
      }
    }


    // -----------------------------------------------------
    // Miscellaneous properties
    //
    [Browsable(false)]
    public bool IsUserFilter { get { return _IsUserFilter; } set { _IsUserFilter = value; } }
    [Browsable(false)]
    public string Rid { get { return _Rid; } set { _Rid = value; } }
    [Browsable(false)]
    [SkyDiffBrowsable(false)]
    public ArrayList ColumnText { get { return _ColumnText; } }

    private bool _IsUserFilter = true;
    private string _Rid = FilterParams.RegAll;
    private int _Rank = 0;
    /// <summary>
    /// Display names for the options, in option order; null until AssignColumText runs, and while
    /// null, Options returns an empty list.
    /// </summary>
    private ArrayList _ColumnText = null;
    /// <summary>
    /// Upper bound for option keys; the constructor creates keys 1 through this value, and each
    /// OptionN accessor depends on that.
    /// </summary>
    private const uint _MaxOptions = 15;      // maximum option count

    /// <summary>
    /// Keys 1 to 15 map to compiled patterns; Regex.ToString gives back the source pattern text,
    /// which is what the getters, Equals and the renderers use.
    /// </summary>
    private Dictionary<int, Regex> _options = new Dictionary<int,Regex>();

    /// <summary>
    /// Stores the caller's list reference, so changes the caller later makes to that list show up
    /// in ColumnText and Options.
    /// </summary>
    public void AssignColumText(ArrayList array)
    {
      _ColumnText = array;
    }

    /// <summary>
    /// Orders option names by their position in ColumnText, so Options lists them in column order
    /// rather than alphabetically.
    /// </summary>
    private class ColumnTextComparer : IComparer<string>
    {
      private ArrayList _ColumnList;

      public ColumnTextComparer(ArrayList columnsList)
      {
        _ColumnList = columnsList;
      }

      public int Compare(string x, string y)
      {
        // Names not in the list get IndexOf -1 and sort ahead of listed ones; equal names compare
        // as 0. Without a list it falls back to ordinal string order.
        if(null != _ColumnList)
          return _ColumnList.IndexOf(x).CompareTo(_ColumnList.IndexOf(y));
        else
          return String.Compare(x, y, StringComparison.Ordinal);
      }
    }

    [Browsable(false)]
    [LocalizableName("")]
    [Rank(8)]
    public IDictionary Options  {
      get  {
        // The comparer captures the list current at this call, so a later AssignColumText does not
        // reorder a list already returned.
        SortedList<string, Object> retList = new SortedList<string, Object>(new ColumnTextComparer(ColumnText));
        if (null == ColumnText)
          return retList;
        int optionNumber = 0;
        // Pairs the n-th column name with the property named "Option"+n through reflection, e.g.
        // the second name gets the Option2 pattern; names past the fifteenth find no property and
        // are left out.
        foreach (string option in ColumnText)
        {
          optionNumber++;
          foreach (PropertyInfo property in GetType().GetProperties())
          {
            if (property.Name == "Option" + optionNumber)
            {
              // SortedList.Add throws ArgumentException if a name repeats, because the comparer
              // sees both copies at the same position.
              retList.Add(option, property.GetValue(this, null));
              break;
            }
          }
        }
        return retList;
      }
    }

    [Browsable(false)]
    [LocalizableName("__g_order_")]
    [Rank(9)]
    public int Rank    {
      get { return _Rank; }
      set { _Rank = value; }
    }
    [Browsable(false)]
    [SkyDiffBrowsable(false)]
    public static uint MaxOptions
    {
      get { return _MaxOptions; }
    }

    [Rank(9)]
    public string Option1  {
      get  { return _options[1].ToString(); }
      set  {
        try  {
          // An invalid pattern makes Regex throw ArgumentException; the message is logged as a
          // user error and the previous pattern stays. A null value throws ArgumentNullException,
          // which derives from ArgumentException and is handled the same way. The other OptionN
          // setters follow this pattern.
          _options[1] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(10)]
    public string Option2  {
      get { return _options[2].ToString(); }
      set   {
        try {
          _options[2] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(11)]
    public string Option3  {
      get { return _options[3].ToString(); }
      set   {
        try   {
          _options[3] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(12)]
    public string Option4  {
      get { return _options[4].ToString(); }
      set   {
        try   {
          _options[4] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(13)]
    public string Option5  {
      get { return _options[5].ToString(); }
      set   {
        try   {
          _options[5] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(14)]
    public string Option6  {
      get { return _options[6].ToString(); }
      set   {
        try   {
          _options[6] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(15)]
    public string Option7  {
      get { return _options[7].ToString(); }
      set   {
        try   {
          _options[7] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(16)]
    public string Option8  {
      get { return _options[8].ToString(); }
      set   {
        try  {
          _options[8] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(17)]
    public string Option9  {
      get { return _options[9].ToString(); }
      set   {
        try   {
          _options[9] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(18)]
    public string Option10  {
      get { return _options[10].ToString(); }
      set   {
        try   {
          _options[10] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(19)]
    public string Option11  {
      get { return _options[11].ToString(); }
      set   {
        try   {
          _options[11] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(20)]
    public string Option12  {
      get { return _options[12].ToString(); }
      set   {
        try   {
          _options[12] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(21)]
    public string Option13  {
      get { return _options[13].ToString(); }
      set   {
        try   {
          _options[13] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(22)]
    public string Option14  {
      get { return _options[14].ToString(); }
      set   {
        try   {
          _options[14] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }
    [Rank(23)]
    public string Option15  {
      get { return _options[15].ToString(); }
      set   {
        try   {
          _options[15] = new Regex(value);
        }
        catch(ArgumentException e) {
          Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.Error);
        }
      }
    }


    // -----------------------------------------------------
    // Action properties
    //
    private Guid _ScriptGuid = Guid.Empty;
    private string _description = String.Empty;

    [EnumDisplayControl(new string[] { "policy_script_script" }, typeof(EnumDisplayControl), true, false, false, false)]
    [TypeConverter(typeof(ScriptGuidTypeConverter))]
    [LocalizableCategory("Properties", 0, "generic_action_settings")]
    [Browsable(false)]
    [LocalizableName("__g_column_script_guid__")]
    [Rank(50)]
    public Guid Script { get { return _ScriptGuid; } set { _ScriptGuid = value; } }
    [Browsable(false)]
    [LocalizableName("__g_column_description__")]
    [Rank(51)]
    public string Description { get { return _description; } set { _description = value; } }


    // -----------------------------------------------------
    // Translation collection
    //
    private Hashtable _TranslationCollection = new Hashtable();

    [Browsable(false)]
    [LocalizableCategory("Messages", 0, "generic_data_file_log")]
    [Rank(52)]
    public Hashtable TranslationCollection {
      get {
        return _TranslationCollection;
      }
    }


    public bool ContainsString(string filter, uint optionCount)
    {
      // Searches the text ToConfBuffer renders with an empty locale key, which finds no
      // translation and so uses the default message. Both sides are upper-cased, so the search
      // ignores case; a null or empty filter always returns true.
      if ((null == filter) || String.IsNullOrEmpty(filter))
        return true;
      return ToConfBuffer(String.Empty, optionCount).ToUpperInvariant().Contains(filter.ToUpperInvariant());
    }

    /// <summary>
    /// Compares only Actions, Status and the fifteen patterns, as ordinal pattern text; State, Lid,
    /// Script, Description, Identifier and translations play no part. This is an overload rather
    /// than an override of object.Equals, so code that uses default equality will not call it.
    /// </summary>
    public bool Equals(FilterParams filterParams)
    {
      if (null == filterParams)
        return false;
      if (!Actions.Equals(filterParams.Actions))
        return false;
      if (!Status.Equals(filterParams.Status))
        return false;
      if (!Option1.Equals(filterParams.Option1))
        return false;
      if (!Option2.Equals(filterParams.Option2))
        return false;
      if (!Option3.Equals(filterParams.Option3))
        return false;
      if (!Option4.Equals(filterParams.Option4))
        return false;
      if (!Option5.Equals(filterParams.Option5))
        return false;
      if (!Option6.Equals(filterParams.Option6))
        return false;
      if (!Option7.Equals(filterParams.Option7))
        return false;
      if (!Option8.Equals(filterParams.Option8))
        return false;
      if (!Option9.Equals(filterParams.Option9))
        return false;
      if (!Option10.Equals(filterParams.Option10))
        return false;
      if (!Option11.Equals(filterParams.Option11))
        return false;
      if (!Option12.Equals(filterParams.Option12))
        return false;
      if (!Option13.Equals(filterParams.Option13))
        return false;
      if (!Option14.Equals(filterParams.Option14))
        return false;
      if (!Option15.Equals(filterParams.Option15))
        return false;
      return true;
    }

    /// <summary>
    /// A parameterless construction gives a filter that is not new, whose Identifier stays
    /// Guid.Empty.
    /// </summary>
    public FilterParams() : this(false) {}

    private const string RegAll = ".*";
    /// <summary>
    /// Appended after a trailing ".*" in dump output, which turns it into the lazy ".*?".
    /// </summary>
    private const string RegShort = "?";

    /// <summary>
    /// Byte written between fields in GenerateFilterDump output; ToConfBuffer puts the character
    /// U+00A0 in those places instead.
    /// </summary>
    private static byte _specialBlock = 0xff;

    public FilterParams(bool isNew) {

      // Seeds one message per language key; Hashtable.Add throws on a repeated key, but the table
      // is empty at this point.
      TranslationCollection.Add("fr", new FilterMessage("fr"));
      TranslationCollection.Add("en", new FilterMessage("en"));
      TranslationCollection.Add("de", new FilterMessage("de"));
      TranslationCollection.Add("es", new FilterMessage("es"));
      TranslationCollection.Add("pt-BR", new FilterMessage("pt-BR"));

      _isNewFilter = isNew;
      if(isNew)
        _Identifier = Guid.NewGuid();

      // Must run before any OptionN accessor, since each getter indexes _options directly and a
      // missing key throws KeyNotFoundException. Each option starts as ".*".
      for (int i = 1; i <= MaxOptions; i++)
        _options.Add(i, new Regex(FilterParams.RegAll));
    }

    /// <summary>
    /// Builds on the defaults from this(isNew), so a null source leaves a default filter;
    /// Identifier comes from isNew, not from the source.
    /// </summary>
    public FilterParams(FilterParams from, bool isNew) : this(isNew)
    {
      if(null == from)
        return;

      Actions = from.Actions;
      Status = from.Status;
      // Each copy goes through an OptionN setter, which compiles the pattern text of the source
      // again into a new Regex.
      Option1 = from.Option1;
      Option2 = from.Option2;
      Option3 = from.Option3;
      Option4 = from.Option4;
      Option5 = from.Option5;
      Option6 = from.Option6;
      Option7 = from.Option7;
      Option8 = from.Option8;
      Option9 = from.Option9;
      Option10 = from.Option10;
      Option11 = from.Option11;
      Option12 = from.Option12;
      Option13 = from.Option13;
      Option14 = from.Option14;
      Option15 = from.Option15;

      Script = from.Script;
      Description = from.Description;

      // Copied raw after the patterns, so the flag bits of the source arrive unchanged, file/popup
      // combination included.
      Lid = from.Lid;

      // Gives the copy its own list, so adding names to the ColumnText of one filter does not
      // change the other.
      AssignColumText(new ArrayList());
      if (null != from.ColumnText)
        foreach (Object o in from.ColumnText)
          ColumnText.Add(o);

      // Replaces the seeded entries for languages the source has and adds any other languages it
      // has; a value that is not a FilterMessage is skipped and the seeded entry stays.
      foreach (var langKey in from.TranslationCollection.Keys)
      {
        var message = from.TranslationCollection[langKey] as FilterMessage;
        if(null != message)
          TranslationCollection[langKey] = new FilterMessage(message);
      }
    }

    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      if(null == node)
        return;

      XmlGenerableEvent xmlGenEv = new XmlGenerableEvent();
      // Fills this object's properties from node; the loop below then handles the per-language
      // child elements that ToXmlCallBack writes.
      XmlUtils.FillObjectFromXml(this, node);

      foreach( XmlNode child in node.ChildNodes )
      {
        // The element name becomes the language key and its first child holds the message, which
        // overwrites or adds a translation entry.
        FilterMessage t_msg = new FilterMessage(child.Name);
        t_msg.FromXml(child.FirstChild, xmlGenEv);

        // add the filter message
        TranslationCollection[child.Name] = t_msg;

        // Renew the guid because it is not the same form
        _isNewFilter = true;
        // Runs once per child, so the last child decides the final Guid; a node with no children
        // leaves Identifier and IsNewFilter as they were.
        _Identifier  = Guid.NewGuid();
      }
    }

    public override void ToXmlCallBack(object sender, XmlTextWriter w)
    {
      if(null == w)
        return;

      // Attributes go out in a fixed order: State, Actions, Status, Option1 to Option15, Script,
      // Description, Lid. Identifier, Rank and ColumnText are not written.
      XmlUtils.WriteAttribute(this, "State", State, w);

      XmlUtils.WriteAttribute(this, "Actions", Actions, w);
      XmlUtils.WriteAttribute(this, "Status", Status, w);
      XmlUtils.WriteAttribute(this, "Option1", Option1, w);
      XmlUtils.WriteAttribute(this, "Option2", Option2, w);
      XmlUtils.WriteAttribute(this, "Option3", Option3, w);
      XmlUtils.WriteAttribute(this, "Option4", Option4, w);
      XmlUtils.WriteAttribute(this, "Option5", Option5, w);
      XmlUtils.WriteAttribute(this, "Option6", Option6, w);
      XmlUtils.WriteAttribute(this, "Option7", Option7, w);
      XmlUtils.WriteAttribute(this, "Option8", Option8, w);
      XmlUtils.WriteAttribute(this, "Option9", Option9, w);
      XmlUtils.WriteAttribute(this, "Option10", Option10, w);
      XmlUtils.WriteAttribute(this, "Option11", Option11, w);
      XmlUtils.WriteAttribute(this, "Option12", Option12, w);
      XmlUtils.WriteAttribute(this, "Option13", Option13, w);
      XmlUtils.WriteAttribute(this, "Option14", Option14, w);
      XmlUtils.WriteAttribute(this, "Option15", Option15, w);

      XmlUtils.WriteAttribute(this, "Script", Script, w);
      XmlUtils.WriteAttribute(this, "Description", Description, w);

      // Written as an invariant decimal string, so the default 0xff00 appears as "65280".
      XmlUtils.WriteAttribute(this, "Lid", Lid.ToString(CultureInfo.InvariantCulture), w);

      // Each language becomes a child element named after its key; a key that is not a string, or
      // a value that is not a FilterMessage, is left out.
      foreach (Object key in TranslationCollection.Keys)
      {
        var message = TranslationCollection[key] as FilterMessage;
        var keystring = key as string;
        if(null != message && null != keystring)
        {
          w.WriteStartElement(keystring);
            message.ToXml(w);
          w.WriteEndElement();
        }
      }
    }

    /// <summary>
    /// Appends one option when its zero-based position is below optionCount and returns whether it
    /// did so; the caller stops at the first false.
    /// </summary>
    private static bool ConcatOption(MemoryStream ms, String option, uint optionCount, int position)
    {
      Byte[] bytes;

      if (optionCount > position)
      {
        String optionStr = option;
        // A pattern ending in ".*" gains "?", e.g. "abc.*" becomes "abc.*?".
        if (optionStr.EndsWith(RegAll, StringComparison.CurrentCulture))
          optionStr += RegShort;

        // Each option is preceded by the separator byte and wrapped as "\[pattern\]", so ".*"
        // yields 0xff followed by "\[.*?\]".
        ms.WriteByte(_specialBlock);
        bytes = System.Text.Encoding.UTF8.GetBytes(
          String.Format(CultureInfo.InvariantCulture, "\\{0}{1}\\{2}", '[', optionStr, ']'));
        ms.Write(bytes, 0, bytes.Length);
        return true;
      }
      return false;
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
    public void GenerateFilterDump(Collection<FilterDump> collection, uint optionCount)
    {
      if (null == collection)
        return;
      try
      {
        using(System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
          Byte[] bytes;
          // The prefix starts with a quote and the bracketed Actions pattern, then the separator
          // and the bracketed Status pattern; both get the same ".*" to ".*?" rewrite as the
          // options.
          bytes = System.Text.Encoding.UTF8.GetBytes(
            String.Format(CultureInfo.InvariantCulture, "\"\\{0}{1}\\{2}", '[', Actions.EndsWith(RegAll, StringComparison.CurrentCulture) ? Actions + RegShort : Actions, ']'));
          ms.Write(bytes, 0, bytes.Length);
          ms.WriteByte(_specialBlock);

          bytes = System.Text.Encoding.UTF8.GetBytes(
            String.Format(CultureInfo.InvariantCulture, "\\{0}{1}\\{2}", '[', Status.EndsWith(RegAll, StringComparison.CurrentCulture) ? Status + RegShort : Status, ']'));
          ms.Write(bytes, 0, bytes.Length);

          // A do/while, so ConcatOption runs at least once. With optionCount 3, positions 0 to 2
          // are written and position 3 returns false. With 0, nothing is written. Above 15, the
          // bound of 15 stops after Option15, matching _MaxOptions.
          int position = 0;
          bool result;
          do
          {
            result = ConcatOption(ms, _options[position + 1].ToString(), optionCount, position);
            position++;
          } while (result && position < 15);

          // Closes the quoted pattern part, then writes separator, "=", separator; each dump's
          // message follows.
          bytes = System.Text.Encoding.UTF8.GetBytes("\"");
          ms.Write(bytes, 0, bytes.Length);
          ms.WriteByte(_specialBlock);

          bytes = System.Text.Encoding.UTF8.GetBytes("=");
          ms.Write(bytes, 0, bytes.Length);
          ms.WriteByte(_specialBlock);

          ms.Position = 0;
          foreach (FilterDump dump in collection)
          {
            // The same prefix bytes go to every dump; only the message differs, chosen by
            // dump.Loc.
            dump.MemoryStream.Write(ms.ToArray(), 0, (int)ms.Length);

            // The Hashtable indexer returns null for a missing locale, so the default message
            // bytes are written instead.
            var msg = _TranslationCollection[dump.Loc] as FilterMessage;
            if(null != msg)
              msg.GetBytes(dump.MemoryStream, Lid, _ScriptGuid);
            else
              FilterMessage.GetDefaultBytes(dump.MemoryStream, Lid, _ScriptGuid);
            
            bytes = System.Text.Encoding.UTF8.GetBytes("\r\n");
            dump.MemoryStream.Write(bytes, 0, bytes.Length);
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Instance.ShowException(ex, Logger.eLogMode.Debug);
      }
    }

    private static String FormatOption(string option, string optionString)
    {
      // Appends U+00A0 and then "\[option\]" to optionString. For example, "" with ".*" gives
      // U+00A0 followed by "\[.*\]", and a second call with "a" appends U+00A0 and "\[a\]".
      return String.Format(CultureInfo.InvariantCulture, "{2}{0}\\{3}{1}\\{4}", '\xa0', option.ToString(), optionString, '[', ']');
    }

    /// <summary>
    /// Text form of GenerateFilterDump, with the same field order, but U+00A0 replaces the
    /// separator byte and patterns are not rewritten to ".*?". Returns an empty string if
    /// formatting throws.
    /// </summary>
    public String ToConfBuffer(String loc, uint optionCount)
    {
      String res = String.Empty;

      try
      {
        String logMessage = String.Empty;
        String options = String.Empty;

        // An unknown or empty loc gives null here, so the default message text for Lid is used.
        var msg = _TranslationCollection[loc] as FilterMessage;
        if(null != msg)
          logMessage = msg.ToString(Lid);
        else
          logMessage = FilterMessage.ToDefaultString(Lid);

        // Takes options 1 through optionCount, capped at MaxOptions; optionCount 0 adds none, and
        // 2 adds Option1 then Option2.
        for (int i = 1; i <= MaxOptions && optionCount >= i; i++)
          options = FormatOption(_options[i].ToString(), options);

        // Yields a quote, "\[Actions\]", U+00A0, "\[Status\]", the options, a quote, U+00A0, "=",
        // U+00A0, the message and CRLF. With defaults and optionCount 1, the quoted part holds
        // "\[.*\]" three times, separated by U+00A0.
        res += String.Format(CultureInfo.InvariantCulture, "\"\\[{2}\\]{0}\\[{3}\\]{4}\"{0}={0}{1}\r\n", '\xa0', logMessage,
          Actions, Status, options);
      }
      catch(FormatException e) {
        Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
      }
      catch(ArgumentNullException e) {
        Logger.Instance.ShowException(e, Logger.eLogMode.Debug);
      }

      return res;
    }

    /// <summary>
    /// Each pattern is wrapped in ^...$, so it must match the whole field, and all of them must
    /// match. For this log type only Option1 (against Log) and Option2 (against ModName) take part.
    /// </summary>
    public Boolean Matches(SoftwareLog log)
    {
      if (log == null)
        return false;
      return (
            Regex.IsMatch(log.Action, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Actions)) &&
            Regex.IsMatch(log.Status, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Status)) &&
            Regex.IsMatch(log.Log, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[1].ToString())) &&
            Regex.IsMatch(log.ModName, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[2].ToString()))
             );
    }

    /// <summary>
    /// Option1 to Option3 are tested against Source, Destination and Option; later options are
    /// ignored.
    /// </summary>
    public Boolean Matches(SystemLog log)
    {
      if (log == null)
        return false;
      return (
            Regex.IsMatch(log.Action, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Actions)) &&
            Regex.IsMatch(log.Status, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Status)) &&
            Regex.IsMatch(log.Source, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[1].ToString())) &&
            Regex.IsMatch(log.Destination, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[2].ToString())) &&
            Regex.IsMatch(log.Option, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[3].ToString()))
             );
    }

    /// <summary>
    /// Option1 to Option6 are tested against Metadata, IPDst, IPSrc, Code, Proto1 and Proto2 in
    /// that order.
    /// </summary>
    public Boolean Matches(NetworkLog log)
    {
      if (log == null)
        return false;
      return (
            Regex.IsMatch(log.Action, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Actions)) &&
            Regex.IsMatch(log.Status, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Status)) &&
            Regex.IsMatch(log.Metadata, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[1].ToString())) &&
            Regex.IsMatch(log.IPDst, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[2].ToString())) &&
            Regex.IsMatch(log.IPSrc, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[3].ToString())) &&
            Regex.IsMatch(log.Code, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[4].ToString())) &&
            Regex.IsMatch(log.Proto1, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[5].ToString())) &&
            Regex.IsMatch(log.Proto2, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[6].ToString()))
             );
    }

    /// <summary>
    /// Uses all fifteen options; the nested ifs work as one conjunction that stops at the first
    /// pattern that fails.
    /// </summary>
    public Boolean Matches(DeviceLog log)
    {
      if (log == null)
        return false;
      if (Regex.IsMatch(log.Action, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Actions)) &&
          Regex.IsMatch(log.Status, String.Format(CultureInfo.InvariantCulture, "^{0}$", _Status)) &&
          Regex.IsMatch(log.Source, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[1].ToString())) &&
          Regex.IsMatch(log.Dest1, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[2].ToString())) &&
          Regex.IsMatch(log.Dest2, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[3].ToString())))
      {
        // Size, VendorId and ProductId are turned into invariant decimal strings before matching,
        // so a pattern such as "[0-9]+" or a literal number applies to them.
        if (Regex.IsMatch(log.Size.ToString(CultureInfo.InvariantCulture), String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[4].ToString())) &&
            Regex.IsMatch(log.DeviceType, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[5].ToString())) &&
            Regex.IsMatch(log.Class, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[6].ToString())) &&
            Regex.IsMatch(log.MD5, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[7].ToString())))
        {
          if (Regex.IsMatch(log.VendorId.ToString(CultureInfo.InvariantCulture), String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[8].ToString())))
          {
            if (Regex.IsMatch(log.ProductId.ToString(CultureInfo.InvariantCulture), String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[9].ToString())) &&
                Regex.IsMatch(log.SerialId, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[10].ToString())) &&
                Regex.IsMatch(log.VendorName, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[11].ToString())) &&
                Regex.IsMatch(log.ProductName, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[12].ToString())) &&
                Regex.IsMatch(log.EnrollmentState, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[13].ToString())) &&
                Regex.IsMatch(log.OwnerName, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[14].ToString())) &&
                Regex.IsMatch(log.UserName, String.Format(CultureInfo.InvariantCulture, "^{0}$", _options[15].ToString())))
              return true;
          }
        }
      }
      return false;
    }

    public override string ToString() { return Name; }
  }
}
