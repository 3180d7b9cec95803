extern alias wizards;
using System.Reflection;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Types;
using wizards::DalsaVio.VelraBex.Wizards;
using Xunit;

namespace Security.Tests.Console
{
	public class RulePageTests
	{
		[Fact]
		public void RulePage_AltCCopyLeavesTheRuleInItsPolicy()
		{
			StaticImageList._init = true; // the shared images are WPF resources, which Mono can't load
			var policy = new skPolicy();
			using (var page = new ExtensionRuleFirewall())
			{
				page.Policy = policy;
				// AddRule and the key handler are non-public members of RulePanel, so the test
				// reaches them by reflection.
				typeof(RulePanel).GetMethod("AddRule", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(page, null);
				typeof(RulePanel).GetMethod("propertyListView1_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(page, new object[] { page.ListView, new KeyEventArgs(Keys.C | Keys.Alt) });
			}

			// Copying with Alt+C must not move the rule: its ParentCollection must still be the
			// policy's list.
			Assert.Same(policy.ExtensionRules, ((Rule)policy.ExtensionRules[0]).ParentCollection);
		}
	}
}
