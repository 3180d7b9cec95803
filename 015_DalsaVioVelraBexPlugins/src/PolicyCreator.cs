/*
 * A dialog that builds a new skPolicy in one of three ways: empty default groups, a copy of the
 * standard sample file, or the advanced sample file with a chosen protection level and unwanted
 * groups removed. The constructor localizes the captions and enables each option only if its
 * sample files load as XML. It then lists the group names found in the advanced file, each with an
 * on/off state. The OK handler names the policy, fills it from the chosen option and leaves it in
 * Policy for the caller. The name box handler disables OK while the name is blank.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using System.Collections.Generic;

namespace DalsaVio.VelraBex.Plugins
{
    public partial class PolicyCreator : BasePanelOkCancel
    {
        /// <summary>
        /// Marks the name box while it is blank; created in the constructor, before any TextChanged
        /// after construction can reach it.
        /// </summary>
        private ErrorProvider _errorProvider;
        /// <summary>
        /// Distinct group names from the advanced sample, without "Antivirus" and the default
        /// group; AddGroups makes one list line per entry.
        /// </summary>
        private List<string> _groups;
        /// <summary>
        /// Starts empty in the constructor and is filled only by buttonExOk_Click, so callers
        /// should read it after the dialog returns OK.
        /// </summary>
        private skPolicy _policy;
        public skPolicy Policy
        {
            get { return _policy; }
            set { _policy = value; }
        }
        const string _baseNetworkGroupName = "Base Network";
        const string _baseSystemGroupName = "Base System";
        const string _emailClientsGroupName = "Email Clients";
        const string _instantMessagingGroupName = "Instant Messaging";
        const string _multimediaFilesGroupName = "Multimédia";
        const string _p2pGroupName = "P2P";

        #region Gui

        /// <summary>
        /// Used both as the XML attribute read in GetPoliciesGroup and as the first item name in
        /// AddLine, where it matches the GroupLine property just as "CheckBox" does.
        /// </summary>
        private const string GROUP_NAME = "GroupName";

        /// <summary>
        /// Per-group choice: a group left off is removed, with its rules, from an advanced policy.
        /// </summary>
        private enum CbState
        {
            on,
            off
        }

        /// <summary>
        /// All three sample paths sit in a Sample folder under the startup directory, so a missing
        /// folder disables the options that need them.
        /// </summary>
        private string AdvancedPolicy
        {
            get
            {
                return Application.StartupPath + @"\Sample\advanced_policy.scep";
            }
        }

        private string StandardPolicy
        {
            get
            {
                return Application.StartupPath + @"\Sample\base_policy.scep";
            }
        }

        private string GeneralSettingsLevelsProtection
        {
            get
            {
                return Application.StartupPath + @"\Sample\general_settings_level.scep";
            }
        }
        
        /// <summary>
        /// DalsavioLoadComponent must run before SelectedIndex is set, since the combo has no items
        /// until then and index 1 would throw.
        /// </summary>
        public PolicyCreator()
        {
            InitializeComponent();

            DalsavioLoadComponent();

            // Both controls start disabled because the empty option is checked;
            // radioButtonAdvancedPolicy_CheckedChanged enables them together.
            this.editionComboBox1.Enabled = this.propertyListView1.Enabled = false;
            this.radioButtonEmptyPolicy.Checked = true;

            // Index 1 is the second level added in DalsavioLoadComponent; CreateAdvancedPolicy uses
            // this index as the Level value it looks up.
            this.editionComboBox1.SelectedIndex = 1;

            this.editionTextBox1.SelectAll();
            this._errorProvider = new ErrorProvider();
            this._errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;

            this._groups = new List<string>();
            this.Policy = new skPolicy();

            // The empty option needs no file and stays enabled; advanced needs both its own file
            // and the levels file to load.
            radioButtonStandardPolicy.Enabled = File.Exists(StandardPolicy) && CheckXml(StandardPolicy);
            radioButtonAdvancedPolicy.Enabled = File.Exists(AdvancedPolicy) && CheckXml(AdvancedPolicy) && File.Exists(GeneralSettingsLevelsProtection) && CheckXml(GeneralSettingsLevelsProtection);

            // Setting a non-blank default name raises TextChanged, which enables OK from the
            // start.
            this.editionTextBox1.Text = "Policy - " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

            if(File.Exists(StandardPolicy))
            {
                this.GetPoliciesGroup();
            }

            // With no groups found, the list stays disabled here, though choosing the advanced
            // option still enables it.
            if(_groups.Count > 0)
            {
                this.AddGroups();
            }
            else
            {
                this.propertyListView1.Enabled = false;
            }
        }
        
        /// <summary>
        /// Clearing the combo first means it holds exactly these three entries after any call.
        /// </summary>
        private void DalsavioLoadComponent()
        {
            this.GroupBoxLabel = Messages.GetString("__g_m_newpolicy__");                             
            this.labelPolicyName.Text = Messages.GetString("__wiz_policy_name");

            this.radioButtonEmptyPolicy.Text = Messages.GetString("__g_rb_empty_policy");
            this.radioButtonStandardPolicy.Text = Messages.GetString("__g_rb_standard_policy");
            this.radioButtonAdvancedPolicy.Text = Messages.GetString("__g_rb_advanced_policy");
            this.labelGeneralSettingsProtectionLevel.Text = Messages.GetString("__g_label_general_settings_protection");
            this.editionComboBox1.Items.Clear();
            this.editionComboBox1.Items.Add(Messages.GetString("low"));
            this.editionComboBox1.Items.Add(Messages.GetString("high"));
            this.editionComboBox1.Items.Add(Messages.GetString("critical"));

        }

        private void radioButtonAdvancedPolicy_CheckedChanged(object sender, EventArgs e)
        {
            this.editionComboBox1.Enabled = this.radioButtonAdvancedPolicy.Checked;
            this.propertyListView1.Enabled = this.radioButtonAdvancedPolicy.Checked;
        }

        #endregion Gui

        #region Group

        /// <summary>
        /// Every group starts off, so the advanced policy drops all of them unless the user
        /// switches some on.
        /// </summary>
        private void AddGroups()
        {
            GroupLine gl;
            foreach (string groupName in _groups)
            {
                gl = new GroupLine();
                gl.GroupName = groupName;
                gl.CheckBox = CbState.off;
                this.propertyListView1.BeginInit();
                AddLine(gl);
                this.propertyListView1.EndRefresh();
            }
        }


        /// <summary>
        /// Row model for the group list: AddLine passes it to each line, and CreateAdvancedPolicy
        /// reads it back from the line's Tag to see the user's choice.
        /// </summary>
        class GroupLine
        {
            #region Properties

            private String _groupName;
            public String GroupName
            {
                get { return this._groupName; }
                set { this._groupName = value; }
            }

            private CbState _checkBox;
            /// <summary>
            /// The attribute pairs the two CbState values with the ok and decline images and shows
            /// the enum through EnumDisplayControl.
            /// </summary>
            [EnumDisplayControlAttribute(new Object[] { StaticImageList.eImages.Action_Ok_24, StaticImageList.eImages.Action_Decline_24 }, typeof(CbState), typeof(EnumDisplayControl), false, true, true, true)]
            public CbState CheckBox
            {
                get { return this._checkBox; }
                set { this._checkBox = value; }
            }

            #endregion Properties

            public GroupLine()
            {
            }
        }

        /// <summary>
        /// A failure is logged and not thrown, so AddGroups goes on to the remaining groups.
        /// </summary>
        private void AddLine(GroupLine groupLine)
        {
            try
            {
                ListViewLineEx line = new ListViewLineEx(2, this.propertyListView1.Lines, groupLine);
                line.Items.Add(new ListViewItemEx(GROUP_NAME, eItemInfo.Readonly));
                line.Items.Add(new ListViewItemEx("CheckBox", eItemInfo.ReadWrite));
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Net);
            }
        }

        #endregion Group

        #region Actions

        /// <summary>
        /// The XPath picks each element at any depth that has a GroupName attribute; for values
        /// "P2P", "P2P", "Antivirus" the list ends as just "P2P". On an error, the names read so
        /// far are kept.
        /// </summary>
        private void GetPoliciesGroup()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                // A null resolver stops the load from fetching external DTDs or entities.
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(this.AdvancedPolicy);
                
                foreach (XmlNode node in xmlDoc.SelectNodes("//*[@GroupName]"))
                {
                    if (node.Attributes != null && node.Attributes[GROUP_NAME] != null)
                        if (!this._groups.Contains(node.Attributes[GROUP_NAME].Value) && node.Attributes[GROUP_NAME].Value != "Antivirus")
                            this._groups.Add(node.Attributes[GROUP_NAME].Value);
                }

                // Removed after the loop, so the default group never gets a line even if the file
                // names it.
                this._groups.Remove(RuleGroup.DefaultGroupName);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Net);
            }
        }
        
        /// <summary>
        /// Exactly one radio button is checked, because the empty option is checked at
        /// construction, so one branch always runs.
        /// </summary>
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;

            this.Policy.Status = eStatus.eNOACK;

            this.Policy.Name = this.editionTextBox1.Text;

            if(this.radioButtonEmptyPolicy.Checked)
            {
                // Only this option adds device groups; the file-based options take theirs from the
                // loaded file.
                this.Policy.NetworkGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
                this.Policy.ApplicationGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
                this.Policy.ExtensionGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
                this.Policy.TrustedGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
                this.Policy.ApGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
                this.Policy.DeviceGroups.Add(new RuleGroup(RuleGroup.DefaultGroupName, "..."));
            }
            else if(this.radioButtonStandardPolicy.Checked)
            {
                XmlUtils.LoadConfiguration(this.Policy, this.StandardPolicy);
            }
            else if(this.radioButtonAdvancedPolicy.Checked)
            {
                this.CreateAdvancedPolicy();
            }

            // The antivirus rule is generated only for an empty policy under an Enterprise
            // licence.
            if (TypeCore.Instance.isPermitLicenceAccess(eVersion.Enterprise) && this.radioButtonEmptyPolicy.Checked)
            {
                this.Policy.GenerateRuleForAntivirus();
            }
        }

        /// <summary>
        /// Loads the advanced sample into Policy, then applies the level's general settings only if
        /// exactly one matching node with one child is found; otherwise the file's own settings
        /// stay. On an exception the error is logged, the policy may be partly built, and the
        /// dialog still returns OK.
        /// </summary>
        private void CreateAdvancedPolicy()
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(this.GeneralSettingsLevelsProtection);

                // The combo index goes straight into the XPath, so the order of the items in
                // DalsavioLoadComponent must match the Level numbers in the file: index 0 selects
                // Level=0.
                XmlNodeList levelsProtNodes = xmlDoc.SelectNodes("//gsProtection[@Level=" + editionComboBox1.SelectedIndex.ToString() + "]");

                XmlUtils.LoadConfiguration(this.Policy, this.AdvancedPolicy);

                if(levelsProtNodes != null && levelsProtNodes.Count == 1 && levelsProtNodes[0].ChildNodes.Count == 1)
                {
                    this.Policy.GeneralSetting.FromXml(levelsProtNodes[0].FirstChild, null);
                }

                // Each group left off is removed from five collection pairs; device groups are not
                // touched.
                foreach(ListViewLineEx lvl in this.propertyListView1.Lines)
                {
                    GroupLine groupLine = lvl.Tag as GroupLine;
                    
                    if(groupLine != null && groupLine.CheckBox == CbState.off)
                    {
                        this.SuppressGroupAndRule(this.Policy.NetworkGroups[groupLine.GroupName], this.Policy.NetworkRules, this.Policy.NetworkGroups);
                        this.SuppressGroupAndRule(this.Policy.ApplicationGroups[groupLine.GroupName], this.Policy.ApplicationRules, this.Policy.ApplicationGroups);
                        this.SuppressGroupAndRule(this.Policy.ExtensionGroups[groupLine.GroupName], this.Policy.ExtensionRules, this.Policy.ExtensionGroups);
                        this.SuppressGroupAndRule(this.Policy.TrustedGroups[groupLine.GroupName], this.Policy.TrustedRules, this.Policy.TrustedGroups);
                        this.SuppressGroupAndRule(this.Policy.ApGroups[groupLine.GroupName], this.Policy.ApRules, this.Policy.ApGroups);
                    }
                }

                // Ranks are re-sorted after removals so the remaining rules are ordered again.
                this.Policy.NetworkRules.SortRank();
                this.Policy.ApplicationRules.SortRank();
                this.Policy.ExtensionRules.SortRank();
                this.Policy.TrustedRules.SortRank();
                this.Policy.ApRules.SortRank();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.Net);
            }
        }

        /// <summary>
        /// A null group, such as one whose name is missing from that collection, is skipped;
        /// otherwise the group is removed from its collection and also passed to the rule
        /// collection's Remove.
        /// </summary>
        private void SuppressGroupAndRule(RuleGroup group, RuleCollection rules, RuleGroupCollection groups)
        {
            if (group != null)
            {
                groups.Remove(group);
                rules.Remove(group);
            }
        }

        private void editionTextBox1_TextChanged(object sender, EventArgs e)
        {
            // A name of only spaces counts as blank, because Trim reduces it to length zero.
            if (string.IsNullOrEmpty(this.editionTextBox1.Text) || this.editionTextBox1.Text.Trim().Length == 0)
            {
                // A single space is used because an empty message clears the error icon; the text
                // itself carries no information.
                this._errorProvider.SetError(this.editionTextBox1, " ");
                this.ButtonOKEnabled = false;
            }
            else
            {
                this._errorProvider.SetError(this.editionTextBox1, "");
                this.ButtonOKEnabled = true;
            }
        }
        
        /// <summary>
        /// Checks only that the file loads as XML, not that it holds a usable policy.
        /// </summary>
        private bool CheckXml(string xmlPath)
        {
            try
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                xmlDoc.Load(xmlPath);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Puts the cursor back in the name box each time the dialog is activated.
        /// </summary>
        private void PolicyCreator_Activated(object sender, EventArgs e)
        {
            this.editionTextBox1.Focus();
        }
        
        #endregion Actions
    }
}
