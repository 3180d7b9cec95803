/*
 * Calls private handlers of environment manager panels and a controller on objects built without
 * constructors. Only the fields each handler reads are set. It checks that an Alt+C copy leaves a
 * rule in its policy's collection, that redisplaying a deleted statement keeps its Deleted state,
 * and that two empty linked policies of different types compare as equal.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration.KernelComponents;
using Xunit;
using AgentConfiguration = DalsaVio.VelraBex._Types.AgentConfiguration;
using skEntity = DalsaVio.VelraBex._Types.skEntity;

namespace Security.Tests.Plugins015
{
	// Environment manager panels and controllers, created without their constructors (their controls need WPF).
	public class EnvironmentManagerTests
	{
		static T Uninitialized<T>()
		{
			var control = (T)FormatterServices.GetUninitializedObject(typeof(T));
			// No constructor ran, so the finalizer is suppressed to keep it off the fields that
			// were never set.
			GC.SuppressFinalize(control);
			return control;
		}

		[Fact]
		public void AltCCopyLeavesTheRuleInItsPolicy()
		{
			var policyRules = new KernelRuleCollection();
			var rule = new KernelRule("driver.sys", null);
			policyRules.Add(rule);
			GpoRulePanel panel = Uninitialized<GpoRulePanel>();
			using (var list = new PropertyListView { Locked = true })
			{
				// The line is added to list.Lines for the rule, and selection 0 then picks it for
				// the key handler.
				new ListViewLineEx(1, list.Lines, rule);
				list.SetSelection(0);
				typeof(GpoRulePanel).GetField("gpoPropertyListView", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, list);
				// An empty TempRules receives the copy; the rule's ParentCollection must still be
				// policyRules afterwards.
				panel.TempRules = new KernelRuleCollection();

				typeof(GpoRulePanel).GetMethod("propertyListView1_KeyDown", BindingFlags.NonPublic | BindingFlags.Instance)
					.Invoke(panel, new object[] { list, new KeyEventArgs(Keys.C | Keys.Alt) });
			}
			Assert.Same(policyRules, rule.ParentCollection);
		}

		[Fact]
		public void StatementListRedisplayKeepsTheDatabaseState()
		{
			ListEditorPanel panel = Uninitialized<ListEditorPanel>();
			using (var list = new PropertyListView())
			{
				typeof(ListEditorPanel).GetField("propertyListViewStatements", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(panel, list);
				var deleted = new AgentConfiguration { DBState = skEntity.eDBState.Deleted };
				typeof(ListEditorPanel).GetMethod("DisplayLine", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(panel, new object[] { deleted });
				Assert.Equal(skEntity.eDBState.Deleted, deleted.DBState);
			}
		}

		[Fact]
		public void DirectoryTreeSortsTwoLinkedPolicies()
		{
			SKGpo first = Gpo.CreateEmptyGpo(GpoType.SecurityPolicy);
			SKGpo second = Gpo.CreateEmptyGpo(GpoType.AgentConfiguration);
			// The two policies differ only in GpoType, yet Compare must return 0.
			Assert.Equal(0, Uninitialized<ActiveDirectoryController>().Compare(first, second));
		}
	}
}
