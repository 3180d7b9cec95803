/*
 * XML-serialisable layout settings for the console window. MySettings groups four sections: policy
 * manager, log manager, area manager and main form. Through XmlUtils it reads each section from
 * the same node and writes each in the same fixed order. Before writing, it raises OnExitConsole,
 * so subscribers can copy current control positions into these objects and have them saved.
 * Splitter and area positions are plain integers with defaults set in the field initialisers. Each
 * section exposes a settable property, so a caller can replace a whole section object.
 */
using System;
using System.Diagnostics;
using System.Xml;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Settings
{
    #region MySettings

    public sealed class MySettings : XmlGenerable
    {
        private PolicyManagerSettings _PolicyManager = new PolicyManagerSettings();
        private LogManagerSettings _LogManager = new LogManagerSettings();
        private AreaManagerSettings _AreaManager = new AreaManagerSettings();
        private MainFormSettings _MainForm = new MainFormSettings();
        /// <summary>
        /// Static counter shared by every MySettings instance; it numbers each OnExitConsole
        /// subscription in the trace output.
        /// </summary>
        private static int test = 1;

        public MySettings()
        {
        }
        private event ExitConsoleSettingsHandler _OnExitConsole;
        public event ExitConsoleSettingsHandler OnExitConsole
        {
            // Each subscription writes a trace line with the running count before the handler is
            // added; removal writes nothing.
            add
            {
                Trace.WriteLine(String.Format("{0} event registred !!", test++),
                    "[:::CONSOLE:::]");
                _OnExitConsole += value;
            }
            remove
            {
                _OnExitConsole -= value;
            }

        }

        public PolicyManagerSettings PolicyManager { get { return _PolicyManager; } set { _PolicyManager = value; } }
        public LogManagerSettings LogManager { get { return _LogManager; } set { _LogManager = value; } }
        public AreaManagerSettings AreaManager { get { return _AreaManager; } set { _AreaManager = value; } }
        public MainFormSettings MainForm { get { return _MainForm; } set { _MainForm = value; } }

        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.CallFromXmlFor(_PolicyManager, node);
            XmlUtils.CallFromXmlFor(_LogManager, node);
            XmlUtils.CallFromXmlFor(_AreaManager, node);
            XmlUtils.CallFromXmlFor(_MainForm, node);
        }

        public override void ToXmlCallBack(object sender,
            XmlTextWriter w)
        {
            // Raised before any section is written, so values that handlers update during this
            // call are the ones saved.
            if (_OnExitConsole != null)
                _OnExitConsole();

            // The sections are written in the same order FromXml reads them.
            _PolicyManager.ToXml(w);
            _LogManager.ToXml(w);
            _AreaManager.ToXml(w);
            _MainForm.ToXml(w);
        }
    }

    #endregion MySettings

    #region Splitter
    /// <summary>
    /// Stores two integer positions and writes them as the LastPosition and Position attributes of
    /// its own element.
    /// </summary>
    public class SplitterSetting : XmlGenerable
    {
        private int _LastPosition;
        private int _Position;

        public SplitterSetting(int lastposition, int position)
        {
            _LastPosition = lastposition;
            _Position = position;
        }

        #region Properties

        public int LastPosition
        {
            get
            {
                return _LastPosition;
            }
            set
            {
                _LastPosition = value;
            }
        }

        public int Position
        {
            get
            {
                return _Position;
            }
            set
            {
                _Position = value;
            }
        }

        #endregion Proprerties

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "LastPosition", LastPosition, w);
            XmlUtils.WriteAttribute(this, "Position", Position, w);
        }
    }

    #endregion Splitter

    #region VerticalSplitterSettings
    /// <summary>
    /// Adds nothing to SplitterSetting; MainFormSettings uses it as the type of its vertical
    /// splitter.
    /// </summary>
    public sealed class VSplitterSetting : SplitterSetting
    {
        public VSplitterSetting(int lastposition, int position)
            : base(lastposition, position)
        {
        }
    }
    #endregion VerticalSplitterSettings

    public class MainFormSettings : XmlGenerable
    {
        /// <summary>
        /// Default positions: 118 for the vertical splitter and 280 for the horizontal one, both
        /// with last position 0.
        /// </summary>
        private VSplitterSetting _Vsplitter = new VSplitterSetting(0, 118);
        private SplitterSetting _Hsplitter = new SplitterSetting(0, 280);
        #region Constructors
        public MainFormSettings()
        {
        }

        #endregion Constructors

        #region Properties

        public VSplitterSetting Vsplitter { get { return _Vsplitter; } set { _Vsplitter = value; } }
        public SplitterSetting Hsplitter { get { return _Hsplitter; } set { _Hsplitter = value; } }

        #endregion Properties
        #region IXmlGenerable Members

        /// <summary>
        /// Reads both splitters from the same node, vertical first, matching the order in which
        /// ToXmlCallBack writes them.
        /// </summary>
        public override void FromXml(System.Xml.XmlNode node, XmlGenerableEvent ev)
        {
            XmlUtils.CallFromXmlFor(_Vsplitter, node);
            XmlUtils.CallFromXmlFor(_Hsplitter, node);
        }

        public override void ToXmlCallBack(object sender, System.Xml.XmlTextWriter w)
        {
            _Vsplitter.ToXml(w);
            _Hsplitter.ToXml(w);
        }
        #endregion
    }

    #region AreaManagerSettings

    public class AreaManagerSettings : XmlGenerable
    {
        private int _PropertyLastPosition;

        /// <summary>
        /// Default split position is 136, and the last position starts at 0.
        /// </summary>
        private int _PropertySplitPosition = 136;

        public bool initdone = false;

        public AreaManagerSettings()
        {
        }

        #region Properties
        public int PropertySplitPosition { get { return _PropertySplitPosition; } set { _PropertySplitPosition = value; } }
        public int PropertyLastPosition { get { return _PropertyLastPosition; } set { _PropertyLastPosition = value; } }

        #endregion properties

        /// <summary>
        /// Writes both positions as attributes of this section's element.
        /// </summary>
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            XmlUtils.WriteAttribute(this, "PropertyLastPosition", PropertyLastPosition, w);
            XmlUtils.WriteAttribute(this, "PropertySplitPosition", PropertySplitPosition, w);
        }
    }

    #endregion AreaManagerSettings
}
