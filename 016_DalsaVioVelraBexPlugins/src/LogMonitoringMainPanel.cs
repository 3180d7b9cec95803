/*
 * Pages through four kinds of logs (system, network, software, device) fetched through
 * ThreadedRequest, shows the details of a selected log, and edits the filters that both narrow the
 * queries and color the rows. A type radio button chooses the list on screen, and each load takes
 * two steps: _RequestCount asks for a count, CountReceived rebuilds the page combo and calls
 * _RequestAlerts, and AlertsReceived fills the list. Both callbacks are marshalled back to the UI
 * thread through Invoke. In real-time mode a System.Timers.Timer repeats the count over the last
 * hour; otherwise the window comes from the filter manager, and a list is requeried only when
 * forced or on its first load. Rows are colored first from MonitoringOptions.ColorMap and then by
 * color filters, which the CompareTest overloads evaluate against static current-log fields that
 * must be set before each ColorizeAlert call.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;

using SysTimer = System.Timers.Timer;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Summary description for LogMonitoringMainPanel.
	/// </summary>
	[ToolboxItem(false)]
	public sealed class LogMonitoringMainPanel : UserControl
	{
		/// <summary>
		/// Current log read by the CompareTest overloads, set by the Display and Colorize methods
		/// just before ColorizeAlert; being static, these four fields are shared by every instance
		/// of the panel.
		/// </summary>
		private static SystemLog _system_log = null;
		private static NetworkLog _network_log = null;
		private static SoftwareLog _software_log = null;
		private static DeviceLog _device_log = null;

		/// <summary>
		/// Lower bound in pixels for the information splitter position computed in panel1_Resize.
		/// </summary>
		private const int _splitterMinPosition = 4;
		/// <summary>
		/// Last splitter position computed by panel1_Resize; static, so shared by all instances.
		/// </summary>
		private static double _splitterPosition = 0;
		/// <summary>
		/// Share of the panel width, in percent, given to the splitter position; 50 puts it in the
		/// middle.
		/// </summary>
		private static double _splitterPercent = 50;
	
		#region Forms
		
		
		/// <summary>
		/// Holds the logs, information and filters group boxes whose boundaries InitializeLayout
		/// shifts at startup.
		/// </summary>
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox			 groupBox1;
		private DalsaVio._Controls.GroupBox          groupBox2;
		
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		
		private System.Windows.Forms.Panel panelAlerts;
		private System.Windows.Forms.Panel panelAlertsDocking;
		/// <summary>
		/// The four lists overlap inside panelAlertsDocking; the list for the checked type radio
		/// button is the one brought to the front.
		/// </summary>
		private DalsaVio._Controls.PropertyListView propertyListViewSystemAlerts;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemTimeStamp;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemSource;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemDestination;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemOption;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemUserName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemRid;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSystemLogMode;
		private DalsaVio._Controls.PropertyListView propertyListViewNetworkAlerts;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkTimeStamp;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkMetaData;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkIpDst;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkIpSrc;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkCode;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkProtocol;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkProto1;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkProto2;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkUserName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkRid;
		private DalsaVio._Controls.PropertyListView	 propertyListViewSoftwareAlerts;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareTimeStamp;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareType;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareModName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareLog;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareUserName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSoftwareLogMode;
		private DalsaVio._Controls.PropertyListView	 propertyListViewDeviceAlerts;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceltimestamp;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceAction;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceStatus;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceSource;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceDest1;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceDest2;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceSize;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceType;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceClassID;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceEnrollmentState;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceOwnerName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceUserName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDevicerid;
		/// <summary>
		/// Type selectors; ListView, Filters and every request builder test them in the order
		/// System, Network, Software, Device, so the first checked one wins.
		/// </summary>
		private System.Windows.Forms.RadioButton	radioButtonSystem;
		private System.Windows.Forms.RadioButton	radioButtonNetwork;
		private System.Windows.Forms.RadioButton	radioButtonSoftware;
		private System.Windows.Forms.RadioButton	radioButtonDevice;

		private DalsaVio._Controls.StaticImageList  staticImageList1;

		/// <summary>
		/// A disabled RealTime button means real-time mode is active; ActivateDesactivateTimer, the
		/// Options handler and ActivateDesactivateCountMonitoring read its Enabled flag as the mode
		/// switch.
		/// </summary>
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRealTime;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonReview;
		
		private System.Windows.Forms.Panel panel1;

		private DalsaVio._Controls.ToolBarExButton toolBarExButtonSplitter1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonRefresh;

		/// <summary>
		/// Zero-based page list rebuilt by LoadComboPage; its selected index is mirrored in
		/// _no_page.
		/// </summary>
		private System.Windows.Forms.ComboBox      comboBoxPages;

		private DalsaVio._Controls.ToolBarExButton toolBarExButton1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton2;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton3;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton4;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton5;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton6;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton7;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonPrevious;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonNext;
		private DalsaVio._Controls.ToolBarExButton toolBarExButton8;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonOptions;

		private DalsaVio._Controls.GroupBox groupBox3;
		private System.Windows.Forms.Panel panel2;
		private FilterManagerControl filterManagerControl1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Filled with the identification of the selected log by IdentificationReceived and cleared
		/// on each selection change.
		/// </summary>
		private DalsaVio._Controls.PropertyGridView propertyGridViewDetails;

		private System.Windows.Forms.RadioButton radioButtonFilterRealTime;
		private System.Windows.Forms.RadioButton radioButtonFilterEdition;
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItemGotoRule;
		private System.Windows.Forms.MenuItem menuItemSep1;
		private System.Windows.Forms.MenuItem menuItemCopyCell;
		private DalsaVio._Controls.SplitterEx splitterExInfo;
		private DalsaVio._Controls.PropertyGridView propertyGridViewMedia;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonExportas;
		private System.Windows.Forms.MenuItem menuItemTrust;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExDeviceLogMode;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExNetworkLogMode;
		private ToolTip cellToolTip;
		/// <summary>
		/// Last checked type radio button; its Tag stores that list's advanced-mode flag for
		/// toolBarExButtonAdvanced_Click.
		/// </summary>
		private RadioButton _currentRb;
		/// <summary>
		/// Its ImageIndex doubles as mode state: 191 means advanced, 190 basic, as read by
		/// AdvancedMode.
		/// </summary>
		private ToolBarExButton toolBarExButtonAdvanced;
		/// <summary>
		/// Columns shown only in advanced mode; it holds columns of all four lists, and
		/// SetColumnVisibility only touches those of the list on screen.
		/// </summary>
		private List<ListViewColumnEx> _columnsToHide;


		#endregion

		#region Variables
		
		//Current filter
		private LogFilterManager _FilterManager = null;
		/// <summary>
		/// Zero-based page index sent as NoPage; LoadComboPage clamps it to the pages available
		/// after each count.
		/// </summary>
		private int _no_page = +0;
		//Sort order
		private bool _sort_order_system_asc = false;
		/// <summary>
		/// Per-type sort direction sent as SortOrderAsc; false means descending, which is also what
		/// ValidateColumn picks for the timestamp column, so lists first load newest entries first.
		/// </summary>
		private bool _sort_order_network_asc = false;
		private bool _sort_order_software_asc = false;
		private bool _sort_order_device_asc = false;

		/// <summary>
		/// Counts from the last CountReceived, sent back as RealCount with every alert and export
		/// request; -1 until a count for that type has arrived.
		/// </summary>
		private int   _real_count_system  = -1;
		private int   _real_count_network = -1;
		private int   _real_count_software= -1;
		private int   _real_count_device  = -1;
		/// <summary>
		/// Unix-time window computed by _RequestCount from _start and _end and reused unchanged by
		/// _RequestAlerts and _exportAlerts, so an alert request always uses the window of the last
		/// count request.
		/// </summary>
		private long  _time_0 = -1;
		private long  _time_1 = -1;
		private DateTime _start;
		private DateTime _end;
		private string _table_name = string.Empty;
		/// <summary>
		/// Bracketed column names sent as SortColumnName; ValidateColumn rewrites them when a
		/// header is clicked.
		/// </summary>
		private string _sort_column_system_name  = "[ltimestamp]";
		private string _sort_column_network_name = "[ltimestamp]";
		private string _sort_column_software_name= "[ltimestamp]";
		private string _sort_column_device_name  = "[ltimestamp]";

		/// <summary>
		/// Rightmost visible type radio button, set by the VisibleChanged handler; WriteInformation
		/// places the period text just after its right edge.
		/// </summary>
		private RadioButton _lastRadioButton = null;

		/// <summary>
		/// Elapsed calls _RequestCount on a thread-pool thread because no SynchronizingObject is
		/// set; the initial interval is replaced in EndInitialize by the configured one.
		/// </summary>
		private SysTimer _Timer = new SysTimer(1000);

		private object _count_locker = new object();
        /// <summary>
        /// Counts shown in the information header by WriteCountInformation; CountReceived sets them
        /// together with the matching _real_count field.
        /// </summary>
        int _system_count = -1;
        int _network_count = -1;
        int _software_count = -1;
        int _device_count = -1;
		private object _alerts_locker = new object();

		/// <summary>
		/// True until the list has been filled; outside real-time mode a type switch requeries a
		/// list only while its flag is true, and InitFirstReview sets all four back.
		/// </summary>
		private bool _system_first_review = true;
		private bool _network_first_review = true;
		private bool _software_first_review = true;
		private bool _device_first_review = true;

		#endregion
        
		#region Constructors/Destructor
		//******************************************************************
		public LogMonitoringMainPanel()
		{
			// Gets or creates the filter manager before InitializeComponent, so the handlers wired
			// afterwards can rely on it.
			BeginInitialize();

			InitializeComponent();

			//
			groupBoxContainer1.Font = DalsaVio._Controls.Drawing.Fonts._TitleMediumBold;
			groupBoxContainer1._FontBrush = DalsaVio._Controls.Drawing.Brushes._HighLight;
			// Replaces the designer texts of columns, buttons, radio buttons, group labels and
			// menu items with localized strings.
			DalsavioLoadComponent();

			//
			toolBarExButtonReview.Click += new EventHandler(toolBarExButtonRefresh_Click);

			// Wires the remaining events, loads layouts and sets defaults; by now the Refresh
			// handler has also been attached to the Review button, so a Review click forces a
			// fresh count after toolBarExButtonReview_Click has run.
			EndInitialize();

		    // Runs last because it needs every designer-created column object.
		    InitializeColumnVisibility();
		}

		//******************************************************************
		private void InitializeColumnVisibility()
		{
            // Columns hidden in basic mode, taken from all four lists;
            // toolBarExButtonAdvanced_Click shows them for the list on screen.
            _columnsToHide = new List<ListViewColumnEx>();
            _columnsToHide.Add(listViewColumnExDeviceClassID);
            _columnsToHide.Add(listViewColumnExDevicerid);
            _columnsToHide.Add(listViewColumnExDeviceType);
            _columnsToHide.Add(listViewColumnExDeviceSize);
            _columnsToHide.Add(listViewColumnExNetworkMetaData);
            _columnsToHide.Add(listViewColumnExNetworkProto1);
            _columnsToHide.Add(listViewColumnExNetworkProto2);
            _columnsToHide.Add(listViewColumnExNetworkRid);
            _columnsToHide.Add(listViewColumnExSoftwareModName);
            _columnsToHide.Add(listViewColumnExSystemRid);

		    // Applies basic-mode visibility through the radio handler, which returns at once
		    // unless radioButtonSoftware is already checked; the VisibleChanged handler checks it
		    // later when no type is selected.
		    radioButton_CheckedChanged(radioButtonSoftware, new EventArgs());
        }

        //******************************************************************
        private void InitializeRadio(Graphics g, RadioButton left, RadioButton right)
		{
			// Fixed extra width added to the measured text. Example: text measuring 40 px gives a
			// width of 26 + 40 = 66.
			int      RB_MARGIN   = 20 + 6;

			//
			if (g == null)
			{
				// Without a Graphics nothing can be measured, so the button keeps its position and
				// size.
				return;
			}

			SizeF size = g.MeasureString(right.Text, right.Font);
			
			if (left != null)
			{
				// Chains the button right after its left neighbor; with no neighbor its current
				// location is kept and only the width changes.
				right.Location = new Point(left.Right, right.Top);
			}

			right.Width  = RB_MARGIN + (int) size.Width;
		}

		#region Begin/End
		//******************************************************************
		private void BeginInitialize()
		{
			try
			{
				// Uses the filter manager held by the core instance, so this panel edits the same
				// filters the core holds; a new empty manager is created only when the core has
				// none.
				_FilterManager  = DalsaVio.VelraBex.Core.Instance.FilterManager;

				if (_FilterManager == null)
				{
					_FilterManager  = new LogFilterManager();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void EndInitialize()
		{
			try
			{
				// While hidden, the count and alert request methods only stop the timer, so no
				// query runs until the panel is shown and the VisibleChanged handler starts the
				// first load.
				this.Visible = false;
				filterManagerControl1.FilterChanged += new EventHandler(filterManagerControl1_FilterChanged);
				filterManagerControl1.ColorChanged += new EventHandler(filterManagerControl1_ColorChanged);

				// Starts in real-time mode, since a disabled RealTime button is what the other
				// methods treat as real-time.
				toolBarExButtonRealTime.Enabled = false;
				InitializeLayout();
				// Setting this raises radioButtonFilterEdition_CheckedChanged, so filter edits
				// apply as soon as they are made.
				radioButtonFilterRealTime.Checked = true;

				// Static event; identification details requested by _RequestIndentification come
				// back through it into the two property grids.
				ThreadedRequest.IdentificationReceived += new ThreadedRequest.IdentificationReceivedHandler(IdentificationReceived);
				
				// Configured polling interval, in milliseconds as System.Timers.Timer expects.
				_Timer.Interval = DalsaVio.VelraBex.Core.Instance.Configuration._AlertMonitotingInterval;
				_Timer.Elapsed += new ElapsedEventHandler(_RequestCount);

				//
				EnablePageBrowsing();

				//
				propertyListViewSystemAlerts.DoubleClick += new EventHandler(propertyListView_DoubleClick);
				propertyListViewNetworkAlerts.DoubleClick += new EventHandler(propertyListView_DoubleClick);
				propertyListViewSoftwareAlerts.DoubleClick += new EventHandler(propertyListView_DoubleClick);
				propertyListViewDeviceAlerts.DoubleClick += new EventHandler(propertyListView_DoubleClick);
				//

				listViewColumnExSystemTimeStamp.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExLogTimeStamp_compareColumns);
				listViewColumnExNetworkTimeStamp.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExLogTimeStamp_compareColumns);
				listViewColumnExSoftwareTimeStamp.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExLogTimeStamp_compareColumns);
				listViewColumnExDeviceltimestamp.compareColumns  += new ListViewColumnCompareEventHandler(listViewColumnExLogTimeStamp_compareColumns);

				// Each list starts sorted on its timestamp column, whose rows are ordered by
				// listViewColumnExLogTimeStamp_compareColumns.
				propertyListViewSystemAlerts.SortColumnIndex = -1;
				propertyListViewSystemAlerts.SortColumnIndex = listViewColumnExSystemTimeStamp.Index;
				propertyListViewSystemAlerts.SortColumnIndex = listViewColumnExSystemTimeStamp.Index;
	
				propertyListViewNetworkAlerts.SortColumnIndex = -1;
				propertyListViewNetworkAlerts.SortColumnIndex = listViewColumnExNetworkTimeStamp.Index;
				propertyListViewNetworkAlerts.SortColumnIndex = listViewColumnExNetworkTimeStamp.Index;

				propertyListViewSoftwareAlerts.SortColumnIndex = -1;
				propertyListViewSoftwareAlerts.SortColumnIndex = listViewColumnExSoftwareTimeStamp.Index;
				propertyListViewSoftwareAlerts.SortColumnIndex = listViewColumnExSoftwareTimeStamp.Index;

				propertyListViewDeviceAlerts.SortColumnIndex = -1;
				propertyListViewDeviceAlerts.SortColumnIndex = listViewColumnExDeviceltimestamp.Index;
				propertyListViewDeviceAlerts.SortColumnIndex = listViewColumnExDeviceltimestamp.Index;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion
        
		#region Layout management

		//******************************************************************
		private void InitializeLayout()
		{
			try
			{
				//propertyListViewSystemAlerts
				propertyListViewSystemAlerts.Columns.Key = DalsaVio.VelraBex.Core.Instance.GetKey(this, propertyListViewSystemAlerts);
				// Each column set gets a key from the core, then its saved layout is loaded from
				// the core XML configuration and it is registered in LayoutTable; the same three
				// steps repeat for the other three lists.
				XmlUtils.LoadSingleConfiguration(propertyListViewSystemAlerts.Columns, DalsaVio.VelraBex.Core.Instance.XmlcoreConfiguration);
				DalsaVio.VelraBex.Core.Instance.LayoutTable.Add(propertyListViewSystemAlerts.Columns);
				
				//propertyListViewNetworkAlerts
				propertyListViewNetworkAlerts.Columns.Key = DalsaVio.VelraBex.Core.Instance.GetKey(this, propertyListViewNetworkAlerts);
				XmlUtils.LoadSingleConfiguration(propertyListViewNetworkAlerts.Columns, DalsaVio.VelraBex.Core.Instance.XmlcoreConfiguration);
				DalsaVio.VelraBex.Core.Instance.LayoutTable.Add(propertyListViewNetworkAlerts.Columns);

				//propertyListViewSoftwareAlerts
				propertyListViewSoftwareAlerts.Columns.Key = DalsaVio.VelraBex.Core.Instance.GetKey(this, propertyListViewSoftwareAlerts);
				XmlUtils.LoadSingleConfiguration(propertyListViewSoftwareAlerts.Columns, DalsaVio.VelraBex.Core.Instance.XmlcoreConfiguration);
				DalsaVio.VelraBex.Core.Instance.LayoutTable.Add(propertyListViewSoftwareAlerts.Columns);

				//propertyListViewDeviceAlerts
				propertyListViewDeviceAlerts.Columns.Key = DalsaVio.VelraBex.Core.Instance.GetKey(this, propertyListViewDeviceAlerts);
				XmlUtils.LoadSingleConfiguration(propertyListViewDeviceAlerts.Columns, DalsaVio.VelraBex.Core.Instance.XmlcoreConfiguration);
				DalsaVio.VelraBex.Core.Instance.LayoutTable.Add(propertyListViewDeviceAlerts.Columns);

				//
				groupBoxContainer1.MoveGroups(1, groupBox2.Bounds.Height + groupBox3.Bounds.Height);
				// Each MoveGroups shift is followed by RecalculatePercentages and ApplyBounds, so
				// the next shift starts from bounds that are already applied; together the three
				// shifts set the starting split between logs, information and filters.
				groupBoxContainer1.RecalculatePercentages();
				groupBoxContainer1.ApplyBounds();
				
				//
				groupBoxContainer1.MoveGroups(1, -180);
				groupBoxContainer1.RecalculatePercentages();
				groupBoxContainer1.ApplyBounds();

				//
				groupBoxContainer1.MoveGroups(2, -90);
				groupBoxContainer1.RecalculatePercentages();
				groupBoxContainer1.ApplyBounds();

				//
				groupBoxContainer1.RecalculatePercentages();
				groupBoxContainer1._StickButton = true;

				//
				propertyListViewSystemAlerts.ActiveClipboardCopy = true;
				// Lets each list copy to the clipboard; menuItemCopyCell_Click relies on this when
				// it sends Ctrl+C.
				propertyListViewNetworkAlerts.ActiveClipboardCopy = true;
				propertyListViewSoftwareAlerts.ActiveClipboardCopy = true;
				propertyListViewDeviceAlerts.ActiveClipboardCopy = true;

				//
				try
				{
					// Gradient setup has its own try, so a failure here is logged without skipping
					// the layout steps already done.
					groupBoxContainer1._GradientColor1 = DalsaVio._Controls.Drawing.Colors._Control;
					groupBoxContainer1._GradientColor2 = DalsaVio._Controls.Drawing.Colors._ControlLightLight;
					groupBoxContainer1.RecalculateGradients();
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
        #endregion
        
		#region Localization
		//******************************************************************
		private void DalsavioLoadComponent()
		{
			//
			listViewColumnExSystemTimeStamp.Text     = Messages.GetString("__g_column_date__");
			// Columns with the same role share one message key across the four lists, so one
			// translation covers all of them.
			listViewColumnExSystemAction.Text        = Messages.GetString("__g_column_action__");
			listViewColumnExSystemStatus.Text        = Messages.GetString("__g_column_status__");
			listViewColumnExSystemSource.Text        = Messages.GetString("__g_column_source__");
			listViewColumnExSystemDestination.Text   = Messages.GetString("__g_column_destination__");
			listViewColumnExSystemOption.Text        = Messages.GetString("__g_column_option__");
			listViewColumnExSystemUserName.Text      = Messages.GetString("__g_column_username__");
			listViewColumnExSystemLogMode.Text       = Messages.GetString("__g_column_logmode__");

			//
			listViewColumnExNetworkTimeStamp.Text    = Messages.GetString("__g_column_date__");
			listViewColumnExNetworkAction.Text       = Messages.GetString("__g_column_action__");
			listViewColumnExNetworkStatus.Text       = Messages.GetString("__g_column_status__");
			listViewColumnExNetworkMetaData.Text     = Messages.GetString("__g_column_metadata__");
			listViewColumnExNetworkIpDst.Text        = Messages.GetString("__g_column_ip__");
			listViewColumnExNetworkIpSrc.Text        = Messages.GetString("__g_column_portsrc__");
			listViewColumnExNetworkCode.Text         = Messages.GetString("__g_column_portdst__");
			listViewColumnExNetworkUserName.Text     = Messages.GetString("__g_column_username__");
			listViewColumnExNetworkLogMode.Text      = Messages.GetString("__g_column_logmode__");

			//
			listViewColumnExSoftwareTimeStamp.Text   = Messages.GetString("__g_column_date__");
			listViewColumnExSoftwareType.Text        = Messages.GetString("__g_column_type__");
			listViewColumnExSoftwareAction.Text      = Messages.GetString("__g_column_action__");
			listViewColumnExSoftwareStatus.Text      = Messages.GetString("__g_column_status__");
			listViewColumnExSoftwareModName.Text     = Messages.GetString("__g_column_modname__");
			listViewColumnExSoftwareLog.Text         = Messages.GetString("__g_column_log__");
			listViewColumnExSoftwareUserName.Text    = Messages.GetString("__g_column_username__");
			listViewColumnExSoftwareLogMode.Text     = Messages.GetString("__g_column_logmode__");

			//
			listViewColumnExDeviceltimestamp.Text    = Messages.GetString("__g_column_date__");
			listViewColumnExDeviceAction.Text        = Messages.GetString("__g_column_action__");
			listViewColumnExDeviceStatus.Text        = Messages.GetString("__g_column_status__");
			listViewColumnExDeviceSource.Text        = Messages.GetString("__g_column_source__");
			listViewColumnExDeviceDest1.Text         = Messages.GetString("__g_column_destination__");
			listViewColumnExDeviceDest2.Text         = Messages.GetString("__g_column_destination2__");
			listViewColumnExDeviceSize.Text          = Messages.GetString("__g_column_size__");
			listViewColumnExDeviceSize.RightToLeft   = true;
			listViewColumnExDeviceType.Text          = Messages.GetString("__g_column_type__");
			listViewColumnExDeviceClassID.Text       = Messages.GetString("__g_column_class__");
			listViewColumnExDeviceEnrollmentState.Text= Messages.GetString("__g_column_enrollmentstate__");
			listViewColumnExDeviceOwnerName.Text	 = Messages.GetString("__g_column_ownername__");
			listViewColumnExDeviceUserName.Text      = Messages.GetString("__g_column_username__");
			listViewColumnExDeviceLogMode.Text       = Messages.GetString("__g_column_logmode__");

			//
			toolBarExButtonRealTime.Text              = Messages.GetString("__g_tbutton_realtime__");
			toolBarExButtonRefresh.Text               = Messages.GetString("__g_tbutton_refresh__");
			toolBarExButtonReview.Text                = Messages.GetString("__g_tbutton_review__");
			toolBarExButtonOptions.Text               = Messages.GetString("__g_tbutton_option__");
			toolBarExButtonExportas.Text              = Messages.GetString("__g_tbutton_exportas__");

			//
			radioButtonFilterRealTime.Text			  = Messages.GetString("__g_tbutton_realtime__");
			radioButtonFilterEdition.Text			  = Messages.GetString("__g_rbutton_edition__");

			//
			radioButtonNetwork.Text                   = Messages.GetString("__g_rbutton_networkevent__");
			radioButtonSoftware.Text                  = Messages.GetString("__g_rbutton_softwareevent__");
			radioButtonSystem.Text                    = Messages.GetString("__g_rbutton_systemevent__");
			radioButtonDevice.Text                    = Messages.GetString("__g_rbutton_deviceevent__");


			//
			groupBox1.Label                           = Messages.GetString("__g_groupbox_logpanel1__");
			groupBox2.Label                           = Messages.GetString("__g_groupbox_logpanel2__");
			groupBox3.Label                           = Messages.GetString("__g_groupbox_logpanel3__");
			menuItemGotoRule.Text                     = Messages.GetString("__g_m_gotorule__");
			menuItemCopyCell.Text                     = Messages.GetString("__g_m_copycell__");
			menuItemTrust.Text                        = Messages.GetString("__g_m_addtrust__");
		}
		#endregion
        
		#region Component Designer generated code
		
		//******************************************************************
		protected override void Dispose( bool disposing )
		{
			//Save filters
			UpdateFilters();
			//
			if( disposing )
			{
				// UpdateFilters has already run on both dispose paths, so the working filter edits
				// go through Clone into their parent collections before the child controls are
				// released.
				if (components != null) 
				{
					components.Dispose();
				}

				if (cellToolTip != null)
				{
					cellToolTip.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//******************************************************************
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogMonitoringMainPanel));
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelAlerts = new System.Windows.Forms.Panel();
			this.comboBoxPages = new System.Windows.Forms.ComboBox();
			this.panelAlertsDocking = new System.Windows.Forms.Panel();
			this.propertyListViewDeviceAlerts = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExDeviceltimestamp = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceUserName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceSource = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceDest1 = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceDest2 = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceSize = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceType = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceClassID = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDevicerid = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceLogMode = new DalsaVio._Controls.ListViewColumnEx();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItemGotoRule = new System.Windows.Forms.MenuItem();
			this.menuItemSep1 = new System.Windows.Forms.MenuItem();
			this.menuItemTrust = new System.Windows.Forms.MenuItem();
			this.menuItemCopyCell = new System.Windows.Forms.MenuItem();
			this.propertyListViewSoftwareAlerts = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExSoftwareTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareUserName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareType = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareModName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareLog = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSoftwareLogMode = new DalsaVio._Controls.ListViewColumnEx();
			this.propertyListViewNetworkAlerts = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExNetworkTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkUserName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkMetaData = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkIpDst = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkIpSrc = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkCode = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkProto1 = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkProto2 = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkRid = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkLogMode = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExNetworkProtocol = new DalsaVio._Controls.ListViewColumnEx();
			this.propertyListViewSystemAlerts = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExSystemTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemUserName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemAction = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemSource = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemDestination = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemOption = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemRid = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSystemLogMode = new DalsaVio._Controls.ListViewColumnEx();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonPrevious = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton1 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton2 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton3 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton4 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton5 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton6 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton7 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonNext = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonRealTime = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonReview = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonSplitter1 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButton8 = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonOptions = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonExportas = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonAdvanced = new DalsaVio._Controls.ToolBarExButton();
			this.staticImageList1 = new DalsaVio._Controls.StaticImageList();
			this.radioButtonSystem = new System.Windows.Forms.RadioButton();
			this.radioButtonNetwork = new System.Windows.Forms.RadioButton();
			this.radioButtonSoftware = new System.Windows.Forms.RadioButton();
			this.radioButtonDevice = new System.Windows.Forms.RadioButton();
			this.groupBox2 = new DalsaVio._Controls.GroupBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.splitterExInfo = new DalsaVio._Controls.SplitterEx();
			this.propertyGridViewMedia = new DalsaVio._Controls.PropertyGridView();
			this.propertyGridViewDetails = new DalsaVio._Controls.PropertyGridView();
			this.groupBox3 = new DalsaVio._Controls.GroupBox();
			this.panel2 = new System.Windows.Forms.Panel();
			this.filterManagerControl1 = new FilterManagerControl();
			this.radioButtonFilterRealTime = new System.Windows.Forms.RadioButton();
			this.radioButtonFilterEdition = new System.Windows.Forms.RadioButton();
			this.cellToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.listViewColumnExDeviceEnrollmentState = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExDeviceOwnerName = new DalsaVio._Controls.ListViewColumnEx();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelAlerts.SuspendLayout();
			this.panelAlertsDocking.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewDeviceAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewSoftwareAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewNetworkAlerts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewSystemAlerts)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMedia)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewDetails)).BeginInit();
			this.groupBox3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.Controls.Add(this.groupBox2);
			this.groupBoxContainer1.Controls.Add(this.groupBox3);
			this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
																							  this.groupBox1,
																							  this.groupBox2,
																							  this.groupBox3});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(841, 531);
			this.groupBoxContainer1.TabIndex = 0;
			this.groupBoxContainer1.Text = "groupBoxContainer1";
			// 
			// groupBox1
			// 
			this.groupBox1.Control = this.panelAlerts;
			this.groupBox1.Controls.Add(this.radioButtonSystem);
			this.groupBox1.Controls.Add(this.panelAlerts);
			this.groupBox1.Controls.Add(this.radioButtonNetwork);
			this.groupBox1.Controls.Add(this.radioButtonSoftware);
			this.groupBox1.Controls.Add(this.radioButtonDevice);
			this.groupBox1.ImageIndex = 131;
			this.groupBox1.Label = "Logs :";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(841, 175);
			this.groupBox1.TabIndex = 0;
			// 
			// panelAlerts
			// 
			this.panelAlerts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panelAlerts.Controls.Add(this.comboBoxPages);
			this.panelAlerts.Controls.Add(this.panelAlertsDocking);
			this.panelAlerts.Controls.Add(this.toolBarEx1);
			this.panelAlerts.Location = new System.Drawing.Point(3, 25);
			this.panelAlerts.Name = "panelAlerts";
			this.panelAlerts.Padding = new System.Windows.Forms.Padding(3);
			this.panelAlerts.Size = new System.Drawing.Size(835, 148);
			this.panelAlerts.TabIndex = 1;
			// 
			// comboBoxPages
			// 
			this.comboBoxPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPages.DropDownWidth = 75;
			this.comboBoxPages.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.1F);
			this.comboBoxPages.ItemHeight = 12;
			this.comboBoxPages.Location = new System.Drawing.Point(22, 4);
			this.comboBoxPages.Name = "comboBoxPages";
			this.comboBoxPages.Size = new System.Drawing.Size(133, 20);
			this.comboBoxPages.TabIndex = 2;
			this.comboBoxPages.SelectionChangeCommitted += new System.EventHandler(this.comboBoxPages_SelectionChangeCommitted);
			// 
			// panelAlertsDocking
			// 
			this.panelAlertsDocking.Controls.Add(this.propertyListViewDeviceAlerts);
			this.panelAlertsDocking.Controls.Add(this.propertyListViewSoftwareAlerts);
			this.panelAlertsDocking.Controls.Add(this.propertyListViewNetworkAlerts);
			this.panelAlertsDocking.Controls.Add(this.propertyListViewSystemAlerts);
			this.panelAlertsDocking.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelAlertsDocking.Location = new System.Drawing.Point(3, 25);
			this.panelAlertsDocking.Name = "panelAlertsDocking";
			this.panelAlertsDocking.Padding = new System.Windows.Forms.Padding(0, 3, 0, 0);
			this.panelAlertsDocking.Size = new System.Drawing.Size(829, 120);
			this.panelAlertsDocking.TabIndex = 0;
			// 
			// propertyListViewDeviceAlerts
			// 
			this.propertyListViewDeviceAlerts.AutoScroll = true;
			this.propertyListViewDeviceAlerts.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewDeviceAlerts.ClickableHeader = true;
			this.propertyListViewDeviceAlerts.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																											 this.listViewColumnExDeviceltimestamp,
																											 this.listViewColumnExDeviceUserName,
																											 this.listViewColumnExDeviceAction,
																											 this.listViewColumnExDeviceStatus,
																											 this.listViewColumnExDeviceSource,
																											 this.listViewColumnExDeviceDest1,
																											 this.listViewColumnExDeviceDest2,
																											 this.listViewColumnExDeviceSize,
																											 this.listViewColumnExDeviceType,
																											 this.listViewColumnExDeviceClassID,
																											 this.listViewColumnExDevicerid,
																											 this.listViewColumnExDeviceEnrollmentState,
																											 this.listViewColumnExDeviceOwnerName,
																											 this.listViewColumnExDeviceLogMode});
			this.propertyListViewDeviceAlerts.ContextMenuLine = this.contextMenu1;
			this.propertyListViewDeviceAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListViewDeviceAlerts.LineColoration = DalsaVio._Controls.ListViewColoration.One;
			this.propertyListViewDeviceAlerts.Location = new System.Drawing.Point(0, 3);
			this.propertyListViewDeviceAlerts.Name = "propertyListViewDeviceAlerts";
			this.propertyListViewDeviceAlerts.Size = new System.Drawing.Size(829, 117);
			this.propertyListViewDeviceAlerts.TabIndex = 3;
			this.propertyListViewDeviceAlerts.SelectedIndexChanged += new System.EventHandler(this.propertyListView_SelectedIndexChanged);
			this.propertyListViewDeviceAlerts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.propertyListViewDeviceAlerts_ColumnClick);
			this.propertyListViewDeviceAlerts.ItemClick += new DalsaVio._Controls.ListClickEventHandler(this.propertyListView_ItemClick);
			// 
			// listViewColumnExDeviceltimestamp
			// 
			this.listViewColumnExDeviceltimestamp.Bounds = new System.Drawing.Rectangle(0, 0, 100, 117);
			this.listViewColumnExDeviceltimestamp.Text = "ltimestamp";
			// 
			// listViewColumnExDeviceUserName
			// 
			this.listViewColumnExDeviceUserName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 117);
			this.listViewColumnExDeviceUserName.Text = "UserName";
			// 
			// listViewColumnExDeviceAction
			// 
			this.listViewColumnExDeviceAction.Bounds = new System.Drawing.Rectangle(200, 0, 100, 117);
			this.listViewColumnExDeviceAction.Text = "Action";
			// 
			// listViewColumnExDeviceStatus
			// 
			this.listViewColumnExDeviceStatus.Bounds = new System.Drawing.Rectangle(300, 0, 100, 117);
			this.listViewColumnExDeviceStatus.Text = "Status";
			// 
			// listViewColumnExDeviceSource
			// 
			this.listViewColumnExDeviceSource.Bounds = new System.Drawing.Rectangle(400, 0, 100, 117);
			this.listViewColumnExDeviceSource.Text = "Source";
			// 
			// listViewColumnExDeviceDest1
			// 
			this.listViewColumnExDeviceDest1.Bounds = new System.Drawing.Rectangle(500, 0, 100, 117);
			this.listViewColumnExDeviceDest1.Text = "Dest1";
			// 
			// listViewColumnExDeviceDest2
			// 
			this.listViewColumnExDeviceDest2.Bounds = new System.Drawing.Rectangle(600, 0, 100, 117);
			this.listViewColumnExDeviceDest2.Text = "Dest2";
			// 
			// listViewColumnExDeviceSize
			// 
			this.listViewColumnExDeviceSize.Bounds = new System.Drawing.Rectangle(700, 0, 100, 117);
			this.listViewColumnExDeviceSize.Text = "Size";
			// 
			// listViewColumnExDeviceType
			// 
			this.listViewColumnExDeviceType.Bounds = new System.Drawing.Rectangle(800, 0, 100, 117);
			this.listViewColumnExDeviceType.Text = "Type";
			// 
			// listViewColumnExDeviceClassID
			// 
			this.listViewColumnExDeviceClassID.Bounds = new System.Drawing.Rectangle(900, 0, 100, 117);
			this.listViewColumnExDeviceClassID.Text = "ClassID";
			// 
			// listViewColumnExDevicerid
			// 
			this.listViewColumnExDevicerid.Bounds = new System.Drawing.Rectangle(1000, 0, 100, 117);
			this.listViewColumnExDevicerid.Text = "RID";
			// 
			// listViewColumnExDeviceLogMode
			// 
			this.listViewColumnExDeviceLogMode.Bounds = new System.Drawing.Rectangle(1100, 0, 100, 117);
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItemGotoRule,
																						 this.menuItemSep1,
																						 this.menuItemTrust,
																						 this.menuItemCopyCell});
			this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
			// 
			// menuItemGotoRule
			// 
			this.menuItemGotoRule.DefaultItem = true;
			this.menuItemGotoRule.Index = 0;
			this.menuItemGotoRule.Text = "Go to rule";
			this.menuItemGotoRule.Click += new System.EventHandler(this.menuItemGotoRule_Click);
			// 
			// menuItemSep1
			// 
			this.menuItemSep1.Index = 1;
			this.menuItemSep1.Text = "-";
			// 
			// menuItemTrust
			// 
			this.menuItemTrust.Index = 2;
			this.menuItemTrust.Text = "Trust me";
			this.menuItemTrust.Visible = false;
			// 
			// menuItemCopyCell
			// 
			this.menuItemCopyCell.Index = 3;
			this.menuItemCopyCell.Text = "Copy cell";
			this.menuItemCopyCell.Click += new System.EventHandler(this.menuItemCopyCell_Click);
			// 
			// propertyListViewSoftwareAlerts
			// 
			this.propertyListViewSoftwareAlerts.AutoScroll = true;
			this.propertyListViewSoftwareAlerts.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewSoftwareAlerts.ClickableHeader = true;
			this.propertyListViewSoftwareAlerts.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																											  this.listViewColumnExSoftwareTimeStamp,
																											  this.listViewColumnExSoftwareUserName,
																											  this.listViewColumnExSoftwareAction,
																											  this.listViewColumnExSoftwareStatus,
																											  this.listViewColumnExSoftwareType,
																											  this.listViewColumnExSoftwareModName,
																											  this.listViewColumnExSoftwareLog,
																											  this.listViewColumnExSoftwareLogMode});
			this.propertyListViewSoftwareAlerts.ContextMenuLine = this.contextMenu1;
			this.propertyListViewSoftwareAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListViewSoftwareAlerts.LineColoration = DalsaVio._Controls.ListViewColoration.One;
			this.propertyListViewSoftwareAlerts.Location = new System.Drawing.Point(0, 3);
			this.propertyListViewSoftwareAlerts.Name = "propertyListViewSoftwareAlerts";
			this.propertyListViewSoftwareAlerts.Size = new System.Drawing.Size(829, 117);
			this.propertyListViewSoftwareAlerts.TabIndex = 2;
			this.propertyListViewSoftwareAlerts.SelectedIndexChanged += new System.EventHandler(this.propertyListView_SelectedIndexChanged);
			this.propertyListViewSoftwareAlerts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.propertyListViewSoftwareAlerts_ColumnClick);
			this.propertyListViewSoftwareAlerts.ItemClick += new DalsaVio._Controls.ListClickEventHandler(this.propertyListView_ItemClick);
			// 
			// listViewColumnExSoftwareTimeStamp
			// 
			this.listViewColumnExSoftwareTimeStamp.Bounds = new System.Drawing.Rectangle(0, 0, 100, 117);
			this.listViewColumnExSoftwareTimeStamp.Text = "Date";
			// 
			// listViewColumnExSoftwareUserName
			// 
			this.listViewColumnExSoftwareUserName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 117);
			this.listViewColumnExSoftwareUserName.Text = "UserName";
			// 
			// listViewColumnExSoftwareAction
			// 
			this.listViewColumnExSoftwareAction.Bounds = new System.Drawing.Rectangle(200, 0, 100, 117);
			this.listViewColumnExSoftwareAction.Text = "Action";
			// 
			// listViewColumnExSoftwareStatus
			// 
			this.listViewColumnExSoftwareStatus.Bounds = new System.Drawing.Rectangle(300, 0, 100, 117);
			this.listViewColumnExSoftwareStatus.Text = "Status";
			// 
			// listViewColumnExSoftwareType
			// 
			this.listViewColumnExSoftwareType.Bounds = new System.Drawing.Rectangle(400, 0, 100, 117);
			this.listViewColumnExSoftwareType.Text = "Type";
			// 
			// listViewColumnExSoftwareModName
			// 
			this.listViewColumnExSoftwareModName.Bounds = new System.Drawing.Rectangle(500, 0, 100, 117);
			this.listViewColumnExSoftwareModName.Text = "Mod Name";
			// 
			// listViewColumnExSoftwareLog
			// 
			this.listViewColumnExSoftwareLog.Bounds = new System.Drawing.Rectangle(600, 0, 100, 117);
			this.listViewColumnExSoftwareLog.Text = "Log";
			// 
			// listViewColumnExSoftwareLogMode
			// 
			this.listViewColumnExSoftwareLogMode.Bounds = new System.Drawing.Rectangle(700, 0, 100, 117);
			// 
			// propertyListViewNetworkAlerts
			// 
			this.propertyListViewNetworkAlerts.AutoScroll = true;
			this.propertyListViewNetworkAlerts.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewNetworkAlerts.ClickableHeader = true;
			this.propertyListViewNetworkAlerts.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																											  this.listViewColumnExNetworkTimeStamp,
																											  this.listViewColumnExNetworkUserName,
																											  this.listViewColumnExNetworkAction,
																											  this.listViewColumnExNetworkStatus,
																											  this.listViewColumnExNetworkMetaData,
																											  this.listViewColumnExNetworkIpDst,
																											  this.listViewColumnExNetworkIpSrc,
																											  this.listViewColumnExNetworkCode,
																											  this.listViewColumnExNetworkProto1,
																											  this.listViewColumnExNetworkProto2,
																											  this.listViewColumnExNetworkRid,
																											  this.listViewColumnExNetworkLogMode,
																											  this.listViewColumnExNetworkProtocol});
			this.propertyListViewNetworkAlerts.ContextMenuLine = this.contextMenu1;
			this.propertyListViewNetworkAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListViewNetworkAlerts.LineColoration = DalsaVio._Controls.ListViewColoration.One;
			this.propertyListViewNetworkAlerts.Location = new System.Drawing.Point(0, 3);
			this.propertyListViewNetworkAlerts.Name = "propertyListViewNetworkAlerts";
			this.propertyListViewNetworkAlerts.Size = new System.Drawing.Size(829, 117);
			this.propertyListViewNetworkAlerts.TabIndex = 1;
			this.propertyListViewNetworkAlerts.SelectedIndexChanged += new System.EventHandler(this.propertyListView_SelectedIndexChanged);
			this.propertyListViewNetworkAlerts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.propertyListViewNetworkAlerts_ColumnClick);
			this.propertyListViewNetworkAlerts.ItemClick += new DalsaVio._Controls.ListClickEventHandler(this.propertyListView_ItemClick);
			// 
			// listViewColumnExNetworkTimeStamp
			// 
			this.listViewColumnExNetworkTimeStamp.Bounds = new System.Drawing.Rectangle(0, 0, 100, 117);
			this.listViewColumnExNetworkTimeStamp.Text = "Date";
			// 
			// listViewColumnExNetworkUserName
			// 
			this.listViewColumnExNetworkUserName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 117);
			this.listViewColumnExNetworkUserName.Text = "UserName";
			// 
			// listViewColumnExNetworkAction
			// 
			this.listViewColumnExNetworkAction.Bounds = new System.Drawing.Rectangle(200, 0, 100, 117);
			this.listViewColumnExNetworkAction.Text = "Action";
			// 
			// listViewColumnExNetworkStatus
			// 
			this.listViewColumnExNetworkStatus.Bounds = new System.Drawing.Rectangle(300, 0, 100, 117);
			this.listViewColumnExNetworkStatus.Text = "Status";
			// 
			// listViewColumnExNetworkMetaData
			// 
			this.listViewColumnExNetworkMetaData.Bounds = new System.Drawing.Rectangle(400, 0, 100, 117);
			this.listViewColumnExNetworkMetaData.Text = "MetaData";
			// 
			// listViewColumnExNetworkIpDst
			// 
			this.listViewColumnExNetworkIpDst.Bounds = new System.Drawing.Rectangle(500, 0, 100, 117);
			this.listViewColumnExNetworkIpDst.Text = "Ip";
			// 
			// listViewColumnExNetworkIpSrc
			// 
			this.listViewColumnExNetworkIpSrc.Bounds = new System.Drawing.Rectangle(600, 0, 100, 117);
			this.listViewColumnExNetworkIpSrc.Text = "Port Src";
			// 
			// listViewColumnExNetworkCode
			// 
			this.listViewColumnExNetworkCode.Bounds = new System.Drawing.Rectangle(700, 0, 100, 117);
			this.listViewColumnExNetworkCode.Text = "Port Dst";
			// 
			// listViewColumnExNetworkProto1
			// 
			this.listViewColumnExNetworkProto1.Bounds = new System.Drawing.Rectangle(800, 0, 100, 117);
			this.listViewColumnExNetworkProto1.Text = "Proto1";
			// 
			// listViewColumnExNetworkProto2
			// 
			this.listViewColumnExNetworkProto2.Bounds = new System.Drawing.Rectangle(900, 0, 100, 117);
			this.listViewColumnExNetworkProto2.Text = "Proto2";
			// 
			// listViewColumnExNetworkRid
			// 
			this.listViewColumnExNetworkRid.Bounds = new System.Drawing.Rectangle(1000, 0, 100, 117);
			this.listViewColumnExNetworkRid.Text = "RID";
			// 
			// listViewColumnExNetworkLogMode
			// 
			this.listViewColumnExNetworkLogMode.Bounds = new System.Drawing.Rectangle(1100, 0, 100, 117);
			// 
			// listViewColumnExNetworkProtocol
			// 
			this.listViewColumnExNetworkProtocol.Bounds = new System.Drawing.Rectangle(1200, 0, 100, 117);
			this.listViewColumnExNetworkProtocol.Text = "Proto";
			// 
			// propertyListViewSystemAlerts
			// 
			this.propertyListViewSystemAlerts.AutoScroll = true;
			this.propertyListViewSystemAlerts.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyListViewSystemAlerts.ClickableHeader = true;
			this.propertyListViewSystemAlerts.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																											 this.listViewColumnExSystemTimeStamp,
																											 this.listViewColumnExSystemUserName,
																											 this.listViewColumnExSystemAction,
																											 this.listViewColumnExSystemStatus,
																											 this.listViewColumnExSystemSource,
																											 this.listViewColumnExSystemDestination,
																											 this.listViewColumnExSystemOption,
																											 this.listViewColumnExSystemRid,
																											 this.listViewColumnExSystemLogMode});
			this.propertyListViewSystemAlerts.ContextMenuLine = this.contextMenu1;
			this.propertyListViewSystemAlerts.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyListViewSystemAlerts.LineColoration = DalsaVio._Controls.ListViewColoration.One;
			this.propertyListViewSystemAlerts.Location = new System.Drawing.Point(0, 3);
			this.propertyListViewSystemAlerts.Name = "propertyListViewSystemAlerts";
			this.propertyListViewSystemAlerts.Size = new System.Drawing.Size(829, 117);
			this.propertyListViewSystemAlerts.TabIndex = 0;
			this.propertyListViewSystemAlerts.SelectedIndexChanged += new System.EventHandler(this.propertyListView_SelectedIndexChanged);
			this.propertyListViewSystemAlerts.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.propertyListViewSystemAlerts_ColumnClick);
			this.propertyListViewSystemAlerts.ItemClick += new DalsaVio._Controls.ListClickEventHandler(this.propertyListView_ItemClick);
			// 
			// listViewColumnExSystemTimeStamp
			// 
			this.listViewColumnExSystemTimeStamp.Bounds = new System.Drawing.Rectangle(0, 0, 100, 117);
			this.listViewColumnExSystemTimeStamp.Text = "Date";
			// 
			// listViewColumnExSystemUserName
			// 
			this.listViewColumnExSystemUserName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 117);
			this.listViewColumnExSystemUserName.Text = "UserName";
			// 
			// listViewColumnExSystemAction
			// 
			this.listViewColumnExSystemAction.Bounds = new System.Drawing.Rectangle(200, 0, 100, 117);
			this.listViewColumnExSystemAction.Text = "Action";
			// 
			// listViewColumnExSystemStatus
			// 
			this.listViewColumnExSystemStatus.Bounds = new System.Drawing.Rectangle(300, 0, 100, 117);
			this.listViewColumnExSystemStatus.Text = "Status";
			// 
			// listViewColumnExSystemSource
			// 
			this.listViewColumnExSystemSource.Bounds = new System.Drawing.Rectangle(400, 0, 100, 117);
			this.listViewColumnExSystemSource.Text = "Source";
			// 
			// listViewColumnExSystemDestination
			// 
			this.listViewColumnExSystemDestination.Bounds = new System.Drawing.Rectangle(500, 0, 100, 117);
			this.listViewColumnExSystemDestination.Text = "Destination";
			// 
			// listViewColumnExSystemOption
			// 
			this.listViewColumnExSystemOption.Bounds = new System.Drawing.Rectangle(600, 0, 100, 117);
			this.listViewColumnExSystemOption.Text = "Option";
			// 
			// listViewColumnExSystemRid
			// 
			this.listViewColumnExSystemRid.Bounds = new System.Drawing.Rectangle(700, 0, 100, 117);
			this.listViewColumnExSystemRid.Text = "RID";
			// 
			// listViewColumnExSystemLogMode
			// 
			this.listViewColumnExSystemLogMode.Bounds = new System.Drawing.Rectangle(800, 0, 100, 117);
			this.listViewColumnExSystemLogMode.Text = "LogMode";
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
																						  this.toolBarExButtonPrevious,
																						  this.toolBarExButton1,
																						  this.toolBarExButton2,
																						  this.toolBarExButton3,
																						  this.toolBarExButton4,
																						  this.toolBarExButton5,
																						  this.toolBarExButton6,
																						  this.toolBarExButton7,
																						  this.toolBarExButtonNext,
																						  this.toolBarExButtonRealTime,
																						  this.toolBarExButtonReview,
																						  this.toolBarExButtonSplitter1,
																						  this.toolBarExButtonRefresh,
																						  this.toolBarExButton8,
																						  this.toolBarExButtonOptions,
																						  this.toolBarExButtonExportas,
                                                                                          this.toolBarExButtonAdvanced});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Top;
			this.toolBarEx1.ImageList = this.staticImageList1;
			this.toolBarEx1.Location = new System.Drawing.Point(3, 3);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.Size = new System.Drawing.Size(829, 22);
			this.toolBarEx1.TabIndex = 1;
			// 
			// toolBarExButtonPrevious
			// 
			this.toolBarExButtonPrevious.Bounds = new System.Drawing.Rectangle(0, 0, 17, 21);
			this.toolBarExButtonPrevious.ImageIndex = 5;
			this.toolBarExButtonPrevious.Parent = this.toolBarEx1;
			this.toolBarExButtonPrevious.Click += new System.EventHandler(this.toolBarExButtonPrevious_Click);
			// 
			// toolBarExButton1
			// 
			this.toolBarExButton1.Bounds = new System.Drawing.Rectangle(19, 0, 17, 21);
			this.toolBarExButton1.Enabled = false;
			this.toolBarExButton1.Parent = this.toolBarEx1;
			// 
			// toolBarExButton2
			// 
			this.toolBarExButton2.Bounds = new System.Drawing.Rectangle(38, 0, 17, 21);
			this.toolBarExButton2.Enabled = false;
			this.toolBarExButton2.Parent = this.toolBarEx1;
			// 
			// toolBarExButton3
			// 
			this.toolBarExButton3.Bounds = new System.Drawing.Rectangle(57, 0, 17, 21);
			this.toolBarExButton3.Enabled = false;
			this.toolBarExButton3.Parent = this.toolBarEx1;
			// 
			// toolBarExButton4
			// 
			this.toolBarExButton4.Bounds = new System.Drawing.Rectangle(76, 0, 17, 21);
			this.toolBarExButton4.Enabled = false;
			this.toolBarExButton4.Parent = this.toolBarEx1;
			// 
			// toolBarExButton5
			// 
			this.toolBarExButton5.Bounds = new System.Drawing.Rectangle(95, 0, 17, 21);
			this.toolBarExButton5.Enabled = false;
			this.toolBarExButton5.Parent = this.toolBarEx1;
			// 
			// toolBarExButton6
			// 
			this.toolBarExButton6.Bounds = new System.Drawing.Rectangle(114, 0, 17, 21);
			this.toolBarExButton6.Enabled = false;
			this.toolBarExButton6.Parent = this.toolBarEx1;
			// 
			// toolBarExButton7
			// 
			this.toolBarExButton7.Bounds = new System.Drawing.Rectangle(133, 0, 17, 21);
			this.toolBarExButton7.Enabled = false;
			this.toolBarExButton7.Parent = this.toolBarEx1;
			// 
			// toolBarExButtonNext
			// 
			this.toolBarExButtonNext.Bounds = new System.Drawing.Rectangle(152, 0, 17, 21);
			this.toolBarExButtonNext.ImageIndex = 4;
			this.toolBarExButtonNext.Parent = this.toolBarEx1;
			this.toolBarExButtonNext.Click += new System.EventHandler(this.toolBarExButtonNext_Click);
			// 
			// toolBarExButtonRealTime
			// 
			this.toolBarExButtonRealTime.Bounds = new System.Drawing.Rectangle(171, 0, 69, 21);
			this.toolBarExButtonRealTime.ImageIndex = 247;
			this.toolBarExButtonRealTime.Parent = this.toolBarEx1;
			this.toolBarExButtonRealTime.Text = "RealTime";
			this.toolBarExButtonRealTime.Click += new System.EventHandler(this.toolBarExButtonRealTime_Click);
			// 
			// toolBarExButtonReview
			// 
			this.toolBarExButtonReview.Bounds = new System.Drawing.Rectangle(242, 0, 57, 21);
			this.toolBarExButtonReview.ImageIndex = 98;
			this.toolBarExButtonReview.Parent = this.toolBarEx1;
			this.toolBarExButtonReview.Text = "Review";
			this.toolBarExButtonReview.Click += new System.EventHandler(this.toolBarExButtonReview_Click);
			// 
			// toolBarExButtonSplitter1
			// 
			this.toolBarExButtonSplitter1.Bounds = new System.Drawing.Rectangle(301, 0, 17, 21);
			this.toolBarExButtonSplitter1.Enabled = false;
			this.toolBarExButtonSplitter1.Parent = this.toolBarEx1;
			// 
			// toolBarExButtonRefresh
			// 
			this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(320, 0, 60, 21);
			this.toolBarExButtonRefresh.ImageIndex = 110;
			this.toolBarExButtonRefresh.Parent = this.toolBarEx1;
			this.toolBarExButtonRefresh.Text = "Refresh";
			this.toolBarExButtonRefresh.Click += new System.EventHandler(this.toolBarExButtonRefresh_Click);
			// 
			// toolBarExButton8
			// 
			this.toolBarExButton8.Bounds = new System.Drawing.Rectangle(382, 0, 17, 21);
			this.toolBarExButton8.Enabled = false;
			this.toolBarExButton8.Parent = this.toolBarEx1;
			// 
			// toolBarExButtonOptions
			// 
			this.toolBarExButtonOptions.Bounds = new System.Drawing.Rectangle(401, 0, 59, 21);
			this.toolBarExButtonOptions.ImageIndex = 37;
			this.toolBarExButtonOptions.Parent = this.toolBarEx1;
			this.toolBarExButtonOptions.Text = "Options";
			this.toolBarExButtonOptions.Click += new System.EventHandler(this.toolBarExButtonOptions_Click);
			// 
			// toolBarExButtonExportas
			// 
			this.toolBarExButtonExportas.Bounds = new System.Drawing.Rectangle(462, 0, 68, 21);
			this.toolBarExButtonExportas.ImageIndex = 24;
			this.toolBarExButtonExportas.Parent = this.toolBarEx1;
			this.toolBarExButtonExportas.Text = "Export as";
			this.toolBarExButtonExportas.Click += new System.EventHandler(this.toolBarExButtonExportas_Click);
			// 
			// toolBarExButtonAdvanced
			// 
			this.toolBarExButtonAdvanced.Bounds = new System.Drawing.Rectangle(532, 0, 17, 21);
            this.toolBarExButtonAdvanced.ImageIndex = 190;
			this.toolBarExButtonAdvanced.Parent = this.toolBarEx1;
			this.toolBarExButtonAdvanced.Click += new System.EventHandler(this.toolBarExButtonAdvanced_Click);
			// 
			// staticImageList1
			// 
			this.staticImageList1.ImageSize = new System.Drawing.Size(16, 16);
			// 
			// radioButtonSystem
			// 
			this.radioButtonSystem.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonSystem.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonSystem.ForeColor = System.Drawing.SystemColors.ControlText;
			this.radioButtonSystem.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonSystem.Location = new System.Drawing.Point(70, 6);
			this.radioButtonSystem.Name = "radioButtonSystem";
			this.radioButtonSystem.Size = new System.Drawing.Size(66, 17);
			this.radioButtonSystem.TabIndex = 0;
			this.radioButtonSystem.Text = "System";
			this.radioButtonSystem.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.radioButtonSystem.UseVisualStyleBackColor = false;
			this.radioButtonSystem.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonNetwork
			// 
			this.radioButtonNetwork.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonNetwork.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonNetwork.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonNetwork.Location = new System.Drawing.Point(143, 6);
			this.radioButtonNetwork.Name = "radioButtonNetwork";
			this.radioButtonNetwork.Size = new System.Drawing.Size(69, 17);
			this.radioButtonNetwork.TabIndex = 1;
			this.radioButtonNetwork.Text = "Network";
			this.radioButtonNetwork.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.radioButtonNetwork.UseVisualStyleBackColor = false;
			this.radioButtonNetwork.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonSoftware
			// 
			this.radioButtonSoftware.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonSoftware.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonSoftware.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonSoftware.Location = new System.Drawing.Point(294, 6);
			this.radioButtonSoftware.Name = "radioButtonSoftware";
			this.radioButtonSoftware.Size = new System.Drawing.Size(68, 17);
			this.radioButtonSoftware.TabIndex = 3;
			this.radioButtonSoftware.Text = "Software";
			this.radioButtonSoftware.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.radioButtonSoftware.UseVisualStyleBackColor = false;
			this.radioButtonSoftware.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// radioButtonDevice
			// 
			this.radioButtonDevice.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonDevice.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonDevice.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonDevice.Location = new System.Drawing.Point(219, 6);
			this.radioButtonDevice.Name = "radioButtonDevice";
			this.radioButtonDevice.Size = new System.Drawing.Size(68, 17);
			this.radioButtonDevice.TabIndex = 2;
			this.radioButtonDevice.Text = "Device";
			this.radioButtonDevice.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this.radioButtonDevice.UseVisualStyleBackColor = false;
			this.radioButtonDevice.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Control = this.panel1;
			this.groupBox2.Controls.Add(this.panel1);
			this.groupBox2.ImageIndex = 12;
			this.groupBox2.Label = "Information :";
			this.groupBox2.Location = new System.Drawing.Point(0, 175);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(841, 175);
			this.groupBox2.TabIndex = 2;
			// 
			// panel1
			// 
			this.panel1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel1.Controls.Add(this.splitterExInfo);
			this.panel1.Controls.Add(this.propertyGridViewMedia);
			this.panel1.Controls.Add(this.propertyGridViewDetails);
			this.panel1.Location = new System.Drawing.Point(3, 25);
			this.panel1.Name = "panel1";
			this.panel1.Padding = new System.Windows.Forms.Padding(3);
			this.panel1.Size = new System.Drawing.Size(835, 148);
			this.panel1.TabIndex = 1;
			this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
			// 
			// splitterExInfo
			// 
			this.splitterExInfo.Dock = System.Windows.Forms.DockStyle.Right;
			this.splitterExInfo.Location = new System.Drawing.Point(352, 3);
			this.splitterExInfo.MinExtra = 0;
			this.splitterExInfo.MinSize = 0;
			this.splitterExInfo.Name = "splitterExInfo";
			this.splitterExInfo.Size = new System.Drawing.Size(6, 142);
			this.splitterExInfo.TabIndex = 7;
			this.splitterExInfo.TabStop = false;
			// 
			// propertyGridViewMedia
			// 
			this.propertyGridViewMedia.AutoScroll = true;
			this.propertyGridViewMedia.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyGridViewMedia.Categories = new System.Collections.ArrayList();
			this.propertyGridViewMedia.ColumnHeaderHeight = 0;
			this.propertyGridViewMedia.Dock = System.Windows.Forms.DockStyle.Right;
			this.propertyGridViewMedia.ImageList = this.staticImageList1;
			this.propertyGridViewMedia.Items = new System.Collections.ArrayList();
			this.propertyGridViewMedia.Location = new System.Drawing.Point(358, 3);
			this.propertyGridViewMedia.Module = ((System.Int64)(-1));
			this.propertyGridViewMedia.Name = "propertyGridViewMedia";
			this.propertyGridViewMedia.Size = new System.Drawing.Size(474, 142);
			this.propertyGridViewMedia.TabIndex = 8;
			// 
			// propertyGridViewDetails
			// 
			this.propertyGridViewDetails.AutoScroll = true;
			this.propertyGridViewDetails.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(255)), ((System.Byte)(255)), ((System.Byte)(255)));
			this.propertyGridViewDetails.Categories = new System.Collections.ArrayList();
			this.propertyGridViewDetails.ColumnHeaderHeight = 0;
			this.propertyGridViewDetails.Dock = System.Windows.Forms.DockStyle.Fill;
			this.propertyGridViewDetails.ImageList = this.staticImageList1;
			this.propertyGridViewDetails.Items = new System.Collections.ArrayList();
			this.propertyGridViewDetails.Location = new System.Drawing.Point(3, 3);
			this.propertyGridViewDetails.Module = ((System.Int64)(-1));
			this.propertyGridViewDetails.Name = "propertyGridViewDetails";
			this.propertyGridViewDetails.Size = new System.Drawing.Size(829, 142);
			this.propertyGridViewDetails.TabIndex = 6;
			// 
			// groupBox3
			// 
			this.groupBox3.Control = this.panel2;
			this.groupBox3.Controls.Add(this.radioButtonFilterRealTime);
			this.groupBox3.Controls.Add(this.panel2);
			this.groupBox3.Controls.Add(this.radioButtonFilterEdition);
			this.groupBox3.ImageIndex = 186;
			this.groupBox3.Label = "Filters :";
			this.groupBox3.Location = new System.Drawing.Point(0, 350);
			this.groupBox3.Name = "groupBox3";
			this.groupBox3.Size = new System.Drawing.Size(841, 181);
			this.groupBox3.TabIndex = 3;
			// 
			// panel2
			// 
			this.panel2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.panel2.Controls.Add(this.filterManagerControl1);
			this.panel2.Location = new System.Drawing.Point(3, 25);
			this.panel2.Name = "panel2";
			this.panel2.Padding = new System.Windows.Forms.Padding(3);
			this.panel2.Size = new System.Drawing.Size(835, 154);
			this.panel2.TabIndex = 0;
			// 
			// filterManagerControl1
			// 
			this.filterManagerControl1.AutoScroll = true;
			this.filterManagerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filterManagerControl1.Location = new System.Drawing.Point(3, 3);
			this.filterManagerControl1.Name = "filterManagerControl1";
			this.filterManagerControl1.Size = new System.Drawing.Size(829, 148);
			this.filterManagerControl1.TabIndex = 5;
			// 
			// radioButtonFilterRealTime
			// 
			this.radioButtonFilterRealTime.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonFilterRealTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonFilterRealTime.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonFilterRealTime.Location = new System.Drawing.Point(80, 5);
			this.radioButtonFilterRealTime.Name = "radioButtonFilterRealTime";
			this.radioButtonFilterRealTime.Size = new System.Drawing.Size(88, 18);
			this.radioButtonFilterRealTime.TabIndex = 1;
			this.radioButtonFilterRealTime.Text = "RealTime";
			this.radioButtonFilterRealTime.UseVisualStyleBackColor = false;
			this.radioButtonFilterRealTime.CheckedChanged += new System.EventHandler(this.radioButtonFilterEdition_CheckedChanged);
			// 
			// radioButtonFilterEdition
			// 
			this.radioButtonFilterEdition.BackColor = System.Drawing.Color.Transparent;
			this.radioButtonFilterEdition.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
			this.radioButtonFilterEdition.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.radioButtonFilterEdition.Location = new System.Drawing.Point(168, 5);
			this.radioButtonFilterEdition.Name = "radioButtonFilterEdition";
			this.radioButtonFilterEdition.Size = new System.Drawing.Size(80, 18);
			this.radioButtonFilterEdition.TabIndex = 1;
			this.radioButtonFilterEdition.Text = "Edition";
			this.radioButtonFilterEdition.UseVisualStyleBackColor = false;
			this.radioButtonFilterEdition.CheckedChanged += new System.EventHandler(this.radioButtonFilterEdition_CheckedChanged);
			// 
			// listViewColumnExDeviceEnrollmentState
			// 
			this.listViewColumnExDeviceEnrollmentState.Bounds = new System.Drawing.Rectangle(1100, 0, 100, 117);
			// 
			// listViewColumnExDeviceOwnerName
			// 
			this.listViewColumnExDeviceOwnerName.Bounds = new System.Drawing.Rectangle(1200, 0, 100, 117);
			// 
			// LogMonitoringMainPanel
			// 
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.groupBoxContainer1);
			this.Name = "LogMonitoringMainPanel";
			this.Size = new System.Drawing.Size(841, 531);
			this.VisibleChanged += new System.EventHandler(this.LogMonitoringMainPanel_VisibleChanged);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelAlerts.ResumeLayout(false);
			this.panelAlertsDocking.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewDeviceAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewSoftwareAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewNetworkAlerts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyListViewSystemAlerts)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewMedia)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.propertyGridViewDetails)).EndInit();
			this.groupBox3.ResumeLayout(false);
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
        
		#region Utility references
		//******************************************************************
		private void propertyListView_ItemClick(object sender, DalsaVio._Controls.ListClickEventArgs e)
		{
			// Shows a three-second tooltip with the localized text of a Status or Action cell, 10
			// px to the right of the mouse; clicks on other cells only clear earlier tooltips.
			PropertyListView list = sender as PropertyListView;
			if (list != null && list.SelectedLines.Count == 1)
			{
				// SelectedCell indexes the cells of the single selected line; with no line or
				// several selected lines nothing happens.
				ListViewItemEx item = list.SelectedLines[0].Items[list.SelectedCell];
				cellToolTip.RemoveAll();
				if (item != null && item.PropertyName != null)
				{
					// Property names are compared as strings against the ESystemInfo names, so the
					// same test serves cells of all four lists.
					if (item.PropertyName.ToString() == ESystemInfo.Status.ToString() || item.PropertyName.ToString() == ESystemInfo.Action.ToString())
					{
						cellToolTip.Show(Messages.GetString(item.ToString()), list, list.PointToClient(Control.MousePosition).X + 10, list.PointToClient(Control.MousePosition).Y, 3000);
					}
				}
			}
		}

        //********************************************************************
        private void propertyListView_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            try
            {
				// Both grids are cleared first, so details of the previous log never stay visible
				// while the new request is pending or when the selection is empty.
				propertyGridViewDetails.Object = null;
				propertyGridViewMedia.Object = null;

				var lv = this.ListView;
				if (lv == null)
				{
					return;
				}
		
                if (lv == null || lv.SelectedLines == null || lv.SelectedLines.Count <= 0) 
                {
                    return;
                }

                ListViewLineEx line = lv.SelectedLines[0];
                if (line == null || (!(line.Tag is Log)))
                {
                    return;
                }

                Log log = line.Tag as Log;
                if (log == null)
                {
                    return;
                }

                // The request is asynchronous; the answer arrives through the static
                // IdentificationReceived event, which fills the two grids.
                ActivateDesactivateIndentificationMonitoring(log.Index, log.MD5);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private ListViewEx ListView
		{
			get
			{
				// Returns null when no type radio button is checked; callers treat that as nothing
				// to do.
				if (radioButtonSystem.Checked)
				{
					return propertyListViewSystemAlerts;
				}
				else if (radioButtonNetwork.Checked)
				{
					return propertyListViewNetworkAlerts;
				}
				else if (radioButtonSoftware.Checked)
				{
					return propertyListViewSoftwareAlerts;
				}
				else if (radioButtonDevice.Checked)
				{
					return propertyListViewDeviceAlerts;
				}
				return null;
			}
		}

		//******************************************************************
		private void ColorizeAlert(LogFilterCollection filters, ListViewLineEx line)
		{
			// Applies the brush of every enabled color filter whose condition holds; later matches
			// overwrite earlier ones, so the last matching color filter wins over the
			// configuration color set just before.
			try
			{
				if (filters == null || line == null || line.Tag == null || (!(line.Tag is Log)))
				{
					return;
				}

				// Disabled parent filters and parents without items are skipped.
				foreach (LogFilterParent filter in filters)
				{
					if (filter == null || filter.State == ELogState.Disabled || filter.Items == null || filter.Items.Count <= 0)
					{
						continue;
					}	

					foreach (LogFilter item in filter.Items)
					{
						if (item is LogFilterColor)
						{
							LogFilterColor colorItem = item as LogFilterColor;
							if(colorItem != null)
							{
								if (colorItem == null || colorItem.State == ELogState.Disabled || colorItem.Color == null)
								{
									continue;
								}
						
								// A color filter with no items, or whose first item is not an
								// IFFilter, always applies; otherwise ChildrenMatch on that first
								// item must return 1, and it reads the static current log that the
								// caller must have set.
								if (colorItem.Items == null || colorItem.Items.Count <= 0 || !(colorItem.Items[0] is IFFilter) || this.ChildrenMatch(colorItem.Items[0] as IFFilter) > 0)
								{
	                                //
                                    if (LogFilterColor.Brushes[colorItem.Color.Color.ToArgb()] == null)
                                    {
                                        // Assigning Color to itself runs its setter; the brush
                                        // cache is then read again and used only if it now holds
                                        // an entry for this ARGB value.
                                        colorItem.Color = colorItem.Color;
                                    }

                                    if (LogFilterColor.Brushes[colorItem.Color.Color.ToArgb()] != null)
                                    {
                            			line.BackGroundBrush = LogFilterColor.Brushes[colorItem.Color.Color.ToArgb()] as SolidBrush;
                                    }
								}
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		#endregion

		#region System Alerts Display
		//******************************************************************
		private Regex RegexFromQuery(string regex)
		{
			// Turns an SQL LIKE style pattern into an anchored, case-insensitive regex: '%'
			// becomes '.*', '_' becomes '.', and '(', ')', '[', ']' and backslash are escaped.
			// Null or empty input, an empty result or an exception give null.
			try
			{
				//
				if (regex == null || regex.Length <= 0)
				{
					return null;
				}
	
				//
				StringBuilder sb = new StringBuilder();
	
				//
				if (regex.IndexOf("%") < 0 && regex.IndexOf("_") < 0)
				{
					// A pattern without wildcards becomes a contains test. Example: 'abc' becomes
					// '%abc%' and then the regex ^(.*abc.*)$.
					regex = string.Format("%{0}%", regex);
				}
	
				//
				int l = 0;
				// l counts open square brackets; it is raised before the switch and lowered after
				// it, so both brackets count as inside the span.
				foreach (char c in regex)
				{
					if (c == '[')
					{
						l++;
					}
	
					switch (c)
					{
						case '_':
							// Inside a bracketed span a wildcard is dropped rather than
							// translated. Example: 'x[%]' yields the regex ^(x\[\])$.
							if (l == 0)
							{
								sb.Append('.');
							}
							break;
						case '%':
							if (l == 0)
							{
								sb.Append(".*");
							}
							break;
						case '(':
							sb.Append("\\(");
							break;
						case ')':
							sb.Append("\\)");
							break;
						case '[':
							sb.Append("\\[");
							break;
						case ']':
							sb.Append("\\]");
							break;
						case '\\':
							sb.Append("\\\\");
							break;
						// Any other character, regex metacharacters such as '.', '*' or '+'
						// included, is copied unchanged and keeps its regex meaning.
						default:
							sb.Append(c);
							break;
					}
	
					if (c == ']')
					{
						l--;
					}
				}
	
				//
				string buf = sb.ToString();
				//
				if (buf == null || buf.Length <= 0)
				{
					return null;
				}
		
				// The ^( )$ anchors require the whole field to match; a new compiled regex is
				// built on every call, since each CompareTest call converts the pattern again.
				return new Regex(string.Format("^({0})$", buf), RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}

			return null;
		}

		//******************************************************************
		private int CompareTest(SystemFilterTest test)
		{
			// Evaluates one system test against the static _system_log: 1 when it holds, 0 when it
			// fails, and -1 when it cannot be evaluated (unknown comparison or field, unusable
			// pattern, or an exception).
			try
			{
				switch (test.Comparison)
				{
					//
					case EComparison.LIKE:
	
						Regex r = RegexFromQuery(test.Name);
						if (r == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ESystemInfo.Action:
								return r.IsMatch(_system_log.Action) ? +1 : 0;
							case ESystemInfo.Status:
								return r.IsMatch(_system_log.Status) ? +1 : 0;
							case ESystemInfo.SourcePath:
								return r.IsMatch(_system_log.Source) ? +1 : 0;
							case ESystemInfo.Destination:
								return r.IsMatch(_system_log.Destination) ? +1 : 0;
							case ESystemInfo.Option:
								return r.IsMatch(_system_log.Option) ? +1 : 0;
							case ESystemInfo.UserName:
								return r.IsMatch(_system_log.UserName) ? +1 : 0;
							case ESystemInfo.Rid:
								// Numeric fields such as Rid are matched on their decimal text.
								return r.IsMatch(_system_log.Rid.ToString()) ? +1 : 0;
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_LIKE:

						// NOT_LIKE inverts the LIKE result, but an unusable pattern still gives -1
						// and is ignored by ChildrenMatch.
						Regex n = RegexFromQuery(test.Name);
						if (n == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ESystemInfo.Action:
								return n.IsMatch(_system_log.Action) ? +0 : +1;
							case ESystemInfo.Status:
								return n.IsMatch(_system_log.Status) ? +0 : +1;
							case ESystemInfo.SourcePath:
								return n.IsMatch(_system_log.Source) ? +0 : +1;
							case ESystemInfo.Destination:
								return n.IsMatch(_system_log.Destination) ? +0 : +1;
							case ESystemInfo.Option:
								return n.IsMatch(_system_log.Option) ? +0 : +1;
							case ESystemInfo.UserName:
								return n.IsMatch(_system_log.UserName) ? +0 : +1;
							case ESystemInfo.Rid:
								return n.IsMatch(_system_log.Rid.ToString()) ? +0 : +1;
							default:
								return -1;
						}
	
					case EComparison.EQUALS:
						switch (test.Info)
						{
							case ESystemInfo.Action:
								// EQUALS uses String.Compare with its default case-sensitive,
								// culture-sensitive rules, unlike LIKE, which ignores case.
								// Example: 'Open' equals 'Open' but not 'open'.
								return (0 == String.Compare(test.Name, _system_log.Action) ? +1 : 0);
							case ESystemInfo.Status:
								return (0 == String.Compare(test.Name, _system_log.Status) ? +1 : 0);
							case ESystemInfo.SourcePath:
								return (0 == String.Compare(test.Name, _system_log.Source) ? +1 : 0);
							case ESystemInfo.Destination:
								return (0 == String.Compare(test.Name, _system_log.Destination) ? +1 : 0);
							case ESystemInfo.Option:
								return (0 == String.Compare(test.Name, _system_log.Option) ? +1 : 0);
							case ESystemInfo.UserName:
								return (0 == String.Compare(test.Name, _system_log.UserName) ? +1 : 0);
							case ESystemInfo.Rid:
								return (0 == String.Compare(test.Name, _system_log.Rid.ToString()) ? +1 : 0);
							default:
								return -1;
						}
	
					//
					
					case EComparison.NOT_EQUALS:
						switch (test.Info)
						{
							case ESystemInfo.Action:
								// NOT_EQUALS returns 1 whenever the comparison is non-zero.
								return (0 == String.Compare(test.Name, _system_log.Action) ? 0 : +1);
							case ESystemInfo.Status:
								return (0 == String.Compare(test.Name, _system_log.Status) ? 0 : +1);
							case ESystemInfo.SourcePath:
								return (0 == String.Compare(test.Name, _system_log.Source) ? 0 : +1);
							case ESystemInfo.Destination:
								return (0 == String.Compare(test.Name, _system_log.Destination) ? 0 : +1);
							case ESystemInfo.Option:
								return (0 == String.Compare(test.Name, _system_log.Option) ? 0 : +1);
							case ESystemInfo.UserName:
								return (0 == String.Compare(test.Name, _system_log.UserName) ? 0 : +1);
							case ESystemInfo.Rid:
								return (0 == String.Compare(test.Name, _system_log.Rid.ToString()) ? 0 : +1);
							default:
								return -1;
						}

					default:
	                    return -1;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
	
			return -1;
		}

		//******************************************************************
		private int CompareTest(NetworkFilterTest test)
		{
			// Same 1/0/-1 contract as the system overload, applied to _network_log and its ten
			// comparable fields.
			try
			{
				switch (test.Comparison)
				{
					//
					case EComparison.LIKE:
	
						Regex r = RegexFromQuery(test.Name);
						if (r == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ENetworkInfo.Action:
								return r.IsMatch(_network_log.Action) ? +1 : 0;
							case ENetworkInfo.Status:
								return r.IsMatch(_network_log.Status) ? +1 : 0;
							case ENetworkInfo.Metadata:
								return r.IsMatch(_network_log.MetaData) ? +1 : 0;
							case ENetworkInfo.IpDst:
								return r.IsMatch(_network_log.IpDst) ? +1 : 0;
							case ENetworkInfo.IpSrc:
								return r.IsMatch(_network_log.IpSrc) ? +1 : 0;
							case ENetworkInfo.Code:
								return r.IsMatch(_network_log.Code) ? +1 : 0;
							case ENetworkInfo.Proto1:
								return r.IsMatch(_network_log.Proto1) ? +1 : 0;
							case ENetworkInfo.Proto2:
								return r.IsMatch(_network_log.Proto2) ? +1 : 0;
							case ENetworkInfo.UserName:
								return r.IsMatch(_network_log.UserName) ? +1 : 0;
							case ENetworkInfo.Rid:
								return r.IsMatch(_network_log.Rid.ToString()) ? +1 : 0;
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_LIKE:
	
						Regex n = RegexFromQuery(test.Name);
						if (n == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ENetworkInfo.Action:
								return n.IsMatch(_network_log.Action) ? +0 : +1;
							case ENetworkInfo.Status:
								return n.IsMatch(_network_log.Status) ? +0 : +1;
							case ENetworkInfo.Metadata:
								return n.IsMatch(_network_log.MetaData) ? +0 : +1;
							case ENetworkInfo.IpDst:
								return n.IsMatch(_network_log.IpDst) ? +0 : +1;
							case ENetworkInfo.IpSrc:
								return n.IsMatch(_network_log.IpSrc) ? +0 : +1;
							case ENetworkInfo.Code:
								return n.IsMatch(_network_log.Code) ? +0 : +1;
							case ENetworkInfo.Proto1:
								return n.IsMatch(_network_log.Proto1) ? +0 : +1;
							case ENetworkInfo.Proto2:
								return n.IsMatch(_network_log.Proto2) ? +0 : +1;
							case ENetworkInfo.UserName:
								return n.IsMatch(_network_log.UserName) ? +0 : +1;
							case ENetworkInfo.Rid:
								return n.IsMatch(_network_log.Rid.ToString()) ? +0 : +1;
							default:
								return -1;
						}
	
					case EComparison.EQUALS:
						switch (test.Info)
						{
							case ENetworkInfo.Action:
								return (0 == String.Compare(test.Name, _network_log.Action) ? +1 : 0);
							case ENetworkInfo.Status:
								return (0 == String.Compare(test.Name, _network_log.Status) ? +1 : 0);
							case ENetworkInfo.Metadata:
								return (0 == String.Compare(test.Name, _network_log.MetaData) ? +1 : 0);
							case ENetworkInfo.IpDst:
								return (0 == String.Compare(test.Name, _network_log.IpDst) ? +1 : 0);
							case ENetworkInfo.IpSrc:
								return (0 == String.Compare(test.Name, _network_log.IpSrc) ? +1 : 0);
							case ENetworkInfo.Code:
								return (0 == String.Compare(test.Name, _network_log.Code) ? +1 : 0);
							case ENetworkInfo.Proto1:
								return (0 == String.Compare(test.Name, _network_log.Proto1) ? +1 : 0);
							case ENetworkInfo.Proto2:
								return (0 == String.Compare(test.Name, _network_log.Proto2) ? +1 : 0);
							case ENetworkInfo.UserName:
								return (0 == String.Compare(test.Name, _network_log.UserName) ? +1 : 0);
							case ENetworkInfo.Rid:
								return (0 == String.Compare(test.Name, _network_log.Rid.ToString()) ? +1 : 0);
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_EQUALS:
						switch (test.Info)
						{
							case ENetworkInfo.Action:
								return (0 == String.Compare(test.Name, _network_log.Action) ? 0 : +1);
							case ENetworkInfo.Status:
								return (0 == String.Compare(test.Name, _network_log.Status) ? 0 : +1);
							case ENetworkInfo.Metadata:
								return (0 == String.Compare(test.Name, _network_log.MetaData) ? 0 : +1);
							case ENetworkInfo.IpDst:
								return (0 == String.Compare(test.Name, _network_log.IpDst) ? 0 : +1);
							case ENetworkInfo.IpSrc:
								return (0 == String.Compare(test.Name, _network_log.IpSrc) ? 0 : +1);
							case ENetworkInfo.Code:
								return (0 == String.Compare(test.Name, _network_log.Code) ? 0 : +1);
							case ENetworkInfo.Proto1:
								return (0 == String.Compare(test.Name, _network_log.Proto1) ? 0 : +1);
							case ENetworkInfo.Proto2:
								return (0 == String.Compare(test.Name, _network_log.Proto2) ? 0 : +1);
							case ENetworkInfo.UserName:
								return (0 == String.Compare(test.Name, _network_log.UserName) ? 0 : +1);
							case ENetworkInfo.Rid:
								return (0 == String.Compare(test.Name, _network_log.Rid.ToString()) ? 0 : +1);
							default:
								return -1;
						}

					default:
                    	return -1;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
	
			return -1;
		}

		//******************************************************************
		private int CompareTest(SoftwareFilterTest test)
		{
			// Same contract over _software_log; software tests cover six fields and have no Rid
			// case, so an Rid test gives -1.
			try
			{
				switch (test.Comparison)
				{
					//
					case EComparison.LIKE:
	
						Regex r = RegexFromQuery(test.Name);
						if (r == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ESoftwareInfo.Action:
								return r.IsMatch(_software_log.Action) ? +1 : 0;
							case ESoftwareInfo.Status:
								return r.IsMatch(_software_log.Status) ? +1 : 0;
							case ESoftwareInfo.Type:
								return r.IsMatch(_software_log.Type) ? +1 : 0;
							case ESoftwareInfo.ModName:
								return r.IsMatch(_software_log.ModName) ? +1 : 0;
							case ESoftwareInfo.Log:
								return r.IsMatch(_software_log.Log) ? +1 : 0;
							case ESoftwareInfo.UserName:
								return r.IsMatch(_software_log.UserName) ? +1 : 0;
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_LIKE:
	
						Regex n = RegexFromQuery(test.Name);
						if (n == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case ESoftwareInfo.Action:
								return n.IsMatch(_software_log.Action) ? +0 : +1;
							case ESoftwareInfo.Status:
								return n.IsMatch(_software_log.Status) ? +0 : +1;
							case ESoftwareInfo.Type:
								return n.IsMatch(_software_log.Type) ? +0 : +1;
							case ESoftwareInfo.ModName:
								return n.IsMatch(_software_log.ModName) ? +0 : +1;
							case ESoftwareInfo.Log:
								return n.IsMatch(_software_log.Log) ? +0 : +1;
							case ESoftwareInfo.UserName:
								return n.IsMatch(_software_log.UserName) ? +0 : +1;
							default:
								return -1;
						}
	
					//
					case EComparison.EQUALS:
						switch (test.Info)
						{
							case ESoftwareInfo.Action:
								return (0 == String.Compare(test.Name, _software_log.Action) ? +1 : 0);
							case ESoftwareInfo.Status:
								return (0 == String.Compare(test.Name, _software_log.Status) ? +1 : 0);
							case ESoftwareInfo.Type:
								return (0 == String.Compare(test.Name, _software_log.Type) ? +1 : 0);
							case ESoftwareInfo.ModName:
								return (0 == String.Compare(test.Name, _software_log.ModName) ? +1 : 0);
							case ESoftwareInfo.Log:
								return (0 == String.Compare(test.Name, _software_log.Log) ? +1 : 0);
							case ESoftwareInfo.UserName:
								return (0 == String.Compare(test.Name, _software_log.UserName) ? +1 : 0);
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_EQUALS:
						switch (test.Info)
						{
							case ESoftwareInfo.Action:
								return (0 == String.Compare(test.Name, _software_log.Action) ? 0 : +1);
							case ESoftwareInfo.Status:
								return (0 == String.Compare(test.Name, _software_log.Status) ? 0 : +1);
							case ESoftwareInfo.Type:
								return (0 == String.Compare(test.Name, _software_log.Type) ? 0 : +1);
							case ESoftwareInfo.ModName:
								return (0 == String.Compare(test.Name, _software_log.ModName) ? 0 : +1);
							case ESoftwareInfo.Log:
								return (0 == String.Compare(test.Name, _software_log.Log) ? 0 : +1);
							case ESoftwareInfo.UserName:
								return (0 == String.Compare(test.Name, _software_log.UserName) ? 0 : +1);
							default:
								return -1;
						}
					default:
						return -1;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
	
			return -1;
		}

		//******************************************************************
		private int CompareTest(DeviceFilterTest test)
		{
			// Same contract over _device_log; Size and Rid are matched on their ToString text, and
			// ClassId is compared with the Class property. Example: a Size of 1024 is matched as
			// the text '1024'.
			try
			{
				switch (test.Comparison)
				{
					//
					case EComparison.LIKE:
	
						Regex r = RegexFromQuery(test.Name);
						if (r == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case EDeviceInfo.Action:
								return r.IsMatch(_device_log.Action) ? +1 : 0;
							case EDeviceInfo.Status:
								return r.IsMatch(_device_log.Status) ? +1 : 0;
							case EDeviceInfo.Source:
								return r.IsMatch(_device_log.Source) ? +1 : 0;
							case EDeviceInfo.Dest1:
								return r.IsMatch(_device_log.Dest1) ? +1 : 0;
							case EDeviceInfo.Dest2:
								return r.IsMatch(_device_log.Dest2) ? +1 : 0;
							case EDeviceInfo.Size:
								return r.IsMatch(_device_log.Size.ToString()) ? +1 : 0;
							case EDeviceInfo.Type:
								return r.IsMatch(_device_log.Type) ? +1 : 0;
							case EDeviceInfo.ClassId:
								return r.IsMatch(_device_log.Class) ? +1 : 0;
							case EDeviceInfo.UserName:
								return r.IsMatch(_device_log.UserName) ? +1 : 0;
							case EDeviceInfo.Rid:
								return r.IsMatch(_device_log.Rid.ToString()) ? +1 : 0;
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_LIKE:
	
						Regex n = RegexFromQuery(test.Name);
						if (n == null)
						{
							return -1;
						}
	
						//
						switch (test.Info)
						{
							case EDeviceInfo.Action:
								return n.IsMatch(_device_log.Action) ? 0 : +1;
							case EDeviceInfo.Status:
								return n.IsMatch(_device_log.Status) ? 0 : +1;
							case EDeviceInfo.Source:
								return n.IsMatch(_device_log.Source) ? 0 : +1;
							case EDeviceInfo.Dest1:
								return n.IsMatch(_device_log.Dest1) ? 0 : +1;
							case EDeviceInfo.Dest2:
								return n.IsMatch(_device_log.Dest2) ? 0 : +1;
							case EDeviceInfo.Size:
								return n.IsMatch(_device_log.Size.ToString()) ? 0 : +1;
							case EDeviceInfo.Type:
								return n.IsMatch(_device_log.Type) ? 0 : +1;
							case EDeviceInfo.ClassId:
								return n.IsMatch(_device_log.Class) ? 0 : +1;
							case EDeviceInfo.UserName:
								return n.IsMatch(_device_log.UserName) ? 0 : +1;
							case EDeviceInfo.Rid:
								return n.IsMatch(_device_log.Rid.ToString()) ? 0 : +1;
							default:
								return -1;
						}
	
					case EComparison.EQUALS:
						switch (test.Info)
						{
							case EDeviceInfo.Action:
								return (0 == String.Compare(test.Name, _device_log.Action) ? +1 : 0);
							case EDeviceInfo.Status:
								return (0 == String.Compare(test.Name, _device_log.Status) ? +1 : 0);
							case EDeviceInfo.Source:
								return (0 == String.Compare(test.Name, _device_log.Source) ? +1 : 0);
							case EDeviceInfo.Dest1:
								return (0 == String.Compare(test.Name, _device_log.Dest1) ? +1 : 0);
							case EDeviceInfo.Dest2:
								return (0 == String.Compare(test.Name, _device_log.Dest2) ? +1 : 0);
							case EDeviceInfo.Size:
								return (0 == String.Compare(test.Name, _device_log.Size.ToString()) ? +1 : 0);
							case EDeviceInfo.Type:
								return (0 == String.Compare(test.Name, _device_log.Type) ? +1 : 0);
							case EDeviceInfo.ClassId:
								return (0 == String.Compare(test.Name, _device_log.Class) ? +1 : 0);
							case EDeviceInfo.UserName:
								return (0 == String.Compare(test.Name, _device_log.UserName) ? +1 : 0);
							case EDeviceInfo.Rid:
								return (0 == String.Compare(test.Name, _device_log.Rid.ToString()) ? +1 : 0);
							default:
								return -1;
						}
	
					//
					case EComparison.NOT_EQUALS:
						switch (test.Info)
						{
							case EDeviceInfo.Action:
								return (0 == String.Compare(test.Name, _device_log.Action) ? 0 : +1);
							case EDeviceInfo.Status:
								return (0 == String.Compare(test.Name, _device_log.Status) ? 0 : +1);
							case EDeviceInfo.Source:
								return (0 == String.Compare(test.Name, _device_log.Source) ? 0 : +1);
							case EDeviceInfo.Dest1:
								return (0 == String.Compare(test.Name, _device_log.Dest1) ? 0 : +1);
							case EDeviceInfo.Dest2:
								return (0 == String.Compare(test.Name, _device_log.Dest2) ? 0 : +1);
							case EDeviceInfo.Size:
								return (0 == String.Compare(test.Name, _device_log.Size.ToString()) ? 0 : +1);
							case EDeviceInfo.Type:
								return (0 == String.Compare(test.Name, _device_log.Type) ? 0 : +1);
							case EDeviceInfo.ClassId:
								return (0 == String.Compare(test.Name, _device_log.Class) ? 0 : +1);
							case EDeviceInfo.UserName:
								return (0 == String.Compare(test.Name, _device_log.UserName) ? 0 : +1);
							case EDeviceInfo.Rid:
								return (0 == String.Compare(test.Name, _device_log.Rid.ToString()) ? 0 : +1);
							default:
								return -1;
						}
					default:
						return -1;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
	
			return -1;
		}

		//******************************************************************
		private int ChildMatch(FilterTest test)
		{
			// Dispatches a leaf test to the CompareTest overload for its runtime type; disabled
			// tests, tests with an empty Name and unknown test types give -1.
			try
			{
				if (test == null || test.State == ELogState.Disabled || test.Name == null || test.Name.Length <= 0)
				{
					return -1;
				}
			
				if (test is SystemFilterTest)
				{
					return CompareTest(test as SystemFilterTest);
				}
				else if (test is NetworkFilterTest)
				{
					return CompareTest(test as NetworkFilterTest);
				}
				else if (test is SoftwareFilterTest)
				{
					return CompareTest(test as SoftwareFilterTest);
				}
				else if (test is DeviceFilterTest)
				{
					return CompareTest(test as DeviceFilterTest);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}

			return -1;
		}

		//******************************************************************
		private int ChildrenMatch(IFFilter parent)
		{
			// Evaluates a condition group recursively with three-valued results: 1 true, 0 false,
			// -1 not evaluable; disabled children and children giving -1 are ignored.
			try
			{
				if (parent == null || parent.State == ELogState.Disabled || parent.Items == null || parent.Items.Count <= 0)
				{
					return -1;
				}
			
				bool has   = false;

				// token is reset for each child, so a child that is neither an IFFilter nor a
				// FilterTest counts as -1.
				int  token = -1;
				foreach (LogFilter child in parent.Items)
				{
					if (child == null || child.State == ELogState.Disabled)
					{
						continue;
					}

					token = -1;
					
					if (child is IFFilter)
					{
						token = this.ChildrenMatch(child as IFFilter);
					}
					else if (child is FilterTest)
					{
						token = this.ChildMatch(child as FilterTest);
					}
					
					if (token >= 0)
					{
						// Short-circuit: an OR group returns 1 at its first true child, and an AND
						// group returns 0 at its first false child.
						if (((parent.FilterType == ECondition.IF_OR  && token == 1)) || 
							((parent.FilterType == ECondition.IF_AND && token == 0)))
						{
							return token;
						}
						
						has = true;
					}
				}

				// With no short-circuit, an AND group is true only if at least one child could be
				// evaluated; an OR group or any other group type gives 0. Examples: AND of [1, -1,
				// 1] gives 1, AND of [-1, -1] gives 0, OR of [0, -1] gives 0.
				return parent.FilterType == ECondition.IF_AND ? has ? 1 : 0 : 0;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}

			return -1;
		}

		//******************************************************************
		private void ColorizeSystemAlerts(ListViewEx listview)
		{
			// Recolors the rows already in the system list without a new query; used when only
			// filter colors changed, and any other list passed in is ignored.
			try
			{
				if (listview == null || listview != propertyListViewSystemAlerts )
				{
					return;
				}

				foreach (ListViewLineEx line in listview.Lines)
				{
					// The static current log must be set before ColorizeAlert, because CompareTest
					// reads it rather than the line.
					_system_log = line.Tag as SystemLog;
					ColirizeFromConf(line, _system_log);

					//
					this.ColorizeAlert(_FilterManager.SystemFilters, line);
				}

				listview.EndRefresh();		
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}


		//******************************************************************
		private void ColirizeFromConf(ListViewLineEx line, Log log)
		{
			//
			string key = string.Format("{0}_{1}", log.Action, log.Status);
			// Most specific key wins: 'Action_Status', then the action alone, then the status
			// alone, else the DEFAULT entry. Example: action X with status Y tries X_Y, X, Y, then
			// DEFAULT.
			if (MonitoringOptions.ColorMap.ContainsKey(key))
			{
            	line.BackGroundBrush = MonitoringOptions.ColorMap[key];
				return;
			}
			key = string.Format("{0}", log.Action);
			if (MonitoringOptions.ColorMap.ContainsKey(key))
			{
				line.BackGroundBrush = MonitoringOptions.ColorMap[key];
				return;
			}

			key = string.Format("{0}", log.Status);
			if (MonitoringOptions.ColorMap.ContainsKey(key))
			{
				line.BackGroundBrush = MonitoringOptions.ColorMap[key];
				return;
			}

			//
			line.BackGroundBrush = MonitoringOptions.ColorMap["DEFAULT"];
		}

		//******************************************************************
		private void DisplaySystemAlerts(DalsaVioCollectionBase logs, ListViewEx listview)
		{
			// Appends one line per non-null log to the system list, coloring it before its cells
			// are added; AlertsReceived clears the list and wraps this call in BeginRefresh and
			// EndRefresh.
			try
			{
				if (logs == null || listview == null || listview != propertyListViewSystemAlerts)
				{
					return;
				}

				ListViewLineEx item;
				foreach (SystemLog log in logs)
				{
					if (log != null)
					{
						// The line is created inside listview.Lines with the log as Tag;
						// selection, rule lookup and recoloring read the log back from Tag.
						item = new ListViewLineEx(8, listview.Lines, log);
						ColirizeFromConf(item, log);

						//
						_system_log = log;
						// The cells added next follow the column order given to
						// propertyListViewSystemAlerts in InitializeComponent (Date, UserName,
						// Action, Status, Source, Destination, Option, Rid, LogMode); keep both
						// lists in step when adding a column.
						this.ColorizeAlert(_FilterManager.SystemFilters, item);

						//
						item.Items.AddRange(new ListViewItemEx[] {
						      											 new ListViewItemEx("Date",			eItemInfo.NOTIFY_FIRST),
						      											 new ListViewItemEx("UserName",		eItemInfo.NOTIFY_FIRST),
						      											 new ListViewItemEx("Action",		eItemInfo.NOTIFY_FIRST),
						                								 new ListViewItemEx("Status",		eItemInfo.NOTIFY_FIRST),
						               								 new ListViewItemEx("Source",		eItemInfo.NOTIFY_FIRST),
						               								 new ListViewItemEx("Destination",	eItemInfo.NOTIFY_FIRST),
						               								 new ListViewItemEx("Option",		eItemInfo.NOTIFY_FIRST),
																	 new ListViewItemEx("URid",			eItemInfo.NOTIFY_FIRST),
																	 new ListViewItemEx("LogMode",		eItemInfo.NOTIFY_FIRST)});
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Network Alerts Display

		//******************************************************************
		private void ColorizeNetworkAlerts(ListViewEx listview)
		{
			// Network counterpart of ColorizeSystemAlerts; sets _network_log for the filter tests
			// before each ColorizeAlert call.
			try
			{
				if (listview == null || listview != propertyListViewNetworkAlerts)
				{
					return;
				}

				foreach (ListViewLineEx line in listview.Lines)
				{
					_network_log = line.Tag as NetworkLog;
					ColirizeFromConf(line, _network_log);
					this.ColorizeAlert(_FilterManager.NetworkFilters, line);
				}
			
				listview.EndRefresh();		
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void DisplayNetworkAlerts(DalsaVioCollectionBase logs, ListViewEx listview)
		{
			// Same flow as DisplaySystemAlerts for network logs; a line gets twelve cells plus an
			// optional thirteenth for the Proto column.
			try
			{
				if (logs == null || listview == null || listview != propertyListViewNetworkAlerts)
				{
					return;
				}

				ListViewLineEx item;
				foreach (NetworkLog log in logs)
				{
					if (log != null)
					{
						item = new ListViewLineEx(10, listview.Lines, log);
                        this.ColirizeFromConf(item, log);

						//
						_network_log = log;
						// The twelve cells follow the column order of
						// propertyListViewNetworkAlerts, with Proto as the last column.
						this.ColorizeAlert(_FilterManager.NetworkFilters, item);

						//
						item.Items.AddRange(new ListViewItemEx[] {
																	 new ListViewItemEx("Date",			eItemInfo.NOTIFY_FIRST),
								           			                 new ListViewItemEx("UserName",		eItemInfo.NOTIFY_FIRST),
                       												 new ListViewItemEx("Action",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("Status",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("MetaData",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("IpDst",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("IpSrc",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("Code",			eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("Proto1",		eItemInfo.NOTIFY_FIRST),
               														 new ListViewItemEx("Proto2",		eItemInfo.NOTIFY_FIRST),
																	 new ListViewItemEx("URid",			eItemInfo.NOTIFY_FIRST),
																	 new ListViewItemEx("LogMode",		eItemInfo.NOTIFY_FIRST) });

						// Only lines whose Action starts with 'FW' get the Proto cell, as two
						// names from GetProtocolName joined by '/'; other lines have no cell
						// there. Example: names A and B give 'A/B', unresolved names give '-/-'.
						if (log.Action.StartsWith("FW") && this.radioButtonNetwork.Checked)
						{
							string [] proto = this.GetProtocolName(log);
							item.Items.Add(new ListViewItemEx(proto[0] + "/" + proto[1], eItemInfo.TEXT));
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		#endregion
		
		#region Software Alerts Display
		//******************************************************************
		private void ColorizeSoftwareAlerts(ListViewEx listview)
		{
			// Software counterpart of ColorizeSystemAlerts, setting _software_log before each
			// filter check.
			try
			{
				if (listview == null || listview != propertyListViewSoftwareAlerts)
				{
					return;
				}

				foreach (ListViewLineEx line in listview.Lines)
				{
					_software_log = line.Tag as SoftwareLog;
					this.ColirizeFromConf(line, _software_log);
					this.ColorizeAlert(_FilterManager.SoftwareFilters, line);
				}

				listview.EndRefresh();		
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Device Alerts Display
		//******************************************************************
		private void ColorizeDeviceAlerts(ListViewEx listview)
		{
			// Device counterpart of ColorizeSystemAlerts, setting _device_log before each filter
			// check.
			try
			{
				if (listview == null || listview != propertyListViewDeviceAlerts)
				{
					return;
				}

				//
				foreach (ListViewLineEx line in listview.Lines)
				{
					_device_log = line.Tag as DeviceLog;
					this.ColirizeFromConf(line, _device_log);
					this.ColorizeAlert(_FilterManager.DeviceFilters, line);
				}

				listview.EndRefresh();		
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Software Alerts Display
		//******************************************************************
		private void DisplaySoftwareAlerts(DalsaVioCollectionBase logs, ListViewEx listview)
		{
			// Same flow as DisplaySystemAlerts for software logs; the eight cells follow the
			// column order of propertyListViewSoftwareAlerts.
			try
			{
				if (logs == null || listview == null || listview != propertyListViewSoftwareAlerts)
				{
					return;
				}

				ListViewLineEx item;
				foreach (SoftwareLog log in logs)
				{
					if (log != null)
					{
						item = new ListViewLineEx(10, listview.Lines, log);
						this.ColirizeFromConf(item, log);

						//
						_software_log = log;
						this.ColorizeAlert(_FilterManager.SoftwareFilters, item);

                        //
						item.Items.AddRange(new ListViewItemEx[] {  new ListViewItemEx("Date",		eItemInfo.NOTIFY_FIRST),
						    	        								new ListViewItemEx("UserName",	eItemInfo.NOTIFY_FIRST),
						            									new ListViewItemEx("Action",	eItemInfo.NOTIFY_FIRST),
																		new ListViewItemEx("Status",	eItemInfo.NOTIFY_FIRST),
                               											new ListViewItemEx("Type",		eItemInfo.NOTIFY_FIRST),
                               											new ListViewItemEx("ModName",	eItemInfo.NOTIFY_FIRST),
                               											new ListViewItemEx("Log",		eItemInfo.NOTIFY_FIRST),
																		new ListViewItemEx("LogMode",	eItemInfo.NOTIFY_FIRST) });
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Device Alerts Display
		//******************************************************************
		private void DisplayDeviceAlerts(DalsaVioCollectionBase logs, ListViewEx listview)
		{
			// Same flow for device logs; the fourteen cells follow the column order of
			// propertyListViewDeviceAlerts, with FormatedSize filling the Size column and Class
			// the ClassID column.
			try
			{
				if (logs == null || listview == null || listview != propertyListViewDeviceAlerts)
				{
					return;
				}

				ListViewLineEx item;
				foreach (DeviceLog log in logs)
				{
					if (log != null)
					{
						item = new ListViewLineEx(10, listview.Lines, log);
						this.ColirizeFromConf(item, log);

						//
						_device_log = log;
						this.ColorizeAlert(_FilterManager.DeviceFilters, item);
							
						//
						item.Items.AddRange(new ListViewItemEx[] {  new ListViewItemEx("Date",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("UserName",	eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Action",	eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Status",	eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Source",	eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Dest1",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Dest2",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("FormatedSize", eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Type",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("Class",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("URid",		eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("EnrollmentState", eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("OwnerName", eItemInfo.NOTIFY_FIRST),
																	new ListViewItemEx("LogMode",	eItemInfo.NOTIFY_FIRST)});
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Buttons Management		
		//******************************************************************
		private void radioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			// CheckedChanged fires for the button being unchecked too; only the newly checked
			// button goes on, so the switch work runs once per change.
			try
			{
				if (!(sender is RadioButton))
				{
					return;
				}

				RadioButton rb = sender as RadioButton;
				if (rb == null || (!rb.Checked))
				{
					return;
				}

			    // Remembered for toolBarExButtonAdvanced_Click, which stores the list's advanced
			    // flag in this button's Tag.
			    _currentRb = rb;

			    bool? value = rb.Tag as bool?;
			    if (value == null)
			    {
			        SetColumnVisibility(false);
			    }

			    // Tag stays unset until the advanced button is clicked for this type, and then the
			    // list's extra columns are hidden; otherwise only the icon is restored from the
			    // stored flag, since each list keeps its own column objects and visibility.
			    if (rb.Tag == null || !(rb.Tag is Boolean))
                {
                    this.SetColumnVisibility(false);
                }
                else if (!((Boolean)rb.Tag))
			    {
			        toolBarExButtonAdvanced.ImageIndex = 190;
			    }
			    else
			    {
			        toolBarExButtonAdvanced.ImageIndex = 191;
			    }

				var lv = this.ListView;
				if (lv == null)
				{
					return;
				}
			
				//Update count and page browsing information
				this.WriteCountInformation();
				// Passes the working filters of the previous type through UpdateFilters before the
				// filter control is pointed at the new type's collections.
				UpdateFilters();
				filterManagerControl1.Identifications = _FilterManager.IdentificationFilters;
				filterManagerControl1.DeviceIDs = _FilterManager.DeviceIDFilters;
				filterManagerControl1.Filters = Filters;

				//
				if (lv.Dock != DockStyle.Fill)
				{
					lv.Dock = DockStyle.Fill;
				}
				// Bringing the list to the front is what shows it, since all four overlap; the
				// count request that follows has its own try, so it still runs if this block
				// throws.
				lv.BringToFront();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}


			//
			try
			{
				//Request count
				this.ActivateDesactivateCountMonitoring();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//********************************************************************
		private void toolBarExButtonRefresh_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Forces a count request in either mode; in real-time mode the window is also
				// moved to the last hour and the timer restarted.
				this.ActivateDesactivateCountMonitoring(true);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Counting & Paging
		//******************************************************************
		private void EnablePageBrowsing()
		{
			// Paging controls are enabled only when there is more than one page.
			try
			{
				//
				comboBoxPages.Enabled = comboBoxPages.Items.Count > 1;
				toolBarExButtonNext.Enabled = comboBoxPages.Enabled;
				toolBarExButtonPrevious.Enabled = comboBoxPages.Enabled;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void InitFirstReview()
		{
			// Marks every list as not yet loaded, so outside real-time mode the next switch to any
			// type requeries it; used when the window, mode or host filters change.
			_system_first_review = true;
			_network_first_review = true;
			_software_first_review = true;
			_device_first_review = true;
		}

		//******************************************************************
		private void LoadComboPage(int count)
		{
			// Page count is the count divided by AlertsPerPage, rounded up. Example: 250 logs at
			// 100 per page gives 2 plus 1 for the remainder, so 3 pages.
			int nblines = DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage;
			int nbpages = count / nblines;
		
			//
			if (count % DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage != 0)
			{
				nbpages ++;
			}

			//
			if (nbpages <= 1)
			{
				// Example with 100 per page: a count of -1 (not yet known) gives one page, since
				// -1 / 100 is 0 and -1 % 100 is -1; a count of 0 gives no pages and an empty
				// combo.
				_no_page = 0;
			}
			else
			{
				// Clamped so a page index kept from before stays valid when the count shrinks.
				// Example: page 5 with 3 pages becomes 2.
				_no_page = Math.Max(0, Math.Min(_no_page, nbpages - 1));
			}

			//
			if (nbpages != comboBoxPages.Items.Count)
			{
				// The combo is rebuilt only when the page count changes; otherwise its items and
				// selection are left alone. Labels are zero-based, 'Page 0' being the first page.
				comboBoxPages.BeginUpdate();
				comboBoxPages.Items.Clear();

				//
				for (int i = 0; i < nbpages; i++)
				{
					comboBoxPages.Items.Add("Page " + i.ToString());
				}

				//
				if (comboBoxPages.Items.Count > 0)
				{
					comboBoxPages.SelectedIndex = _no_page;
				}

				//
				comboBoxPages.EndUpdate();
			}

			//
			EnablePageBrowsing();
		}

		//******************************************************************
		private void CountReceived(eAlertType type, int count)
		{
			// Callback of ThreadedRequest; off the UI thread it re-enters itself through Invoke,
			// blocking the caller until the UI thread has run it. Each count is followed by the
			// page rebuild and then a request for the clamped page.
			try
			{
                //
                if (this.InvokeRequired)
                {
                    this.Invoke(new ThreadStart(
                        delegate
                        {
                            CountReceived(type, count);
                        }));
                    return;
                }

                //
                if (type == eAlertType.System)
				{
					// Both copies are kept: the _real_count field goes back as RealCount with
					// alert requests, the other is shown by WriteCountInformation.
					_real_count_system = count;
					_system_count = count;
				}
				else if (type == eAlertType.Network)
				{
					_real_count_network = count;
					_network_count = count;
				}
				else if (type == eAlertType.Software)
				{
					_real_count_software = count;
					_software_count = count;
				}
				else if (type == eAlertType.Device)
				{
					_real_count_device = count;
					_device_count = count;
				}
				
				//
				LoadComboPage(count);

				//Request alerts
				this.ActivateDesactivateAlertsMonitoring();	
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void AlertsReceived(eAlertType type, DalsaVioCollectionBase alerts)
		{
			// Callback with one page of logs; it marshals to the UI thread like CountReceived and
			// replaces the lines of the list matching type, which need not be the list on screen.
			try
			{
				//
				if (this.InvokeRequired)
				{
					this.Invoke(new ThreadStart(
														  delegate
														  {
															  AlertsReceived(type, alerts);
														  }));
					return;
				}

				try
				{
					//
					if (alerts == null)
					{
						return;
					}

					//
					ListViewEx list = null;
					// A type with no matching list leaves every list untouched.
					if (type == eAlertType.System)
					{
						list = this.propertyListViewSystemAlerts;
					}
					else if (type == eAlertType.Network)
					{
						list = this.propertyListViewNetworkAlerts;
					}
					else if (type == eAlertType.Software)
					{
						list = this.propertyListViewSoftwareAlerts;
					}
					else if (type == eAlertType.Device)
					{
						list = this.propertyListViewDeviceAlerts;
					}

					//
					if (list == null)
					{
						return;
					}
	            
					//
					Application.DoEvents();

					//
					list.BeginRefresh();
					// The selection is cleared together with the lines, so no selected line refers
					// to a removed log.
					list.SelectedLines.Clear();
					list.Lines.Clear();

					try
					{
						//
						if (list == propertyListViewSystemAlerts && type == eAlertType.System)
						{
							this.DisplaySystemAlerts(alerts, list);
							// The list now counts as loaded, so outside real-time mode switching
							// back to it reuses these lines.
							_system_first_review = false;
						}
						else if (list == propertyListViewNetworkAlerts && type == eAlertType.Network)
						{
							this.DisplayNetworkAlerts(alerts, list);
							_network_first_review = false;
						}
						else if (list == propertyListViewSoftwareAlerts && type == eAlertType.Software)
						{
							this.DisplaySoftwareAlerts(alerts, list);
							_software_first_review = false;
						}
						else if (list == propertyListViewDeviceAlerts && type == eAlertType.Device)
						{
							this.DisplayDeviceAlerts(alerts, list);
							_device_first_review = false;
						}
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc);
					}
		            
					//
					list.EndRefresh();
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc);
				}
            
				//
				finally
				{
					// Runs in finally, so the header and page combo are refreshed even when alerts
					// is null or the display throws; it describes the list on screen, not
					// necessarily the one just filled.
					WriteCountInformation();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}


		//******************************************************************
		private void IdentificationReceived(eAlertType type, IdentificationLog identification, DeviceIDLog dil)
		{
			// Target of the static ThreadedRequest.IdentificationReceived event; after marshalling
			// to the UI thread it shows the identification in the details grid and the device ID
			// log in the media grid.
			try
			{
				//
				if (this.InvokeRequired)
				{
					this.Invoke(new ThreadStart(
													 delegate
													 {
														 IdentificationReceived(type, identification, dil);
													 }));
					return;
				}
	
				propertyGridViewDetails.Object = identification;
				propertyGridViewMedia.Object = dil;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//********************************************************************
		private void PopRuleFromRID()
		{
			// Uses the first selected line of the list on screen; a Rid of 0 is ignored, any other
			// value is handed to Core.PopRid.
			try
			{
				//
				var lv = this.ListView;
				if (lv == null || lv.Lines == null || lv.Lines.Count <= 0 || lv.SelectedLines == null || lv.SelectedLines.Count <= 0)
				{
					return;
				}
		
				ListViewLineEx line = lv.SelectedLines[0];
				if (line == null || (!(line.Tag is Log)))
				{
					return;
				}

				Log log = line.Tag as Log;
				if (log == null)
				{
					return;
				}
				
				uint rid = 0;
				rid = log.Rid;
				if (rid > 0)
				{
					DalsaVio.VelraBex.Core.Instance.PopRid(rid);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//********************************************************************
		private void propertyListView_DoubleClick(object sender, System.EventArgs e)
		{
			try
			{
				PopRuleFromRID();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//********************************************************************
		private void comboBoxPages_SelectionChangeCommitted(object sender, System.EventArgs e)
		{
			try
			{
				// Requests the chosen page with the cached window and current sort; no new count
				// is taken.
				_no_page = comboBoxPages.SelectedIndex;
	
				//Request alerts
				this.ActivateDesactivateAlertsMonitoring();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//
		//******************************************************************
		private void toolBarExButtonExportas_Click(object sender, System.EventArgs e)
		{
			// bEnabled records that IsDoingQuery returned false, and ReleaseQuery in finally runs
			// exactly in that case, whether the dialog is cancelled, the export runs or an
			// exception occurs; when IsDoingQuery returns true nothing happens.
			bool bEnabled = false;

			try
			{
				if (!ThreadedRequest.IsDoingQuery())
				{
					bEnabled = true;
					
					using (SaveFileDialog saveFileDialog = new SaveFileDialog())
					{
						saveFileDialog.Filter = "TXT files (*.txt)|*.txt|CSV files (*.csv)|*.csv|XML files (*.xml)|*.xml";
						if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
						{
							// The wait dialog runs _exportAlerts with the chosen file name; the
							// type offered by the filter list reaches it only as part of that
							// name.
							using (WaitDialogV2<string> w = new WaitDialogV2<string>(string.Empty, new WaitDialogCallback<string>(this._exportAlerts), saveFileDialog.FileName))
							{
								w.ShowWaitDialog(this);
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
			finally
			{
				if (bEnabled)
				{
					ThreadedRequest.ReleaseQuery();
				}
			}
		}

		//******************************************************************
		private void toolBarExButtonOptions_Click(object sender, System.EventArgs e)
		{
			// The database list is fetched first, then the dialog is prefilled with the filter
			// manager's start, end and time span.
			try
			{
				GetDatabaseList();

				using (OptionsWindow optionWindow = new OptionsWindow())
				{
					optionWindow._timeSpanControl.StartDate = _FilterManager.StartPeriod.Time;
					optionWindow._timeSpanControl.EndDate = _FilterManager.EndPeriod.Time;
					optionWindow._timeSpanControl.DalsaVioTimeSpan = (DalsaVio.VelraBex.Types.CommonConfiguration.Enums.ETimeSpan)_FilterManager.TimeSpan;
					
					//
					_Timer.Stop();
					// The timer is stopped while the dialog is open. On OK every list is marked
					// unloaded and period, database, page size and interval are taken over before
					// a count refresh; on cancel the timer restarts only in real-time mode.
					if (optionWindow.ShowDialog(this) == DialogResult.OK)
					{
						//
						InitFirstReview();

						//
						_FilterManager.StartPeriod.Time = optionWindow._timeSpanControl.StartDate;
						_FilterManager.EndPeriod.Time = optionWindow._timeSpanControl.EndDate;
						_FilterManager.TimeSpan = (DalsaVioTimeSpan)optionWindow._timeSpanControl.DalsaVioTimeSpan;
					
						//Database Options
						if (!this.CheckDatabaseConnectivity())
						{
							// The setter of Db rebuilds the connection (TypeCore.connecEvent).
							DalsaVio.VelraBex.Core.Instance.Configuration.Db = optionWindow.Options.Db;
						}
					
						//AlertPerPage Options
						if (optionWindow.Options.AlertsPerPage != DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage)
						{
							// A new page size takes effect at the next count, when LoadComboPage
							// rebuilds the combo and clamps _no_page.
							DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage = optionWindow.Options.AlertsPerPage;
						}

						if (optionWindow.Options._AlertMonitotingInterval != DalsaVio.VelraBex.Core.Instance.Configuration._AlertMonitotingInterval)
						{
							DalsaVio.VelraBex.Core.Instance.Configuration._AlertMonitotingInterval = optionWindow.Options.AlertMonitotingInterval;
							// Applied to the running timer at once, in milliseconds.
							_Timer.Interval = DalsaVio.VelraBex.Core.Instance.Configuration._AlertMonitotingInterval;
						}

						//Time Span
						try
						{
							//Refresh
							this.ActivateDesactivateCountMonitoring();
						}
						catch (Exception exc)
						{
							Logger.Instance.ShowException(exc);
						}
					}
					else if (!this.toolBarExButtonRealTime.Enabled)
					{
						_Timer.Start();
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void toolBarExButtonRealTime_Click(object sender, EventArgs e)
		{
			try
			{
				// Enters real-time mode: RealTime disabled, Review enabled; the finally forces a
				// count, which moves the window to the last hour and starts the timer.
				this.toolBarExButtonRealTime.Enabled = false;
				this.toolBarExButtonReview.Enabled = true;
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
			finally
			{
				try
				{
					//
					this.ActivateDesactivateCountMonitoring(true);			
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc);
				}
			}
		}

		//******************************************************************
		private void toolBarExButtonReview_Click(object sender, EventArgs e)
		{
			try
			{
				// Leaves real-time mode and marks every list unloaded; the call in finally does
				// not query, it stops the timer and redraws the header, while the Refresh handler
				// also attached to this button forces the count.
				this.toolBarExButtonRealTime.Enabled = true;
				this.toolBarExButtonReview.Enabled = false;

				//
				InitFirstReview();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
			finally
			{
				try
				{
					//
					this.ActivateDesactivateCountMonitoring(false);			
				}
				catch (Exception exc)
				{
					Logger.Instance.ShowException(exc);
				}
			}
		}
		
		//******************************************************************
		private void toolBarExButtonNext_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Wraps around: after the last page comes page 0. Example with 3 pages: index 2
				// moves to 0.
				if (comboBoxPages.Enabled && comboBoxPages.Items.Count > 1)
				{
					//
					int no = comboBoxPages.SelectedIndex + 1;
					if (no >= comboBoxPages.Items.Count)
					{
						no = 0;
					}

					//
					_no_page = no;
					comboBoxPages.SelectedIndex = _no_page;
					// The combo handler is called directly because setting SelectedIndex in code
					// does not raise SelectionChangeCommitted.
					this.comboBoxPages_SelectionChangeCommitted(null, null);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//******************************************************************
		private void toolBarExButtonPrevious_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Wraps the other way: from page 0 it moves to the last page.
				if (comboBoxPages.Enabled && comboBoxPages.Items.Count > 1)
				{
					//
					int no = comboBoxPages.SelectedIndex - 1;
					if (no < 0)
					{
						no = comboBoxPages.Items.Count - 1;
					}

					//
					_no_page = no;
					comboBoxPages.SelectedIndex = _no_page;
					this.comboBoxPages_SelectionChangeCommitted(null, null);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void WriteInformation()
		{
			// Shows the query window next to the last visible type button and a fetching notice
			// with the zero-based page number in the information header; WriteCountInformation
			// replaces that notice once data arrives.
			try
			{
				//
				groupBox1.Label2 = string.Format(Messages.GetString("from {0} to {1}"), _start, _end);
				groupBox1.Label2Offset = _lastRadioButton.Bounds.Right + 5;
				groupBox1.Invalidate();
	
				//
				groupBox2.Label = Messages.GetString("__g_groupbox_logpanel2__") + 
					(_no_page >= 0 ? 
					string.Format(Messages.GetString("Fetching page {0} data... Please wait."), _no_page) : 
					string.Empty);
				groupBox2.Invalidate();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void WriteCountInformation()
		{
			try
			{
                //
                int count = -1;
				// Picks the count of the list on screen; with no type checked it stays -1.
				var lv = this.ListView;
				if (lv == this.propertyListViewSystemAlerts)
				{
					count = _system_count;
				}
				if (lv == this.propertyListViewNetworkAlerts)
				{
					count = _network_count;
				}
				if (lv == this.propertyListViewSoftwareAlerts)
				{
					count = _software_count;
				}
				if (lv == this.propertyListViewDeviceAlerts)
				{
					count = _device_count;
				}
	
				//
				if (count > 0)
				{
					// Example with the format text unchanged: 100 lines shown out of 250 counted
					// gives '100/250 logs found'; a count of 0 or -1 shows 'no logs found'.
					groupBox2.Label = Messages.GetString("__g_groupbox_logpanel2__") + string.Format(Messages.GetString("{0}/{1} logs found"), lv.Lines.Count, count);
				}
				else
				{
					groupBox2.Label = Messages.GetString("__g_groupbox_logpanel2__") + Messages.GetString("no logs found");
				}
				groupBox2.Invalidate();

				//
				LoadComboPage(count);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void GetDatabaseList()
		{
			try
			{
				MonitoringDatabase db = DalsaVio.VelraBex.Core.Instance.MonitoringDbManager;
				if (db != null)
				{
					db.GetDatabaseList();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void ActivateDesactivateTimer()
		{
			try
			{
				// Sets the window the next count will use: real-time mode takes the hour ending
				// now and starts the timer, otherwise the filter manager's period is used and the
				// timer stops.
				GetDatabaseList();

				//
				if (!this.toolBarExButtonRealTime.Enabled)
				{
					_start = DateTime.Now.Subtract(new TimeSpan(1, 0, 0));
					_end = DateTime.Now;				
					_Timer.Start();
				}
				else
				{
					_start = _FilterManager.StartPeriod.Time;
					_end = _FilterManager.EndPeriod.Time;
					_Timer.Stop();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void ActivateDesactivateCountMonitoring()
		{
			// Decides whether a show or type switch needs a query: always in real-time mode,
			// otherwise only while the list on screen has not been loaded since the last
			// InitFirstReview; with no list nothing happens.
			var lv = this.ListView;

            bool refresh = false;
            if (lv == propertyListViewSystemAlerts)
            {
                refresh = !this.toolBarExButtonRealTime.Enabled || _system_first_review;
            }
            else if (lv == propertyListViewNetworkAlerts)
            {
                refresh = !this.toolBarExButtonRealTime.Enabled || _network_first_review;
            }
            else if (lv == propertyListViewSoftwareAlerts)
            {
                refresh = !this.toolBarExButtonRealTime.Enabled || _software_first_review;
            }
            else if (lv == propertyListViewDeviceAlerts)
            {
                refresh = !this.toolBarExButtonRealTime.Enabled || _device_first_review;
            }
            else
            {
                return;
            }

            this.ActivateDesactivateCountMonitoring(refresh);
        }

        //******************************************************************
        private void ActivateDesactivateCountMonitoring(bool refresh)
		{
			try
			{
				// While hidden only the timer is stopped. When visible the window is set first, so
				// _RequestCount converts the current one; without refresh only the header and page
				// combo are redrawn from cached counts.
				if (this.Visible)
				{
					//Start timer
					ActivateDesactivateTimer();

					//
					WriteInformation();
	
					//
					if (refresh)
					{
						_RequestCount(null, null);
					}
					else
					{
						WriteCountInformation();
					}
				}
				else
				{
					_Timer.Stop();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
						
		//******************************************************************
		private bool CheckDatabaseConnectivity()
		{
			try
			{
				// False only when there is no database manager or connection, or a closed
				// connection fails to reconnect, and the header then shows the failure; an
				// exception is logged and treated as connected.
				MonitoringDatabase db = DalsaVio.VelraBex.Core.Instance.MonitoringDbManager;
				if (db == null || db.Connection == null || (db.Connection.Closed && !db.Connection.TryReconnect()))
				{
					groupBox2.Label = Messages.GetString("__g_groupbox_logpanel2__") + Messages.GetString("No Database Connectivity");
					groupBox2.Invalidate();
					return false;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}

			return true;
		}

		//******************************************************************
		private void _RequestCount(object sender, ElapsedEventArgs e)
		{
			try
			{
				// Also the timer's Elapsed handler, so it may run off the UI thread; the answer
				// comes back through CountReceived, which marshals.
				if (!this.CheckDatabaseConnectivity())
				{
					return;
				}

				// The window is stored as Unix time for reuse by the alert and export requests.
				_time_0 = DateUtils.DateTimeToUnixTime(_start);
				_time_1 = DateUtils.DateTimeToUnixTime(_end);

				//
				ThreadedRequest temp = new ThreadedRequest();
				// Every request is a new ThreadedRequest with both callbacks attached.
				temp.CountReceived += new ThreadedRequest.CountReceivedHandler(this.CountReceived);
				temp.AlertsReceived += new ThreadedRequest.AlertsReceivedHandler(this.AlertsReceived);

				//
				temp.Time0 = _time_0;
				temp.Time1 = _time_1;
				temp.HostsFilter = string.Empty;
				// Host and device ID filters are joined with OR, the type's own filters with AND;
				// the view name selects which log type is counted.
				temp.HostsFilter = _FilterManager.IdentificationFilters.ToFilterString("OR", false);
				temp.DeviceIDsFilter = string.Empty;
				temp.DeviceIDsFilter = _FilterManager.DeviceIDFilters.ToFilterString("OR", false);

				if (this.radioButtonSystem.Checked)
				{
					temp.Type = eAlertType.System;
					temp.TableName = "vw_SystemLog";
					temp.Filter = _FilterManager.SystemFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonNetwork.Checked)
				{
					temp.Type = eAlertType.Network;
					temp.TableName = "vw_NetworkLog";
					temp.Filter = _FilterManager.NetworkFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonSoftware.Checked)
				{
					temp.Type = eAlertType.Software;
					temp.TableName = "vw_SoftwareLog";
					temp.Filter = _FilterManager.SoftwareFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonDevice.Checked)
				{
					temp.Type = eAlertType.Device;
					temp.TableName = "vw_MediaLog";
					temp.Filter = _FilterManager.DeviceFilters.ToFilterString("AND", false);
				}
				else
				{
					return;
				}
	
				//
				temp.GetCount();	
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void ActivateDesactivateAlertsMonitoring()
		{
			try
			{
				// Like the count variant but always fetches the page; the window it sets only
				// matters for the next count, because _RequestAlerts reads the cached _time_0 and
				// _time_1.
				if (this.Visible)
				{
					//
					ActivateDesactivateTimer();
						
					//
					WriteInformation();
	
					//
					this._RequestAlerts(null, null, string.Empty);
				}
				else
				{
					_Timer.Stop();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void _RequestAlerts(object sender, ElapsedEventArgs e, string filename)
		{
			try
			{
				// Builds the page request from _no_page, AlertsPerPage, the cached window and the
				// sort settings of the list on screen; the page arrives in AlertsReceived.
				if (!this.CheckDatabaseConnectivity())
				{
					return;
				}

				ThreadedRequest temp = new ThreadedRequest();
				temp.CountReceived   += new ThreadedRequest.CountReceivedHandler(this.CountReceived);
				temp.AlertsReceived  += new ThreadedRequest.AlertsReceivedHandler(this.AlertsReceived);
				
				//
				temp.NoPage = this._no_page;
				temp.NbPerPage = DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage;
				temp.Time0 = this._time_0;
				temp.Time1 = this._time_1;
				temp.HostsFilter = string.Empty;
				temp.HostsFilter = _FilterManager.IdentificationFilters.ToFilterString("OR", false);
				temp.DeviceIDsFilter = string.Empty;
				temp.DeviceIDsFilter = _FilterManager.DeviceIDFilters.ToFilterString("OR", false);

				if (this.radioButtonSystem.Checked)
				{
					temp.Type = eAlertType.System;
					// RealCount passes back the count from the last CountReceived for this type.
					temp.RealCount = this._real_count_system;
					temp.TableName = "vw_SystemLog";
					temp.SortColumnName  = this._sort_column_system_name;
					temp.SortOrderAsc    = this._sort_order_system_asc;
					temp.Filter = this._FilterManager.SystemFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonNetwork.Checked)
				{
					temp.Type = eAlertType.Network;
					temp.RealCount = this._real_count_network;
					temp.TableName = "vw_NetworkLog";
					temp.SortColumnName  = this._sort_column_network_name;
					temp.SortOrderAsc    = this._sort_order_network_asc;
					temp.Filter = this._FilterManager.NetworkFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonSoftware.Checked)
				{
					temp.Type = eAlertType.Software;
					temp.RealCount = this._real_count_software;
					temp.TableName = "vw_SoftwareLog";
					temp.SortColumnName  = this._sort_column_software_name;
					temp.SortOrderAsc    = this._sort_order_software_asc;
					temp.Filter = this._FilterManager.SoftwareFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonDevice.Checked)
				{
					temp.Type = eAlertType.Device;
					temp.RealCount = this._real_count_device;
					temp.TableName = "vw_MediaLog";
					temp.SortColumnName  = this._sort_column_device_name;
					temp.SortOrderAsc    = this._sort_order_device_asc;
					temp.Filter = this._FilterManager.DeviceFilters.ToFilterString("AND", false);
				}
				else
				{
					return;
				}
				
				//
				temp.GetAlerts();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void ActivateDesactivateIndentificationMonitoring(int index, string md5)
		{
			try
			{
				// Identification is requested only while the panel is visible.
				if (this.Visible)
				{
					this._RequestIndentification(index, md5);
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void _RequestIndentification(int index, string md5)
		{
			try
			{
				// Negative indexes are never requested.
				if (index < 0)
				{
					return;
				}

				ThreadedRequest temp = new ThreadedRequest();
				temp.CountReceived   += new ThreadedRequest.CountReceivedHandler(this.CountReceived);
				temp.AlertsReceived  += new ThreadedRequest.AlertsReceivedHandler(this.AlertsReceived);
				// The grids are filled by IdentificationReceived, attached to the static
				// ThreadedRequest event in EndInitialize.
				temp.GetIdentification("db_identification", index, "db_MediaID", md5);

			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Form Event Handlers

		//******************************************************************
		private void LogMonitoringMainPanel_VisibleChanged(object sender, System.EventArgs e)
		{
			try
			{
				//
				this.radioButtonSystem.Visible  = (((int)LicenceManager.Instance.GlobalVersion & 0x3F) != 0);
				// When GlobalVersion has none of its low six bits set, the system, network and
				// device buttons are hidden and only software remains.
				this.radioButtonNetwork.Visible = (((int)LicenceManager.Instance.GlobalVersion & 0x3F) != 0);
				this.radioButtonDevice.Visible  = (((int)LicenceManager.Instance.GlobalVersion & 0x3F) != 0);

				using (Graphics graphics = this.CreateGraphics())
				{
					//
					SizeF size = graphics.MeasureString(groupBox1.Label, groupBox1.Font);
					// The software button is placed 30 px after the group label text, and the
					// visible others are chained after it in the order System, Network, Device;
					// _lastRadioButton ends on the rightmost.
					radioButtonSoftware.Location = new Point((int) size.Width + 30, radioButtonSoftware.Top);
					this.InitializeRadio(graphics, null,                  radioButtonSoftware);
					_lastRadioButton = radioButtonSoftware;
					if (radioButtonSystem.Visible)
					{
						this.InitializeRadio(graphics, _lastRadioButton,      radioButtonSystem);
						_lastRadioButton = radioButtonSystem;
					}
					if (radioButtonNetwork.Visible)
					{
						this.InitializeRadio(graphics, _lastRadioButton,      radioButtonNetwork);
						_lastRadioButton = radioButtonNetwork;
					}
					if (radioButtonDevice.Visible)
					{
						this.InitializeRadio(graphics, _lastRadioButton,      radioButtonDevice);
						_lastRadioButton = radioButtonDevice;
					}

					if (!radioButtonSoftware.Checked && !radioButtonSystem.Checked && !radioButtonNetwork.Checked && !radioButtonDevice.Checked)
					{
						// Defaults to the software list; setting Checked raises
						// radioButton_CheckedChanged, which loads it, and the refresh that follows
						// runs again for the visible list or only stops the timer when hidden.
						radioButtonSoftware.Checked = true;
					}
				}

				//Refresh
				this.ActivateDesactivateCountMonitoring();
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		#region Column Sorting
		//******************************************************************
		private bool ValidateColumn(string column_name,
									ListViewColumnEx from,
									ListViewColumnEx to,
									ref bool sort_order_asc,
									ref string sort_column_name)
		{
			// Returns true only when the clicked column is to, updating the sort state by
			// reference; the callers' chains of || stop at the first true.
			try
			{
				//
				if (from == null || to == null || column_name == null || column_name.Length <= 0)
				{
					return false;
				}
	
				//
				if (from == to)
				{
					//
					if (sort_column_name == column_name)
					{
						// A second click on the current sort column flips the direction.
						sort_order_asc = !sort_order_asc;
					}
					else
					{
						sort_column_name = column_name;
	
						//
						if (column_name == "[ltimestamp]")
						{
							// A new column starts descending for the timestamp and ascending
							// otherwise. Example: clicking Action while sorted by timestamp gives
							// [action] ascending; clicking it again gives descending.
							sort_order_asc = false;
						}
						else
						{
							sort_order_asc = true;
						}
					}
		
					//
					return true;
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}

			return false;
		}

		//******************************************************************
		private void propertyListViewSystemAlerts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Maps the clicked header to its column name and requests the current page again with
			// the new sort; a click on an unmapped column changes nothing.
			try
			{
				//
				ListViewColumnEx from = propertyListViewSystemAlerts.Columns[e.Column];
				if (from == null)
				{
					return;
				}

				//
				if (this.ValidateColumn("[ltimestamp]", from, listViewColumnExSystemTimeStamp, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[action]", from, listViewColumnExSystemAction, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[status]", from, listViewColumnExSystemStatus, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[source]", from, listViewColumnExSystemSource, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[dest]", from, listViewColumnExSystemDestination, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[option]", from, listViewColumnExSystemOption, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[UserName]", from, listViewColumnExSystemUserName, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[rid]", from, listViewColumnExSystemRid, ref _sort_order_system_asc, ref _sort_column_system_name) ||
					this.ValidateColumn("[cnx_state]", from, listViewColumnExSystemLogMode, ref _sort_order_system_asc, ref _sort_column_system_name))
				{
					//
					this.ActivateDesactivateAlertsMonitoring();				
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//******************************************************************
		private void propertyListViewNetworkAlerts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Same header-to-column mapping for the network list.
			try
			{
				//
				ListViewColumnEx from = propertyListViewNetworkAlerts.Columns[e.Column];
				if (from == null)
				{
					return;
				}
	
				//
				if (this.ValidateColumn("[ltimestamp]", from, this.listViewColumnExNetworkTimeStamp, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[action]", from, this.listViewColumnExNetworkAction, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[status]", from, this.listViewColumnExNetworkStatus, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[metadata]", from, this.listViewColumnExNetworkMetaData, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[ipdst]", from, this.listViewColumnExNetworkIpDst, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[ipsrc]", from, this.listViewColumnExNetworkIpSrc, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[code]", from, this.listViewColumnExNetworkCode, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[proto1]", from, this.listViewColumnExNetworkProtocol, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[proto1]", from, this.listViewColumnExNetworkProto1, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[proto2]", from, this.listViewColumnExNetworkProto2, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[UserName]", from, this.listViewColumnExNetworkUserName, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[rid]", from, this.listViewColumnExNetworkRid, ref this._sort_order_network_asc, ref this._sort_column_network_name) ||
					this.ValidateColumn("[cnx_state]", from, this.listViewColumnExNetworkRid, ref this._sort_order_network_asc, ref this._sort_column_network_name))
				{
					//
					this.ActivateDesactivateAlertsMonitoring();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//******************************************************************
		private void propertyListViewSoftwareAlerts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Same header-to-column mapping for the software list.
			try
			{
				//
				ListViewColumnEx from = propertyListViewSoftwareAlerts.Columns[e.Column];
				if (from == null)
				{
					return;
				}
	
				//
				if (this.ValidateColumn("[ltimestamp]", from, this.listViewColumnExSoftwareTimeStamp, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[action]", from, this.listViewColumnExSoftwareAction, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[status]", from, this.listViewColumnExSoftwareStatus, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[type]", from, this.listViewColumnExSoftwareType, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[modname]", from, this.listViewColumnExSoftwareModName, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[log]", from, this.listViewColumnExSoftwareLog, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[UserName]", from, this.listViewColumnExSoftwareUserName, ref this._sort_order_software_asc, ref this._sort_column_software_name) ||
					this.ValidateColumn("[cnx_state]", from, this.listViewColumnExSoftwareUserName, ref this._sort_order_software_asc, ref this._sort_column_software_name))
				{
					//
					this.ActivateDesactivateAlertsMonitoring();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		
		//******************************************************************
		private void propertyListViewDeviceAlerts_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Same header-to-column mapping for the device list.
			try
			{
				//
				ListViewColumnEx from = propertyListViewDeviceAlerts.Columns[e.Column];
				if (from == null)
				{
					return;
				}
	
				//
				if (this.ValidateColumn("[ltimestamp]",		from, this.listViewColumnExDeviceltimestamp,			ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[action]",			from, this.listViewColumnExDeviceAction,				ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[status]",			from, this.listViewColumnExDeviceStatus,				ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[source]",			from, this.listViewColumnExDeviceSource,				ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[Dest1]",			from, this.listViewColumnExDeviceDest1,					ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[Dest1]",			from, this.listViewColumnExDeviceDest2,					ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[Size]",			from, this.listViewColumnExDeviceSize,					ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[type]",			from, this.listViewColumnExDeviceType,					ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[ClassID]",		from, this.listViewColumnExDeviceClassID,				ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[EnrollmentState]",from, this.listViewColumnExDeviceEnrollmentState,       ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[OwnerName]",      from, this.listViewColumnExDeviceOwnerName,             ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[UserName]",		from, this.listViewColumnExDeviceUserName,				ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[rid]",			from, this.listViewColumnExDevicerid,					ref this._sort_order_device_asc, ref this._sort_column_device_name) ||
					this.ValidateColumn("[cnx_state]",		from, this.listViewColumnExDevicerid,					ref this._sort_order_device_asc, ref this._sort_column_device_name))
				{
					//
					this.ActivateDesactivateAlertsMonitoring();
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private int listViewColumnExLogTimeStamp_compareColumns(object obj1, object obj2)
		{
			// Orders rows by log date; a pair with a non-Log object counts as equal.
			Log log1 = obj1 as Log;
			Log log2 = obj2 as Log;
			if (log1 == null || log2 == null) 
			{
				return 0;
			}

			return log1.Date.Time.CompareTo(log2.Date.Time); 
		}

		//******************************************************************
		private LogFilterCollection Filters
		{
			get
			{
				// Filter collection of the checked type; null when there is no filter manager or
				// no type is checked.
				if (_FilterManager == null)
				{
					return null;
				}

				if (radioButtonSystem.Checked)
				{
					return _FilterManager.SystemFilters;
				}
				else if (radioButtonNetwork.Checked)
				{
					return _FilterManager.NetworkFilters;
				}
				else if (radioButtonSoftware.Checked)
				{
					return _FilterManager.SoftwareFilters;
				}
				else if (radioButtonDevice.Checked)
				{
					return _FilterManager.DeviceFilters;
				}

				return null;
			}
		}
		#endregion

		#region FilterHosts
		//******************************************************************
		private void filterManagerControl1_FilterChanged(object sender, EventArgs e)
		{
			try
			{
				// Host filters affect every type, so all lists are marked unloaded; device ID
				// filters only mark the device list. The change is then applied with a forced
				// count, when RealTime filter editing is on.
				if (sender is IdentificationFilterCollection)
				{
					InitFirstReview();
				}
				if (sender is DeviceIDFilterCollection)
				{
					_device_first_review = true;
				}

				UpdateFiltersAndRefresh(false);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void filterManagerControl1_ColorChanged(object sender, EventArgs e)
		{
			try
			{
				// A color change only recolors the lines already shown, with no new query.
				UpdateFiltersAndRefresh(true);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void radioButtonFilterEdition_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				// Wired to both filter-mode buttons; checking Edition returns early in
				// UpdateFiltersAndRefresh, and checking RealTime applies pending edits with a
				// forced count.
				UpdateFiltersAndRefresh(false);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void UpdateFilters()
		{
			// Pushes each working collection of filterManagerControl1 through Clone on its parent
			// collection; each pair has its own try, so one failure does not stop the others.
			try
			{
				//
				if (filterManagerControl1.Parents != null && filterManagerControl1.Filters != null)
				{
					try
					{
						filterManagerControl1.Parents.Clone(filterManagerControl1.Filters);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc);
					}
				}

				//
				if (filterManagerControl1.ParentIdentifications != null && filterManagerControl1.Identifications != null)
				{
					try
					{
						filterManagerControl1.ParentIdentifications.Clone(filterManagerControl1.Identifications);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc);
					}
				}

				//
				if (filterManagerControl1.ParentDeviceIDs != null && filterManagerControl1.DeviceIDs != null)
				{
					try
					{
						filterManagerControl1.ParentDeviceIDs.Clone(filterManagerControl1.DeviceIDs);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc);
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void UpdateFiltersAndRefresh(bool colorize_only)
		{
			// In Edition mode nothing is applied and edits wait until RealTime is checked again;
			// otherwise filters are saved and then either the shown rows are recolored
			// (colorize_only) or a count is forced, which also reloads the page.
			try
			{
				//
				if (!radioButtonFilterRealTime.Checked)
				{
					return;
				}

				//
				UpdateFilters();

				//
				if (colorize_only)
				{
					var lv = ListView;
					if (lv == propertyListViewSystemAlerts)
					{
						this.ColorizeSystemAlerts(propertyListViewSystemAlerts);
					}
					else if (lv == propertyListViewNetworkAlerts)
					{
						this.ColorizeNetworkAlerts(propertyListViewNetworkAlerts);
					}
					else if (lv == propertyListViewSoftwareAlerts)
					{
						this.ColorizeSoftwareAlerts(propertyListViewSoftwareAlerts);
					}
					else if (lv == propertyListViewDeviceAlerts)
					{
						this.ColorizeDeviceAlerts(propertyListViewDeviceAlerts);
					}
				}
				else
				{
					//Request count
					try
					{
						this.ActivateDesactivateCountMonitoring(true);
					}
					catch (Exception exc)
					{
						Logger.Instance.ShowException(exc);
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		#endregion

		//******************************************************************
		private void menuItemGotoRule_Click(object sender, EventArgs e)
		{
			try
			{
				// Same action as a double click: pops the rule of the selected log.
				this.propertyListView_DoubleClick(sender, e);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void menuItemCopyCell_Click(object sender, EventArgs e)
		{
			try
			{
				// Sends Ctrl+C to the focused control; the lists take it because
				// ActiveClipboardCopy is turned on in InitializeLayout.
				SendKeys.Send("^c");
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//********************************************************************
		private void panel1_Resize(object sender, EventArgs e)
		{
			// Uses this panel's width, not panel1's. Example: width 841 at 50 percent gives 420.5,
			// cast to 420; anything below 4 becomes 4.
			LogMonitoringMainPanel._splitterPosition = LogMonitoringMainPanel._splitterPercent * (this.Bounds.Width) / 100.0;

			if (LogMonitoringMainPanel._splitterPosition < _splitterMinPosition)
			{
				LogMonitoringMainPanel._splitterPosition = _splitterMinPosition;
			}

			this.splitterExInfo.SplitPosition = (int)LogMonitoringMainPanel._splitterPosition;
		}

		//******************************************************************
		private void _exportAlerts(IWin32Window sender, string filename)
		{
			// Runs inside the wait dialog; builds the same request as _RequestAlerts (page, cached
			// window, sort and filters of the list on screen) and hands the file name to
			// ExportAlert. A null name or no database connection ends it without output.
			try
			{
				if (filename == null)
				{
					return;
				}

				//
				if (!this.CheckDatabaseConnectivity())
				{
					return;
				}

				ThreadedRequest temp = new ThreadedRequest();
				temp.CountReceived   += new ThreadedRequest.CountReceivedHandler(this.CountReceived);
				temp.AlertsReceived  += new ThreadedRequest.AlertsReceivedHandler(this.AlertsReceived);
				
				//
				temp.NoPage = this._no_page;
				temp.NbPerPage = DalsaVio.VelraBex.Core.Instance.Configuration.AlertsPerPage;
				temp.Time0 = this._time_0;
				temp.Time1 = this._time_1;
				temp.HostsFilter = string.Empty;
				temp.HostsFilter = _FilterManager.IdentificationFilters.ToFilterString("OR", false);
				temp.DeviceIDsFilter = string.Empty;
				temp.DeviceIDsFilter = _FilterManager.DeviceIDFilters.ToFilterString("OR", false);

				if (this.radioButtonSystem.Checked)
				{
					temp.Type = eAlertType.System;
					temp.RealCount = this._real_count_system;
					temp.TableName = "vw_SystemLog";
					temp.SortColumnName  = this._sort_column_system_name;
					temp.SortOrderAsc    = this._sort_order_system_asc;
					temp.Filter = this._FilterManager.SystemFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonNetwork.Checked)
				{
					temp.Type = eAlertType.Network;
					temp.RealCount = this._real_count_network;
					temp.TableName = "vw_NetworkLog";
					temp.SortColumnName  = this._sort_column_network_name;
					temp.SortOrderAsc    = this._sort_order_network_asc;
					temp.Filter = this._FilterManager.NetworkFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonSoftware.Checked)
				{
					temp.Type = eAlertType.Software;
					temp.RealCount = this._real_count_software;
					temp.TableName = "vw_SoftwareLog";
					temp.SortColumnName  = this._sort_column_software_name;
					temp.SortOrderAsc    = this._sort_order_software_asc;
					temp.Filter = this._FilterManager.SoftwareFilters.ToFilterString("AND", false);
				}
				else if (this.radioButtonDevice.Checked)
				{
					temp.Type = eAlertType.Device;
					temp.RealCount = this._real_count_device;
					temp.TableName = "vw_MediaLog";
					temp.SortColumnName  = this._sort_column_device_name;
					temp.SortOrderAsc    = this._sort_order_device_asc;
					temp.Filter = this._FilterManager.DeviceFilters.ToFilterString("AND", false);
				}
				else
				{
					return;
				}
				
				//
				temp.ExportAlert(filename);
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}

		//******************************************************************
		private void menuItemTrustPolicy_Click(object sender, EventArgs e)
		{
			try
			{
				// The policy to edit comes from the menu item's Tag; each selected system log adds
				// its Source application to that policy's TrustedRules.
				MenuItem mnTemp = sender as MenuItem;

				if (mnTemp == null || this.ListView == null)
				{		
					return;
				}		

				skPolicy PolToEdit = mnTemp.Tag as skPolicy;
				if (PolToEdit == null)
				{
					return;
				}

				//
				foreach (ListViewLineEx lve in this.ListView.SelectedLines)
				{
					SystemLog log = lve.Tag as SystemLog;

					if (log != null)
					{
						//Appli
						string name = log.Source;
						// A leading '!' is stripped from the source; empty names and paths under
						// \device\ are skipped.
						if (name.StartsWith("!", StringComparison.InvariantCultureIgnoreCase))
						{
							name = name.Substring(1);
						}

						if (!string.IsNullOrEmpty(name) && !name.StartsWith ("\\device\\", StringComparison.InvariantCultureIgnoreCase))
						{
							TrustedApplication _tmpTApp = PolToEdit.TrustedRules.getRule(name) as TrustedApplication ;

							// A new TrustedApplication is added to the policy, in the default
							// group, only when AddTrustOnRule accepts the log; an existing rule
							// just receives the log.
							if (_tmpTApp == null)
							{
								_tmpTApp = new TrustedApplication ();
								_tmpTApp.ApplicationName.ApplicationRealFilename = name;

								if (TrustActionLog.AddTrustOnRule(_tmpTApp, log))
								{
									PolToEdit.TrustedRules.Add (_tmpTApp);
									_tmpTApp.GroupName = RuleGroup.DefaultGroupName;
								}
							}
							else
							{
								TrustActionLog.AddTrustOnRule(_tmpTApp, log);
							}
						}
					}
				}
			}
			catch (Exception exc)
			{
				Logger.Instance.ShowException(exc);
			}
		}
		private void contextMenu1_Popup(object sender, EventArgs e)
		{
		    try
		    {
                // Go to rule and Copy cell need exactly one selected line; Go to rule is also
                // disabled while the software list is on screen.
                var lv = ListView;
		        menuItemGotoRule.Enabled = lv != null && lv.SelectedLines.Count == 1;
                

                menuItemCopyCell.Enabled = menuItemGotoRule.Enabled; 
		        if (radioButtonSoftware.Checked)
		        {
                    menuItemGotoRule.Enabled = false;
		        }
		    }
		    catch (Exception exc)
		    {
		        Logger.Instance.ShowException(exc);
		    }
		}

        private void toolBarExButtonAdvanced_Click(object sender, EventArgs e)
        {
            // The icon index is the mode state: AdvancedMode is read before the flip to choose the
            // new icon and after it to store the new mode in the current radio button's Tag.
            // Example: icon 190 becomes 191, Tag becomes true, and the extra columns show.
            if (!(sender is ToolBarExButton))
            {
                return;
            }

            //
            toolBarExButtonAdvanced.ImageIndex = AdvancedMode ? 190 : 191;
            _currentRb.Tag = AdvancedMode;

            //
            this.SetColumnVisibility(AdvancedMode);
        }

        #region Column Visibility management
	    private void SetColumnVisibility(bool visible)
	    {
	        // Only columns of the list on screen change, between BeginInit and EndInit; the other
	        // lists keep their own visibility.
	        if (_columnsToHide == null)
	        {
	            return;
	        }

            //
	        this.ListView.BeginInit();
            foreach (ListViewColumnEx column in this.ListView.Columns)
	        {
	            if (_columnsToHide.Contains(column))
	            {
	                column.Visible = visible;
	            }
	        }
            this.ListView.EndInit();
	    }

	    private bool AdvancedMode
	    {
	        // True when the advanced icon, index 191, is shown.
	        get { return toolBarExButtonAdvanced.ImageIndex == 191; }
	    }
	    #endregion

        private string[] GetProtocolName(NetworkLog netLog)
        {
            // Returns two names, one from Proto1 through OverEthernetList and one from Proto2
            // through OverIpList; any part that cannot be resolved becomes '-'.
            string[] protocols = new string[2];

            if(netLog.Proto1.StartsWith("0x"))
            {
                try
                {
                    // The hex text is parsed as a 16-bit value. Example: '0x1A' gives 26; bad text
                    // or values above 0xFFFF throw and are swallowed.
                    ushort hextoUint = Convert.ToUInt16(netLog.Proto1,16);
                    object networks = NetworkService.OverEthernetList[hextoUint];
                    if (networks != null)
                    {
                        string [] protoName = networks.ToString().Split('/');
                        // A name with exactly one '/' keeps its second part, otherwise the whole
                        // name is used. Example: 'A/B' gives 'B'.
                        if(protoName != null && protoName.Length == 2)
                        {
                            protocols[0] = protoName[1];
                        }
                        else
                        {
                            protocols[0] = networks.ToString();
                        }
                    }
                }
                catch{}
            }

            // For the FW_MAC action Proto2 is not looked up and stays '-'.
            if(netLog.Action != "FW_MAC" && netLog.Proto2.StartsWith("0x"))
            {
                try
                {
                    ushort hextoUint = Convert.ToUInt16(netLog.Proto2,16);
                    object networks = NetworkService.OverIpList[hextoUint];
                    if (networks != null)
                    {
                        string [] protoName = networks.ToString().Split('/');
                        if(protoName != null && protoName.Length > 0)
                        {
                            // Here the part before the first '/' is kept. Example: 'A/B' gives
                            // 'A'.
                            protocols[1] = protoName[0];
                        }
                        else
                        {
                            protocols[1] = networks.ToString();
                        }
                    }
                }
                catch{}
            }

            if(string.IsNullOrEmpty(protocols[0]))
            {
                protocols[0] = "-";
            }

            if(string.IsNullOrEmpty(protocols[1]))
            {
                protocols[1] = "-";
            }

            return protocols;
        }

		#endregion
    }
}
