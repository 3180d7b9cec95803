/*
 * Pairs a recovery record from a recovery file with a physical drive, then either recovers it or
 * changes its user password. Load fills the drive combo and the record list. Index 0 of the combo
 * always holds a placeholder string, and the drives follow it. While the lock checkbox is checked,
 * a selection in either control moves the other one to a matching entry through Match.
 * UpdateOkButton runs after every change and gates ValidateForm, which asks the user to confirm
 * and then runs an INepAction inside PerformActionForm. While the form is active, the input
 * language is switched to the manager's QWERTY layout and restored on deactivation or close.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;

namespace NepRecovery
{
    internal partial class SelectDiskForm : DalsaVio._Controls.SkyForm
    {
        private NepRecoveryFile m_recoveryFile;
        private List<RecoveryInfo> m_infos;
        private List<Drive> m_drives;
        /// <summary>
        /// Guard against ping-pong between the two selection handlers. Changing the combo selection
        /// raises its SelectedIndexChanged, which would change the list selection, which would
        /// change the combo again.
        /// </summary>
        bool m_updatingLockedInfo;
        /// <summary>
        /// True only while PerformActionForm is open; FormClosing refuses to close the form while
        /// it is set.
        /// </summary>
        bool m_performingAction;
        /// <summary>
        /// When false, the lock checkbox is hidden and kept checked, only records matching a
        /// detected drive are listed, and drives without a matching record are dropped from the
        /// combo.
        /// </summary>
        bool m_allowManualMode;
        /// <summary>
        /// Captured in the constructor, before any layout switch, so that UnSetQwertyInputLanguage
        /// can restore it.
        /// </summary>
        private InputLanguage m_oldInputLanguage = null;
        private QwertyKeyBoardLayoutManager m_qwertyKeyBoardLayoutManager = null;

        public SelectDiskForm(NepRecoveryFile recoveryFile, bool allowManualMode, QwertyKeyBoardLayoutManager qwertyKeyBoardLayoutManager)
        {
            m_allowManualMode = allowManualMode;
            m_updatingLockedInfo = false;
            m_performingAction = false;
            m_recoveryFile = recoveryFile;
            m_oldInputLanguage = InputLanguage.CurrentInputLanguage;
            m_qwertyKeyBoardLayoutManager = qwertyKeyBoardLayoutManager;
            InitializeComponent();
        }

        /// <summary>
        /// Sort comparer for the creation-date column, hooked up in Load. If either object is not a
        /// RecoveryInfo, the pair is treated as equal (0).
        /// </summary>
        int listViewColumnExHeaderDatetime_compareColumns(object obj1, object obj2)
        {
            var info1 = obj1 as RecoveryInfo;
            var info2 = obj2 as RecoveryInfo;
            if (info1 == null || info2 == null)
                return 0;
            return info1.CreationDatetime.CompareTo(info2.CreationDatetime);
        }

        private void SelectDiskForm_Load(object sender, EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(Messages.FormatString("__g_nep_recovery_title__"));
            // Appends the mode only when global flags are set, giving a title like "Title [Mode :
            // X]".
            if (NepRecoveryFile.GlobalFlags != NepGlobalFlags.None)
                sb.AppendFormat(" [Mode : {0}]", NepRecoveryFile.GlobalFlags.ToString());
            Text = sb.ToString();

            selectedRecoveryFileGgroupBox.Text = Messages.FormatString("__g_nep_recovery_location__");
            selectedFiletextBox.Text = m_recoveryFile.FileName;

            selectDiskGroupBox.Text = Messages.FormatString("__g_nep_select_disk__");
            columnHeaderHostId.Text = Messages.FormatString("__g_column_hostname__");
            columnHeaderProductId.Text = Messages.FormatString("__g_label_productid__");
            columnHeaderVendorId.Text = Messages.FormatString("__g_label_vendorid__");
            columnHeaderSerialNumber.Text = Messages.FormatString("__g_label_serialid__");
            columnHeaderDatetime.Text = Messages.FormatString("__g_column_creation_date__");
            lockInfosCheckBox.Text = Messages.FormatString("__g_nep_lock_infos__");

            selectActionGroupBox.Text = Messages.FormatString("__g_nep_select_action__");
            radioButtonRecover.Text = Messages.FormatString("recoverycontrol_desc");
            radioButtonChangeUserPassword.Text = Messages.FormatString("__g_nep_change_user_password__");
            labelNewPassword.Text = Messages.FormatString("__g_label_password__");
            labelConfirmPassword.Text = Messages.FormatString("__g_label_confirmpassword__");

            okButton.Text = Messages.FormatString("__g_nep_select_button__");
            cancelButton.Text = Messages.FormatString("__g_button_close__");

            // Neither action starts selected, so the OK button stays disabled until the user picks
            // one.
            radioButtonRecover.Checked = false;
            radioButtonChangeUserPassword.Checked = false;
            lockInfosCheckBox.Visible = m_allowManualMode;
            // In automatic mode the hidden checkbox is forced on, so the list and the combo always
            // stay in sync.
            lockInfosCheckBox.Checked = !m_allowManualMode;
            columnHeaderDatetime.compareColumns += new ListViewColumnCompareEventHandler(listViewColumnExHeaderDatetime_compareColumns);
            UpdateOkButton();
            // Must run before FillDiskList, because FillDiskList walks m_drives in automatic mode
            // and that list is only assigned here.
            FillPhysicalDisks();
            FillDiskList();
            diskListView.BeginRefresh();
            diskListView.SortColumnIndex = this.columnHeaderHostId.Index;
            diskListView.EndRefresh();
            if (!m_allowManualMode)
            {
                // Count > 1 means at least one real drive remains besides the placeholder.
                // Selecting the first line then, through the locked handler, selects its matching
                // drive.
                RemoveNotSelectableDisks();
                if (physicalComboBox.Items.Count > 1 && diskListView.Lines.Count > 0)
                    diskListView.SetSelection(0);
            }
        }

        private void SelectDiskForm_Shown(object sender, EventArgs e)
        {
            // The form aborts when automatic mode left only the placeholder in the combo, or when
            // no record was listed at all. Setting DialogResult closes a modally shown form, and
            // FormClosing then restores the input language.
            if ((!m_allowManualMode && physicalComboBox.Items.Count == 1) || diskListView.Lines.Count == 0)
            {
                MessageBox.Show(this, Messages.FormatString("__g_nep_no_disks_to_decrypt__"), Messages.FormatString("__g_nep_no_physical_drive__"), MessageBoxButtons.OK, MessageBoxIcon.Information);
                DialogResult = DialogResult.Abort;
            }
            else
                SetQwertyInputLanguage();
        }

        private void RemoveNotSelectableDisks()
        {
            // Starts at 1 so the placeholder is never examined or removed.
            for (int i = 1; i < physicalComboBox.Items.Count; ++i)
            {
                var drive = physicalComboBox.Items[i] as Drive;
                if (drive != null)
                {
                    bool remove = true;
                    foreach (ListViewLineEx line in diskListView.Lines)
                    {
                        var info = line.Tag as RecoveryInfo;
                        if (drive.Match(info))
                        {
                            remove = false;
                            break;
                        }
                    }
                    if (remove)
                    {
                        physicalComboBox.Items.RemoveAt(i);
                        // Stepping back after RemoveAt re-examines the item that shifted into this
                        // slot. With [placeholder, A, B] and A removed at i=1, B moves to index 1,
                        // and the loop tests it next instead of skipping it.
                        --i;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a five-cell line whose Tag the other methods read back as the RecoveryInfo. The
        /// cell names follow the column order host, product, vendor, serial, creation date.
        /// </summary>
        void AddDiskInfo(RecoveryInfo info)
        {
            var line = new ListViewLineEx(5, diskListView.Lines, info);
            line.Items.Add(new ListViewItemEx("Hostname", eItemInfo.Text, false));
            line.Items.Add(new ListViewItemEx("ProductId", eItemInfo.Text, false));
            line.Items.Add(new ListViewItemEx("VendorId", eItemInfo.Text, false));
            line.Items.Add(new ListViewItemEx("SerialNumber", eItemInfo.Text, false));
            line.Items.Add(new ListViewItemEx("CreationDatetime", eItemInfo.Text, false));
        }

        void FillDiskList()
        {
            // Reloads the records from the file on each call, replacing m_infos.
            m_infos = m_recoveryFile.GetRecoveryInfos();
            diskListView.BeginRefresh();
            foreach (RecoveryInfo info in m_infos)
            {
                // In automatic mode, a record is shown only if at least one detected drive matches
                // it.
                if (!m_allowManualMode)
                {
                    bool found = false;
                    foreach (Drive drive in m_drives)
                    {
                        if (drive.Match(info))
                        {
                            found = true;
                            break;
                        }
                    }
                    if (!found)
                        continue;
                }
                AddDiskInfo(info);
            }
            diskListView.EndRefresh();
        }

        private void diskListView_ColumnClick(object sender, ColumnClickEventArgs e)
        {
            if (e == null)
                return;
            var view = sender as ListViewEx;
            if (view == null)
                return;
            view.BeginRefresh();
            view.SortColumnIndex = e.Column;
            view.EndRefresh();
        }

        void FillPhysicalDisks()
        {
            // The placeholder always sits at index 0, so code that looks for drives starts
            // scanning at 1.
            physicalComboBox.Items.Clear();
            m_drives = NepRecoveryFile.GetPhysicalDrives();
            // With no drives, the disabled combo holds only a message string. SelectedItem is then
            // never a Drive, so the OK button cannot become enabled.
            if (m_drives.Count == 0)
            {
                physicalComboBox.Items.Add(Messages.FormatString("__g_nep_no_physical_drive__"));
                physicalComboBox.SelectedIndex = 0;
                physicalComboBox.Enabled = false;
            }
            else
            {
                physicalComboBox.BeginUpdate();
                physicalComboBox.Items.Add(Messages.FormatString("__g_nep_no_matching_drive__"));
                foreach (Drive drive in m_drives)
                {
                    physicalComboBox.Items.Add(drive);
                }
                // Selecting the placeholder raises SelectedIndexChanged. UpdateDiskList then finds
                // no Drive and only clears the list selection.
                physicalComboBox.SelectedIndex = 0;
                physicalComboBox.EndUpdate();
            }
        }

        void UpdateOkButton()
        {
            // OK is enabled only when all of these hold: one line is selected; an action is chosen
            // (for a password change, both boxes must be filled, free of invalid characters and
            // ordinally equal); the combo holds a non-system Drive; and that drive matches the
            // record. A mismatch is allowed only when the lock is off and Recover is chosen.
            // Short-circuit order ensures SelectedLines[0] and the cast are read only after the
            // count and type checks pass.
            okButton.Enabled = (
                (diskListView.SelectedLines.Count == 1) &&
                (
                    radioButtonRecover.Checked ||
                    (
                        radioButtonChangeUserPassword.Checked &&
                        (!string.IsNullOrEmpty(textBoxNewPassword.Text)) &&
                        (!string.IsNullOrEmpty(textBoxConfirmPassword.Text)) &&
                        (!s_invalidPasswordRegex.IsMatch(textBoxNewPassword.Text)) &&
                        (string.Compare(textBoxNewPassword.Text, textBoxConfirmPassword.Text, StringComparison.Ordinal) == 0)
                    )
                ) &&
                (physicalComboBox.SelectedItem is Drive && !(physicalComboBox.SelectedItem as Drive).IsSystem)
                && (
                    (physicalComboBox.SelectedItem as Drive).Match(diskListView.SelectedLines[0].Tag) ||
                    (!lockInfosCheckBox.Checked) && radioButtonRecover.Checked
                )
            );
        }

        /// <summary>
        /// Both radio buttons share this handler, so a switch runs it twice. Every value is derived
        /// from the current Checked states, so the second run gives the same result.
        /// </summary>
        private void radioButtonRecover_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButtonRecover.Checked)
                okButton.Text = Messages.FormatString("__g_nep_recover_button__");
            else
                okButton.Text = Messages.FormatString("__g_button_replace__");
            labelNewPassword.Enabled = radioButtonChangeUserPassword.Checked;
            textBoxNewPassword.Enabled = radioButtonChangeUserPassword.Checked;
            labelConfirmPassword.Enabled = radioButtonChangeUserPassword.Checked;
            textBoxConfirmPassword.Enabled = radioButtonChangeUserPassword.Checked;
            UpdateOkButton();
            // Moves focus to the first password box so the user can type at once.
            if (radioButtonChangeUserPassword.Checked)
                textBoxNewPassword.Focus();
        }

        /// <summary>
        /// Selects the first drive, from index 1 upward, that matches the selected record, or the
        /// placeholder when none matches or nothing is selected.
        /// </summary>
        void UpdatePhysicalDiskCombo()
        {
            if (diskListView.SelectedLines.Count == 0)
            {
                physicalComboBox.SelectedIndex = 0;
                return;
            }
            var info = diskListView.SelectedLines[0].Tag as RecoveryInfo;
            bool found = false;
            for (int i = 1; i < physicalComboBox.Items.Count; ++i)
            {
                var drive = physicalComboBox.Items[i] as Drive;
                if (drive != null && drive.Match(info))
                {
                    physicalComboBox.SelectedIndex = i;
                    found = true;
                    break;
                }
            }
            if (!found)
                physicalComboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Clears the list selection, then selects the first line matching the chosen drive. If the
        /// placeholder is chosen, the list is left with no selection.
        /// </summary>
        void UpdateDiskList()
        {
            diskListView.BeginRefresh();
            diskListView.UnselectAll();
            var drive = physicalComboBox.SelectedItem as Drive;
            if (drive == null)
            {
                diskListView.EndRefresh();
                return;
            }
            foreach (ListViewLineEx line in diskListView.Lines)
            {
                RecoveryInfo info = line.Tag as RecoveryInfo;
                if (drive.Match(info))
                {
                    diskListView.SetSelection(line.Index);
                    break;
                }
            }
            diskListView.EndRefresh();
        }

        private void diskListView_SelectedIndexChanged(object sender, EventArgs e)
        {
            // When the lock is off, the two selections change independently and only the OK state
            // is recomputed.
            if (!m_updatingLockedInfo && lockInfosCheckBox.Checked)
            {
                m_updatingLockedInfo = true;
                UpdatePhysicalDiskCombo();
                m_updatingLockedInfo = false;
            }
            UpdateOkButton();
        }

        private void physicalComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_updatingLockedInfo && lockInfosCheckBox.Checked)
            {
                m_updatingLockedInfo = true;
                UpdateDiskList();
                m_updatingLockedInfo = false;
            }
            UpdateOkButton();
        }

        private void lockInfosCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (lockInfosCheckBox.Checked)
                lockInfosCheckBox.Text = Messages.FormatString("__g_nep_lock_infos__");
            else
                lockInfosCheckBox.Text = Messages.FormatString("__g_nep_free_infos__");
            // Unlocking can itself enable OK for a recovery to a mismatched drive, so the OK state
            // is recomputed.
            UpdateOkButton();
        }

        /// <summary>
        /// Initializing this before the constants are declared works because they are compile-time
        /// consts, whose values do not depend on field initialization order.
        /// </summary>
        private static Regex s_invalidPasswordRegex = new Regex(c_invalidPassword, RegexOptions.Compiled);

        /// <summary>
        /// Written for use inside a regex character class. Backslashes escape -, [, ], \ and /.
        /// </summary>
        private const string c_validSpecialChars = "&`~!@#$%^&*()_\\-+={}\\[\\]\\\\|:;\"'<>,.?\\/ ";
        /// <summary>
        /// Matches any run of characters outside letters, digits and the special set, so IsMatch is
        /// true when at least one character is disallowed. "abc!" passes, while "abcé" matches on
        /// "é".
        /// </summary>
        private const string c_invalidPassword = "[^a-zA-Z0-9" + c_validSpecialChars + "]+";

        /// <summary>
        /// Shared by both password boxes. Typing in either one selects the change-password action.
        /// </summary>
        private void textBoxNewPassword_TextChanged(object sender, EventArgs e)
        {
            if (!this.radioButtonChangeUserPassword.Checked)
                this.radioButtonChangeUserPassword.Checked = true;
            string newPassword = this.textBoxNewPassword.Text;
            if (!string.IsNullOrEmpty(newPassword) && s_invalidPasswordRegex.IsMatch(newPassword))
            {
                // Turns the regex-escaped set back into readable text for the message. An escaped
                // backslash is parked as {bs}, every remaining escape backslash is dropped, and
                // {bs} becomes a single backslash, so "\-" shows as "-" and "\\|" shows as "\|".
                this.errorProvider.SetErrorAndPadding(textBoxNewPassword, Messages.FormatString("__g_nep_invalid_caracters_in_password__", c_validSpecialChars.Replace("\\\\", "{bs}").Replace("\\", "").Replace("{bs}", "\\")));
                // While the new password holds invalid characters, only that error is shown; the
                // mismatch error is cleared.
                this.errorProvider.SetErrorAndPadding(textBoxConfirmPassword, "");
            }
            else
            {
                this.errorProvider.SetErrorAndPadding(textBoxNewPassword, "");
                string confirmPassword = this.textBoxConfirmPassword.Text;
                // A mismatch is flagged only once the new password is non-empty, so two empty
                // boxes show no error.
                if (!string.IsNullOrEmpty(newPassword) && (string.Compare(confirmPassword, newPassword, StringComparison.Ordinal) != 0))
                {
                    this.errorProvider.SetErrorAndPadding(textBoxConfirmPassword, Messages.GetString("__dbinstall__g_label_badpassword__", true));
                }
                else
                {
                    this.errorProvider.SetErrorAndPadding(textBoxConfirmPassword, "");
                }
            }

            UpdateOkButton();
        }

        void ValidateForm()
        {
            // Also reached by double-click and Enter, so the OK rules are re-checked here. They
            // guarantee that SelectedLines[0] and the Drive cast below are present.
            UpdateOkButton();
            if (!okButton.Enabled)
                return;
            var info = diskListView.SelectedLines[0].Tag as RecoveryInfo;
            var drive = physicalComboBox.SelectedItem as Drive;
            // A mismatch can reach this point only when the lock is off and Recover is chosen, and
            // it needs an extra warning confirmation.
            if (!info.Match(drive))
            {
                if (MessageBox.Show(this, Messages.FormatString("__g_nep_confirm_disk_dont_match__"), Messages.FormatString("__g_nep_confirm_title__"), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    return;
            }
            if (MessageBox.Show(this, Messages.FormatString(radioButtonRecover.Checked ?
                    "__g_nep_confirm_recover__" :
                    "__g_nep_confirm_change_user_password__"), Messages.FormatString("__g_nep_confirm_title__"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // Blocks FormClosing, for example from the cancel button, while the action dialog
            // runs.
            m_performingAction = true;
            try
            {
                INepAction action;
                if (radioButtonRecover.Checked)
                {
                    action = new NepRecoveryAction(info, drive);
                }
                else
                {
                    action = new NepChangeUserPasswordAction(info, drive, textBoxNewPassword.Text);
                }
                DialogResult result = DialogResult.None;
                using (var form = new PerformActionForm(this.m_recoveryFile, action))
                    result = form.ShowDialog();
                if (result == DialogResult.OK)
                {
                    MessageBox.Show(this, Messages.FormatString("the operation completed successfully."), Messages.FormatString("operation completed."), MessageBoxButtons.OK, MessageBoxIcon.None);
                    // On success the form closes with OK; on failure it stays open so the user can
                    // retry.
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // A password strength error gets its own message. Any other error shows the
                    // code's name and its numeric value.
                    string m = (action.NativeErrorCode == NepRecoveryFile.ERecoveryFileResult.EPasswordStrengthTooWeak) ? "__g_nep_recovery_change_password_too_weak__" : "__g_nep_error_message__";
                    MessageBox.Show(this, Messages.FormatString(m, action.NativeErrorCode.ToString(), (uint)action.NativeErrorCode), Messages.FormatString("operation failed."), MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            catch (InvalidOperationException)
            {
            }
            finally
            {
                m_performingAction = false;
            }
        }
        private void okButton_Click(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void diskListView_DoubleClick(object sender, EventArgs e)
        {
            ValidateForm();
        }

        private void SelectDiskForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing is refused while an action is running; otherwise the saved input language is
            // restored and the layout unloaded.
            if(m_performingAction)
            {
                e.Cancel = true;
                return;
            }
            UnSetQwertyInputLanguage();
        }

        /// <summary>
        /// Moves focus to the first incomplete input in order: list, drive, password, confirmation.
        /// With no action chosen it does nothing, and when everything is complete it runs
        /// ValidateForm.
        /// </summary>
        private void SelectNextControl()
        {
            if (diskListView.SelectedLines.Count == 0)
            {
                this.diskListView.Focus();
                return;
            }

            if (!(this.physicalComboBox.SelectedItem is Drive))
            {
                this.physicalComboBox.Focus();
                return;
            }
            if (!radioButtonRecover.Checked && !radioButtonChangeUserPassword.Checked)
                return;
            if (radioButtonChangeUserPassword.Checked)
            {
                if (string.IsNullOrEmpty(this.textBoxNewPassword.Text) || s_invalidPasswordRegex.IsMatch(this.textBoxNewPassword.Text))
                {
                    this.textBoxNewPassword.Focus();
                    return;
                }
                if (string.IsNullOrEmpty(this.textBoxConfirmPassword.Text) || string.Compare(this.textBoxNewPassword.Text, this.textBoxConfirmPassword.Text, StringComparison.Ordinal) != 0)
                {
                    this.textBoxConfirmPassword.Focus();
                    return;
                }
            }
            if (this.okButton.Enabled)
                ValidateForm();
        }

        private void recoveryFileTextBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Bound to several controls; only the Return key advances.
            if (e.KeyCode != Keys.Return)
                return;
            SelectNextControl();
        }

        private void SetQwertyInputLanguage()
        {
            var qwertyInputLanguage = m_qwertyKeyBoardLayoutManager.QwertyInputLanguage;
            // The layout switches only when the manager provides one; otherwise the current
            // language is kept.
            if (qwertyInputLanguage != null)
                InputLanguage.CurrentInputLanguage = qwertyInputLanguage;
        }

        private void UnSetQwertyInputLanguage()
        {
            // Runs on every Deactivate as well as on close, so the QWERTY layout is dropped
            // whenever the form loses activation and set again by Activated.
            InputLanguage.CurrentInputLanguage = m_oldInputLanguage;
            m_qwertyKeyBoardLayoutManager.UnloadKBLayout();
        }

        private void SelectDiskForm_Activated(object sender, EventArgs e)
        {
            SetQwertyInputLanguage();
        }

        private void SelectDiskForm_Deactivate(object sender, EventArgs e)
        {
            UnSetQwertyInputLanguage();
        }

        private void SelectDiskForm_InputLanguageChanged(object sender, InputLanguageChangedEventArgs e)
        {
            // If the language moves away from QWERTY while the form or a password box has focus,
            // QWERTY is forced back.
            if (InputLanguage.CurrentInputLanguage != m_qwertyKeyBoardLayoutManager.QwertyInputLanguage)
            {
                if(this.Focused || this.textBoxNewPassword.Focused || this.textBoxConfirmPassword.Focused)
                    SetQwertyInputLanguage();
            }
        }
    }
}
