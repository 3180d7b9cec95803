/*
 * Shows a modal dialog for editing an ICipherRuleContainer in place. After the designer builds the
 * controls, the constructor swaps in localized texts and binds the container. Every edit (add,
 * remove, import, reorder) first changes the container, and the list lines are then rebuilt or
 * appended from it. The search box filters which rules get lines and disables the toolbar while it
 * holds text. Export and import go through XmlUtils and the file dialogs, and import merges only
 * rules whose value is new.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using DalsaVio.VelraBex.Types.CipherConfiguration.Interfaces;
using DalsaVio.Utils.FileDialog;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex.Types.CipherConfiguration.Editors
{
    ///<summary>
    /// Editor for cryptographic rules collection
    ///</summary>
	public partial class CipherRuleEditor : DalsaVio._Controls.SkyForm
    {
        /// <summary>
        /// Container being edited, shared by every handler; changes are applied to it as they
        /// happen, and the dialog keeps no copy of its own.
        /// </summary>
        private ICipherRuleContainer _rules;

        ///<summary>
        /// Constructor
        ///</summary>
        ///<param name="rules">CipherRuleCollection containing rules</param>
        public CipherRuleEditor(ICipherRuleContainer rules)
        {
            // Controls must exist before localization overwrites the designer's '#'-prefixed
            // texts; SetRules comes last and throws ArgumentNullException when rules is null.
            InitializeComponent();
            DalsavioLoadComponent();
            SetRules(rules);
        }

        /// <summary>
        /// Loading localized texts
        /// </summary>
        private void DalsavioLoadComponent()
        {
            // The group box label is not set here because SetRules takes it from the container's
            // DisplayType.
            button_ok.Text                 = Messages.GetString("__g_button_ok__");
            button_cancel.Text             = Messages.GetString("__g_button_cancel__");
            menuItemAdd.Text                 = Messages.GetString("__g_m_add__");
            menuItemAddFile.Text             = Messages.GetString("__g_m_import__");
            menuItemSaveSelected.Text        = Messages.GetString("__g_m_saveselected__");
            menuItemSaveAll.Text             = Messages.GetString("__g_m_saveall__");
            menuItemRemoveSelected.Text      = Messages.GetString("__g_m_removesselected__");
            menuItemRemoveAll.Text           = Messages.GetString("__g_m_removeall__");
            listViewColumnExValue.Text     = Messages.GetString("__g_column_value__");
            listViewColumnExState.Text     = Messages.GetString("__g_column_state__");
            listViewColumnExMod.Text       = Messages.GetString("__g_column_encryptionkeytype__");
            listViewColumnExDescription.Text = Messages.GetString("__g_column_description__");
            toolBarExButtonFillUp.ToolTipText   = Messages.GetString("__g_tbutton_fill_up__");
            toolBarExButtonUp.ToolTipText       = Messages.GetString("__g_tbutton_up__");
            toolBarExButtonDown.ToolTipText     = Messages.GetString("__g_tbutton_down__");
            toolBarExButtonFillDown.ToolTipText = Messages.GetString("__g_tbutton_fill_down__");
        }


        /// <summary>
        /// Stores the container, adapts the header and columns to it, then fills the list with
        /// every rule.
        /// </summary>
        private void SetRules(ICipherRuleContainer rules)
        {
            if (rules == null)
            {
                throw new ArgumentNullException("rules");
            }
            _rules = rules;
            
            groupBox_Global.Label = rules.DisplayType;
            // When the container reports false, the key type column is hidden, while AddLine still
            // creates four items per line.
            listViewColumnExMod.Visible = rules.ShowEncryptionKeyType;
            RefreshRules();
    }

        /// <summary>
        /// Get Rules
        /// </summary>
        public ICipherRuleContainer Rules
        {
            get { return _rules; }
        }

        /// <summary>
        /// A null or empty filter matches every rule; otherwise string.Contains does an ordinal,
        /// case-sensitive substring test on Value or Description, so "ab" matches "xabc" but not
        /// "XAB".
        /// </summary>
        private static bool DoesRuleMatchFilter(ICipherRule rule, string filter)
        {
            return string.IsNullOrEmpty(filter) || rule.Value.Contains(filter) || rule.Description.Contains(filter);
        }

        /// <summary>
        /// Rebuilds all lines from the container in its own order, between BeginRefresh and
        /// EndRefresh; callers that omit the filter get every rule listed.
        /// </summary>
        private void RefreshRules(string filter = "")
        {
            propertyListView_rules.BeginRefresh();
            propertyListView_rules.Lines.Clear();
            foreach (ICipherRule rule in _rules)
            {
               if (DoesRuleMatchFilter(rule, filter))
               {
                   AddLine(rule);
               }
            }
            propertyListView_rules.EndRefresh();
        }

        /// <summary>
        /// Add a new empty Rule
        /// </summary>
        private void AddNewRule()
        {
            // The rule type comes from the container and is built through its parameterless
            // constructor; its value comes from GetNewValue, and only one line is appended instead
            // of a full rebuild.
            ICipherRule instance = Activator.CreateInstance(_rules.Type) as ICipherRule;
            instance.Value = _rules.GetNewValue();
            _rules.Add(instance);
            propertyListView_rules.BeginRefresh();
            AddLine(instance);
            propertyListView_rules.EndRefresh();
        }

        /// <summary>
        /// Add a list line for a rule
        /// </summary>
        private void AddLine(ICipherRule rule)
        {
            // The rule passed here comes back later as the line's Tag in the remove and save
            // handlers; the line is linked to the list only through the Lines collection given to
            // the constructor, and its four items follow the designer's column order.
            ListViewLineEx line = new ListViewLineEx(4, propertyListView_rules.Lines, rule);
            line.Items.Add(new ListViewItemEx("State"));
            line.Items.Add(new ListViewItemEx("Value"));
            line.Items.Add(new ListViewItemEx("EncryptionKeyType"));
            line.Items.Add(new ListViewItemEx("Description"));
        }

        #region Events

        /// <summary>
        /// The reorder handlers pass the container through an 'as' cast, which yields null when it
        /// is not a CipherRuleCollection.
        /// </summary>
        private void toolBarExButtonFillUp_Click(object sender, EventArgs e)
        {
            propertyListView_rules.FillUp(_rules as CipherRuleCollection);
        }

        private void toolBarExButtonUp_Click(object sender, EventArgs e)
        {
            propertyListView_rules.MoveUp(_rules as CipherRuleCollection);
        }

        private void toolBarExButtonFillDown_Click(object sender, EventArgs e)
        {
            propertyListView_rules.FillDown(_rules as CipherRuleCollection);
        }

        private void toolBarExButtonDown_Click(object sender, EventArgs e)
        {
            propertyListView_rules.MoveDown(_rules as CipherRuleCollection);
        }

        /// <summary>
        /// Container and lines are cleared together, so no rebuild is needed.
        /// </summary>
        private void menuItemRemoveAll_Click(object sender, EventArgs e)
        {
            _rules.Clear();
            propertyListView_rules.Lines.Clear();
        }

        /// <summary>
        /// Each selected line's Tag rule is taken out of the container, and the list is then
        /// rebuilt from what remains.
        /// </summary>
        private void menuItemRemoveSelected_Click(object sender, EventArgs e)
        {
            foreach (ListViewLineEx lines in propertyListView_rules.SelectedLines)
            {
                _rules.Remove(lines.Tag as ICipherRule);
            }
            RefreshRules();
        }

        private void menuItemSaveSelected_Click(object sender, EventArgs e)
        {
            // A new, empty container of the same runtime type is filled with the selected rule
            // objects so that only they are written; _rules is left unchanged.
            ICipherRuleContainer rules = Activator.CreateInstance(_rules.GetType()) as ICipherRuleContainer;
            foreach (ListViewLineEx lines in propertyListView_rules.SelectedLines)
            {
                rules.Add(lines.Tag as ICipherRule);
            }
            Export(rules);
        }

        private void menuItemSaveAll_Click(object sender, EventArgs e)
        {
            Export(_rules);
        }

        private void menuItemAdd_Click(object sender, EventArgs e)
        {
            AddNewRule();
        }

        private void menuItemAddFile_Click(object sender, EventArgs e)
        {
            Import();
            RefreshRules();
        }

        /// <summary>
        /// The DialogResult set in the designer closes the modal dialog; nothing else happens here.
        /// </summary>
        private void button_cancel_Click(object sender, EventArgs e)
        {
        }

        private void button_ok_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The "selected" menu items start disabled in the designer and are enabled only while at
        /// least one line is selected.
        /// </summary>
        private void propertyListView_rules_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool isAnyItemSelected              = propertyListView_rules.SelectedLines.Count > 0;
            menuItemRemoveSelected.Enabled = isAnyItemSelected;
            menuItemSaveSelected.Enabled     = isAnyItemSelected;
        }

        private void propertyListView_rules_ValueChanging(object Sender, PropertyListViewChangingEventArgs e)
        {
            // Rejects an edited value that the container already holds, so the value entered never
            // creates a duplicate.
            if (_rules.DoesValueExist(e.NewText))
            {
                e.Cancel = true;
            }
        }

        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            // Toolbar buttons stay disabled while the search text is non-empty; each change of the
            // text rebuilds the list with it as the filter.
            toolBar.Enabled = textBoxSearch.Text.Length == 0;
            RefreshRules(textBoxSearch.Text);
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Export(ICipherRuleContainer rules)
        {

            // Any result other than Cancel saves to the chosen file with the "scer" extension
            // filter; any exception is logged as an error and then shown.
            try
            {
                using (SaveFileDialog saveFileDialog = FileDialogFactory.CreateSaveFileDialog())
                {
                    saveFileDialog.Filter = Messages.FormatString("__all_files|(*.*)__", "scer"); //$NON-NLS-1$
                    if (saveFileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        XmlUtils.SaveConfiguration(rules, saveFileDialog.FileName);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_data_export_failed__"), eMessageSeverity.error);
                Logger.Instance.ShowException(ex);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private void Import()
        {

            try
            {
                // Rules are first loaded into a new container of the target's type and only then
                // merged, so a failed or mismatched load leaves _rules untouched.
                using (OpenFileDialog openFileDialog = FileDialogFactory.CreateOpenFileDialog())
                {
                    ICipherRuleContainer rules = Activator.CreateInstance(_rules.GetType()) as ICipherRuleContainer;
                    openFileDialog.Filter = Messages.FormatString("__all_files|(*.*)__", "scer"); //$NON-NLS-1$

                    if (openFileDialog.ShowDialog(this) != DialogResult.Cancel)
                    {
                        var fileNode = XmlUtils.GetDalsaVioNode(openFileDialog.FileName);

                        // A file without the expected root node, or one that LoadConfiguration
                        // rejects, ends the import with a warning and adds nothing.
                        if (fileNode == null)
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", Messages.GetString("invalid file!")), eMessageSeverity.warning);
                            return;
                        }
                        if (!XmlUtils.LoadConfiguration(rules, fileNode, null))
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("Rule import failed : {0}", Messages.GetString("__g_rule_type_mismatch__")), eMessageSeverity.warning);
                            return;
                        }
                        // Counts rules skipped because their value already exists. For example,
                        // with 3 rules in the file of which 2 exist, 1 is added and the plural
                        // message reports 2; a single skip uses the singular message.
                        int nbInvalid = 0;

                        foreach (ICipherRule rule in rules)
                        {
                            if (!_rules.DoesValueExist(rule.Value))
                            {
                                _rules.Add(rule);
                            }
                            else
                            {
                                nbInvalid++;
                            }
                        }
                        if (nbInvalid > 1)
                        {
                            Logger.Instance.LogUserMessage(Messages.FormatString("__g_rules_not_imported_plural_", nbInvalid));
                        }
                        else if (nbInvalid == 1)
                        {
                            Logger.Instance.LogUserMessage(Messages.GetString("__g_rules_not_imported_"));
                        }
                        // Logged after any completed merge, even when every rule was skipped.
                        Logger.Instance.LogUserMessage(Messages.GetString("Data Import completed"));
                    }
                }
            }
            catch (FormatException ex)
            {
                // The exception message itself is used as the lookup key and logged as an error
                // without an exception dialog; other failures log a warning and show the
                // exception.
                Logger.Instance.LogUserMessage(Messages.GetString(ex.Message), eMessageSeverity.error);
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__g_data_import_failed__"), eMessageSeverity.warning);
                Logger.Instance.ShowException(ex);
            }
        }

        private void propertyListView_rules_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete acts like "Remove selected", but only when a selection exists.
            if (e.KeyCode == Keys.Delete && propertyListView_rules.SelectedLines.Count > 0)
            {
                foreach (ListViewLineEx lines in propertyListView_rules.SelectedLines)
                {
                    _rules.Remove(lines.Tag as ICipherRule);
                }
                RefreshRules();
            }
        }

        /// <summary>
        /// Releases designer components before the base form disposes itself.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion Events
    }
}
