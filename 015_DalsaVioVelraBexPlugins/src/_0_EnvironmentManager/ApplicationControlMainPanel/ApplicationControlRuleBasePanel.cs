using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;

using static DalsaVio.VelraBex.Core;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ApplicationIdentifierConfiguration;
using DalsaVio.VelraBex.Types.SecurityPolicy.ApplicationControl;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.BasePanels;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel.IdentifierLinks;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ApplicationControlMainPanel
{
	public partial class ApplicationControlRuleBasePanel : GpoRulePanel
	{

		private List<Guid> _identifiersGuid;


		public override bool Locked 
		{
			get 
			{ 
				return base.Locked; 
			}
			set 
			{ 
				base.Locked = value;
				// The identifier panel follows the lock state, but a later selection change may
				// set it again.
				this.identifierApplicationPanel.Locked = value;
			}
		}


		public event RequestAvailableIdentifiersListEventHandler RequestAvailableIdentifiersList;

		/// <summary>
		/// For empty panel, specify that multiselection should be authorized on rules if "true" / forbidden if "false" (default value)
		/// </summary>
		protected virtual bool RuleMultiselectionAllowed
		{
			get 
			{
				// Forbid multiselection by default
				return false;
			}
		}

		/// <summary>
		/// Constructeur du panel de gestion
		/// </summary>
		public ApplicationControlRuleBasePanel() 
		{
			InitializeComponent();

			this.DalsaVioLoadComponent();
		}

		private void DalsaVioLoadComponent()
		{
			this.gbIdentifiers.Label = DalsaVio._Localization.Messages.GetString("__g_linked_identifiers__",true);
		}


		protected override void DisplayRules()
		{
			// Load authorized identifiers list
			this._identifiersGuid = ApplicationIdentifier.GetApplicationIdentifiersList(Instance.CurrentEnvironment, false).Select(identifier => identifier.Guid).ToList();
			
			// Display rules list
			base.DisplayRules();
		}


		/// <summary>
		/// Set the color of a line.
		/// </summary>
		/// <param name="tag">Line tag.</param>
		/// <returns>New color of the line if the object is a supported object, else null.</returns>
		public System.Drawing.Color? SetIdentifierColor(object tag)
		{
			ApplicationControlRule rule = tag as ApplicationControlRule;
			// Until DisplayRules has run, _identifiersGuid is null and no line is colored.
			if(rule != null && this._identifiersGuid != null && rule.ApplicationIdentifiersApplied != null)
			{
				// Check applied identifiers
				if(rule.ApplicationIdentifiersApplied.Select(identifier => identifier.Guid).Except(this._identifiersGuid).Any())
				{
					return DalsaVio._Controls.Drawing.Colors.IdentifierError;
				}
			}

			return null;
		}


		private IEnumerable<ApplicationControlRule> EnumerateApplicationControlRules(DalsaVio._Controls.ListViewLineCollectionEx lines)
		{
			return lines.Where(x => x != null).Select(x => x.Tag).OfType<ApplicationControlRule>();
		}

		private void gpoPropertyListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(this.gpoPropertyListView.SelectedLines.Count == 0)
			{
				// Clearing the object keeps the previous selection's identifiers from staying
				// visible after deselection.
				this.identifierApplicationPanel.Object = null;
				this.identifierApplicationPanel.RefreshList();
				return;
			}
			else if(this.gpoPropertyListView.SelectedLines.Count > 1)
			{
				// Lines whose tag is not an ApplicationControlRule are dropped, so the panel may
				// receive fewer rules than selected lines.
				this.identifierApplicationPanel.Object = this.EnumerateApplicationControlRules(this.gpoPropertyListView.SelectedLines).ToList();
				// With several rules selected, editing stays locked if the panel itself is locked
				// or unless a derived panel allows multiselection.
				this.identifierApplicationPanel.Locked = this.Locked || !this.RuleMultiselectionAllowed;
			}
			else
			{
				var rule = this.gpoPropertyListView.Lines[this.gpoPropertyListView.SelectedIndex].Tag as ApplicationControlRule;
				this.identifierApplicationPanel.Object = new List<ApplicationControlRule>() { rule };
				// Restores the panel's own lock state, which the multiselection branch may have
				// overridden.
				this.identifierApplicationPanel.Locked = this.Locked;
			}

			this.identifierApplicationPanel.RefreshList();
		}

		private void identifierApplicationPanel_RequestAvailableIdentifiersList(object sender, IdentifierListUpdateEventArgs e)
		{
			// With no subscriber, the request is dropped and the arguments are left unchanged.
			if(this.RequestAvailableIdentifiersList != null)
				this.RequestAvailableIdentifiersList(sender, e);
		}

		private void identifierApplicationPanel_ValueChanged(object sender, EventArgs e)
		{
			// Repaints the rule list so SetIdentifierColor re-evaluates line colors after
			// identifiers are edited.
			this.gpoPropertyListView.Invalidate();
		}
	}
}
