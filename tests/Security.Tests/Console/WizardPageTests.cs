extern alias wizards;
using System.Reflection;
using System.Text;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using wizards::DalsaVio.VelraBex.Wizards;
using Xunit;

namespace Security.Tests.Console
{
	public class WizardPageTests
	{
		[Fact]
		public void RulePage_AddedRuleIsWrittenWithItsPolicy()
		{
			// Must be set before the page is constructed; the page's constructor reaches the
			// shared image list.
			StaticImageList._init = true; // the shared images are WPF resources, which Mono can't load
			var policy = new skPolicy();
			using (var page = new ExtensionRuleFirewall())
			{
				page.Policy = policy;
				// AddRule is non-public on RulePanel, so it is reached by reflection; Policy is
				// assigned first because the new rule is added to that policy.
				typeof(RulePanel).GetMethod("AddRule", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
			}

			Assert.Equal(1, policy.ExtensionRules.Count);
			var rule = (ExtensionRule)policy.ExtensionRules[0];
			string xml = Encoding.UTF8.GetString(XmlUtils.SaveConfigurationToByteArray(policy));
			Assert.Contains("ExtensionRule", xml);
			Assert.Contains(rule.ExtensionName, xml);
		}

		[Fact]
		public void BatchReadAgainIntoTheSameObjectKeepsItsStatements()
		{
			StaticImageList._init = true;
			var batch = new wizards::DalsaVio.VelraBex.Plugins.Batch { Name = "B1" };
			((wizards::DalsaVio.VelraBex.Plugins.KeyWord)batch.Children[0]).Children.Add(new wizards::DalsaVio.VelraBex.Plugins.TestHostname());
			batch.True.Children.Add(new wizards::DalsaVio.VelraBex.Plugins.TestHostname());
			byte[] data = XmlUtils.SaveConfigurationToByteArray(batch);

			// as the batch editor reloads its selection, and a batch itself before writing its configuration
			var read = new wizards::DalsaVio.VelraBex.Plugins.Batch();
			Assert.True(XmlUtils.LoadConfiguration(read, data));
			// The second load into the same object must replace its children, not append to them:
			// each count stays 1, not 2.
			Assert.True(XmlUtils.LoadConfiguration(read, data));

			Assert.Equal(new[] { 1, 1, 1 }, new[] { read.Children.Count, ((wizards::DalsaVio.VelraBex.Plugins.KeyWord)read.Children[0]).Children.Count, read.True.Children.Count });
		}
	}
}
