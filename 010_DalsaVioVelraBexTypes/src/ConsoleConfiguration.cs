/*
 * Holds the console's user options, edited in a property grid and saved to XML. Several setters
 * guard their input: the time format must format the current date, and refresh intervals have
 * minimums and are stored in milliseconds. Changing Db or DbKey fires the matching TypeCore
 * callback, and changing DisplayPool raises PropertyChanged. Loading fills the simple properties
 * first, then the nested certificate configuration and the LDAP list, and then appends the loaded
 * LDAP strings to TypeCore. Saving writes attributes first, then the nested elements.
 */
using System;
using System.ComponentModel;
using DalsaVio._Tools;
using DalsaVio._Utils;
using System.Drawing.Design;
using System.Xml;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Types.ActiveDirectory;

namespace DalsaVio.VelraBex._Types
{
    /// <summary>
    /// An expandable converter, so the configuration shows as a collapsible node whose properties
    /// can be edited in the grid.
    /// </summary>
    public sealed class ConsoleConfigurationConverter : ExpandableObjectConverter
    {
    }


    [TypeConverter(typeof(ConsoleConfigurationConverter))]
    public sealed class ConsoleConfiguration : XmlGenerable, INotifyPropertyChanged
    {
        public const string SHOWPOOL = "__g_label_expand_global__";

        public enum eLayout
        {
            Save,
            Default
        }

        private eOnOff _displayPool = eOnOff.Off;



        private eLayout _Layout = eLayout.Save;



