using System;
using System.Linq;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.BatchTypes;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.Keywords;
using DalsaVio.VelraBex.ScriptTypes.ScriptConfiguration.ResultTypes;
using DalsaVio.VelraBex.Types.AgentConfiguration;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity.SKNetworkSecurityComponents;
using Xunit;

namespace Security.Tests.Types
{
	public class TypesTests
	{
		[Fact]
		public void AgentPolicyWrittenToXmlIsReadBack()
		{
			var agent = new SKAgent { Name = "Laptops", Version = 7 };
			agent.HotspotConfiguration.WebAccess = EOnOff.On;
			agent.AgentConfigurationModule.LocalSSMon = ELocale.FR;	// written as its ISO code

			var read = new SKAgent();
			Assert.True(XmlUtils.LoadConfiguration(read, XmlUtils.SaveConfigurationToByteArray(agent)));

			Assert.Equal("Laptops", read.Name);
			// Guid is not set by the test, so loading must replace the Guid that the new instance
			// made for itself.
			Assert.Equal(agent.Guid, read.Guid);
			Assert.Equal(7, read.Version);
			Assert.Equal(EOnOff.On, read.HotspotConfiguration.WebAccess);
			Assert.Equal(ELocale.FR, read.AgentConfigurationModule.LocalSSMon);
		}

		[Fact]
		public void PolicyVersionIsBumpedOnlyWhenItsDataChanged()
		{
			var agent = new SKAgent { Name = "Laptops", Version = 3 };
			agent.UpdateMD5();
			// Marking the current hash as stored means an unchanged recompute must keep version 3.
			agent.SetDatabaseMD5(agent.GetMD5());

			agent.UpdateMD5();
			Assert.Equal(3, agent.GetAndUpdateVersion());

			// Toggling from whatever the current value is keeps the test independent of
			// StopAgent's default.
			agent.LearningConfiguration.StopAgent = agent.LearningConfiguration.StopAgent == EOnOff.On ? EOnOff.Off : EOnOff.On;
			agent.UpdateMD5();
			// The changed data changes the hash, so the version goes up by exactly one.
			Assert.Equal(4, agent.GetAndUpdateVersion());
		}

		[Fact]
		public void LogFilterBecomesTsqlWithQuoteDoubledAndWildcardConverted()
		{
			var test = new NetworkFilterTest { Info = ENetworkInfo.UserName, Comparison = EComparison.LIKE, Name = "O'Neil*" };

			// The single quote is doubled for a T-SQL literal and * becomes %: O'Neil* gives
			// 'O''Neil%'.
			Assert.Equal("[UserName] LIKE 'O''Neil%'", test.ToFilterString(false));
		}

		[Fact]
		public void FirewallGroupOfASecurityPolicyIsReadBackAsSaved()
		{
			var policy = new SKSecurityPolicy();
			var group = policy.NetworkSecurity.AddNetworkFirewallGroup("Office");
			group.Add(new NetworkFirewallRule());

			var read = new SKSecurityPolicy();
			Assert.True(XmlUtils.LoadConfiguration(read, XmlUtils.SaveConfigurationToByteArray(policy)));

			// the agent's rule blocks written beside the groups are no groups
			var groups = read.NetworkSecurity.NetworkFirewallRuleGroupCollection;
			var office = (NetworkFirewallRuleCollection)Assert.Single(groups);
			// One rule was added, so the group read back must hold exactly one rule under the
			// saved name and Guid.
			Assert.Equal(new object[] { "Office", group.Guid, 1 }, new object[] { office.Name, office.Guid, groups.Rules.Count() });
		}

		[Fact]
		public void PropertyListShowsEnumValuesByTheirLocalizedNames()
		{
			// a converter named before its enum; an enum display control with no control type given
			var network = new DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationNetworkConf();
			var device = new DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.DeviceGroupConfigurationMembers.DeviceGroupSettings();
			PropertyHandlerInfo networkMode = PropertyHandlerInfo.GetPropertyHandlerInfo(network, "NetworkMode");
			PropertyHandlerInfo family = PropertyHandlerInfo.GetPropertyHandlerInfo(device, "Family");

			// The ?. turns a missing converter or control into a failed comparison instead of a
			// NullReferenceException.
			Assert.Equal(new[] { "GenericEnumTypeConverter", "GenericEnumTypeConverter" }, new[] { networkMode.converter?.GetType().Name, family.converter?.GetType().Name });
			Assert.NotNull(family.control);
		}

