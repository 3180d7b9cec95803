/*
 * Binds the shared agent group listing panel to the group's IPConfiguration and edits IP entries
 * in AgentGroupIPHostDialog. The base AgentGroup setter calls UpdateEntriesCollection before
 * redrawing the list. GetAgentGroupEntryCollection gives the destination collection when selected
 * entries are moved to another group.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DalsaVio._Utils.Csv;
using DalsaVio.VelraBex.Plugins.BasePanels;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using DalsaVio.VelraBex.Types.AgentGroupConfiguration.Editors;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.AgentGroupPanel
{
	internal class AgentGroupIpPropertiesPanel : AgentGroupPropertyBasePanel
	{
		#region Methods

		protected override bool ShowEntryEditor(AgentGroupEntry entry, bool checkUnique)
		{
			AgentGroupIPEntry ipEntry = entry as AgentGroupIPEntry;

			if (ipEntry == null)
			{
				// Any entry that is not an AgentGroupIPEntry, null included, is rejected here,
				// before a dialog is created.
				throw new ArgumentException("the parameter doesn't implement the correct interface", "entry");
			}

			using (AgentGroupIPHostDialog dialog = new AgentGroupIPHostDialog(ipEntry))
			{
				// With checkUnique, the dialog receives the panel's current collection and has its
				// uniqueness check turned on.
				if (checkUnique)
				{
					dialog.EntryCollection = _EntriesCollection;
					dialog.CheckUniqueEntry = true;
				}

				// The result is true only when the user confirms with OK and the edited entry
				// passes IsValid; a cancel or an invalid entry gives false.
				return dialog.ShowDialog() == DialogResult.OK && ipEntry.IsValid();
			}
		}

		protected override void UpdateEntriesCollection()
		{
			// With no group assigned, the collection is cleared rather than left pointing at the
			// previous group.
			if (_AgentGroup != null)
			{
				_EntriesCollection = _AgentGroup.IPConfiguration;				
			}
			else
			{
				_EntriesCollection = null;
			}
		}

		protected override AgentGroupEntryCollection GetAgentGroupEntryCollection(SKAgentGroup targetAgentGroup)
		{
			return targetAgentGroup.IPConfiguration;
		}

		// Required by designer
		private void InitializeComponent()
		{
			((ISupportInitialize)entriesListView).BeginInit();
			listViewPanel.SuspendLayout();
			SuspendLayout();
			// 
			// panelPropertyToolbar
			// 
			panelPropertyToolbar.OmitBottomBorder = true;
			panelPropertyToolbar.Size = new System.Drawing.Size(1077, 25);
			// 
			// AgentGroupIpPropertiesPanel
			// 
			Name = "AgentGroupIpPropertiesPanel";
			((ISupportInitialize)entriesListView).EndInit();
			listViewPanel.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion
	}
}