        private eLocal _Language = eLocal.en;
        [LocalizableName("Language (You must restart the console)")]
        [LocalizableCategory("Options", 0, 37)]
        [EnumDisplayControl(null, typeof(eLocal), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Deutsch", "English", "Español", "Français", "Português (do Brasil)" }, typeof(eLocal), typeof(GenericEnumTypeConverter))]
        public eLocal Language
        {
            get { return this._Language; }
            set { this._Language = value; }
        }

        /// <summary>
        /// Static, so the format is shared by every instance and can be read through sTimeFormat
        /// without one.
        /// </summary>
        private static string _TimeFormat = "G";
        [LocalizableName("Date format")]
        [LocalizableCategory("Options", 0, 37)]
        public string TimeFormat
        {
            get { return _TimeFormat; }
            set
            {
                try
                {
                    // A format string that throws here, such as a FormatException, is silently
                    // rejected and the previous format stays.
                    DateTime.Now.ToString(value);
                    _TimeFormat = value;
                }
                catch { }
            }
        }
        /// <summary>
        /// Read-only static access to the shared format for code that has no ConsoleConfiguration
        /// instance.
        /// </summary>
        [Browsable(false)]
        public static string sTimeFormat
        {
            get { return _TimeFormat; }
        }

        private string _Db = string.Empty;
        [TypeConverter(typeof(MonitoringDatabaseConverter))]
        [EnumDisplayControl(null, typeof(eMonitoringDatabase), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableCategory("Options", 0, 37)]
        [LocalizableName("Database for Log Monitoring")]
        public string Db
        {
            get { return _Db; }
            set
            {
                // The value is stored before the callback runs, so a handler reading Db sees the
                // new value.
                _Db = value;
                if (TypeCore.Instance.connecEvent != null)
                    TypeCore.Instance.connecEvent();
            }
        }

        private string _DbKey = string.Empty;
        [LocalizableName("Database for encryption keys")]
        [LocalizableCategory("Options", 0, 37)]
        [EnumDisplayControl(null, typeof(eMonitoringDatabase), typeof(EnumDisplayControl), true, false, false, false)]
        [TypeConverter(typeof(MonitoringDatabaseKeyConverter))]
        public string DbKey
        {
            get { return _DbKey; }
            set
            {
                // Like Db, but notifies connecKeyEvent so listeners for the key database can
                // react.
                _DbKey = value;
                if (TypeCore.Instance.connecKeyEvent != null)
                    TypeCore.Instance.connecKeyEvent();
            }
        }

        private Types.ECsvSeparator _CsvSeparatorProperty = Types.ECsvSeparator.Semicolon;
        [LocalizableName("CSV separator")]
        [LocalizableCategory("Options", 0, 37)]
        public Types.ECsvSeparator CsvSeparatorProperty
        {
            get { return _CsvSeparatorProperty; }
            set { _CsvSeparatorProperty = value; }
        }
        [Browsable(false)]
        public char CsvSeparator
        {
            // Only Comma gives ','; every other enum value gives ';'.
            get { return _CsvSeparatorProperty == Types.ECsvSeparator.Comma ? ',' : ';'; }
        }

        private int _AlertsPerPage = 100;
        [Browsable(false)]
        public int AlertsPerPage
        {
            get { return _AlertsPerPage; }
            set { _AlertsPerPage = value; }
        }
        /// <summary>
        /// Stored in milliseconds but exposed in seconds. The default is 30 s.
        /// </summary>
        public int _AgentMonitoringInterval = 30 * 1000;
        [LocalizableName("Agent Monitoring Refresh Time (sec)")]
        [LocalizableCategory("Options", 0, 37)]
        public int AgentMonitoringInterval
        {
            get { return _AgentMonitoringInterval / 1000; }
            set
            {
                // Values of 30 or more are kept. Anything lower, including zero or negatives,
                // becomes 30 s. Example: 45 is stored as 45000, and 10 is stored as 30000 and
                // reads back as 30.
                if (value > 29)
                {
                    _AgentMonitoringInterval = value * 1000;
                }
                else
                    _AgentMonitoringInterval = 30 * 1000;
            }
        }

        public int _AlertMonitotingInterval = 10 * 1000;
        [LocalizableCategory("Options", 0, 37)]
        [LocalizableName("Logs Monitoring Refresh Time (sec)")]
        public int AlertMonitotingInterval
        {
            get { return _AlertMonitotingInterval / 1000; }
            set
            {
                // Values above 5 are kept. Anything else becomes 5 s. Example: 12 is stored as
                // 12000, and 3 reads back as 5.
                if (value > 5)
                {
                    _AlertMonitotingInterval = value * 1000;
                }
                else
                    _AlertMonitotingInterval = 5 * 1000;
            }
        }

        // Manages SSL connection (multi servers support)
        private CertificateConfiguration _CertificateConfiguration = new CertificateConfiguration();
        [LocalizableCategory("Secure Connections", 1, 32)]
        [LocalizableName("SSL Configuration")]
        public CertificateConfiguration CertificateConfiguration
        {
            get { return _CertificateConfiguration; }
            set { _CertificateConfiguration = value; }
        }

        private string _DalsavioUpdatesWebAddress = "http://www.updates.example/";
        [Browsable(false)]
        public string DalsavioUpdatesWebAddress
        {
            get { return _DalsavioUpdatesWebAddress; }
            set { _DalsavioUpdatesWebAddress = value; }
        }


        private LDAPStringsCollection _LDAPStrings = new LDAPStringsCollection();
        [Browsable(false)]
        public LDAPStringsCollection LDAPStrings
        {
            // Each read clears the list and rebuilds it from TypeCore.Instance.LDAPStrings. A list
            // assigned through the setter is replaced on the next read.
            get
            {
                _LDAPStrings.Clear();
                foreach (string s in TypeCore.Instance.LDAPStrings)
                {
                    _LDAPStrings.Add(new LDAPString(s));
                }
                return _LDAPStrings;
            }
            set
            {
                _LDAPStrings = value;
            }
        }

        public ConsoleConfiguration()
        {


        }

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
            // Simple properties are filled first. The nested objects are then read from the same
            // node.
            XmlUtils.FillObjectFromXml(this, node);
            XmlUtils.CallFromXmlFor(this.CertificateConfiguration, node);
            // Reading the property first rebuilds the list from TypeCore, then the XML content is
            // loaded into it.
            XmlUtils.CallFromXmlFor(LDAPStrings, node);
            try
            {
                // Every entry now in the list is appended to TypeCore's list. Any failure is
                // ignored, so loading always completes.
                if (_LDAPStrings != null)
                    foreach (LDAPString s in _LDAPStrings)
                    {
                        TypeCore.Instance.LDAPStrings.Add(s.Value);
                    }
            }
            catch (Exception)
            {

            }
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "Language", Language.ToString(), w);
            XmlUtils.WriteAttribute(this, "DisplayPool", this.DisplayPool.ToString(), w);
            XmlUtils.WriteAttribute(this, "Layout", Layout.ToString(), w);

            XmlUtils.WriteAttribute(this, "Db", Db, w);
            XmlUtils.WriteAttribute(this, "DbKey", DbKey, w);
            // Both intervals are written in seconds, as their getters return them.
            XmlUtils.WriteAttribute(this, "AgentMonitoringInterval", AgentMonitoringInterval.ToString(), w);
            XmlUtils.WriteAttribute(this, "AlertMonitotingInterval", AlertMonitotingInterval.ToString(), w);
            XmlUtils.WriteAttribute(this, "AlertsPerPage", AlertsPerPage.ToString(), w);
            XmlUtils.WriteAttribute(this, "TimeFormat", TimeFormat, w);
            XmlUtils.WriteAttribute(this, "CsvSeparatorProperty", CsvSeparatorProperty.ToString(), w);
            // Nested elements come after all attributes, because an XML writer cannot add
            // attributes to an element once child content has started.
            this.CertificateConfiguration.ToXml(w);
            this.LDAPStrings.ToXml(w);
        }

        [LocalizableCategory("Options", 0, 37)]
        [EnumDisplayControl(new object[] { StaticImageList.eImages.arrow_right, StaticImageList.eImages.arrow_left }, typeof(eOnOff), typeof(EnumDisplayControl), true, false, true, false)]
        [LocalizableName("__g_label_expand_global__")]
        [LocalizableEnumTypeConverter(new string[] { "On", "Off" }, typeof(eOnOff), typeof(GenericEnumTypeConverter))]
        public eOnOff DisplayPool
        {
            get { return _displayPool; }
            set
            {
                // The event fires only on a real change. It carries the SHOWPOOL constant rather
                // than the property name.
                if (value != _displayPool)
                {
                    _displayPool = value;
                    if (PropertyChanged != null)
                    {
                        PropertyChanged.Invoke(this, new PropertyChangedEventArgs(ConsoleConfiguration.SHOWPOOL));
                    }
                }
            }
        }
        [LocalizableCategory("Options", 0, 37)]
        [EnumDisplayControl(null, typeof(eLayout), typeof(EnumDisplayControl), true, false, false, false)]
        [LocalizableEnumTypeConverter(new string[] { "Save", "Default" }, typeof(eLayout), typeof(GenericEnumTypeConverter))]
        [LocalizableName("Layout (You must restart the console)")]
        public eLayout Layout
        {
            get { return _Layout; }
            set { _Layout = value; }
        }

        #region INotifyPropertyChanged Membres
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
    }

}
