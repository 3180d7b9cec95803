using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Plugins;
using Xunit;

namespace Security.Tests.PluginArea015
{
	// The environment tree's jump to the policy that raised an alert: the policy node whose RIDs hold the alert's RID.
	public class PolicyRidLookupTests
	{
		/// <summary>
		/// Runs the panel's private FindPolicyNode on an uninitialized panel; the lookup needs no
		/// panel state.
		/// </summary>
		static TreeNode Find(TreeNodeCollection nodes, uint rid)
		{
			var panel = FormatterServices.GetUninitializedObject(typeof(EnvironmentManagerCommandPanel));
			MethodInfo find = typeof(EnvironmentManagerCommandPanel).GetMethod("FindPolicyNode", BindingFlags.NonPublic | BindingFlags.Instance);
			return (TreeNode)find.Invoke(panel, new object[] { nodes, rid });
		}

		/// <summary>
		/// A policy reset at 1000 answers RIDs 1000 to 1059, 60 in all. 1060 belongs to neither
		/// node below.
		/// </summary>
		static TreeNode PolicyNode(uint firstRid)
		{
			var policy = new skPolicy();
			policy.ResetRid(firstRid);
			return new TreeNode { Tag = policy };
		}

		[Fact]
		public void PolicyNodeHoldingTheRidIsFoundBelowOthers()
		{
			var root = new TreeNode("environment");
			TreeNode first = PolicyNode(1000), second = PolicyNode(2000);
			root.Nodes.Add(first);
			// The second policy sits one level down under a plain node, so the search has to
			// recurse into children.
			root.Nodes.Add(new TreeNode("policies", new[] { second }));
			var tree = new TreeView();
			tree.Nodes.Add(root);

			Assert.Same(first, Find(tree.Nodes, 1059));
			Assert.Same(second, Find(tree.Nodes, 2000));
			Assert.Null(Find(tree.Nodes, 1060));
		}
	}
}
