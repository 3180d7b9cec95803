/*
 * Shows software-type logs in the shared log monitoring panel by supplying software-specific
 * columns, row construction, filter tests and monitoring parameters to the LogMonitoringPanel
 * base. The constructor fixes the request to EAlertType.Software and builds the thirteen columns
 * in InitializeComponent. DalsavioLoadComponent then labels the columns, maps them to sort fields,
 * restores their saved layout and fills the filter combo box. CreateLine turns each log into a row
 * whose cells follow the column order, and AddUniqueIdentificationFilter adds a host or directory
 * filter under the root operator.
 */
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
public class SoftwareLogMonitoringPanel : DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI.LogMonitoringPanel
{
	private DalsaVio._Controls.ListViewColumnEx _colSoftwareTimeStamp;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareUserName;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareAction;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareStatus;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareType;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareLog;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareAgentMode;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareIP;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareHostname;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareAD;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareDescription;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareModName;

	private DalsaVio._Controls.ListViewColumnEx _colSoftwareHostId;

	public override Type GetInfoType
	{
		get
		{
			return typeof(ESoftwareInfo);
		}
	}

	/// <summary>
	/// InitializeComponent must run before DalsavioLoadComponent, because the latter reads each
	/// column's AbsoluteIndex and sets its text, which needs the column objects created and added
	/// to _plLogs.
	/// </summary>
	public SoftwareLogMonitoringPanel()
	{
		_LogRequest = new LogRequests(EAlertType.Software);
		InitializeComponent();
		DalsavioLoadComponent();
	}

	/// <summary>
	/// Builds a fresh map from each column's AbsoluteIndex to a bracketed field name, and
	/// Description gets no entry. Dictionary.Add throws on a repeated key, so the indices must be
	/// distinct.
	/// </summary>
	protected void InitSortColumnNames()
	{
		_sortColumnNames = new Dictionary<int, string>();
		_sortColumnNames.Add(_colSoftwareTimeStamp.AbsoluteIndex, "[ltimestamp]");
		_sortColumnNames.Add(_colSoftwareIP.AbsoluteIndex, "[IP]");
		_sortColumnNames.Add(_colSoftwareHostname.AbsoluteIndex, "[HostName]");
		_sortColumnNames.Add(_colSoftwareAD.AbsoluteIndex, "[LDAP]");
		_sortColumnNames.Add(_colSoftwareHostId.AbsoluteIndex, "[HostId]");
		_sortColumnNames.Add(_colSoftwareUserName.AbsoluteIndex, "[UserName]");
		_sortColumnNames.Add(_colSoftwareAction.AbsoluteIndex, "[action]");
		_sortColumnNames.Add(_colSoftwareStatus.AbsoluteIndex, "[status]");
		_sortColumnNames.Add(_colSoftwareType.AbsoluteIndex, "[type]");
		_sortColumnNames.Add(_colSoftwareLog.AbsoluteIndex, "[log]");
		_sortColumnNames.Add(_colSoftwareAgentMode.AbsoluteIndex, "[cnx_state]");
		_sortColumnNames.Add(_colSoftwareModName.AbsoluteIndex, "[modname]");
	}

	protected void DalsavioLoadComponent()
	{
		InitSortColumnNames();
		// Removes the go-to-rule entry from the logs context menu for this panel only.
		_cmpLogs.MenuItems.Remove(miGotoRule);
		_colSoftwareTimeStamp.Text = Messages.GetString("__g_column_date__", true);
		_colSoftwareDescription.Text = Messages.GetString("__g_column_description__", true);
		_colSoftwareAction.Text = FilterTest.MonitoringLabels(ESoftwareInfo.Action);
		_colSoftwareAD.Text = FilterTest.MonitoringLabels(ESoftwareInfo.AD);
		_colSoftwareHostname.Text = FilterTest.MonitoringLabels(ESoftwareInfo.HostName);
		_colSoftwareIP.Text = FilterTest.MonitoringLabels(ESoftwareInfo.IP);
		_colSoftwareHostId.Text = FilterTest.MonitoringLabels(ESoftwareInfo.HostId);
		_colSoftwareLog.Text = FilterTest.MonitoringLabels(ESoftwareInfo.Log);
		_colSoftwareAgentMode.Text = FilterTest.MonitoringLabels(ESoftwareInfo.LogMode);
		_colSoftwareStatus.Text = FilterTest.MonitoringLabels(ESoftwareInfo.Status);
		_colSoftwareType.Text = FilterTest.MonitoringLabels(ESoftwareInfo.Type);
		_colSoftwareUserName.Text = FilterTest.MonitoringLabels(ESoftwareInfo.UserName);
		_colSoftwareModName.Text = FilterTest.MonitoringLabels(ESoftwareInfo.ModName);
		// AD and HostId start hidden, and this is set before the stored layout is loaded.
		_colSoftwareAD.Visible = false;
		_colSoftwareHostId.Visible = false;
		// The key is assigned before LoadSingleConfiguration receives this same column collection,
		// and the collection is then registered in Core's LayoutTable.
		_plLogs.Columns.Key = Core.Instance.GetKey(this, _plLogs);
		XmlUtils.LoadSingleConfiguration(_plLogs.Columns, Core.Instance.XmlcoreConfiguration);
		Core.Instance.LayoutTable.Add(_plLogs.Columns);
		// Ties the LogMode and Type info fields to the enum types ECnxStates and ELogSender. The
		// combo box is filled from ESoftwareInfo with null where the system panel passes an
		// exclusion list.
		_enumFieldInfos.Add(ESoftwareInfo.LogMode, typeof(ECnxStates));
		_enumFieldInfos.Add(ESoftwareInfo.Type, typeof(ELogSender));
		FillComboBox(_cbFilterInfo, typeof(ESoftwareInfo), null);
	}

