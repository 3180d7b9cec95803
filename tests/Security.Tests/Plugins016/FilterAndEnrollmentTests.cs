/*
 * Tests the advanced log filter panel, the log view's colour grouping, directory path formatting
 * and the device enrollment service. Panels are built without constructors and reached through
 * Call, which invokes a private method and rethrows the inner exception, so failures show the
 * handler's own exception. Two in-memory DAOs take the place of the enrollment database and the
 * enrollment files: they record what the service enrolls, revokes and finishes, and EnrollSucceeds
 * sets what Enroll returns.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._2_LogMonitoring.Filters;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Data;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services.Impl;
using Xunit;
using DirectoryDao = DalsaVio.VelraBex.Directory.Data.DirectoryDao;

namespace Security.Tests.Plugins016
{
	// Advanced log filter panel, directory paths and device enrollment of 016.
	public class FilterAndEnrollmentTests
	{
		private sealed class EnrollmentDao : IDeviceEnrollmentDao
		{
			/// <summary>
			/// False makes Enroll report a refusal, after it has still recorded the enrollment.
			/// </summary>
			public bool EnrollSucceeds = true;
			public List<DeviceEnrollment> PreEnrolled = new List<DeviceEnrollment>();
			public List<DeviceEnrollementLog> Logs = new List<DeviceEnrollementLog>();
			public List<DeviceEnrollment> Enrolled = new List<DeviceEnrollment>();
			/// <summary>
			/// Stays -1 until AutoEnrollmentBatchFinished stores the highest log id processed.
			/// </summary>
			public long FinishedAt = -1;
			public IList<DeviceEnrollment> GetCurrentPreEnrolledDevices() { return PreEnrolled; }
			public IList<DeviceEnrollment> Search(DeviceEnrollmentFilter filter) { throw new NotSupportedException(); }
			public IDbTransaction BeginTransaction() { throw new NotSupportedException(); }
			public bool Revoke(DeviceEnrollment enrollment, IDbTransaction trans = null) { return true; }
			public bool Enroll(DeviceEnrollment enrollment, IDbTransaction trans = null) { Enrolled.Add(enrollment); return EnrollSucceeds; }
			public bool PreEnroll(DeviceEnrollment enrollment, IDbTransaction trans = null) { return true; }
			/// <summary>
			/// Logs is returned whatever afterLogId is given.
			/// </summary>
			public Result<IList<DeviceEnrollementLog>, bool> GetEnrollementLogs(long afterLogId) { return new Result<IList<DeviceEnrollementLog>, bool>(true, Logs, false); }
			/// <summary>
			/// Always lets a batch start, with 0 as the highest log id processed so far.
			/// </summary>
			public bool AutoEnrollmentBatchStart(out Guid instanceGuid, out bool canStart, out long maxLogIdProcessed) { instanceGuid = Guid.NewGuid(); canStart = true; maxLogIdProcessed = 0; return true; }
			public void AutoEnrollmentBatchFinished(Guid instanceGuid, long newMaxLogIdProcessed) { FinishedAt = newMaxLogIdProcessed; }
			public void AutoEnrollmentBatchAlive(Guid instanceGuid) { }
			public DeviceEnrollmentStates? GetKeyCurrentEnrollementState(string keyId) { return null; }
			public IList<DeviceEnrollment> GetCurrentRevokedDevices() { return new List<DeviceEnrollment>(); }
		}

		private sealed class EnrollmentFileDao : IEnrollmentFileDao
		{
			public int Enrolled, Revoked;
			public void Enroll(DeviceEnrollment enrollment) { Enrolled++; }
			public void Revoke(DeviceEnrollment enrollment) { Revoked++; }
		}

		private static AdvancedLogFilterPanel Panel(IFFilter root)
		{
			var panel = (AdvancedLogFilterPanel)FormatterServices.GetUninitializedObject(typeof(AdvancedLogFilterPanel));
			panel.RootFilter = root;
			return panel;
		}

		private static object Call(object target, string method, params object[] args)
		{
			try
			{
				return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				// Unwrapping TargetInvocationException lets Record.Exception and failing asserts
				// see the method's own exception.
				throw e.InnerException;
			}
		}

		[Fact]
		public void FilterFileLoadedWithoutATestProviderLeavesTheFilterAsItWas()
		{
			var root = new IFFilter();
			var saved = new IFFilter();
			// One saved test keeps the file from being empty.
			saved.Items.Add(new SystemFilterTest());
			string file = Path.GetTempFileName();
			try
			{
				XmlUtils.SaveConfiguration(saved, file);
				var read = new IFFilter();
				XmlUtils.LoadConfiguration(read, file);
				Assert.Single(read.Items);	// a non-empty file, so no "empty file" question is asked

				// With no test provider set, loading the file must leave RootFilter unchanged.
				Call(Panel(root), "LoadFilter", file);
			}
			finally
			{
				File.Delete(file);
			}
			Assert.Empty(root.Items);
		}

		[Fact]
		public void ColourGroupMatchesAnyTestUnderOrAndEveryTestUnderAnd()
		{
			FieldInfo shown = typeof(LogMonitoringMainPanel).GetField("_system_log", BindingFlags.NonPublic | BindingFlags.Static);
			object log = Activator.CreateInstance(shown.FieldType);
			shown.FieldType.GetProperty("Action").SetValue(log, "BLOCK");
			// The static _system_log entry is what the group is matched against, with Action set
			// to BLOCK; finally sets it back to null.
			shown.SetValue(null, log);
			var group = new IFFilter { FilterType = ECondition.IF_OR };
			group.Items.Add(new SystemFilterTest { Info = ESystemInfo.Action, Comparison = EComparison.EQUALS, Name = "ALLOW", State = ELogState.Enabled });
			group.Items.Add(new SystemFilterTest { Info = ESystemInfo.Action, Comparison = EComparison.EQUALS, Name = "BLOCK", State = ELogState.Enabled });
			var panel = (LogMonitoringMainPanel)FormatterServices.GetUninitializedObject(typeof(LogMonitoringMainPanel));
			GC.SuppressFinalize(panel);
			try
			{
				// Under IF_OR one of ALLOW and BLOCK matching is enough and gives 1; under IF_AND
				// the ALLOW test fails and gives 0.
				Assert.Equal(1, Call(panel, "ChildrenMatch", group));
				group.FilterType = ECondition.IF_AND;
				Assert.Equal(0, Call(panel, "ChildrenMatch", group));
			}
			finally
			{
				shown.SetValue(null, null);
			}
		}

		[Fact]
		public void ContainerDroppedOntoItsOwnTestStaysInTheTree()
		{
			var test = new SystemFilterTest();
			var container = new IFFilter();
			container.Items.Add(test);
			var root = new IFFilter();
			root.Items.Add(container);
			var panel = Panel(root);
			var tree = new ThemedTreeView { Dock = DockStyle.Fill, DrawMode = TreeViewDrawMode.Normal };	// its owner-drawn text fails to paint under Mono
			typeof(AdvancedLogFilterPanel).GetField("filterTreeView", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, tree);
			typeof(AdvancedLogFilterPanel).GetField("treeViewImageList", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, new ImageList());
			using (var form = new Form { Size = new Size(400, 300) })
			{
				form.Controls.Add(tree);
				// The form is shown and DoEvents runs so the tree lays out its nodes and Bounds
				// holds real positions.
				form.Show();
				panel.DisplayAdvancedFilter();
				Application.DoEvents();
				TreeNode containerNode = tree.Nodes[0].Nodes[0];
				TreeNode testNode = containerNode.Nodes[0];
				Rectangle bounds = testNode.Bounds;
				Point screen = tree.PointToScreen(new Point(bounds.X + bounds.Width / 2, bounds.Y + bounds.Height / 2));
				// The drop point is the centre of the test node, confirmed by a hit test before
				// the drop uses it.
				Assert.Same(testNode, tree.HitTest(tree.PointToClient(screen)).Node);

				// Dropping the container onto its own child must be refused, so the checks below
				// find the tree as it was built.
				Call(panel, "filterTreeView_DragDrop", tree, new DragEventArgs(new DataObject(containerNode), 0, screen.X, screen.Y, DragDropEffects.Move, DragDropEffects.Move));
			}
			Assert.Same(container, Assert.Single(root.Items));
			Assert.Same(test, Assert.Single(container.Items));
		}

		[Fact]
		public void UserPathKeepsANameWithAnEscapedComma()
		{
			var formatDN = typeof(DirectoryDao).GetMethod("FormatDN", BindingFlags.NonPublic | BindingFlags.Static);
			// Trace: the escaped comma stays inside the name, the name and OU come first joined by
			// slashes, and the DC parts corp and local are joined with a dot.
			Assert.Equal("Doe, John/Sales/corp.local", formatDN.Invoke(null, new object[] { @"CN=Doe\, John,OU=Sales,DC=corp,DC=local" }));
		}

		[Fact]
		public void EnrollRefusedByTheDatabaseIsNotReportedEnrolled()
		{
			var dao = new EnrollmentDao { EnrollSucceeds = false };
			var files = new EnrollmentFileDao();
			var enrollment = new DeviceEnrollment { KeyId = "1921-21889-AA01" };

			// The database refuses the enrollment, so the service must throw
			// InvalidOperationException, leave the state short of Enrolled and revoke the
			// enrollment file once.
			Exception error = Record.Exception(() => new DeviceEnrollmentSrv(null, null, dao, files).Enroll(enrollment));

			Assert.NotEqual(DeviceEnrollmentStates.Enrolled, enrollment.State);
			Assert.IsType<InvalidOperationException>(error);
			Assert.Equal(1, files.Revoked);
		}

		[Fact]
		public void AutoEnrollmentRunsPastAPreEnrolledKeyThatDoesNotParse()
		{
			var dao = new EnrollmentDao();
			// This key can't be parsed; the batch must skip it and go on to the next one.
			dao.PreEnrolled.Add(new DeviceEnrollment { KeyId = "not-a-key" });
			dao.PreEnrolled.Add(new DeviceEnrollment { KeyId = "1921-21889-AA01", OwnerDisplayName = "Ann Lee" });
			// The log's vendor, product and serial values line up with the second key's parts, so
			// that device is the one enrolled, and log id 5 becomes the finish mark.
			dao.Logs.Add(new DeviceEnrollementLog { Id = 5, Action = "enroll", VendorId = 1921, ProductId = 21889, SerialId = "AA01" });

			var result = new DeviceEnrollmentSrv(null, null, dao, null).UpdateAutoEnrolledDevices();

			Assert.Equal(AutoEnrollmentUpdateResult.Success, result);
			Assert.Equal("Ann Lee", Assert.Single(dao.Enrolled).OwnerDisplayName);
			Assert.Equal(5, dao.FinishedAt);
		}
	}
}
