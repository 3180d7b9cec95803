/*
 * Shows system-type logs in the shared log monitoring panel, supplying seventeen columns, row
 * construction, SystemFilterTest instances and the system monitoring parameters to the
 * LogMonitoringPanel base. Construction runs in a fixed order: the request is set to
 * EAlertType.System, and InitializeComponent creates and adds the columns. DalsavioLoadComponent
 * then labels them, builds the sort map, restores the saved layout and fills the filter combo box.
 * Unlike the software panel, it keeps the go-to-rule menu entry and passes _excludedInfos when
 * filling the combo box.
 */
using DalsaVio;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
public class SystemLogMonitoringPanel : DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI.LogMonitoringPanel
{
	private DalsaVio._Controls.ListViewColumnEx _colSystemDestination;

	private DalsaVio._Controls.ListViewColumnEx _colSystemTimeStamp;

	private DalsaVio._Controls.ListViewColumnEx _colSystemIP;

	private DalsaVio._Controls.ListViewColumnEx _colSystemHostname;

	private DalsaVio._Controls.ListViewColumnEx _colSystemAD;

	private DalsaVio._Controls.ListViewColumnEx _colSystemLogMode;

	private DalsaVio._Controls.ListViewColumnEx _colSystemAction;

	private DalsaVio._Controls.ListViewColumnEx _colSystemStatus;

	private DalsaVio._Controls.ListViewColumnEx _colSystemSourcePath;

	private DalsaVio._Controls.ListViewColumnEx _colSystemDescription;

	private DalsaVio._Controls.ListViewColumnEx _colSystemUserName;

	private DalsaVio._Controls.ListViewColumnEx _colSystemSourceMd5;

	private DalsaVio._Controls.ListViewColumnEx _colSystemSourceIssuer;

	private DalsaVio._Controls.ListViewColumnEx _colSystemSourceSha1;

	private DalsaVio._Controls.ListViewColumnEx _colSystemOption;

	private DalsaVio._Controls.ListViewColumnEx _colSystemRid;

	private DalsaVio._Controls.ListViewColumnEx _colSystemHostId;

	public override Type GetInfoType
	{
		get
		{
			return typeof(ESystemInfo);
		}
	}

	/// <summary>
	/// InitializeComponent has to come before DalsavioLoadComponent, whose sort map and labels read
	/// the columns it creates.
	/// </summary>
	public SystemLogMonitoringPanel()
	{
		_LogRequest = new LogRequests(EAlertType.System);
		InitializeComponent();
		DalsavioLoadComponent();
	}

	/// <summary>
	/// Maps each column's AbsoluteIndex to a field name. SourcePath, SourceMd5, SourceSha1 and
	/// SourceIssuer all map to "[source]", so any of them yields the same sort field name. UserName
	/// and Description have no entry. Keys must be distinct or Add throws.
	/// </summary>
	protected void InitSortColumnNames()
	{
		_sortColumnNames = new Dictionary<int, string>();
		_sortColumnNames.Add(_colSystemTimeStamp.AbsoluteIndex, "[ltimestamp]");
		_sortColumnNames.Add(_colSystemIP.AbsoluteIndex, "[IP]");
		_sortColumnNames.Add(_colSystemHostname.AbsoluteIndex, "[HostName]");
		_sortColumnNames.Add(_colSystemAD.AbsoluteIndex, "[LDAP]");
		_sortColumnNames.Add(_colSystemHostId.AbsoluteIndex, "[HostId]");
		_sortColumnNames.Add(_colSystemLogMode.AbsoluteIndex, "[cnx_state]");
		_sortColumnNames.Add(_colSystemAction.AbsoluteIndex, "[action]");
		_sortColumnNames.Add(_colSystemStatus.AbsoluteIndex, "[status]");
		_sortColumnNames.Add(_colSystemSourcePath.AbsoluteIndex, "[source]");
		_sortColumnNames.Add(_colSystemSourceMd5.AbsoluteIndex, "[source]");
		_sortColumnNames.Add(_colSystemSourceSha1.AbsoluteIndex, "[source]");
		_sortColumnNames.Add(_colSystemSourceIssuer.AbsoluteIndex, "[source]");
		_sortColumnNames.Add(_colSystemDestination.AbsoluteIndex, "[dest]");
		_sortColumnNames.Add(_colSystemOption.AbsoluteIndex, "[option]");
		_sortColumnNames.Add(_colSystemRid.AbsoluteIndex, "[rid]");
	}

