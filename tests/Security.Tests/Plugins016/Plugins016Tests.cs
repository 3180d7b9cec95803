using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins.SkyDiffPlugin;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.PluginsInterface;
using DalsaVio.VelraBex.Types.Monitoring.Logs;
using DalsaVio.VelraBex.Types.Monitoring.Logs.Resources;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using DalsaVio.VelraBex.Types.UserManagement;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Xunit;

namespace Security.Tests.Plugins016
{
	// Console plug-ins of 016: policy diff and device enrollment, without SQL Server.
	public class Plugins016Tests
	{
		// Only the pre-enrolled list is read; other calls are not part of these jobs.
		private sealed class EnrollmentDao : IDeviceEnrollmentDao
		{
			/// <summary>
			/// GetCurrentPreEnrolledDevices returns this list as it is, so tests fill it before
			/// calling the service.
			/// </summary>
			public List<DeviceEnrollment> PreEnrolled = new List<DeviceEnrollment>();
			/// <summary>
			/// Counts calls to GetCurrentPreEnrolledDevices, Revoke, Enroll and PreEnroll. The
			/// unsupported members throw instead, so a test ending with Calls at zero shows that
			/// none of the counted members ran.
			/// </summary>
			public int Calls;
			public IList<DeviceEnrollment> GetCurrentPreEnrolledDevices() { Calls++; return PreEnrolled; }
			/// <summary>
			/// Members these jobs do not reach throw NotSupportedException, so an unexpected call
			/// fails the test.
			/// </summary>
			public IList<DeviceEnrollment> Search(DeviceEnrollmentFilter filter) { throw new NotSupportedException(); }
			public IDbTransaction BeginTransaction() { throw new NotSupportedException(); }
			public bool Revoke(DeviceEnrollment enrollment, IDbTransaction trans = null) { Calls++; return true; }
			public bool Enroll(DeviceEnrollment enrollment, IDbTransaction trans = null) { Calls++; return true; }
			public bool PreEnroll(DeviceEnrollment enrollment, IDbTransaction trans = null) { Calls++; return true; }
			public Result<IList<DeviceEnrollementLog>, bool> GetEnrollementLogs(long afterLogId) { throw new NotSupportedException(); }
			public bool AutoEnrollmentBatchStart(out Guid instanceGuid, out bool canStart, out long maxLogIdProcessed) { throw new NotSupportedException(); }
			public void AutoEnrollmentBatchFinished(Guid instanceGuid, long newMaxLogIdProcessed) { }
			public void AutoEnrollmentBatchAlive(Guid instanceGuid) { }
			public DeviceEnrollmentStates? GetKeyCurrentEnrollementState(string keyId) { return null; }
			public IList<DeviceEnrollment> GetCurrentRevokedDevices() { return new List<DeviceEnrollment>(); }
		}

		[Fact]
		public void DiffOfTwoPoliciesShowsTheChangedSetting()
		{
			var oldPolicy = new SKSystemBehavior { Name = "workstations" };
			var newPolicy = new SKSystemBehavior { Name = "workstations" };
			// Flips whichever value the default policy holds, so the test does not rely on the
			// default RebootProtect setting.
			newPolicy.SystemBehaviorControl.RebootProtect = oldPolicy.SystemBehaviorControl.RebootProtect == eEnabledDisabledSetting.Enabled
				? eEnabledDisabledSetting.Disabled : eEnabledDisabledSetting.Enabled;
			// Both hashes are refreshed after the last edit, so each MD5 matches its policy's
			// content before the comparison.
			oldPolicy.UpdateMD5();
			newPolicy.UpdateMD5();

			ISkyDiffItem diff = new DiffContext().LaunchDifferentialComparison(oldPolicy, newPolicy);

			Assert.NotNull(diff);
			// Single requires exactly one item with this display name anywhere in the flattened
			// tree.
			ISkyDiffItem changed = Flatten(diff).Single(i => i.Name == "Protection against spontaneous reboots");
			Assert.NotEqual(changed.OldValue, changed.NewValue);
			// Comparing a policy with itself yields null, not an empty tree.
			Assert.Null(new DiffContext().LaunchDifferentialComparison(oldPolicy, oldPolicy));
		}

		[Fact]
		public void LogManagerCheckinDiffShowsAFilterSwitchedOff()
		{
			// Both filters share one Identifier, so the diff can pair them; only State differs,
			// Enabled versus Disabled.
			var filter = new FilterParams(true) { Actions = "BLOCK", Status = "OK", State = eEnabledDisabled.Enabled };
			var edited = new FilterParams(false) { Identifier = filter.Identifier, Actions = "BLOCK", Status = "OK", State = eEnabledDisabled.Disabled };
			var inDatabase = new LogCategory { LogType = EAlertType.System };
			inDatabase.Filters.Add(filter);
			var checkedIn = new LogCategory { LogType = EAlertType.System };
			checkedIn.Filters.Add(edited);
			var before = new DiffLogManager();
			before.AddLogs(new ArrayList { inDatabase });
			var after = new DiffLogManager();
			after.AddLogs(new ArrayList { checkedIn });
			// A third manager loaded with the same category object provides the no-change case.
			var same = new DiffLogManager();
			same.AddLogs(new ArrayList { inDatabase });

			ISkyDiffItem diff = new DiffContext().LaunchDifferentialComparison(before, after);

			Assert.NotNull(diff);
			// The switched-off filter appears as an item named __g_column_state__ whose old and
			// new values differ.
			Assert.Contains(Flatten(diff), i => i.Name == "__g_column_state__" && i.OldValue != i.NewValue);
			Assert.Null(new DiffContext().LaunchDifferentialComparison(before, same));
		}

