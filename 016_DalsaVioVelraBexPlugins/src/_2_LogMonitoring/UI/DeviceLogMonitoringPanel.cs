/*
 * Shows device log entries in a column list built on the shared log monitoring panel, and adapts
 * that panel's sorting, filtering and row building to device fields. The constructor sets the
 * request type and monitoring parameters, InitializeComponent creates the 24 columns, and
 * DalsavioLoadComponent then titles them, builds the sort map, loads the stored column
 * configuration and fills the filter combo. CreateLine turns each log into a row whose items
 * follow the column order. The filter-test factories and AddUniqueIdentificationFilter supply
 * device-specific tests to the base class's filter list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.Monitoring;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio._Controls;
using DalsaVio.ComponentModel;
using DalsaVio._Localization;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Plugins._2_LogMonitoring.UI
{
	public class DeviceLogMonitoringPanel : LogMonitoringPanel
	{
		private ListViewColumnEx _colDeviceType;

		private ListViewColumnEx _colDeviceTimeStamp;

		private ListViewColumnEx _colDeviceIP;

		private ListViewColumnEx _colDeviceHostname;

		private ListViewColumnEx _colDeviceAD;

		private ListViewColumnEx _colDeviceLogMode;

		private ListViewColumnEx _colDeviceAction;

		private ListViewColumnEx _colDeviceStatus;

		private ListViewColumnEx _colDeviceSource;

		private ListViewColumnEx _colDeviceDescription;

		private ListViewColumnEx _colDeviceUserName;

		private ListViewColumnEx _colDeviceDest1;

		private ListViewColumnEx _colDeviceSize;

		private ListViewColumnEx _colDeviceDest2;

		private ListViewColumnEx _colDeviceClass;

		private ListViewColumnEx _colDeviceEnrollmentState;

		private ListViewColumnEx _colDeviceOwnerName;

		private ListViewColumnEx _colDeviceRid;

		private ListViewColumnEx _colDeviceVendorID;

		private ListViewColumnEx _colDeviceProductID;

		private ListViewColumnEx _colDeviceSerialID;

		private ListViewColumnEx _colDeviceVendorName;

		private ListViewColumnEx _colDeviceProductName;

		private ListViewColumnEx _colDeviceHostId;

		/// <summary>
		/// Tells the base class which enum names the device fields; the same enum is passed to the
		/// filter combo and used by the filter tests below.
		/// </summary>
		public override Type GetInfoType => typeof(EDeviceInfo);

		/// <summary>
		/// The base fields _LogRequest and _MonitoringParameters are set before the designer code
		/// runs. DalsavioLoadComponent must come after InitializeComponent because it reads the
		/// columns created there.
		/// </summary>
		public DeviceLogMonitoringPanel()
		{
			_LogRequest = new LogRequests(EAlertType.Device);
			_MonitoringParameters = Core.Instance.MonitoringConfig.DeviceLogsMonitoringParameters;
			InitializeComponent();
			DalsavioLoadComponent();
		}

		/// <summary>
		/// Keys are each column's AbsoluteIndex, so this must run after InitializeComponent has
		/// created the columns. Values are bracketed field names. Columns absent here (description,
		/// user name, class, enrollment state, owner and the vendor, product and serial fields) get
		/// no entry.
		/// </summary>
		protected void InitSortColumnNames()
		{
			// A new dictionary replaces any earlier map, so a second call does not hit
			// duplicate-key exceptions from Add.
			_sortColumnNames = new Dictionary<int, string>();
			_sortColumnNames.Add(_colDeviceTimeStamp.AbsoluteIndex, "[ltimestamp]");
			_sortColumnNames.Add(_colDeviceIP.AbsoluteIndex, "[IP]");
			_sortColumnNames.Add(_colDeviceHostname.AbsoluteIndex, "[HostName]");
			_sortColumnNames.Add(_colDeviceAD.AbsoluteIndex, "[LDAP]");
			_sortColumnNames.Add(_colDeviceHostId.AbsoluteIndex, "[HostId]");
			_sortColumnNames.Add(_colDeviceLogMode.AbsoluteIndex, "[cnx_state]");
			_sortColumnNames.Add(_colDeviceAction.AbsoluteIndex, "[action]");
			_sortColumnNames.Add(_colDeviceStatus.AbsoluteIndex, "[status]");
			_sortColumnNames.Add(_colDeviceSource.AbsoluteIndex, "[source]");
			_sortColumnNames.Add(_colDeviceDest1.AbsoluteIndex, "[source]");
			_sortColumnNames.Add(_colDeviceDest2.AbsoluteIndex, "[source]");
			_sortColumnNames.Add(_colDeviceSize.AbsoluteIndex, "[source]");
			_sortColumnNames.Add(_colDeviceType.AbsoluteIndex, "[dest]");
			_sortColumnNames.Add(_colDeviceRid.AbsoluteIndex, "[rid]");
		}

		/// <summary>
		/// Must run after InitializeComponent, because every column field read here is created
		/// there and would otherwise be null.
		/// </summary>
		protected void DalsavioLoadComponent()
		{
			InitSortColumnNames();
			// Date and description headers come from the message table. Every other header takes
			// the label that FilterTest.MonitoringLabels returns for the matching EDeviceInfo
			// value.
			_colDeviceTimeStamp.Text = Messages.GetString("__g_column_date__", true);
			_colDeviceDescription.Text = Messages.GetString("__g_column_description__", true);
			_colDeviceAction.Text = FilterTest.MonitoringLabels(EDeviceInfo.Action);
			_colDeviceStatus.Text = FilterTest.MonitoringLabels(EDeviceInfo.Status);
			_colDeviceSource.Text = FilterTest.MonitoringLabels(EDeviceInfo.Source);
			_colDeviceDest1.Text = FilterTest.MonitoringLabels(EDeviceInfo.Dest1);
			_colDeviceDest2.Text = FilterTest.MonitoringLabels(EDeviceInfo.Dest2);
			_colDeviceSize.Text = FilterTest.MonitoringLabels(EDeviceInfo.Size);
			_colDeviceType.Text = FilterTest.MonitoringLabels(EDeviceInfo.Type);
			_colDeviceClass.Text = FilterTest.MonitoringLabels(EDeviceInfo.ClassId);
			_colDeviceEnrollmentState.Text = FilterTest.MonitoringLabels(EDeviceInfo.EnrollmentState);
			_colDeviceOwnerName.Text = FilterTest.MonitoringLabels(EDeviceInfo.OwnerName);
			_colDeviceVendorID.Text = FilterTest.MonitoringLabels(EDeviceInfo.VendorId);
			_colDeviceProductID.Text = FilterTest.MonitoringLabels(EDeviceInfo.ProductId);
			_colDeviceSerialID.Text = FilterTest.MonitoringLabels(EDeviceInfo.SerialId);
			_colDeviceVendorName.Text = FilterTest.MonitoringLabels(EDeviceInfo.VendorName);
			_colDeviceProductName.Text = FilterTest.MonitoringLabels(EDeviceInfo.ProductName);
			_colDeviceRid.Text = FilterTest.MonitoringLabels(EDeviceInfo.Rid);
			_colDeviceUserName.Text = FilterTest.MonitoringLabels(EDeviceInfo.UserName);
			_colDeviceLogMode.Text = FilterTest.MonitoringLabels(EDeviceInfo.LogMode);
			_colDeviceHostname.Text = FilterTest.MonitoringLabels(EDeviceInfo.HostName);
			_colDeviceIP.Text = FilterTest.MonitoringLabels(EDeviceInfo.IP);
			_colDeviceAD.Text = FilterTest.MonitoringLabels(EDeviceInfo.AD);
			_colDeviceHostId.Text = FilterTest.MonitoringLabels(EDeviceInfo.HostId);
			// AD and HostId start hidden, but they keep their headers and sort entries.
			_colDeviceAD.Visible = false;
			_colDeviceHostId.Visible = false;
			// The key is assigned before the configuration load that follows. The column set is
			// then registered in the shared layout table.
			_plLogs.Columns.Key = Core.Instance.GetKey(this, _plLogs);
			XmlUtils.LoadSingleConfiguration(_plLogs.Columns, Core.Instance.XmlcoreConfiguration);
			Core.Instance.LayoutTable.Add(_plLogs.Columns);
			// Records LogMode as a field whose values are ECnxStates. This happens before the
			// combo is filled.
			base._enumFieldInfos.Add(EDeviceInfo.LogMode, typeof(ECnxStates));
			FillComboBox(_cbFilterInfo, typeof(EDeviceInfo), base._excludedInfos);
		}

		/// <summary>
		/// Reads the configuration on each call rather than returning the instance the constructor
		/// stored in _MonitoringParameters.
		/// </summary>
		protected override MonitoringParameters GetMonitoringParameter()
		{
			return Core.Instance.MonitoringConfig.DeviceLogsMonitoringParameters;
		}

		/// <summary>
		/// The cast uses as, so a log of another type gives the line a null payload. The row colour
		/// still comes from the base Log's Action and Status. The 24 named items follow the same
		/// order as the 24 columns in InitializeComponent, so a new column needs an item at the
		/// same position.
		/// </summary>
		protected override void CreateLine(Log log)
		{
			DeviceLog deviceLog = log as DeviceLog;
			new ListViewLineEx(14, _plLogs.Lines, deviceLog)
			{
				BackGroundBrush = LogEvents.ResolveLogColor(log.Action, log.Status)
			}.Items.AddRange(new ListViewItemEx[24]
			{
				new ListViewItemEx("Date", eItemInfo.Text, false),
				new ListViewItemEx("IP", eItemInfo.Text, false),
				new ListViewItemEx("HostName", eItemInfo.Text, false),
				new ListViewItemEx("AD", eItemInfo.Text, false),
				new ListViewItemEx("HostId", eItemInfo.Text, false),
				new ListViewItemEx("UserName", eItemInfo.Text, false),
				new ListViewItemEx("LogMode", eItemInfo.Text, false),
				new ListViewItemEx("ShortDescription", eItemInfo.Text, false),
				new ListViewItemEx("Action", eItemInfo.Text, false),
				new ListViewItemEx("Status", eItemInfo.Text, false),
				new ListViewItemEx("Source", eItemInfo.Text, false),
				new ListViewItemEx("Dest1", eItemInfo.Text, false),
				new ListViewItemEx("Dest2", eItemInfo.Text, false),
				new ListViewItemEx("Size", eItemInfo.Text, false),
				new ListViewItemEx("Type", eItemInfo.Text, false),
				new ListViewItemEx("Class", eItemInfo.Text, false),
				new ListViewItemEx("EnrollmentState", eItemInfo.Text, false),
				new ListViewItemEx("OwnerName", eItemInfo.Text, false),
				new ListViewItemEx("VendorId", eItemInfo.Text, false),
				new ListViewItemEx("ProductId", eItemInfo.Text, false),
				new ListViewItemEx("SerialId", eItemInfo.Text, false),
				new ListViewItemEx("VendorName", eItemInfo.Text, false),
				new ListViewItemEx("ProductName", eItemInfo.Text, false),
				new ListViewItemEx("Rid", eItemInfo.Text, false)
			});
		}

		protected override FilterTest CreateFilterTest()
		{
			return new DeviceFilterTest();
		}

		/// <summary>
		/// The cast through object unboxes info; an Enum of any type other than EDeviceInfo throws
		/// InvalidCastException.
		/// </summary>
		protected override FilterTest CreateFilterTest(Enum info)
		{
			return new DeviceFilterTest
			{
				Info = (EDeviceInfo)(object)info
			};
		}

		/// <summary>
		/// A null or empty name adds nothing. An existing filter only produces a warning, and the
		/// new condition is still added under the root operator. Server names must equal HostName
		/// exactly. Other names are tested on the AD field, with LIKE for containers and EQUALS
		/// otherwise. isServer takes precedence when both flags are true.
		/// </summary>
		public override void AddUniqueIdentificationFilter(string filteredName, bool isServer, bool isContainer)
		{
			if (!string.IsNullOrEmpty(filteredName))
			{
				if (base._filterItems.Count > 0)
				{
					Logger.Instance.LogUserMessage(Messages.GetString("__g_already_filtered__", true), eMessageSeverity.WARNING);
				}
				if (isServer)
				{
					AddFilterItem(base._RootFilterOperator, EDeviceInfo.HostName, EComparison.EQUALS, filteredName);
				}
				else if (isContainer)
				{
					AddFilterItem(base._RootFilterOperator, EDeviceInfo.AD, EComparison.LIKE, filteredName);
				}
				else
				{
					AddFilterItem(base._RootFilterOperator, EDeviceInfo.AD, EComparison.EQUALS, filteredName);
				}
			}
		}

		/// <summary>
		/// Creates the 24 columns and adds them once, in display order; widths are set afterwards.
		/// The BeginInit and SuspendLayout pair defers layout until EndInit, ResumeLayout and
		/// PerformLayout at the end.
		/// </summary>
		private void InitializeComponent()
		{
			_colDeviceType = new ListViewColumnEx();
			_colDeviceSource = new ListViewColumnEx();
			_colDeviceLogMode = new ListViewColumnEx();
			_colDeviceStatus = new ListViewColumnEx();
			_colDeviceTimeStamp = new ListViewColumnEx();
			_colDeviceAction = new ListViewColumnEx();
			_colDeviceHostname = new ListViewColumnEx();
			_colDeviceIP = new ListViewColumnEx();
			_colDeviceAD = new ListViewColumnEx();
			_colDeviceDescription = new ListViewColumnEx();
			_colDeviceUserName = new ListViewColumnEx();
			_colDeviceDest1 = new ListViewColumnEx();
			_colDeviceSize = new ListViewColumnEx();
			_colDeviceDest2 = new ListViewColumnEx();
			_colDeviceClass = new ListViewColumnEx();
			_colDeviceEnrollmentState = new ListViewColumnEx();
			_colDeviceOwnerName = new ListViewColumnEx();
			_colDeviceRid = new ListViewColumnEx();
			_colDeviceProductID = new ListViewColumnEx();
			_colDeviceVendorID = new ListViewColumnEx();
			_colDeviceProductName = new ListViewColumnEx();
			_colDeviceVendorName = new ListViewColumnEx();
			_colDeviceSerialID = new ListViewColumnEx();
			_colDeviceHostId = new ListViewColumnEx();
			((System.ComponentModel.ISupportInitialize)_plLogs).BeginInit();
			SuspendLayout();
			_plLogs.Columns.AddRange(new ListViewColumnEx[24]
			{
				_colDeviceTimeStamp,
				_colDeviceIP,
				_colDeviceHostname,
				_colDeviceAD,
				_colDeviceHostId,
				_colDeviceUserName,
				_colDeviceLogMode,
				_colDeviceDescription,
				_colDeviceAction,
				_colDeviceStatus,
				_colDeviceSource,
				_colDeviceDest1,
				_colDeviceDest2,
				_colDeviceSize,
				_colDeviceType,
				_colDeviceClass,
				_colDeviceEnrollmentState,
				_colDeviceOwnerName,
				_colDeviceVendorID,
				_colDeviceProductID,
				_colDeviceSerialID,
				_colDeviceVendorName,
				_colDeviceProductName,
				_colDeviceRid
			});
			_plLogs.Size = new System.Drawing.Size(829, 172);
			_plLogs.DraggableColumns = true;
			_colDeviceType.Width = 40;
			_colDeviceSource.Width = 100;
			_colDeviceLogMode.Width = 100;
			_colDeviceStatus.Width = 100;
			_colDeviceTimeStamp.Width = 120;
			_colDeviceAction.Width = 100;
			_colDeviceHostname.Width = 100;
			_colDeviceIP.Width = 100;
			_colDeviceAD.Width = 100;
			_colDeviceDescription.Width = 300;
			_colDeviceUserName.Width = 100;
			_colDeviceDest1.Width = 100;
			_colDeviceSize.Width = 100;
			_colDeviceDest2.Width = 100;
			_colDeviceClass.Width = 100;
			_colDeviceEnrollmentState.Width = 100;
			_colDeviceOwnerName.Width = 100;
			_colDeviceRid.Width = 40;
			_colDeviceProductID.Width = 100;
			_colDeviceVendorID.Width = 100;
			_colDeviceProductName.Width = 100;
			_colDeviceVendorName.Width = 100;
			_colDeviceSerialID.Width = 100;
			_colDeviceHostId.Width = 100;
			base.AutoScaleDimensions = new System.Drawing.SizeF(7f, 15f);
			base.Name = "DeviceLogMonitoringPanel";
			((System.ComponentModel.ISupportInitialize)_plLogs).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
