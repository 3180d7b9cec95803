/*
 * Lets the user enter an agent IP address and/or NetBIOS name and lists which agent groups of the
 * current internal directory match them. The Controller setter must run before any match, since it
 * captures the directory whose AgentGroups are searched. Each text change goes through
 * agentInfoUpdate, which rebuilds the shared _ipEntry and _netbiosEntry and enables the buttons.
 * matchButton_Click, reached from the button or the Enter key, passes those entries to _groupMatch
 * and rebuilds the result list. clearButton_Click resets everything and uses _clearing to quiet
 * the TextChanged handler while it empties the boxes.
 */
using System;
using System.Windows.Forms;

using DalsaVio._Localization;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;

using DalsaVio.VelraBex.Types.AgentGroupConfiguration;
using System.Collections.Generic;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.CommandPanel;

namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.InternalDirectoryPanel
{
    public partial class InternalDirectoryGroupMatching : SkyUserControl
    {
        /// <summary>
        /// Set only by the Controller setter; _directory stays null when the controller's Current
        /// is not an SKInternalDirectory, because the cast uses "as".
        /// </summary>
        private InternalDirectoryController _controller;
        private Types.InternalDirectory.SKInternalDirectory _directory;

        /// <summary>
        /// These two entries hold only the values that passed validation in agentInfoUpdate, and
        /// matchButton_Click reads them as they are.
        /// </summary>
        private AgentGroupNetBiosEntry _netbiosEntry = new AgentGroupNetBiosEntry();
        private AgentGroupIPEntry _ipEntry = new AgentGroupIPEntry();
        private AgentGroupMatch _groupMatch  = new AgentGroupMatch();

        public InternalDirectoryGroupMatching()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the localized texts and theme colors replace the
            // designer's "##" placeholders and swatch colors.
            DalsavioLoadComponent();
        }

        private void DalsavioLoadComponent()
        {
            matchingResultList.TextItalicColor = Colors.DarkGrayText;
          
            netbiosNameLabel.Text = Messages.GetString("__g_netbios_label_text__", true);
            agentIPLabel.Text = Messages.GetString("ip address:", true);
            clearButton.Text = Messages.GetString("__g_m_clear__", true);
            matchButton.Text = Messages.GetString("search...", true);
            AgentGroupBox.Text = Messages.GetString("agent", true);
            legendGroupBox.Text = Messages.GetString("__g_legend_label__", true);
            otherMatchesLabel.Text = Messages.GetString("__g_other_matches__", true);
            matchingGroupLabel.Text = Messages.GetString("__g_resolved_group__", true);

            // The legend swatches use the same named colors as the brushes matchButton_Click
            // paints on group lines: OK for the first group and ControlLight for the rest.
            greenSwatch.BackColor = Colors.OK;
            graySwatch.BackColor = Colors.ControlLight;
        }

        public InternalDirectoryController Controller
        {
            set
            {
                // A null controller, or one with no current item, is rejected before any field
                // changes.
                if (value == null || value.Current == null)
                    throw new ArgumentNullException();
                _controller = value;
                _directory = _controller.Current as Types.InternalDirectory.SKInternalDirectory;
            }
        }

        private void agentInfoUpdate(object sender, EventArgs e)
        {
            // Each Clear in clearButton_Click raises TextChanged, so this path only disables both
            // buttons and removes error icons instead of revalidating the emptied boxes.
            if (_clearing)
            {
                matchButton.Enabled = clearButton.Enabled = false;
                _errorProvider.Clear();
                return;
            }

            bool validNetbios = false;
            bool validIp = false;
             
            // The entries are reset first so a box that became empty or invalid does not keep an
            // earlier accepted value.
            _errorProvider.Clear();
            _netbiosEntry.Clear();
            _ipEntry.Clear();

            if (!string.IsNullOrEmpty(agentNetbiosText.Text))
            {
                validNetbios = AgentGroupNetBiosEntry.IsNetBiosValid(agentNetbiosText.Text, false);
                if (validNetbios)
                    _netbiosEntry.Value = agentNetbiosText.Text;
                else
                    _errorProvider.SetErrorAndPadding(agentNetbiosText, Messages.GetString("__g_invalid_netbios_name__", true));
            }
            if (!string.IsNullOrEmpty(agentIpText.Text))
            {
                // IsIPValid reports an entry type, and only the plain IP kind is accepted here;
                // any other EIPEntryType result gets the invalid-address error.
                validIp = AgentGroupIPEntry.IsIPValid(agentIpText.Text) == AgentGroupIPEntry.EIPEntryType.IP;
                if (validIp)
                    _ipEntry.Value = agentIpText.Text;
                else
                    _errorProvider.SetErrorAndPadding(agentIpText, Messages.GetString("__g_invalid_ip_address__", true));
            }
            // One valid field is enough. For example, a valid IP with a malformed name enables
            // Match, shows an error icon on the name box and leaves _netbiosEntry empty.
            matchButton.Enabled = validIp || validNetbios;
            // Clear is enabled whenever either box holds text, valid or not.
            clearButton.Enabled = !(string.IsNullOrEmpty(agentIpText.Text) && string.IsNullOrEmpty(agentNetbiosText.Text));
        }

        bool _clearing = false;
        private void clearButton_Click(object sender, EventArgs e)
        {
            _clearing = true;
            matchingResultList.Lines.Clear();
            agentNetbiosText.Clear();
            agentIpText.Clear();
            _ipEntry.Clear();
            _netbiosEntry.Clear();
            _clearing = false;
            matchingResultList.RefreshList();
        }

        private void matchButton_Click(object sender, EventArgs e)
        {
            List<EntryMatchResult> MatchResult =
                _groupMatch.MatchAgentInfo(_directory.AgentGroups, _ipEntry, _netbiosEntry);

            bool first = true;
            // Boxes whose entry did not validate are emptied after matching. Because _clearing is
            // false, each Clear re-enters agentInfoUpdate, which drops that box's error icon and
            // recomputes the buttons from the remaining text.
            if (!_netbiosEntry.IsValid())
            {
                agentNetbiosText.Clear();
            }
            if (!_ipEntry.IsValid() || _ipEntry.IPEntryType != AgentGroupIPEntry.EIPEntryType.IP)
            {
                agentIpText.Clear();
            }

            // The old lines are removed and the new ones are built between BeginRefresh and
            // EndRefresh, so the list is redrawn once.
            matchingResultList.Lines.Clear();
            matchingResultList.BeginRefresh();
            // An empty result still shows one bold line that carries the no-match message.
            if (MatchResult.Count == 0)
            {
                // No result
                var emptyAgentGroup = new ListViewLineEx(3, matchingResultList.Lines, new DummyCell(Messages.GetString("__g_no_match__", true)))
                {
                    Bold = true
                };
                emptyAgentGroup.Items.Add(new ListViewItemEx("Text"));
                emptyAgentGroup.Items.Add(new ListViewItemEx("padding"));
                emptyAgentGroup.Items.Add(new ListViewItemEx("padding"));
            } 
            else
            {
                // The results are shown in the order MatchResult returns them. Only the first
                // group gets the OK brush, which the legend labels as the resolved group, and each
                // group line is followed by one line per entry in its EntryList.
                foreach (var groupMatch in MatchResult)
                {
                    // Line for group
                    var agentGroupLine = new ListViewLineEx(3, matchingResultList.Lines, groupMatch)
                    {
                        Bold = true
                    };
                    agentGroupLine.Items.Add(new ListViewItemEx("AgentGroup"));
                    agentGroupLine.Items.Add(new ListViewItemEx("padding"));
                    if (first)
                    {
                        agentGroupLine.BackGroundBrush = Brushes.OK;
                        first = false;
                    }
                    else
                        agentGroupLine.BackGroundBrush = Brushes.ControlLight;

                    // Lines for entries
                    foreach (AgentGroupEntry entry in groupMatch.EntryList)
                    {
                        var newLine = new ListViewLineEx(3, matchingResultList.Lines, entry);
                        newLine.Items.Add(new ListViewItemEx("EntryType"));
                        newLine.Items.Add(new ListViewItemEx("Value"));
                        newLine.Items.Add(new ListViewItemEx("Description"));
                    }
                }
            }
            matchingResultList.EndRefresh();
        }

        /// <summary>
        /// Pressing Enter in either box runs the match directly, whether or not matchButton is
        /// enabled, using whatever the two entries currently hold.
        /// </summary>
        private void validateTextBox(object sender, KeyEventArgs e)
        {
            // Simulate a search button click when user presses enter
            if (e.KeyCode == Keys.Enter)
                matchButton_Click(matchButton, null);
        }
    }
}