		[Fact]
		public void FileSummaryOfAnApplicationRuleNamesEachRight()
		{
			var files = new DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationFileConfCollection();
			files.Add(new DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationFileConf { FileName = "denied.exe" });	// Denied, the default

			string summary = new DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.ApplicationFileConfCollectionTypeConverter().ConvertToString(files);

			Assert.StartsWith("denied.exe (", summary);
			Assert.DoesNotContain("__", summary);
		}

		[Fact]
		public void ContainsFilterWithoutWildcardMatchesTheWordAnywhere()
		{
			var test = new NetworkFilterTest { Info = ENetworkInfo.UserName, Comparison = EComparison.LIKE, Name = "ali" };

			// LIKE with no wildcard is wrapped in % on both sides, so "ali" matches anywhere in
			// the name.
			Assert.Equal("[UserName] LIKE '%ali%'", test.ToFilterString(false));
		}

		[Fact]
		public void EqualsFilterKeepsWildcardCharactersLiteral()
		{
			var test = new NetworkFilterTest { Info = ENetworkInfo.UserName, Comparison = EComparison.EQUALS, Name = "a_b*" };

			// With EQUALS, _ and * stay literal and are not turned into SQL wildcards.
			Assert.Equal("[UserName] = 'a_b*'", test.ToFilterString(false));
		}

		[Fact]
		public void SoftwareAndSystemFiltersPairEqualsWithNotEqualsAndContainsWithNotContains()
		{
			Func<EComparison, string> software = c => new SoftwareFilterTest { Info = ESoftwareInfo.UserName, Comparison = c, Name = "bob" }.ToFilterString(false);
			Func<ESystemInfo, EComparison, string> system = (i, c) => new SystemFilterTest { Info = i, Comparison = c, Name = "bob" }.ToFilterString(false);

			// Everything up to the first space is the column, so only the operator and the literal
			// are compared.
			Assert.Equal(new[] { "= 'bob'", "LIKE '%bob%'" }, new[] { software(EComparison.EQUALS), software(EComparison.LIKE) }.Select(f => f.Substring(f.IndexOf(' ') + 1)));
			Assert.Equal(new[] { "= 'bob'", "LIKE '%bob%'" }, new[] { system(ESystemInfo.UserName, EComparison.EQUALS), system(ESystemInfo.UserName, EComparison.LIKE) }.Select(f => f.Substring(f.IndexOf(' ') + 1)));
			// The negated form must differ from the plain one only by NOT before LIKE.
			Assert.Equal(system(ESystemInfo.SourceMd5, EComparison.NOT_EQUALS).Replace("NOT LIKE", "LIKE"), system(ESystemInfo.SourceMd5, EComparison.EQUALS));
			Assert.Equal(system(ESystemInfo.SourceMd5, EComparison.NOT_LIKE).Replace("NOT LIKE", "LIKE"), system(ESystemInfo.SourceMd5, EComparison.LIKE));
		}

		[Fact]
		public void ScriptBatchWrittenToXmlIsReadBack()
		{
			var batch = new SKBatch { Name = "Nightly", ReloadTrue = 2, ReloadFalse = 5 };

			var read = new SKBatch(false);
			Assert.True(XmlUtils.LoadConfiguration(read, XmlUtils.SaveConfigurationToByteArray(batch)));

			Assert.Equal("Nightly", read.Name);
			Assert.Equal(batch.Guid, read.Guid);
			Assert.Equal(2, read.ReloadTrue);
			Assert.Equal(5, read.ReloadFalse);
			// The read batch must hold exactly these three children, in this order; an extra or
			// reordered child fails.
			Assert.Equal(new[] { typeof(Keyword), typeof(ResultTrue), typeof(ResultFalse) },
			             read.Children.Cast<object>().Select(c => c.GetType()));
		}
	}
}
