/*
 * Shows one security policy as a tabbed panel built on GpoMainPanel, with tabs for system
 * behavior, device control, network security, applicative rules and links. After the designer
 * layout, DalsavioLoadComponent replaces the tab and menu captions with localized text and moves
 * the links tab to the end. UpdatePropertyPanel gives each panel its part of the current policy
 * and locks the panels unless the policy is checked out. It then logs a warning when
 * network-configured rules are disabled while the Thor setting is not Disabled. SearchByObject
 * opens the tab that matches a browsed object, and the toolbar button and menu items call the
 * controller's export methods.
 */
#region Using Directives

using DalsaVio._Utils;
using DalsaVio._Localization;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.SystemBehaviorMainPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.NetworkSecurityMainPanel;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.SecurityPolicy;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl.ApplicativeRuleMembers.Enums;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.SystemBehaviorConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.NetworkSecurity;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks;

#endregion Using Directives

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.GPOManager
{
	public partial class SecurityPolicyMainPanel : GpoMainPanel, IObjectBrowsable
	{

		#region CreateT
		/// <summary>
		/// Holds the last warning text logged by UpdatePropertyPanel, so the same warning is not
		/// logged again on every refresh.
		/// </summary>
		private string lastWarningDisplayed = string.Empty;

		#region Constructor - Destructor
		[Obsolete("Designer only Default constructor, use : SecurityPolicyMainPanel(GPOController parentController) instead")]
		public SecurityPolicyMainPanel()
		{
			InitializeComponent();
			DalsavioLoadComponent();
		}


		public SecurityPolicyMainPanel(GPOController parentController)
			: base(parentController)
		{
			InitializeComponent();
			// Must run after InitializeComponent, because it sets text on controls the designer
			// creates.
			DalsavioLoadComponent();
			//register the gpo controler for links refresh

			_gpoLinksPanel.GpoController = parentController;
		}

		private void DalsavioLoadComponent()
		{
			// These keys differ from the designer's placeholder captions for the system behavior
			// and device tabs, so the localized text here is what the user sees.
			_GpoSystemBehaviorTab.Text = Messages.GetString("__g_gpo_tab_SystemBehavior__", true);
			_GpoRemovableDeviceTab.Text = Messages.GetString("__g_gpo_tab_DeviceControl__", true);
			_GpoApplicativeTab.Text = Messages.GetString("__g_gpo_applicative_rules__", true);
			_GpoNetworkSecurityTab.Text = Messages.GetString("__g_column_network__security__", true);
			cmiExport.Text = Messages.GetString("__security_policy_simple_export__", true);
			cmiFullExport.Text = Messages.GetString("__security_policy_full_export__", true);

			_GpoLinkTab.Text = Messages.GetString("__g_links__", true);
			// force add tab when first added (or removed sooner) otherwise redraw tabs weird colors.
			TabControl.TabPages.Remove(_GpoLinkTab);
			TabControl.TabPages.Add(_GpoLinkTab);
		}

		#endregion Constructor - Destructor

		#endregion CreateT

		/// <summary>
		/// Called when browsing from analysis to select the proper tab and inner object
		/// </summary>
		/// <param name="objects"></param>
		/// <param name="level"></param>
		/// <param name="rid"></param>
		#region IObjectBrowsable Members

		public void SearchByObject(Collection<Object> objects, int level, long rid)
		{
			// The objects collection is a path of nested objects, and level must be at least 1.
			// With level 3, objects[2] is tested and each inner panel receives 2, so it reads the
			// next entry down the path.
			level--;
			Object obj = objects[level];
			// These are separate ifs rather than else-ifs, so an object matching several types
			// reaches each matching panel and the last match decides the selected tab.
			if (obj is SKNetworkSecurity)
			{
				TabControl.SelectedTab = _GpoNetworkSecurityTab;
				_NetworkActivityProtectionPanel.SearchByObject(objects, level, rid);
			}
			if (obj is SKApplicationControl)
			{
				TabControl.SelectedTab = _GpoApplicativeTab;
				_gpoApplicationRulesPanel.SearchByObject(objects, level, rid);
			}
			if (obj is SKRemovableDevice)
			{
				TabControl.SelectedTab = _GpoRemovableDeviceTab;
				_gpoDevicePanel.SearchByObject(objects, level, rid);
			}
			if (obj is SKSystemBehavior)
			{
				TabControl.SelectedTab = _GpoSystemBehaviorTab;
				this._systemBehaviorPanel.SearchByObject(objects, level, rid);
			}
		}

		#endregion

		#region IGpoMainPanel Members
		protected override void UpdatePropertyPanel()
		{
			SKSecurityPolicy gpo = CurrentGpo as SKSecurityPolicy;
			if (gpo != null)
			{
				// Editing is allowed only while the policy is checked out; any other DBState locks
				// all four panels.
				bool locked = gpo.DBState != EDBState.CheckedOut;
				_systemBehaviorPanel.Object = gpo.SystemBehavior;
				_systemBehaviorPanel.Locked = locked;

				_gpoDevicePanel.Object = gpo.RemovableDevice;
				_gpoDevicePanel.Locked = locked;

				_NetworkActivityProtectionPanel.Object = gpo.NetworkSecurity;
				_NetworkActivityProtectionPanel.Locked = locked;
				// The application-control object is given its owning policy's Guid before it is
				// handed to its panel.
				gpo.ApplicationControl.PolicyGuid = gpo.Guid;
				_gpoApplicationRulesPanel.Object = gpo.ApplicationControl;
				_gpoApplicationRulesPanel.Locked = locked;
			}
			if (gpo != null && !AreApplicativeRulesValidWithThorState(gpo))
			{
				string message = Messages.FormatString("__g_applicative_network_no_thor__", gpo.Name);
				// An empty last warning means none has been logged yet. Otherwise the message is
				// logged only when it differs ordinally from the last one, for example after
				// switching to a policy with another name.
				if (string.IsNullOrEmpty(lastWarningDisplayed) || string.Compare(message, lastWarningDisplayed, StringComparison.Ordinal) != 0)
				{
					Logger.Instance.LogUserMessage(message, eMessageSeverity.warning);
					lastWarningDisplayed = message;
				}
			}
		}

		/// <summary>
		/// Returns true at once when the Thor setting is Disabled. Otherwise it returns false at
		/// the first disabled rule that has at least one network configuration, and true when no
		/// group or rule matches.
		/// </summary>
		private bool AreApplicativeRulesValidWithThorState(SKSecurityPolicy policy)
		{
			if (policy.NetworkSecurity.GeneralNetworkActivityProtectionSettings.ThorState == EEnabledDisabledSetting.Disabled)
			{
				return true;
			}

			foreach (ApplicativeRuleGroup group in policy.ApplicationControl.ApplicativeRuleGroupCollection)
			{
				foreach (ApplicativeRule rule in group.RuleCollection)
				{
					if (rule.NetworkConfs.Count > 0 && rule.State == ERuleState.Disabled)
					{
						return false;
					}
				}
			}

			return true;
		}

		private void _gpoApplicationRulesPanel_RequestAvailableIdentifiersList(object sender, IdentifierListUpdateEventArgs e)
		{
			// Passes the panel's identifier list to the controller, which refreshes its
			// application identifier store.
			GPOControler.RefreshApplicationIdentifierStore(e.IdentifiersList);
		}

		protected override void ExportToolbarButton_Click(object sender, EventArgs e)
		{
			// This toolbar path calls the same zip export with the same catch used by the menu item.
			try
			{
				// Runs the same zip export and error logging as the full-export menu item.
				_gpoController.GpoExportZip();
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage($"{Messages.GetString("an error occurred :", true)} {ex.Message}", eMessageSeverity.critical);
			}
		}
		#endregion
		private void cmiExport_Click(object sender, EventArgs e)
		{
			// Exceptions from this plain export are not caught here, unlike the zip export paths.
			_gpoController.GpoExport();
		}

		private void cmiFullExport_Click(object sender, EventArgs e)
		{
			try
			{
				_gpoController.GpoExportZip();
			}
			catch (Exception ex)
			{
				Logger.Instance.LogUserMessage($"{Messages.GetString("an error occurred :", true)} {ex.Message}", eMessageSeverity.critical);
			}
		}
	}
}
