/*
 * Holds the dashboard's per-chart settings (day spans, event counts, log-scale switches), the
 * refresh options, where each chart sits and a splitter position, and shows them as property-grid
 * entries through localizable attributes. Each numeric setter ignores values outside its allowed
 * range. All the scalar setters raise PropertyChanged whether or not the value was stored, while
 * the position and splitter setters raise nothing. Chart placement lives in one dictionary seeded
 * by the constructor, and the five position properties read and write it by chart key.
 * ToXmlCallBack writes every value as a string attribute, and FromXml hands the node to
 * XmlUtils.FillObjectFromXml together with this instance.
 */
using DalsaVio;
using DalsaVio._Utils;
using System.Xml;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Settings
{
  public class DashboardConfiguration : XmlGenerable, INotifyPropertyChanged
  {
    /// <summary>
    /// Identifies a chart, and its values are the keys of _ChartPositions. CommonLegend is pinned
    /// to 4, which is also the value it would get from its place after LastDays.
    /// </summary>
    public enum ChartType
    {
      AgentStatus,
      LastEvents,
      MostEvents,
      LastDays,
      CommonLegend = 4
    }

    /// <summary>
    /// The slot a chart occupies on the dashboard. Legend is the slot the constructor gives the
    /// common legend.
    /// </summary>
    public enum ChartPosition
    {
      TopLeft,
      TopRight,
      BottomLeft,
      BottomRight,
      Legend
    }

    #region members

    /// <summary>
    /// These field defaults stay in force until a setter or FromXml replaces them. Each uint
    /// default already passes its setter's check, so a fresh instance writes values the setters
    /// would accept.
    /// </summary>
    private uint _AgentStatusDays = 1;
    private EOnOff _AgentStatusScale = EOnOff.Off;

    private uint _LastEventNumber = 500;
    private EOnOff _LastEventScale = EOnOff.Off;

    private uint _MostEventNumber = 50;
    private uint _MostEventDays = 30;
    private uint _MostEventComputerNumber = 5;
    private EOnOff _MostEventScale = EOnOff.Off;

    private uint _LastDaysNumber = 30;
    private uint _LastDaysEventNumber = 50;
    private EOnOff _LastDaysScale = EOnOff.Off;

    /// <summary>
    /// Starts at 600, above the setter's minimum of 120.
    /// </summary>
    private uint _RefreshRate = 600;
    /// <summary>
    /// It has no initializer, so AutoRefresh starts as whichever EOnOff member has the value 0.
    /// </summary>
    private EOnOff _AutoRefresh;

    [Browsable(false)]
    private Dictionary<ChartType, ChartPosition> _ChartPositions = new Dictionary<ChartType, ChartPosition>();

    /// <summary>
    /// Returns the live dictionary, not a copy, so changes made through it show up in the five
    /// position properties and in the next ToXmlCallBack output.
    /// </summary>
    public Dictionary<ChartType, ChartPosition> ChartPositions
    {
      get { return _ChartPositions; }
    }

    #endregion

    [Browsable(false)]
    private double _SpliterPos = -1;

    /// <summary>
    /// Seeds one entry per ChartType so the position getters find their key on a fresh instance.
    /// Dictionary.Add throws on a duplicate key, so each chart type must be added here exactly
    /// once.
    /// </summary>
    public DashboardConfiguration()
    {
      _ChartPositions.Add(ChartType.AgentStatus, ChartPosition.TopLeft);
      _ChartPositions.Add(ChartType.LastEvents, ChartPosition.TopRight);
      _ChartPositions.Add(ChartType.MostEvents, ChartPosition.BottomLeft);
      _ChartPositions.Add(ChartType.LastDays, ChartPosition.BottomRight);
      _ChartPositions.Add(ChartType.CommonLegend, ChartPosition.Legend);
    }

    #region AgentStatus

    [LocalizableCategory("__dashboard_AgentStatus__", 0, "generic_action_settings")]
    [LocalizableName("__dashboard_lastConnection_days__")]
    public uint AgentStatusDays
    {
      get { return _AgentStatusDays; }
      // Zero is ignored and the old value is kept, yet PropertyChanged still fires, so a bound
      // editor re-reads and shows the unchanged number. For example, setting 0 when the value is 1
      // leaves 1.
      set { if (value > 0) _AgentStatusDays = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("AgentStatusDays")); } }
    }

    [LocalizableCategory("__dashboard_AgentStatus__", 0, "generic_action_settings")]
    [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
    [LocalizableName("__dashboard_logarithmic_scale__")]
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
    public EOnOff AgentStatusScale
    {
      get { return _AgentStatusScale; }
      set { _AgentStatusScale = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("AgentStatusScale")); } }
    }

    /// <summary>
    /// Turns the On/Off setting into a bool. Only On gives true, and Off or any other EOnOff value
    /// gives false. The other three AsBool methods follow the same rule for their own scale.
    /// </summary>
    public bool AgentStatusScaleAsBool()
    {
      return _AgentStatusScale == EOnOff.On;
    }

    #endregion

    #region LastEvents

    [LocalizableCategory("__dashboard_lastEvents__", 1, "generic_action_settings")]
    [LocalizableName("__dashboard_eventNumber__")]
    public uint LastEventNumber
    {
      get { return _LastEventNumber; }
      // Like the other counts, zero is rejected silently, and any positive value up to
      // uint.MaxValue is stored.
      set { if (value > 0) _LastEventNumber = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("LastEventNumber")); } }
    }

    [LocalizableCategory("__dashboard_lastEvents__", 1, "generic_action_settings")]
    [LocalizableName("__dashboard_logarithmic_scale__")]
    [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
    public EOnOff LastEventScale
    {
      get { return _LastEventScale; }
      set { _LastEventScale = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("LastEventScale")); } }
    }

    public bool LastEventScaleAsBool()
    {
      return _LastEventScale == EOnOff.On;
    }

    #endregion

    #region MostEvents

    [LocalizableCategory("__dashboard_MostEvents__", 2, "generic_action_settings")]
    [LocalizableName("__dashboard_eventNumber_min__")]
    public uint MostEventNumber
    {
      get { return _MostEventNumber; }
      set { if (value > 0) _MostEventNumber = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("MostEventNumber")); } }
    }

    [LocalizableCategory("__dashboard_MostEvents__", 2, "generic_action_settings")]
    [LocalizableName("__dashboard_eventDays__")]
    public uint MostEventDays
    {
      get { return _MostEventDays; }
      set { if (value > 0) _MostEventDays = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("MostEventDays")); } }
    }

    [LocalizableCategory("__dashboard_MostEvents__", 2, "generic_action_settings")]
    [LocalizableName("__dashboard_computerNumber__")]
    public uint MostEventComputerNumber
    {
      get { return _MostEventComputerNumber; }
      // This is the only setter with an upper bound as well: values from 1 to 25 are stored.
      // Setting 30 or 0 keeps the previous value (5 by default) but still raises PropertyChanged.
      set { if (value > 0 && value <= 25) _MostEventComputerNumber = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("MostEventComputerNumber")); } }
    }

    [LocalizableCategory("__dashboard_MostEvents__", 2, "generic_action_settings")]
    [LocalizableName("__dashboard_logarithmic_scale__")]
    [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
    public EOnOff MostEventScale
    {
      get { return _MostEventScale; }
      set { _MostEventScale = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("MostEventScale")); } }
    }

    public bool MostEventScaleAsBool()
    {
      return _MostEventScale == EOnOff.On;
    }

    #endregion

    #region LastDays

    [LocalizableCategory("__dashboard_lastDays__", 3, "generic_action_settings")]
    [LocalizableName("__dashboard_eventDays__")]
    public uint LastDaysNumber
    {
      get { return _LastDaysNumber; }
      set { if (value > 0) _LastDaysNumber = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("LastDaysNumber")); } }
    }

    [LocalizableCategory("__dashboard_lastDays__", 3, "generic_action_settings")]
    [LocalizableName("__dashboard_eventNumber_min__")]
    public uint LastDaysEventNumber
    {
      get { return _LastDaysEventNumber; }
      set { if (value > 0) _LastDaysEventNumber = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("LastDaysEventNumber")); } }
    }

    [LocalizableCategory("__dashboard_lastDays__", 3, "generic_action_settings")]
    [LocalizableName("__dashboard_logarithmic_scale__")]
    [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
    public EOnOff LastDaysScale
    {
      get { return _LastDaysScale; }
      set { _LastDaysScale = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("LastDaysScale")); } }
    }

    public bool LastDaysScaleAsBool()
    {
      return _LastDaysScale == EOnOff.On;
    }

    #endregion

    [LocalizableCategory("__dashboard_options__", 4, "generic_action_settings")]
    [LocalizableName("__dashboard_Refresh_rate_seconds__")]
    public uint RefreshRate
    {
      get { return _RefreshRate; }
      // The floor here is 120, not 1. Setting 60 keeps the previous rate (600 by default), while
      // 120 or more is stored.
      set { if (value >= 120) _RefreshRate = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("RefreshRate")); } }
    }

    #region AutoRefresh

    [LocalizableCategory("__dashboard_options__", 3, "generic_action_settings")]
    [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(EOnOff), typeof(GenericEnumTypeConverter))]
    [LocalizableName("__dashboard_Refresh__")]
    [EnumDisplayControl(new string[] { "generic_notification_enabled", "generic_notification_disabled" }, typeof(EOnOff), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, true, false)]
    public EOnOff AutoRefresh
    {
      get { return _AutoRefresh; }
      set { _AutoRefresh = value; if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs("AutoRefresh")); } }
    }

    #endregion

    #region ChartPosition

    /// <summary>
    /// The position properties index the dictionary directly. If a key has been removed through
    /// ChartPositions, the getter throws KeyNotFoundException, while the setter adds or overwrites
    /// the entry. None of them raise PropertyChanged, and none check whether another chart already
    /// holds the slot.
    /// </summary>
    [Browsable(false)]
    public ChartPosition AgentStatusPosition
    {
      get { return _ChartPositions[ChartType.AgentStatus]; }
      set { _ChartPositions[ChartType.AgentStatus] = value; }
    }

    [Browsable(false)]
    public ChartPosition LastEventPosition
    {
      get { return _ChartPositions[ChartType.LastEvents]; }
      set { _ChartPositions[ChartType.LastEvents] = value; }
    }

    [Browsable(false)]
    public ChartPosition MostEventPosition
    {
      get { return _ChartPositions[ChartType.MostEvents]; }
      set { _ChartPositions[ChartType.MostEvents] = value; }
    }

    [Browsable(false)]
    public ChartPosition LastDaysPosition
    {
      get { return _ChartPositions[ChartType.LastDays]; }
      set { _ChartPositions[ChartType.LastDays] = value; }
    }

    [Browsable(false)]
    public ChartPosition LegendPosition
    {
      get { return _ChartPositions[ChartType.CommonLegend]; }
      set { _ChartPositions[ChartType.CommonLegend] = value; }
    }

    /// <summary>
    /// A plain stored value with no range check and no change notification. Its starting value of
    /// -1 is written out as it is until something assigns it.
    /// </summary>
    public double SpliterPos
    {
      get { return _SpliterPos; }
      set { _SpliterPos = value; }
    }
    #endregion

    #region IXmlGenerable Members
    /// <summary>
    /// Reading is handed entirely to XmlUtils.FillObjectFromXml with this instance and the node.
    /// base.FromXml is not called here.
    /// </summary>
    public override void FromXml(XmlNode node, XmlGenerableEvent ev)
    {
      XmlUtils.FillObjectFromXml(this, node);
    }

    public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
    {
      // Attribute names match the property names, and the values come from ToString. So enums are
      // written by member name (for example Off or TopLeft), and uints are written as decimal
      // digits (for example 600).
      XmlUtils.WriteAttribute(this, "AgentStatusDays", AgentStatusDays.ToString(), w);
      XmlUtils.WriteAttribute(this, "AgentStatusScale", AgentStatusScale.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastEventNumber", LastEventNumber.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastEventScale", LastEventScale.ToString(), w);
      XmlUtils.WriteAttribute(this, "MostEventNumber", MostEventNumber.ToString(), w);
      XmlUtils.WriteAttribute(this, "MostEventDays", MostEventDays.ToString(), w);
      XmlUtils.WriteAttribute(this, "MostEventComputerNumber", MostEventComputerNumber.ToString(), w);
      XmlUtils.WriteAttribute(this, "MostEventScale", MostEventScale.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastDaysNumber", LastDaysNumber.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastDaysEventNumber", LastDaysEventNumber.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastDaysScale", LastDaysScale.ToString(), w);
      XmlUtils.WriteAttribute(this, "RefreshRate", RefreshRate.ToString(), w);
      XmlUtils.WriteAttribute(this, "AutoRefresh", AutoRefresh.ToString(), w);

      // Positions are written one per chart through the properties, not by walking the dictionary,
      // so a dictionary entry without a matching property is not saved.
      XmlUtils.WriteAttribute(this, "AgentStatusPosition", AgentStatusPosition.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastEventPosition", LastEventPosition.ToString(), w);
      XmlUtils.WriteAttribute(this, "MostEventPosition", MostEventPosition.ToString(), w);
      XmlUtils.WriteAttribute(this, "LastDaysPosition", LastDaysPosition.ToString(), w);
      XmlUtils.WriteAttribute(this, "LegendPosition", LegendPosition.ToString(), w);
      XmlUtils.WriteAttribute(this, "SpliterPos", SpliterPos.ToString(), w);

    }
    #endregion

    #region INotifyPropertyChanged Members

    /// <summary>
    /// The scalar setters raise this with the property name as a string. It stays null until a
    /// listener subscribes, and each raise checks for that first.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    #endregion
  }
}