	protected override MonitoringParameters GetMonitoringParameter()
	{
		return Core.Instance.MonitoringConfig.SoftwareLogsMonitoringParameters;
	}

	protected override void CreateLine(Log log)
	{
		SoftwareLog softwareLog = log as SoftwareLog;
		// The row carries the log itself, and its background brush is chosen from the log's action
		// and status.
		ListViewLineEx lineEx = new ListViewLineEx(8, _plLogs.Lines, softwareLog);
		lineEx.BackGroundBrush = LogEvents.ResolveLogColor(log.Action, log.Status);
		// The thirteen cells are in the same order as the thirteen columns added in
		// InitializeComponent, for example LogType sits where the Type column is and
		// ShortDescription where Description is. A new field needs a column and a cell at matching
		// positions.
		lineEx.Items.AddRange(new ListViewItemEx[13]
		{
			new ListViewItemEx("Date", eItemInfo.Text, edit: false),
			new ListViewItemEx("IP", eItemInfo.Text, edit: false),
			new ListViewItemEx("HostName", eItemInfo.Text, edit: false),
			new ListViewItemEx("AD", eItemInfo.Text, edit: false),
			new ListViewItemEx("HostId", eItemInfo.Text, edit: false),
			new ListViewItemEx("LogType", eItemInfo.Text, edit: false),
			new ListViewItemEx("LogMode", eItemInfo.Text, edit: false),
			new ListViewItemEx("UserName", eItemInfo.Text, edit: false),
			new ListViewItemEx("ShortDescription", eItemInfo.Text, edit: false),
			new ListViewItemEx("Action", eItemInfo.Text, edit: false),
			new ListViewItemEx("Status", eItemInfo.Text, edit: false),
			new ListViewItemEx("Log", eItemInfo.Text, edit: false),
			new ListViewItemEx("ModName", eItemInfo.Text, edit: false)
		});
	}

	/// <summary>
	/// One overload leaves Info at its default, and the other casts the passed enum to
	/// ESoftwareInfo, so it expects a value of that enum.
	/// </summary>
	protected override FilterTest CreateFilterTest()
	{
		return new SoftwareFilterTest();
	}

	protected override FilterTest CreateFilterTest(Enum info)
	{
		return new SoftwareFilterTest
		{
			Info = (ESoftwareInfo)info
		};
	}

	/// <summary>
	/// A null or empty name adds nothing. Existing filters only trigger a warning, and the new item
	/// is still appended. isServer is checked first: a server name becomes HostName EQUALS, a
	/// container becomes AD LIKE, and anything else becomes AD EQUALS.
	/// </summary>
	public override void AddUniqueIdentificationFilter(string filteredName, bool isServer, bool isContainer)
	{
		if (!string.IsNullOrEmpty(filteredName))
		{
			if (_filterItems.Count > 0)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_already_filtered__", true), eMessageSeverity.Warning);
			}
			if (isServer)
			{
				AddFilterItem(_RootFilterOperator, ESoftwareInfo.HostName, EComparison.EQUALS, filteredName);
			}
			else if (isContainer)
			{
				AddFilterItem(_RootFilterOperator, ESoftwareInfo.AD, EComparison.LIKE, filteredName);
			}
			else
			{
				AddFilterItem(_RootFilterOperator, ESoftwareInfo.AD, EComparison.EQUALS, filteredName);
			}
		}
	}

	/// <summary>
	/// The AddRange order sets the default column order that CreateLine's cells follow. Timestamp
	/// is 120 wide, description is 400, and the rest are 100, all set between
	/// BeginInit/SuspendLayout and EndInit/ResumeLayout.
	/// </summary>
	private void InitializeComponent()
	{
		this._colSoftwareTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareUserName = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareAction = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareStatus = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareType = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareLog = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareAgentMode = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareIP = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareHostname = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareAD = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareDescription = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareModName = new DalsaVio._Controls.ListViewColumnEx();
		this._colSoftwareHostId = new DalsaVio._Controls.ListViewColumnEx();
		((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
		base.SuspendLayout();
		this._plLogs.AutoResizeLastColumn = false;
		this._plLogs.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[13]
		{
			this._colSoftwareTimeStamp,
			this._colSoftwareIP,
			this._colSoftwareHostname,
			this._colSoftwareAD,
			this._colSoftwareHostId,
			this._colSoftwareType,
			this._colSoftwareAgentMode,
			this._colSoftwareUserName,
			this._colSoftwareDescription,
			this._colSoftwareAction,
			this._colSoftwareStatus,
			this._colSoftwareLog,
			this._colSoftwareModName
		});
		this._plLogs.Size = new System.Drawing.Size(829, 172);
		this._plLogs.DraggableColumns = true;
		this._colSoftwareTimeStamp.Width = 120;
		this._colSoftwareUserName.Width = 100;
		this._colSoftwareAction.Width = 100;
		this._colSoftwareStatus.Width = 100;
		this._colSoftwareType.Width = 100;
		this._colSoftwareLog.Width = 100;
		this._colSoftwareAgentMode.Width = 100;
		this._colSoftwareIP.Width = 100;
		this._colSoftwareHostname.Width = 100;
		this._colSoftwareAD.Width = 100;
		this._colSoftwareDescription.Width = 400;
		this._colSoftwareModName.Width = 100;
		this._colSoftwareHostId.Width = 100;
		base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		base.Name = "SoftwareLogMonitoringPanel";
		((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
}