	protected void DalsavioLoadComponent()
	{
		InitSortColumnNames();
		// Date and description labels come from localized messages, and every other column's label
		// comes from FilterTest.MonitoringLabels.
		_colSystemTimeStamp.Text = Messages.GetString("__g_column_date__", true);
		_colSystemDescription.Text = Messages.GetString("__g_column_description__", true);
		_colSystemAction.Text = FilterTest.MonitoringLabels(ESystemInfo.Action);
		_colSystemStatus.Text = FilterTest.MonitoringLabels(ESystemInfo.Status);
		_colSystemSourcePath.Text = FilterTest.MonitoringLabels(ESystemInfo.SourcePath);
		_colSystemSourceMd5.Text = FilterTest.MonitoringLabels(ESystemInfo.SourceMd5);
		_colSystemSourceSha1.Text = FilterTest.MonitoringLabels(ESystemInfo.SourceSHA1);
		_colSystemSourceIssuer.Text = FilterTest.MonitoringLabels(ESystemInfo.SourceIssuer);
		_colSystemDestination.Text = FilterTest.MonitoringLabels(ESystemInfo.Destination);
		_colSystemOption.Text = FilterTest.MonitoringLabels(ESystemInfo.Option);
		_colSystemRid.Text = FilterTest.MonitoringLabels(ESystemInfo.Rid);
		_colSystemUserName.Text = FilterTest.MonitoringLabels(ESystemInfo.UserName);
		_colSystemLogMode.Text = FilterTest.MonitoringLabels(ESystemInfo.LogMode);
		_colSystemIP.Text = FilterTest.MonitoringLabels(ESystemInfo.IP);
		_colSystemHostname.Text = FilterTest.MonitoringLabels(ESystemInfo.HostName);
		_colSystemAD.Text = FilterTest.MonitoringLabels(ESystemInfo.AD);
		_colSystemHostId.Text = FilterTest.MonitoringLabels(ESystemInfo.HostId);
		// AD and HostId begin hidden. The column key is set before the saved configuration is
		// loaded into the same collection, which is then registered in Core's LayoutTable.
		_colSystemAD.Visible = false;
		_colSystemHostId.Visible = false;
		_plLogs.Columns.Key = Core.Instance.GetKey(this, _plLogs);
		XmlUtils.LoadSingleConfiguration(_plLogs.Columns, Core.Instance.XmlcoreConfiguration);
		Core.Instance.LayoutTable.Add(_plLogs.Columns);
		// Only LogMode is tied to an enum type here, and the combo box is filled from ESystemInfo
		// minus _excludedInfos.
		_enumFieldInfos.Add(ESystemInfo.LogMode, typeof(ECnxStates));
		FillComboBox(_cbFilterInfo, typeof(ESystemInfo), _excludedInfos);
	}

	protected override MonitoringParameters GetMonitoringParameter()
	{
		return Core.Instance.MonitoringConfig.SystemLogsMonitoringParameters;
	}

	protected override void CreateLine(Log log)
	{
		// Builds the row inline, with the log as its data and a background brush chosen from the
		// log's action and status. The seventeen cells follow the column order from
		// InitializeComponent, with the four source cells grouped after Status, so keep both lists
		// in step when adding a field.
		SystemLog systemLog = log as SystemLog;
		new ListViewLineEx(14, _plLogs.Lines, systemLog)
		{
			BackGroundBrush = LogEvents.ResolveLogColor(log.Action, log.Status)
		}.Items.AddRange(new ListViewItemEx[17]
		{
			new ListViewItemEx("Date", eItemInfo.Text, edit: false),
			new ListViewItemEx("IP", eItemInfo.Text, edit: false),
			new ListViewItemEx("HostName", eItemInfo.Text, edit: false),
			new ListViewItemEx("AD", eItemInfo.Text, edit: false),
			new ListViewItemEx("HostId", eItemInfo.Text, edit: false),
			new ListViewItemEx("UserName", eItemInfo.Text, edit: false),
			new ListViewItemEx("LogMode", eItemInfo.Text, edit: false),
			new ListViewItemEx("ShortDescription", eItemInfo.Text, edit: false),
			new ListViewItemEx("Action", eItemInfo.Text, edit: false),
			new ListViewItemEx("Status", eItemInfo.Text, edit: false),
			new ListViewItemEx("SourcePath", eItemInfo.Text, edit: false),
			new ListViewItemEx("SourceMD5", eItemInfo.Text, edit: false),
			new ListViewItemEx("SourceSHA1", eItemInfo.Text, edit: false),
			new ListViewItemEx("SourceIssuer", eItemInfo.Text, edit: false),
			new ListViewItemEx("Destination", eItemInfo.Text, edit: false),
			new ListViewItemEx("Option", eItemInfo.Text, edit: false),
			new ListViewItemEx("Rid", eItemInfo.Text, edit: false)
		});
	}

