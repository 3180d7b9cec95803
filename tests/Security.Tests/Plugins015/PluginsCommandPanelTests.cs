using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DalsaVio._Utils;
using DalsaVio.VelraBex;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;
using Security.Tests.Services012;
using Xunit;

namespace Security.Tests.Plugins015
{
	// The GPO tree's node rules: a policy's rename and the reload/path rules of a node, without a database.
	public class PluginsCommandPanelTests
	{
		[Fact]
		public void PolicyRenameNeedsThePolicyPermission()
		{
			SKGpo gpo = Gpo.CreateEmptyGpo(GpoType.SecurityPolicy);
			gpo.Name = "workstations";
			gpo.DBState = EDBState.CheckedOut;
			// GPOController is disposable, so the using block releases it even if an assert fails.
			using (var controller = new GPOController { Current = gpo })
			{
				// Without a database the user holds no permission: the edit is refused before and after.
				var e = new NodeLabelEditEventArgs(new TreeNode(gpo.Name), "servers");
				controller.BeforeRename(e);
				Assert.True(e.CancelEdit);
				// Rename refuses on its own too, so skipping BeforeRename still leaves the name
				// unchanged.
				controller.Rename(e);
				Assert.True(e.CancelEdit);
				Assert.Equal("workstations", gpo.Name);
			}
		}

		[Fact]
		public void PolicyCheckedOutByThisUserIsCheckedIn()
		{
			var database = new RecordingDatabase("sk_gpo_update", "sk_gpo_checkin");
			// Core.Instance is shared by every test. The connection is restored in finally so no
			// other test sees the recording one.
			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			Core.Instance.DatabaseConnection = database.Client;
			try
			{
				SKGpo gpo = Gpo.CreateEmptyGpo(GpoType.AgentConfiguration);
				gpo.Name = "laptops";
				gpo.DBState = EDBState.CheckedOut;
				using (var controller = new GPOController { Current = gpo })
				{
					var permissions = new PermissionCollection();
					// The permission is named by the enum's ToString, which is the name an agent
					// configuration policy's check-in looks for.
					permissions.Add(new Permission { DBName = EPermission.AgentConfigurationUpdate.ToString(), DBPermit = EPermit.True });
					// No database loads permissions here, so the controller's private set is
					// filled directly.
					typeof(GPOController).GetField("_currentPermissions", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(controller, permissions);
					// The policy is already checked out, so false asks for check-in. The recorded
					// sk_gpo_checkin call is checked after the connection is restored.
					Assert.True(controller.GpoCheckInOrOut(false));
				}
			}
			finally
			{
				Core.Instance.DatabaseConnection = previous;
			}
			Assert.Contains("sk_gpo_checkin", database.Calls.Select(c => c.Item1));
		}

		[Fact]
		public void FirstRunMakesTheSecurityDynamicAndStaticPolicies()
		{
			var database = new RecordingDatabase("sk_gpo_create");
			IDatabaseClient previous = Core.Instance.DatabaseConnection;
			Core.Instance.DatabaseConnection = database.Client;
			try
			{
				// Same as the panels: no constructor, and no finalizer on unset fields.
				var wizardPage = (FormApplyConf)FormatterServices.GetUninitializedObject(typeof(FormApplyConf));
				GC.SuppressFinalize(wizardPage);
				// One sk_gpo_create call per default policy. The parameters of each call are
				// checked in order below.
				typeof(FormApplyConf).GetMethod("SetupDefaultGpo", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(wizardPage, new object[] { new SKEnvironment { Guid = Guid.NewGuid(), Name = "env" } });
			}
			finally
			{
				Core.Instance.DatabaseConnection = previous;
			}
			// The static agent policy is the temporary-actions one (its links panel and tree image say so).
			Assert.Equal(new[] { GpoType.SecurityPolicy, GpoType.AgentConfiguration, GpoType.TemporaryActions },
				database.Calls.Where(c => c.Item1 == "sk_gpo_create").Select(c => (GpoType)(int)c.Item2.Single(p => p.ParameterName == "@gpoType").Value).ToArray());
		}

		[Fact]
		public void DirtyNodeReloadsAndSystemNamesAreUpperCasedInItsPath()
		{
			// FullPath joins node texts with this separator.
			using (var tree = new TreeView { PathSeparator = "\\" })
			{
				// The root, built with false as its fifth argument, is upper-cased in the path.
				// The child, built with true, keeps its case.
				var root = new TreeNodeBase("policies", "root", 0, null, false, null);
				var child = new TreeNodeBase("lab", "lab", 0, null, true, null);
				tree.Nodes.Add(root);
				root.Nodes.Add(child);
				Assert.Equal("POLICIES\\lab", child.FullPathWithUpperCase);

				// A loaded node marked dirty drops its children for one empty node that keeps the '+'.
				root.ChildrenState = TreeNodeBase.EChildrenState.Dirty;
				// The single node with empty text is the placeholder that keeps the expand mark
				// until the next load.
				Assert.Single(root.Nodes);
				Assert.Equal("", root.Nodes[0].Text);

				// A node still loading keeps what it has.
				root.Nodes.Add(child);
				// Loading is set before Dirty. The placeholder and the re-added child both stay: 2
				// nodes.
				root.ChildrenState = TreeNodeBase.EChildrenState.Loading;
				root.ChildrenState = TreeNodeBase.EChildrenState.Dirty;
				Assert.Equal(2, root.Nodes.Count);
			}
		}
	}
}
