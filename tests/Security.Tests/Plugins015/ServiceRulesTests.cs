using System;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.ServersObjects;
using Xunit;

namespace Security.Tests.Plugins015
{
	// Rules of the directory and policy trees of the console plug-ins, checked without a database.
	public class ServiceRulesTests
	{
		[Fact]
		public void DefaultAgentGroupIsNeverDeleted()
		{
			// Checked out like the other group, yet it still can't be deleted.
			var defaultGroup = new SKAgentGroup { Name = "default", Rank = 0, DBState = EDBState.CheckedOut };
			var group = new SKAgentGroup { Name = "lab", Rank = 2, DBState = EDBState.CheckedOut };

			Assert.False(AgentGroup.CanDelete(defaultGroup));
			Assert.True(AgentGroup.CanDelete(group));
			// A locked group can be neither deleted nor renamed.
			group.DBState = EDBState.Locked;
			Assert.False(AgentGroup.CanDelete(group));
			Assert.False(AgentGroup.CanRename(group));
		}

		[Fact]
		public void ServerBoundToAnotherDirectoryCannotBeLinked()
		{
			Guid directory = Guid.NewGuid();	// an internal one: there is no directory connection here
			var server = new SKServerObject();

			// A server with no directory bound can be linked.
			Assert.True(Server.CanLinkToDirectory(server, directory));
			server.ActiveDirectoryGuid = Guid.NewGuid();	// a directory of the other kind
			// An active directory binding does not block a link to an internal one.
			Assert.True(Server.CanLinkToDirectory(server, directory));
			server.InternalDirectoryGuid = directory;
			Assert.True(Server.CanLinkToDirectory(server, directory));
			server.InternalDirectoryGuid = Guid.NewGuid();
			// Only a different internal directory blocks the link; the same one is allowed.
			Assert.False(Server.CanLinkToDirectory(server, directory));
		}

		[Fact]
		public void PolicyTypesMapToTheirClassAndPermission()
		{
			Assert.IsType<SKSecurityPolicy>(Gpo.CreateEmptyGpo(GpoType.SecurityPolicy));
			Assert.IsType<SKBatch>(Gpo.CreateEmptyGpo(GpoType.Script));
			// Test policies fall under BatchControl.
			Assert.Equal(EPermission.BatchControl, Gpo.GpoTypeToPermission(GpoType.Test));
			Assert.Equal(EPermission.PolicyUpdate, Gpo.GpoTypeToPermission(GpoType.SecurityPolicy));

			SKGpo gpo = Gpo.CreateEmptyGpo(GpoType.SecurityPolicy);
			gpo.DBState = EDBState.CheckedOut;
			Assert.True(Gpo.CanDelete(gpo, false));
			// IsUndeletable blocks deletion even on a checked-out policy.
			gpo.SpecialAttributes = EGpoSpecialAttributes.IsUndeletable;
			Assert.False(Gpo.CanDelete(gpo, false));
		}
	}
}