	protected override FilterTest CreateFilterTest()
	{
		return new SystemFilterTest();
	}

	/// <summary>
	/// The parameterless overload leaves Info at its default, and this one casts the given enum to
	/// ESystemInfo, so it expects a value of that enum.
	/// </summary>
	protected override FilterTest CreateFilterTest(Enum info)
	{
		return new SystemFilterTest
		{
			Info = (ESystemInfo)info
		};
	}

	/// <summary>
	/// A null or empty name adds nothing. Existing filters only trigger a warning, and the new item
	/// is still appended. isServer is checked first: server names match HostName exactly,
	/// containers match AD with LIKE, and other names match AD exactly.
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
				AddFilterItem(_RootFilterOperator, ESystemInfo.HostName, EComparison.EQUALS, filteredName);
			}
			else if (isContainer)
			{
				AddFilterItem(_RootFilterOperator, ESystemInfo.AD, EComparison.LIKE, filteredName);
			}
			else
			{
				AddFilterItem(_RootFilterOperator, ESystemInfo.AD, EComparison.EQUALS, filteredName);
			}
		}
	}

	/// <summary>
	/// The AddRange order sets the default left-to-right layout and the cell order CreateLine must
	/// match. Rid is narrowest at 40, description is 300, timestamp is 120, and the rest are 100.
	/// </summary>
	private void InitializeComponent()
	{
		this._colSystemDestination = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemSourcePath = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemLogMode = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemStatus = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemAction = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemHostname = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemIP = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemAD = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemDescription = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemUserName = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemSourceMd5 = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemSourceIssuer = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemSourceSha1 = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemOption = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemRid = new DalsaVio._Controls.ListViewColumnEx();
		this._colSystemHostId = new DalsaVio._Controls.ListViewColumnEx();
		((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
		base.SuspendLayout();
		this._plLogs.AutoResizeLastColumn = false;
		this._plLogs.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[17]
		{
			this._colSystemTimeStamp,
			this._colSystemIP,
			this._colSystemHostname,
			this._colSystemAD,
			this._colSystemHostId,
			this._colSystemUserName,
			this._colSystemLogMode,
			this._colSystemDescription,
			this._colSystemAction,
			this._colSystemStatus,
			this._colSystemSourcePath,
			this._colSystemSourceMd5,
			this._colSystemSourceSha1,
			this._colSystemSourceIssuer,
			this._colSystemDestination,
			this._colSystemOption,
			this._colSystemRid
		});
		this._plLogs.Size = new System.Drawing.Size(829, 172);
		this._plLogs.DraggableColumns = true;
		this._colSystemDestination.Width = 100;
		this._colSystemSourcePath.Width = 100;
		this._colSystemLogMode.Width = 100;
		this._colSystemStatus.Width = 100;
		this._colSystemTimeStamp.Width = 120;
		this._colSystemAction.Width = 100;
		this._colSystemHostname.Width = 100;
		this._colSystemIP.Width = 100;
		this._colSystemAD.Width = 100;
		this._colSystemDescription.Width = 300;
		this._colSystemUserName.Width = 100;
		this._colSystemSourceMd5.Width = 100;
		this._colSystemSourceIssuer.Width = 100;
		this._colSystemSourceSha1.Width = 100;
		this._colSystemOption.Width = 100;
		this._colSystemRid.Width = 40;
		this._colSystemHostId.Width = 100;
		base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
		base.Name = "SystemLogMonitoringPanel";
		((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
		base.ResumeLayout(false);
		base.PerformLayout();
	}
}
}
