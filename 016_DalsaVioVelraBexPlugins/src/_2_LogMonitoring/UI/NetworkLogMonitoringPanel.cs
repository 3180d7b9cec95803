/*
 * Displays network alert logs in a list view with localized, sortable columns, and builds filters
 * over network log fields. The constructor sets the network log request and builds the designer
 * columns, then DalsavioLoadComponent uses those columns for sort keys, captions, saved layout and
 * the filter combo. Overrides supply a row for each log, network filter tests and the network
 * monitoring parameters. AddUniqueIdentificationFilter adds one root filter on the host name or
 * the AD field.
 */
using System;
using System.Collections.Generic;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
	public class NetworkLogMonitoringPanel : LogMonitoringPanel
	{
		/// <summary>
		/// One column object for each network log field; InitializeComponent creates them and adds
		/// them to _plLogs.
		/// </summary>
		private ListViewColumnEx _colNetworkTimeStamp;
		private ListViewColumnEx _colNetworkUserName;
		private ListViewColumnEx _colNetworkAction;
		private ListViewColumnEx _colNetworkStatus;
		private ListViewColumnEx _colNetworkIpDst;
		private ListViewColumnEx _colNetworkMetadata;
		private ListViewColumnEx _colNetworkAgentMode;
		private ListViewColumnEx _colNetworkIP;
		private ListViewColumnEx _colNetworkHostname;
		private ListViewColumnEx _colNetworkAD;
		private ListViewColumnEx _colNetworkDescription;
		private ListViewColumnEx _colNetworkIpSrc;
		private ListViewColumnEx _colNetworkProto1;
		private ListViewColumnEx _colNetworkProto2;
		private ListViewColumnEx _colNetworkCode;
		private ListViewColumnEx _colNetworkRid;
		private ListViewColumnEx _colNetworkHostId;

		public override Type GetInfoType => typeof(ENetworkInfo);

		/// <summary>
		/// The request must be set and the designer columns built before DalsavioLoadComponent,
		/// which reads both.
		/// </summary>
		public NetworkLogMonitoringPanel() : base()
		{
			_LogRequest = new LogRequests(EAlertType.Network);

			InitializeComponent();

			DalsavioLoadComponent();
		}

		/// <summary>
		/// Keys each sort expression by the column's AbsoluteIndex, so InitializeComponent must
		/// have run first. Dictionary.Add throws if two columns report the same index. Columns with
		/// no entry, such as the description column, get no sort expression here.
		/// </summary>
		protected void InitSortColumnNames()
		{
			_sortColumnNames = new Dictionary<int, string>();

			_sortColumnNames.Add(_colNetworkTimeStamp.AbsoluteIndex, "[ltimestamp]");
			_sortColumnNames.Add(_colNetworkIP.AbsoluteIndex, "[IP]");
			_sortColumnNames.Add(_colNetworkHostname.AbsoluteIndex, "[HostName]");
			_sortColumnNames.Add(_colNetworkAD.AbsoluteIndex, "[LDAP]");
			_sortColumnNames.Add(_colNetworkHostId.AbsoluteIndex, "[HostId]");
			_sortColumnNames.Add(_colNetworkUserName.AbsoluteIndex, "[UserName]");
			_sortColumnNames.Add(_colNetworkAction.AbsoluteIndex, "[action]");
			_sortColumnNames.Add(_colNetworkStatus.AbsoluteIndex, "[status]");
			_sortColumnNames.Add(_colNetworkIpDst.AbsoluteIndex, "[ipdst]");
			_sortColumnNames.Add(_colNetworkIpSrc.AbsoluteIndex, "[ipsrc]");
			_sortColumnNames.Add(_colNetworkCode.AbsoluteIndex, "[code]");
			_sortColumnNames.Add(_colNetworkProto1.AbsoluteIndex, "[proto1]");
			_sortColumnNames.Add(_colNetworkProto2.AbsoluteIndex, "[proto2]");
			_sortColumnNames.Add(_colNetworkMetadata.AbsoluteIndex, "[metadata]");
			_sortColumnNames.Add(_colNetworkAgentMode.AbsoluteIndex, "[cnx_state]");
			_sortColumnNames.Add(_colNetworkRid.AbsoluteIndex, "[rid]");
		}

		protected void DalsavioLoadComponent()
		{
			InitSortColumnNames();

			// Internationalization
			_colNetworkTimeStamp.Text = Messages.GetString("__g_column_date__", true);
			_colNetworkDescription.Text = Messages.GetString("__g_column_description__", true);

			_colNetworkAction.Text = FilterTest.MonitoringLabels(ENetworkInfo.Action);
			_colNetworkAD.Text = FilterTest.MonitoringLabels(ENetworkInfo.AD);
			_colNetworkHostname.Text = FilterTest.MonitoringLabels(ENetworkInfo.HostName);
			_colNetworkIP.Text = FilterTest.MonitoringLabels(ENetworkInfo.IP);
			_colNetworkHostId.Text = FilterTest.MonitoringLabels(ENetworkInfo.HostId);
			_colNetworkMetadata.Text = FilterTest.MonitoringLabels(ENetworkInfo.Metadata);
			_colNetworkAgentMode.Text = FilterTest.MonitoringLabels(ENetworkInfo.LogMode);
			_colNetworkStatus.Text = FilterTest.MonitoringLabels(ENetworkInfo.Status);
			_colNetworkIpDst.Text = FilterTest.MonitoringLabels(ENetworkInfo.IpDst);
			_colNetworkIpSrc.Text = FilterTest.MonitoringLabels(ENetworkInfo.IpSrc);
			_colNetworkIpDst.Text = FilterTest.MonitoringLabels(ENetworkInfo.IpDst);
			_colNetworkCode.Text = FilterTest.MonitoringLabels(ENetworkInfo.Code);
			_colNetworkProto1.Text = FilterTest.MonitoringLabels(ENetworkInfo.Proto1);
			_colNetworkProto2.Text = FilterTest.MonitoringLabels(ENetworkInfo.Proto2);
			_colNetworkRid.Text = FilterTest.MonitoringLabels(ENetworkInfo.Rid);
			_colNetworkUserName.Text = FilterTest.MonitoringLabels(ENetworkInfo.UserName);

			// AD and HostId start hidden. This is set before the saved column configuration is
			// loaded below.
			_colNetworkAD.Visible = false;
			_colNetworkHostId.Visible = false;

			// Gestion de la configuration
			_plLogs.Columns.Key = Core.Instance.GetKey(this, _plLogs);

			XmlUtils.LoadSingleConfiguration(_plLogs.Columns, Core.Instance.XmlcoreConfiguration);

			// Registers the column collection in the shared layout table held by Core.Instance.
			Core.Instance.LayoutTable.Add(_plLogs.Columns);
			// Marks the LogMode field as taking its values from ECnxStates, in the same table of
			// enum-valued fields that the filter code reads.
			_enumFieldInfos.Add(ENetworkInfo.LogMode, typeof(ECnxStates));

			// Fill filter list control.
			FillComboBox(_cbFilterInfo, typeof(ENetworkInfo), _excludedInfos);
		}

		protected override MonitoringParameters GetMonitoringParameter()
		{
			return Core.Instance.MonitoringConfig.NetworkLogsMonitoringParameters;
		}

		protected override void CreateLine(Log log)
		{
			var networkLog = log as NetworkLog;

			// The row's background is chosen from the log's Action and Status values.
			var lvl = new ListViewLineEx(8, _plLogs.Lines, networkLog)
			{
				BackGroundBrush = LogEvents.ResolveLogColor(log.Action, log.Status)
			};

			// There are 17 items, in the same order as the 17 columns added to _plLogs in
			// InitializeComponent (Date, IP, HostName and so on). A change to one list must be
			// matched in the other.
			lvl.Items.AddRange(new[]
			{
				new ListViewItemEx("Date", eItemInfo.Text, false),
				new ListViewItemEx("IP", eItemInfo.Text, false),
				new ListViewItemEx("HostName", eItemInfo.Text, false),
				new ListViewItemEx("AD", eItemInfo.Text, false),
				new ListViewItemEx("HostId", eItemInfo.Text, false),
				new ListViewItemEx("LogMode", eItemInfo.Text, false),
				new ListViewItemEx("UserName", eItemInfo.Text, false),
				new ListViewItemEx("ShortDescription", eItemInfo.Text, false),
				new ListViewItemEx("Action", eItemInfo.Text, false),
				new ListViewItemEx("Status", eItemInfo.Text, false),
				new ListViewItemEx("Metadata", eItemInfo.Text, false),
				new ListViewItemEx("IPDst", eItemInfo.Text, false),
				new ListViewItemEx("IPSrc", eItemInfo.Text, false),
				new ListViewItemEx("Code", eItemInfo.Text, false),
				new ListViewItemEx("Proto1", eItemInfo.Text, false),
				new ListViewItemEx("Proto2", eItemInfo.Text, false),
				new ListViewItemEx("Rid", eItemInfo.Text, false)
			});
		}

		protected override FilterTest CreateFilterTest()
		{
			return new NetworkFilterTest();
		}

		protected override FilterTest CreateFilterTest(Enum info)
		{
			// The cast throws InvalidCastException if info is not an ENetworkInfo value.
			return new NetworkFilterTest { Info = (ENetworkInfo)info };
		}

		public override void AddUniqueIdentificationFilter(string filteredName, bool isServer, bool isContainer)
		{
			// A null or empty name adds no filter and shows no message.
			if (string.IsNullOrEmpty(filteredName))
			{
				return;
			}

			// An existing filter only triggers a warning message. The new filter is still added
			// next to it under the root operator.
			if (_filterItems.Count > 0)
			{
				Logger.Instance.LogUserMessage(Messages.GetString("__g_already_filtered__", true), eMessageSeverity.Warning);
			}

			// Server filters compare the host name; otherwise the AD field is used, by containment
			// for a container and by equality for anything else.
			if (isServer)
			{
				AddFilterItem(_RootFilterOperator, ENetworkInfo.HostName,
					            EComparison.EQUALS, filteredName);
				return;
			}

			if (isContainer)
			{
				AddFilterItem(_RootFilterOperator, ENetworkInfo.AD,
					            EComparison.LIKE, filteredName);
				return;
			}

			AddFilterItem(_RootFilterOperator, ENetworkInfo.AD, EComparison.EQUALS,
				            filteredName);
		}

		#region Component Designer generated code
		/// <summary>
		/// Widths are in pixels. Description is the widest at 400 and Rid the narrowest at 40.
		/// _plLogs is wrapped in BeginInit/EndInit so the columns and settings are applied as one
		/// batch.
		/// </summary>
		private void InitializeComponent()
		{
			this._colNetworkTimeStamp = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkUserName = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkAction = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkStatus = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkIpDst = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkMetadata = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkAgentMode = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkIP = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkHostname = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkAD = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkDescription = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkIpSrc = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkProto1 = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkProto2 = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkCode = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkRid = new DalsaVio._Controls.ListViewColumnEx();
			this._colNetworkHostId = new DalsaVio._Controls.ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).BeginInit();
			this.SuspendLayout();
			// 
			// _plLogs
			// 
			this._plLogs.AutoResizeLastColumn = false;
			this._plLogs.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
																						this._colNetworkTimeStamp,
																						this._colNetworkIP,
																						this._colNetworkHostname,
																						this._colNetworkAD,
																						this._colNetworkHostId,
																						this._colNetworkAgentMode,
																						this._colNetworkUserName,
																						this._colNetworkDescription,
																						this._colNetworkAction,
																						this._colNetworkStatus,
																						this._colNetworkMetadata,
																						this._colNetworkIpDst,
																						this._colNetworkIpSrc,
																						this._colNetworkCode,
																						this._colNetworkProto1,
																						this._colNetworkProto2,
																						this._colNetworkRid});
			this._plLogs.Size = new System.Drawing.Size(829, 172);
			this._plLogs.DraggableColumns = true;
			// 
			// _colNetworkTimeStamp
			// 
			this._colNetworkTimeStamp.Width = 120;
			// 
			// _colNetworkUserName
			// 
			this._colNetworkUserName.Width = 100;
			// 
			// _colNetworkAction
			// 
			this._colNetworkAction.Width = 100;
			// 
			// _colNetworkStatus
			// 
			this._colNetworkStatus.Width = 100;
			// 
			// _colNetworkIpDst
			// 
			this._colNetworkIpDst.Width = 300;
			// 
			// _colNetworkMetadata
			// 
			this._colNetworkMetadata.Width = 100;
			// 
			// _colNetworkAgentMode
			// 
			this._colNetworkAgentMode.Width = 100;
			// 
			// _colNetworkIP
			// 
			this._colNetworkIP.Width = 100;
			// 
			// _colNetworkHostname
			// 
			this._colNetworkHostname.Width = 100;
			// 
			// _colNetworkAD
			// 
			this._colNetworkAD.Width = 100;
			// 
			// _colNetworkDescription
			// 
			this._colNetworkDescription.Width = 400;
			// 
			// _colNetworkIpSrc
			// 
			this._colNetworkIpSrc.Width = 100;
			// 
			// _colNetworkProto1
			// 
			this._colNetworkProto1.Width = 100;
			// 
			// _colNetworkProto2
			// 
			this._colNetworkProto2.Width = 100;
			// 
			// _colNetworkCode
			// 
			this._colNetworkCode.Width = 100;
			// 
			// _colNetworkRid
			// 
			this._colNetworkRid.Width = 40;
			// 
			// _colNetworkHostId
			// 
			this._colNetworkHostId.Width = 100;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.Name = "NetworkLogMonitoringPanel";
			((System.ComponentModel.ISupportInitialize)(this._plLogs)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
