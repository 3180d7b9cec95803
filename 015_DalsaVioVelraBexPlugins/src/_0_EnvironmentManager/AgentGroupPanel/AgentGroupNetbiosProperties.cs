/*
 * Binds the shared agent group listing panel to the group's NetBiosConfiguration and edits NetBIOS
 * entries in AgentGroupNetBiosHostDialog. Setting AgentGroup on the base panel calls
 * UpdateEntriesCollection and then redraws the list. GetAgentGroupEntryCollection names the
 * NetBIOS collection of a destination group when entries are moved.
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
	public class AgentGroupNetbiosProperties : AgentGroupPropertyBasePanel
	{
		#region Methods

		protected override bool ShowEntryEditor(AgentGroupEntry entry, bool checkUnique)
		{
			AgentGroupNetBiosEntry NetBiosEntry = entry as AgentGroupNetBiosEntry;

			if( NetBiosEntry == null )
			{
				// Entries of any other type, and null, throw before the dialog opens.
				throw new ArgumentException("the parameter doesn't implement the correct interface", "entry");
			}

            using( AgentGroupNetBiosHostDialog dialog = new AgentGroupNetBiosHostDialog(NetBiosEntry))
			{
				// Only with checkUnique does the dialog get the current collection and the
				// uniqueness flag.
				if (checkUnique)
				{
					dialog.EntryCollection = _EntriesCollection;
					dialog.CheckUniqueEntry = true;
				}

				// Success needs both an OK result and a valid entry afterwards; a cancelled or
				// invalid edit returns false.
				return dialog.ShowDialog() == DialogResult.OK && NetBiosEntry.IsValid();
			}
		}

		protected override void UpdateEntriesCollection()
		{
			// A null group leaves the panel with no collection.
			if( _AgentGroup != null )
			{
                _EntriesCollection = _AgentGroup.NetBiosConfiguration;
			}
			else
			{
				_EntriesCollection = null;
			}
		}

		protected override AgentGroupEntryCollection GetAgentGroupEntryCollection(SKAgentGroup targetAgentGroup)
		{
            return targetAgentGroup.NetBiosConfiguration;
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
			// AgentGroupNetbiosProperties
			// 
			Name = "AgentGroupNetbiosProperties";
			((ISupportInitialize)entriesListView).EndInit();
			listViewPanel.ResumeLayout(false);
			ResumeLayout(false);

		}
		#endregion
	}
}
