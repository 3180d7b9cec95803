/*
 * Shows a dialog where the user names a template and edits a list of trusted-application rules,
 * then confirms with the Add button. The constructor ties every rule of the caller's collection to
 * one new rule group. DisplayRules rebuilds the list view from that collection, filtered by the
 * search box. Adding, removing, pasting and importing all change the collection first and then end
 * with a DisplayRules call. Copy and paste go through the shared TypeCore.Instance.ClipBoardRule
 * list, not the system clipboard. The caller reads Rules and TemplateName after the dialog closes
 * with OK.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Types;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.ExtendedXP;
using DalsaVio.VelraBex._Utils;


namespace DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.TemplateDialogs
{
    /// <summary>
    /// btAdd closes the form with DialogResult.OK and btCancel with Cancel, as set in
    /// InitializeComponent; they are also the accept and cancel buttons.
    /// </summary>
    public class AddCustomTrustDialog : SkyForm
    {
        #region Properties

        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Panel bottomPanel;
        private System.Windows.Forms.TextBox tbTemplateName;
        private System.Windows.Forms.Label lbTemplateName;
        private ButtonEx btCancel;
        private ButtonEx btAdd;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox mainGroupBox;
        private System.Windows.Forms.Panel panel1;
        /// <summary>
        /// Each line's Tag holds the Rule it shows; copy, remove and add read the rule back from
        /// the selected lines' Tag.
        /// </summary>
        private PropertyListView _RulesListView;
        /// <summary>
        /// This column and systemListViewColumnEx get localized text but are not in the list view's
        /// column set, so they are never shown.
        /// </summary>
        private ListViewColumnEx privilegeListViewColumnEx;
        private ListViewColumnEx systemListViewColumnEx;
        private ListViewColumnEx appListViewColumnEx;
        private ListViewColumnEx stateListViewColumnEx;
        private ListViewColumnEx attSrcListViewColumnEx;
        private ListViewColumnEx attDstListViewColumnEx;
        private ListViewColumnEx dllListViewColumnEx;
        private ListViewColumnEx regListViewColumnEx;
        private ListViewColumnEx networkListViewColumnEx;
        private ListViewColumnEx suListViewColumnEx;
        private ListViewColumnEx filesListViewColumnEx;
        private ListViewColumnEx keylogListViewColumnEx;
        private ListViewColumnEx descListViewColumnEx;
        private ListViewColumnEx overFlowListViewColumnEx;
        private ListViewColumnEx rebootListViewColumnEx;
        private ListViewColumnEx cpuListViewColumnEx;
        private ListViewColumnEx exeOnRemovableListViewColumnEx;
        private ListViewColumnEx ranklistViewColumnEx;
        private ListViewColumnEx listViewColumnExGroup;
        private ToolBarEx tbMain;
        private ToolBarExButton tbAdd;
        private ToolBarExButton tbRemove;
        private StaticImageList staticImageList;
        private System.Windows.Forms.Panel toolbarPanel;
        private TextBoxSearch _searchBox;
        /// <summary>
        /// Owns designer components such as the context menu and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip cmCopyPasteTrust;
        private System.Windows.Forms.ToolStripMenuItem copyMenu;
        private System.Windows.Forms.ToolStripMenuItem pasteMenu;
        private System.Windows.Forms.ToolStripMenuItem addMenu;
        private System.Windows.Forms.ToolStripMenuItem removeMenu;
        private ToolBarExButton tbImport;
        private ToolBarExButton tbExport;
        #endregion

        #region Public properties

        /// <summary>
        /// The very collection passed to the constructor, so every add, remove, paste and import
        /// here changes the caller's collection in place.
        /// </summary>
        private TrustedRuleCollection _Rules;
        /// <summary>
        /// Created once in the constructor; DisplayRules shows only rules whose ParentRuleGroup is
        /// this group, and new, pasted and imported rules are attached to it.
        /// </summary>
        private RuleGroup _RuleGroup;
        public TrustedRuleCollection Rules
        {
            get
            {
                return this._Rules;
            }
        }
        /// <summary>
        /// Returns the raw text box content; name validity is only enforced through btAdd's enabled
        /// state.
        /// </summary>
        public string TemplateName
        {
            get
            {
                return this.tbTemplateName.Text;
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructeur
        /// </summary>
        public AddCustomTrustDialog(string templatePack, TrustedRuleCollection rules)
            : base()
        {
        
            // Must run first, since DisplayRules reads the list view and search box it creates.
            InitializeComponent();

            _RuleGroup = new RuleGroup(templatePack, "...");
            _Rules = rules;
            // Reassigning the parent group here is what makes every passed rule pass the group
            // filter in DisplayRules.
            foreach (Rule r in _Rules)
            {
                r.ParentRuleGroup = _RuleGroup;
            }

            DisplayRules();
        }

        #endregion

        #region load/save/list methods

        /// <summary>
        /// Runs the base load first, then replaces the designer's placeholder texts with localized
        /// strings.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);

            this.addMenu.Text        = Messages.GetString("__g_m_add__");
            this.copyMenu.Text       = Messages.GetString("__g_m_copy__");
            this.pasteMenu.Text      = Messages.GetString("__g_m_paste__");
            this.removeMenu.Text     = Messages.GetString("__g_m_delete__");

            this.tbImport.Text  = Messages.GetString("__g_tbutton_load__");
            this.tbExport.Text  = Messages.GetString("__g_tbutton_export__");

            this.lbTemplateName.Text = Messages.GetString("__Template_name__");
            this.mainGroupBox.Label = Messages.FormatString("__Add_Template_version_desc__",
                                                             Messages.GetString("Application Exceptions"));

            this.privilegeListViewColumnEx.Text    = Messages.GetString("__g_column_privilegescontrol__");
            this.systemListViewColumnEx.Text       = Messages.GetString("__g_column_systemcontrol__");
            this.ranklistViewColumnEx.Text         = Messages.GetString("__g_column_rank__");
            this.appListViewColumnEx.Text          = Messages.GetString("__g_column_application__");
            this.stateListViewColumnEx.Text        = Messages.GetString("__g_column_state__");
            this.attSrcListViewColumnEx.Text       = Messages.GetString("__g_column_attchsrccontrol__");
            this.attDstListViewColumnEx.Text       = Messages.GetString("__g_column_attchdstcontrol__");
            this.dllListViewColumnEx.Text          = Messages.GetString("__g_column_dllcontrol__");
            this.regListViewColumnEx.Text          = Messages.GetString("__g_column_registry__");
            this.networkListViewColumnEx.Text      = Messages.GetString("__g_column_network__");
            this.suListViewColumnEx.Text           = Messages.GetString("__g_column_privilegescontrol__");
            this.filesListViewColumnEx.Text        = Messages.GetString("__g_column_files__");
            this.keylogListViewColumnEx.Text       = Messages.GetString("__g_column_keyloggingcontrol__");
            this.overFlowListViewColumnEx.Text     = Messages.GetString("__g_column_overflowcontrol__");
            this.rebootListViewColumnEx.Text       = Messages.GetString("__g_column_rebootcontrol__");
            this.cpuListViewColumnEx.Text          = Messages.GetString("__g_column_cpucontrol__");
            this.exeOnRemovableListViewColumnEx.Text = Messages.GetString("__g_column_exeonremovable__");
            this.listViewColumnExGroup.Text = Messages.GetString("__g_column_group__");

            //Babylon : Remove the column group
            this.listViewColumnExGroup.Visible = false;
            // The group column is hidden through both flags; its text is still set so the column
            // stays consistent if shown again.
            this.listViewColumnExGroup.Invisible = true;

            this.descListViewColumnEx.Text         = Messages.GetString("__g_column_description__");
        }

        /// <summary>
        /// Add is enabled only with a valid template name and at least one rule; for example, a
        /// valid name with an empty collection keeps it disabled.
        /// </summary>
        private void UpdateAddButtonState()
        {
            this.btAdd.Enabled = skExtXPTemplate.IsTemplateNameValid(this.tbTemplateName.Text) && this.Rules.Count > 0;
        }

        /// <summary>
        /// Rebuilds the whole list: lines and selection are cleared, then each non-null rule of
        /// this dialog's group draws itself using the current search text, and the Add button state
        /// is recomputed because the rule count may have changed.
        /// </summary>
        protected void DisplayRules()
        {
            this._RulesListView.Lines.Clear();
            this._RulesListView.SelectedLines.Clear();
            this._RulesListView.BeginInit();

            TextBoxSearchArgs args = new TextBoxSearchArgs(this._searchBox.Text, default(TextBoxSearchArgs.eSearchOptions), null);
            // A null collection leaves the list empty.
            if (this.Rules == null)
                return;
            foreach (Rule rule in this.Rules)
            {
                if (rule != null)
                {
                    if (this._RuleGroup == null)
                    {
                        rule.DisplayRule(this._RulesListView, args);
                    }
                    else
                    {
                        if (rule.ParentRuleGroup == this._RuleGroup)
                        {
                            rule.DisplayRule(this._RulesListView, args);
                        }
                    }
                }
            }
            this._RulesListView.RefreshList();
            this.UpdateAddButtonState();
        }

        /// <summary>
        /// Creates a TrustedApplication with a name from NewValidName in this dialog's group. With
        /// no selection it is appended and selected as the last line; otherwise it goes in at the
        /// selected rule's Rank and the collection is passed through SortRank. A full redisplay
        /// follows in both cases.
        /// </summary>
        protected virtual void AddRule()
        {
            RuleGroup rg = this._RuleGroup;
            string ruleName = this.Rules.NewValidName();
            Rule rule = new TrustedApplication(ruleName, rg, "...");

            if (this._RulesListView.SelectedLines.Count == 0)
            {
                // aucune ligne
                this.Rules.Add(rule);
                rule.DisplayRule(this._RulesListView, new TextBoxSearchArgs(this._searchBox.Text, default(TextBoxSearchArgs.eSearchOptions), null));
                this._RulesListView.RefreshList(); // shows the new rule
                // Count - 1 is the line just drawn for the new rule, because it was appended after
                // all others.
                this._RulesListView.SetSelection(this._RulesListView.Lines.Count - 1);
            }
            else
            {
                // une seule ligne
                int rank = ((Rule)this._RulesListView.SelectedLines[0].Tag).Rank;
                int index = this._RulesListView.SelectedIndex;
                this.Rules.Insert(rank, rule);
                this.Rules.SortRank();
                this._RulesListView.SetSelection(index);
            }

            this.DisplayRules();
        }
        
        /// <summary>
        /// Removes the rules behind the selected lines of pl, asking for confirmation unless silent
        /// is true; an empty selection does nothing.
        /// </summary>
        protected void RemoveRules(PropertyListView pl, bool silent)
        {
            try
            {
                ListViewLineCollectionEx lines = pl.SelectedLines;
                if (lines.Count <= 0)
                    return;

                if (!silent && MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("Remove selected item(s) ?")) != DialogResult.Yes)
                    return;
                foreach (ListViewLineEx line in lines)
                {
                    try
                    {
                        // Each rule leaves its own ParentCollection and also Rules, so a rule
                        // whose parent collection is a different one is detached from both.
                        Rule rule = line.Tag as Rule;
                        if (rule.ParentCollection != null)
                            rule.ParentCollection.Remove(rule);
                        if (this.Rules != null)
                            this.Rules.Remove(rule);
                    }
                    catch (Exception ex)
                    {
                        // A failure on one rule is reported and the loop moves on to the next
                        // line.
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LogModeMsgBox);
                    }
                }
                // SortRank and the redraw run once after all removals, not per rule.
                this.Rules.SortRank();
                this.DisplayRules();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogModeMsgBox);
            }
        }

        #endregion

        #region Events

        private void tbAdd_Click(object sender, EventArgs e)
        {
            this.AddRule();
        }

        private void tbRemove_Click(object sender, EventArgs e)
        {
            this.RemoveRules(this._RulesListView, false);
        }

        private void _searchBox_TextChanged(object sender, EventArgs e)
        {
            this.DisplayRules();
        }

        private void tbTemplateName_TextChanged(object sender, EventArgs e)
        {
            this.UpdateAddButtonState();
        }

        #endregion

        /// <summary>
        /// The three checks are independent; Delete goes through the same confirmation as the
        /// toolbar's remove button.
        /// </summary>
        private void _RulesListView_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.C && e.Control)
            {
                CtrlC_Copy();
            }
            if (e.KeyCode == Keys.V && e.Control)
            {
                CtrlV_Paste();
            }
            if (e.KeyCode == Keys.Delete)
            {
                this.RemoveRules(sender as PropertyListView, false);
            }
        }

        private void CtrlV_Paste()
        {
            PasteRules();
        }

        private void CtrlC_Copy()
        {
            CopyRules();
        }


        #region INSERT & SUPPR TRUSTED / CLIPBOARD

        /// <summary>
        /// Replaces the shared clipboard content with the rule objects of the selected lines; with
        /// nothing selected the clipboard is left as it was.
        /// </summary>
        private void CopyRules()
        {
            if (this._RulesListView.SelectedLines.Count <= 0)
                return;
            TypeCore.Instance.ClipBoardRule.Clear();
            foreach (ListViewLineEx listLine in this._RulesListView.SelectedLines)
            {
                Rule rule = listLine.Tag as Rule;
                TypeCore.Instance.ClipBoardRule.Add(rule);
            }
        }

        /// <summary>
        /// Clears the shared clipboard after pasting, so each copy can be pasted only once.
        /// </summary>
        private void PasteRules()
        {
            if (TypeCore.Instance.ClipBoardRule != null && TypeCore.Instance.ClipBoardRule.Count > 0)
            {
                this.AddingRules(TypeCore.Instance.ClipBoardRule);
                TypeCore.Instance.ClipBoardRule.Clear();
            }
        }
        #endregion

        private void copyMenu_Click(object sender, EventArgs e)
        {
            this.CopyRules();
        }

        private void pasteMenu_Click(object sender, EventArgs e)
        {
            this.PasteRules();
        }

        /// <summary>
        /// Returns null in this class; AddingRules reads it only when the dialog has no rule group.
        /// </summary>
        public virtual RuleGroupCollection Groups
        {
            get { return null; }
        }

        /// <summary>
        /// Pastes copies of the given rules. When a line is selected, the copies go in starting at
        /// that rule's Rank; otherwise they are appended. The selection index is restored after the
        /// redraw.
        /// </summary>
        private void AddingRules(ICollection rules)
        {
            int rank = -1;
            int index = -1;

            if (this._RulesListView.SelectedLines.Count > 0)
            {
                rank = ((Rule)this._RulesListView.SelectedLines[0].Tag).Rank;
                index = this._RulesListView.SelectedIndex;
            }

            foreach (Rule rule in rules)
            {
                // The source rule's Rid is reset before it is copied, so the copy starts with Rid
                // 0.
                rule.Rid = 0;
                RuleGroup rg = this._RuleGroup;
                if (rg == null)
                {
                    if (this.Groups.Count > 0)
                    {
                        rg = (RuleGroup)this.Groups[0];
                    }
                }

                if (rg != null)
                {
                    // Builds the copy through the TrustedApplication constructor that takes a
                    // rule, so the clipboard rule itself is never added to Rules.
                    Rule newRule = (Rule)Activator.CreateInstance(typeof(TrustedApplication), rule);
                    // Makes the name unique within Rules, starting from the copied name.
                    string ruleName = this.Rules.NewValidName(newRule.rulename);

                    newRule.rulename = ruleName;
                    newRule.ParentRuleGroup = rg;

                    if (rank >= 0)
                        this.Rules.Insert(rank++, newRule);
                    else
                        this.Rules.Add(newRule);
                }

            }
            this.Rules.SortRank();
            this.DisplayRules();

            //BABYLON: set nex selected item
            if (index >= 0)
                this._RulesListView.SetSelection(index);
        }

        /// <summary>
        /// Recomputed each time the menu opens: copy and remove need a selection, paste needs a
        /// non-empty shared clipboard, and Add stays enabled.
        /// </summary>
        private void cmCopyPasteTrust_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            this.copyMenu.Enabled = this._RulesListView.SelectedLines.Count > 0;
            this.pasteMenu.Enabled = TypeCore.Instance.ClipBoardRule.Count > 0;
            this.removeMenu.Enabled = this._RulesListView.SelectedLines.Count > 0;
        }

        private void addMenu_Click(object sender, EventArgs e)
        {
            this.AddRule();
        }

        private void removeMenu_Click(object sender, EventArgs e)
        {
            this.RemoveRules(this._RulesListView, false);
        }

        /// <summary>
        /// Loads rules from each chosen file into a fresh collection and merges them into Rules.
        /// When a name already exists, the user picks: Yes replaces the old rule, No renames the
        /// imported one, and Cancel skips only that rule. The list is not refreshed here; the
        /// caller redisplays after the wait dialog closes.
        /// </summary>
        private void ImportRules(IWin32Window sender, string[] filenames)
        {
            // newRules is recreated for each file, so only that file's rules are looped over.
            foreach (string filename in filenames)
            {
                // Each file is loaded by XmlUtils.LoadConfiguration into its own empty collection
                // before being merged.
                TrustedRuleCollection newRules = new TrustedRuleCollection();
                XmlUtils.LoadConfiguration(newRules, filename);
                foreach (Rule rule in newRules)
                {
                    if (rule != null)
                    {
                        // Rid and group are set before the name check, so even a rule that is
                        // later skipped has already been changed.
                        rule.Rid = 0;
                        rule.ParentRuleGroup = this._RuleGroup;
                        try
                        {
                            if (this.Rules.getRule(rule.rulename) != null)
                            {
                                DialogResult dr = MessageBoxes.ShowQuestionYesNoCancel(this, String.Format(Messages.GetString("Rule {0} already exists.\r\n\r\nYes: Replace rule\r\nNo : Duplicate rule\r\nElse Cancel"), rule.rulename));
                                switch (dr)
                                {
                                    case DialogResult.Yes:
                                        // The existing rule is removed and the break falls through
                                        // to Add, so the imported rule takes its place.
                                        this.Rules.Remove(this.Rules.getRule(rule.rulename));
                                        break;

                                    case DialogResult.No:
                                        // NewValidName derives a free name from the imported one,
                                        // and both rules are kept.
                                        rule.rulename = this.Rules.NewValidName(rule.rulename);
                                        break;

                                    default:
                                        // Any other answer skips the Add for this rule only; the
                                        // loop goes on with the next one.
                                        continue;
                                }
                            }
                            this.Rules.Add(rule);
                        }
                        catch (DalsaVioException)
                        {
                            // A DalsaVioException from lookup, remove or add is reported with the
                            // rule name, and importing continues.
                            MessageBoxes.ShowErrorOK(this, String.Format(Messages.GetString("Rule import failed : {0}"), rule.rulename));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lets the user pick several files. ImportRules then runs as the wait dialog's callback
        /// with the chosen file names.
        /// </summary>
        private void tbImport_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Multiselect = true;
                dlg.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "sr*");
                // Any result other than Cancel starts the import.
                if (dlg.ShowDialog(this) != DialogResult.Cancel)
                {
                    using (WaitDialogV2<string[]> waitDlg = new WaitDialogV2<string[]>("Sending Action", new WaitDialogCallback<string[]>(ImportRules), dlg.FileNames, StaticImageList.eAnimations.ePoints))
                    {
                        waitDlg.ShowWaitDialog(this);
                    }
                    // Redrawn only after the wait dialog is disposed, as ImportRules itself never
                    // refreshes the list.
                    this.DisplayRules();
                }
            }
        }

        /// <summary>
        /// Writes the whole Rules collection, not only the filtered or selected lines, to the
        /// chosen file through XmlUtils.SaveConfiguration.
        /// </summary>
        private void tbExport_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = String.Format(Messages.GetString("__all_files|(*.*)__"), "srxml");
                if (dlg.ShowDialog(this) != DialogResult.Cancel)
                {
                    XmlUtils.SaveConfiguration(this.Rules, dlg.FileName);
                }
            }
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Disposes the designer container only on an explicit dispose, then lets the base form
        /// release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.btCancel = new DalsaVio._Controls.ButtonEx();
            this.btAdd = new DalsaVio._Controls.ButtonEx();
            this.tbTemplateName = new System.Windows.Forms.TextBox();
            this.lbTemplateName = new System.Windows.Forms.Label();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.mainGroupBox = new DalsaVio._Controls.GroupBox();
            this._RulesListView = new DalsaVio._Controls.PropertyListView();
            this.ranklistViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.stateListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.appListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attSrcListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.attDstListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.dllListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.regListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.networkListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.suListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.filesListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.keylogListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.overFlowListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.rebootListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.cpuListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.exeOnRemovableListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.descListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExGroup = new DalsaVio._Controls.ListViewColumnEx();
            this.cmCopyPasteTrust = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolbarPanel = new System.Windows.Forms.Panel();
            this._searchBox = new DalsaVio._Controls.TextBoxSearch();
            this.tbMain = new DalsaVio._Controls.ToolBarEx();
            this.tbAdd = new DalsaVio._Controls.ToolBarExButton();
            this.tbRemove = new DalsaVio._Controls.ToolBarExButton();
            this.tbImport = new DalsaVio._Controls.ToolBarExButton();
            this.staticImageList = new DalsaVio._Controls.StaticImageList();
            this.panel1 = new System.Windows.Forms.Panel();
            this.privilegeListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.systemListViewColumnEx = new DalsaVio._Controls.ListViewColumnEx();
            this.tbExport = new DalsaVio._Controls.ToolBarExButton();
            this.bottomPanel.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.mainGroupBox.SuspendLayout();
            this._RulesListView.BeginInit();
            this.cmCopyPasteTrust.SuspendLayout();
            this.toolbarPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.btCancel);
            this.bottomPanel.Controls.Add(this.btAdd);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(3, 355);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(949, 45);
            this.bottomPanel.TabIndex = 2;
            // 
            // btCancel
            // 
            this.btCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btCancel.Location = new System.Drawing.Point(860, 11);
            this.btCancel.Name = "btCancel";
            this.btCancel.Size = new System.Drawing.Size(75, 23);
            this.btCancel.TabIndex = 1;
            this.btCancel.Text = "Annuler";
            this.btCancel.UseVisualStyleBackColor = true;
            // 
            // btAdd
            // 
            this.btAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btAdd.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btAdd.Enabled = false;
            this.btAdd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.btAdd.Location = new System.Drawing.Point(772, 11);
            this.btAdd.Name = "btAdd";
            this.btAdd.Size = new System.Drawing.Size(75, 23);
            this.btAdd.TabIndex = 0;
            this.btAdd.Text = "Ajouter";
            this.btAdd.UseVisualStyleBackColor = true;
            // 
            // tbTemplateName
            // 
            this.tbTemplateName.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.tbTemplateName.Location = new System.Drawing.Point(136, 4);
            this.tbTemplateName.MaxLength = 127;
            this.tbTemplateName.Name = "tbTemplateName";
            this.tbTemplateName.Size = new System.Drawing.Size(804, 20);
            this.tbTemplateName.TabIndex = 3;
            this.tbTemplateName.TextChanged += new System.EventHandler(this.tbTemplateName_TextChanged);
            // 
            // lbTemplateName
            // 
            this.lbTemplateName.AutoSize = true;
            this.lbTemplateName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTemplateName.Location = new System.Drawing.Point(6, 7);
            this.lbTemplateName.Name = "lbTemplateName";
            this.lbTemplateName.Size = new System.Drawing.Size(124, 13);
            this.lbTemplateName.TabIndex = 2;
            this.lbTemplateName.Text = "__Template_name__";
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.mainGroupBox);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.mainGroupBox});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(955, 400);
            this.groupBoxContainer1.TabIndex = 3;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // mainGroupBox
            // 
            this.mainGroupBox.Controls.Add(this._RulesListView);
            this.mainGroupBox.Controls.Add(this.toolbarPanel);
            this.mainGroupBox.Controls.Add(this.panel1);
            this.mainGroupBox.Controls.Add(this.bottomPanel);
            this.mainGroupBox.ImageIndex = 37;
            this.mainGroupBox.Label = "__Add_Template_trusts_desc__";
            this.mainGroupBox.Location = new System.Drawing.Point(0, 0);
            this.mainGroupBox.Name = "mainGroupBox";
            this.mainGroupBox.Padding = new System.Windows.Forms.Padding(3, 25, 3, 0);
            this.mainGroupBox.Size = new System.Drawing.Size(955, 400);
            this.mainGroupBox.TabIndex = 1;
            // 
            // _RulesListView
            // 
            this._RulesListView.AutoScroll = true;
            this._RulesListView.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this._RulesListView.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.ranklistViewColumnEx,
            this.stateListViewColumnEx,
            this.appListViewColumnEx,
            this.attSrcListViewColumnEx,
            this.attDstListViewColumnEx,
            this.dllListViewColumnEx,
            this.regListViewColumnEx,
            this.networkListViewColumnEx,
            this.suListViewColumnEx,
            this.filesListViewColumnEx,
            this.keylogListViewColumnEx,
            this.overFlowListViewColumnEx,
            this.rebootListViewColumnEx,
            this.cpuListViewColumnEx,
            this.exeOnRemovableListViewColumnEx,
            this.descListViewColumnEx,
            this.listViewColumnExGroup});
            this._RulesListView.ContextMenuStrip = this.cmCopyPasteTrust;
            this._RulesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._RulesListView.Location = new System.Drawing.Point(3, 74);
            this._RulesListView.Name = "_RulesListView";
            this._RulesListView.Size = new System.Drawing.Size(949, 281);
            this._RulesListView.TabIndex = 4;
            this._RulesListView.KeyDown += new System.Windows.Forms.KeyEventHandler(this._RulesListView_KeyDown);
            // 
            // ranklistViewColumnEx
            // 
            this.ranklistViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 22, 281);
            this.ranklistViewColumnEx.ImageIndex = 20;
            this.ranklistViewColumnEx.Text = "Rank";
            // 
            // stateListViewColumnEx
            // 
            this.stateListViewColumnEx.Bounds = new System.Drawing.Rectangle(22, 0, 60, 281);
            this.stateListViewColumnEx.ImageIndex = 2;
            this.stateListViewColumnEx.Text = "State";
            // 
            // appListViewColumnEx
            // 
            this.appListViewColumnEx.Bounds = new System.Drawing.Rectangle(82, 0, 100, 281);
            this.appListViewColumnEx.ImageIndex = 155;
            this.appListViewColumnEx.Text = "Application";
            // 
            // attSrcListViewColumnEx
            // 
            this.attSrcListViewColumnEx.Bounds = new System.Drawing.Rectangle(182, 0, 60, 281);
            this.attSrcListViewColumnEx.Text = "Attach. Src";
            // 
            // attDstListViewColumnEx
            // 
            this.attDstListViewColumnEx.Bounds = new System.Drawing.Rectangle(242, 0, 60, 281);
            this.attDstListViewColumnEx.Text = "Attch. Dst";
            // 
            // dllListViewColumnEx
            // 
            this.dllListViewColumnEx.Bounds = new System.Drawing.Rectangle(302, 0, 60, 281);
            this.dllListViewColumnEx.Text = "DLL";
            // 
            // regListViewColumnEx
            // 
            this.regListViewColumnEx.Bounds = new System.Drawing.Rectangle(362, 0, 60, 281);
            this.regListViewColumnEx.Text = "Registry";
            // 
            // networkListViewColumnEx
            // 
            this.networkListViewColumnEx.Bounds = new System.Drawing.Rectangle(422, 0, 60, 281);
            this.networkListViewColumnEx.Text = "Network";
            // 
            // suListViewColumnEx
            // 
            this.suListViewColumnEx.Bounds = new System.Drawing.Rectangle(482, 0, 60, 281);
            this.suListViewColumnEx.Text = "Privileges";
            // 
            // filesListViewColumnEx
            // 
            this.filesListViewColumnEx.Bounds = new System.Drawing.Rectangle(542, 0, 60, 281);
            this.filesListViewColumnEx.Text = "Files";
            // 
            // keylogListViewColumnEx
            // 
            this.keylogListViewColumnEx.Bounds = new System.Drawing.Rectangle(602, 0, 60, 281);
            this.keylogListViewColumnEx.Text = "Keylogging";
            // 
            // overFlowListViewColumnEx
            // 
            this.overFlowListViewColumnEx.Bounds = new System.Drawing.Rectangle(662, 0, 60, 281);
            this.overFlowListViewColumnEx.Text = "Overflow";
            // 
            // rebootListViewColumnEx
            // 
            this.rebootListViewColumnEx.Bounds = new System.Drawing.Rectangle(722, 0, 60, 281);
            this.rebootListViewColumnEx.Text = "Reboot";
            // 
            // cpuListViewColumnEx
            // 
            this.cpuListViewColumnEx.Bounds = new System.Drawing.Rectangle(782, 0, 60, 281);
            this.cpuListViewColumnEx.Text = "CPU control";
            // 
            // exeOnRemovableListViewColumnEx
            // 
            this.exeOnRemovableListViewColumnEx.Bounds = new System.Drawing.Rectangle(842, 0, 60, 281);
            this.exeOnRemovableListViewColumnEx.Text = "Exe on removable";
            // 
            // descListViewColumnEx
            // 
            this.descListViewColumnEx.Bounds = new System.Drawing.Rectangle(902, 0, 100, 281);
            this.descListViewColumnEx.CanMultiline = true;
            this.descListViewColumnEx.ImageIndex = 87;
            this.descListViewColumnEx.Text = "Description";
            // 
            // listViewColumnExGroup
            // 
            this.listViewColumnExGroup.Bounds = new System.Drawing.Rectangle(1002, 0, 100, 281);
            this.listViewColumnExGroup.ImageIndex = 194;
            this.listViewColumnExGroup.Text = "Group";
            // 
            // cmCopyPasteTrust
            // 
            this.cmCopyPasteTrust.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMenu,
            this.removeMenu,
            this.copyMenu,
            this.pasteMenu});
            this.cmCopyPasteTrust.Name = "cmCopyPasteTrust";
            this.cmCopyPasteTrust.Size = new System.Drawing.Size(118, 92);
            this.cmCopyPasteTrust.Opening += new System.ComponentModel.CancelEventHandler(this.cmCopyPasteTrust_Opening);
            // 
            // addMenu
            // 
            this.addMenu.Name = "addMenu";
            this.addMenu.Size = new System.Drawing.Size(117, 22);
            this.addMenu.Text = "Add";
            this.addMenu.Click += new System.EventHandler(this.addMenu_Click);
            // 
            // removeMenu
            // 
            this.removeMenu.Name = "removeMenu";
            this.removeMenu.Size = new System.Drawing.Size(117, 22);
            this.removeMenu.Text = "Remove";
            this.removeMenu.Click += new System.EventHandler(this.removeMenu_Click);
            // 
            // copyMenu
            // 
            this.copyMenu.Name = "copyMenu";
            this.copyMenu.Size = new System.Drawing.Size(117, 22);
            this.copyMenu.Text = "Copy";
            this.copyMenu.Click += new System.EventHandler(this.copyMenu_Click);
            // 
            // pasteMenu
            // 
            this.pasteMenu.Name = "pasteMenu";
            this.pasteMenu.Size = new System.Drawing.Size(117, 22);
            this.pasteMenu.Text = "Paste";
            this.pasteMenu.Click += new System.EventHandler(this.pasteMenu_Click);
            // 
            // toolbarPanel
            // 
            this.toolbarPanel.Controls.Add(this._searchBox);
            this.toolbarPanel.Controls.Add(this.tbMain);
            this.toolbarPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolbarPanel.Location = new System.Drawing.Point(3, 54);
            this.toolbarPanel.Name = "toolbarPanel";
            this.toolbarPanel.Size = new System.Drawing.Size(949, 20);
            this.toolbarPanel.TabIndex = 5;
            // 
            // _searchBox
            // 
            this._searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._searchBox.Dock = System.Windows.Forms.DockStyle.Right;
            this._searchBox.Location = new System.Drawing.Point(685, 0);
            this._searchBox.Name = "_searchBox";
            this._searchBox.Size = new System.Drawing.Size(264, 20);
            this._searchBox.TabIndex = 6;
            this._searchBox.TextChanged += new System.EventHandler(this._searchBox_TextChanged);
            // 
            // tbMain
            // 
            this.tbMain.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.tbAdd,
            this.tbRemove,
            this.tbImport,
            this.tbExport});
            this.tbMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbMain.ImageList = this.staticImageList;
            this.tbMain.Location = new System.Drawing.Point(0, 0);
            this.tbMain.Name = "tbMain";
            this.tbMain.Size = new System.Drawing.Size(949, 20);
            this.tbMain.TabIndex = 4;
            // 
            // tbAdd
            // 
            this.tbAdd.Bounds = new System.Drawing.Rectangle(0, 0, 17, 19);
            this.tbAdd.ImageIndex = 21;
            this.tbAdd.Parent = this.tbMain;
            this.tbAdd.Click += new System.EventHandler(this.tbAdd_Click);
            // 
            // tbRemove
            // 
            this.tbRemove.Bounds = new System.Drawing.Rectangle(19, 0, 17, 19);
            this.tbRemove.ImageIndex = 22;
            this.tbRemove.Parent = this.tbMain;
            this.tbRemove.Click += new System.EventHandler(this.tbRemove_Click);
            // 
            // tbImport
            // 
            this.tbImport.Bounds = new System.Drawing.Rectangle(38, 0, 52, 19);
            this.tbImport.ImageIndex = 186;
            this.tbImport.Parent = this.tbMain;
            this.tbImport.Text = "Import";
            this.tbImport.Click += new System.EventHandler(this.tbImport_Click);
            // 
            // staticImageList
            // 
            this.staticImageList.ImageSize = new System.Drawing.Size(16, 16);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.tbTemplateName);
            this.panel1.Controls.Add(this.lbTemplateName);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(3, 25);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(949, 29);
            this.panel1.TabIndex = 3;
            // 
            // privilegeListViewColumnEx
            // 
            this.privilegeListViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
            // 
            // systemListViewColumnEx
            // 
            this.systemListViewColumnEx.Bounds = new System.Drawing.Rectangle(0, 0, 100, 0);
            // 
            // tbExport
            // 
            this.tbExport.Bounds = new System.Drawing.Rectangle(92, 0, 17, 19);
            this.tbExport.ImageIndex = 24;
            this.tbExport.Parent = this.tbMain;
            this.tbExport.Click += new System.EventHandler(this.tbExport_Click);
            // 
            // AddCustomTrustDialog
            // 
            this.AcceptButton = this.btAdd;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.CancelButton = this.btCancel;
            this.ClientSize = new System.Drawing.Size(955, 400);
            this.Controls.Add(this.groupBoxContainer1);
            this.Name = "AddCustomTrustDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.bottomPanel.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.mainGroupBox.ResumeLayout(false);
            this._RulesListView.EndInit();
            this.cmCopyPasteTrust.ResumeLayout(false);
            this.toolbarPanel.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        #endregion
    }
}