		[Fact]
		public void LogManagerShowsAsManyOptionColumnsAsTheCategoryHas()
		{
			// The panel is built without its constructor, and its finalizer is suppressed so it
			// never runs on an object whose constructor never ran.
			var panel = (LogManagerMainPanel)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(LogManagerMainPanel));
			GC.SuppressFinalize(panel);
			var options = new ArrayList();
			for (int i = 0; i < 3; i++)
				options.Add(new DalsaVio._Controls.ListViewColumnEx { Invisible = true });
			// Three hidden option columns are placed in the private list that ShowCategoryColumn
			// walks.
			typeof(LogManagerMainPanel).GetField("_listViewColumnExOption", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(panel, options);

			// With a count of 2, the result expected below is that the first two columns are shown
			// and the third is not.
			typeof(LogManagerMainPanel).GetMethod("ShowCategoryColumn", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(panel, new object[] { 2 });

			Assert.Equal(new[] { true, true, false }, options.Cast<DalsaVio._Controls.ListViewColumnEx>().Select(c => c.Visible));
		}

		private static IEnumerable<ISkyDiffItem> Flatten(ISkyDiffItem item)
		{
			// Depth-first pre-order: the item itself, then each child's whole subtree in turn; the
			// recursion is as deep as the tree.
			return new[] { item }.Concat(item.GetChildren().SelectMany(Flatten));
		}

		[Fact]
		public void RoleCheckinSavesThePermissionsNestedUnderAnother()
		{
			var role = new SKUserRole("auditors");
			var permissions = new PermissionCollection();
			permissions.Add(new Permission { DBName = "EnvironmentAccess", DBPermit = EPermit.True });
			permissions.Add(new Permission { DBName = "PolicyUpdate", DBPermit = EPermit.True });	// goes under EnvironmentAccess
			// PolicyUpdate ends up nested under EnvironmentAccess, so the check-in must walk
			// nested permissions to save both.
			role.FillPermissions(permissions);
			// The names given are the procedures this check-in is expected to call; Calls keeps
			// each call's name and its parameter list.
			var database = new Security.Tests.Services012.RecordingDatabase("sk_permission_set", "sk_admin_checkin_role");
			var previous = DalsaVio.VelraBex.Core.Instance.DatabaseConnection;
			DalsaVio.VelraBex.Core.Instance.DatabaseConnection = database.Client;
			try
			{
				Assert.True(DalsaVio.VelraBex.Services.UserRole.Checkin(role, null, true));
			}
			finally
			{
				DalsaVio.VelraBex.Core.Instance.DatabaseConnection = previous;
			}
			// One sk_permission_set call per permission, each carrying the permission's name in
			// @roleName. Sorting makes the check independent of call order.
			Assert.Equal(new[] { "EnvironmentAccess", "PolicyUpdate" },
				database.Calls.Where(c => c.Item1 == "sk_permission_set").Select(c => (string)c.Item2.Single(p => p.ParameterName == "@roleName").Value).OrderBy(n => n));
		}

		[Fact]
		public void ConsoleLoadsTheDebugPluginWithItsLogPanelForAlertMonitors()
		{
			// the loader's own pick (an Interfaces.IPlugin, permitted, created); listing the PluginArea types needs
			// PresentationFramework, which Mono lacks
			var permissions = new PermissionCollection();
			permissions.Add(new Permission { DBName = "AlertMonitor", DBPermit = EPermit.True });
			var plugins = new PluginCollection();
			// Only DebugCommandPanel is offered, with the AlertMonitor permission in admin mode.
			// Exactly one plug-in must come out, and its MainPanel must be a DebugMainPanel.
			PluginLoader.InstantiatePlugins(new ArrayList { typeof(DebugCommandPanel) }, plugins, null, permissions, EUserMode.USER_MODE_ADMIN);
			Assert.IsType<DebugMainPanel>(Assert.Single(plugins).MainPanel);
		}

		[Fact]
		public void PreEnrollmentAgentFileListsTheKeysWithTheirOwner()
		{
			var dao = new EnrollmentDao();
			dao.PreEnrolled.Add(new DeviceEnrollment { KeyId = "1921-21889-AA01", OwnerDisplayName = "Ann Lee" });
			dao.PreEnrolled.Add(new DeviceEnrollment { KeyId = "not-a-key", OwnerDisplayName = "skipped" });
			// Only the DAO is passed; the other three dependencies are null, so the paths tested
			// here must not use them.
			var srv = new DeviceEnrollmentSrv(null, null, dao, null);

			using (var stream = new MemoryStream())
			{
				srv.GeneratePreEnrollmentAgentFile(stream);
				// The text is UTF-8 and may start with a byte order mark, which is trimmed. Empty
				// lines are dropped, so CRLF and LF endings both pass.
				string[] lines = Encoding.UTF8.GetString(stream.ToArray()).TrimStart('\uFEFF').Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
				// A header line, then one line per usable key. "1921-21889-AA01" splits at its
				// dashes into 1921;21889;AA01, followed by the owner. The entry whose KeyId has no
				// such parts is left out.
				Assert.Equal(new[] { "VendorId;ProductId;SerialId;OwnerName", "1921;21889;AA01;Ann Lee" }, lines);
			}
		}

		[Fact]
		public void EnrollRefusesAKeyWithAZeroVendorBeforeWritingAnything()
		{
			var dao = new EnrollmentDao();
			var srv = new DeviceEnrollmentSrv(null, null, dao, null);

			// A KeyId whose first part is 0 is refused with ArgumentException.
			Assert.Throws<ArgumentException>(() => srv.Enroll(new DeviceEnrollment { KeyId = "0-5678-ABC", OwnerDisplayName = "x" }));
			// Calls staying at 0 shows the check runs before any counted DAO read or write.
			Assert.Equal(0, dao.Calls);
		}
	}
}
