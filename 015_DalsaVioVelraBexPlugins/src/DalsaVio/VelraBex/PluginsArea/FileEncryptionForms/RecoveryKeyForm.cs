/*
 * Lists recovery key entries for file encryption and lets the user export, revoke, restore, delete
 * or re-authenticate the selected entries, all through background request threads. ShowDialog
 * first needs a server list and the console certificate password, then starts the first fetch of
 * active keys into ConfCollection. Each action copies the FileEncryptionUser objects tagged on the
 * selected rows into a fresh collection and starts a request thread, kept in one field per kind of
 * request. Callbacks fetch the list again with the current Active/Revoked filter, and the
 * selection handler works out which toolbar buttons and menu items are enabled, checking the live
 * thread fields. Dispose aborts and joins any request thread still running.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using System.Collections.Generic;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CipherConfiguration;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
using DalsaVio._Utils;
using DalsaVio.Utils;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Controls;
using DalsaVio._Localization;
using DalsaVio._Resources;

namespace DalsaVio.VelraBex.PluginsArea.FileEncryptionForms {
    /// <summary>
    /// Panel editor whose rows are FileEncryptionUser entries and whose toolbar carries the
    /// recovery actions in place of the base buttons.
    /// </summary>
    public class RecoveryKeyForm : PanelEditor {
        /// <summary>
        /// Each thread field holds the latest thread of its kind and is overwritten when a new
        /// request starts; the selection handler reads these fields to keep a button off while its
        /// request is alive.
        /// </summary>
        private Thread _threadRequestUserList;
        private Thread _threadRequestRecoverKeyFile;
        private Thread _threadRequestSetRevoke;
        private Thread _threadRequestUserDelete;
        private Thread _threadRequestChangePwd;
        private ListViewColumnEx listViewColumnExDomainName;
        private ListViewColumnEx listViewColumnExUserName;
        private ListViewColumnEx listViewColumnExBpp;
        private ListViewColumnEx listViewColumnExUserID;
        private ListViewColumnEx listViewColumnExAuthentication;
        private Label labelDisplay;
        private RadioButton radioButtonActive;
        private RadioButton radioButtonRevoked;
        private ToolBarExButton toolBarExButtonExport;
        private ToolBarExButton toolBarExButtonDelete;
        private ToolBarExButton toolBarExButtonRestore;
        private ToolBarExButton toolBarExButtonChangePwd;
        private ToolBarExButton toolBarExButtonExChangeAuth;
        private ContextMenu contextMenuStripChangeAuth;
        private MenuItem menuItemChangeSecondaryAuth;
        private MenuItem menuItemChangeSmartCardAuth;

        /// <summary>
        /// Both collections are FileEncryptionUserCollection because RefreshUserList casts
        /// ConfCollection with "as"; any other type there would pass null to the list request.
        /// </summary>
        public RecoveryKeyForm() : base() {
            this.InitializeComponent();
            base.TempCollection1 = new FileEncryptionUserCollection();
            base.ConfCollection = new FileEncryptionUserCollection();
        }

        /// <summary>
        /// Runs after the base load: it localizes every caption, adds the five columns in display
        /// order and replaces the base toolbar buttons with this form's five.
        /// </summary>
        protected override void DalsavioLoadComponent(Object sender, EventArgs e) {
            base.DalsavioLoadComponent(sender, e);
            // Routes list key presses to RecoveryKeyListKeyDown, so the Delete key acts like the
            // Delete toolbar button.
            base.OnListKeyDownEvent = new ListKeyDownEvent(this.RecoveryKeyListKeyDown);
            base.GroupBox4.Label = Messages.GetString("__g_label_search_hd_key__");
            this.listViewColumnExDomainName.Text = Messages.GetString("__g_column_domain__");
            this.listViewColumnExUserName.Text = Messages.GetString("__g_column_username__");
            this.listViewColumnExBpp.Text = Messages.GetString("__g_column_backup_passphrase__");
            this.listViewColumnExUserID.Text = Messages.GetString("__g_column_user_id__");
            this.listViewColumnExAuthentication.Text = Messages.GetString("__cipher_secondaryauthentication__");
            base.ButtonCancelText = Messages.GetString("__g_button_close__");
            this.labelDisplay.Text = Messages.GetString("__g_label_display__");
            this.radioButtonActive.Text = Messages.GetString("__g_rbutton_active_keys__");
            this.radioButtonRevoked.Text = Messages.GetString("__g_rbutton_revoked_keys__");
            this.toolBarExButtonExport.Text = Messages.GetString("__g_tbutton_export__");
            this.toolBarExButtonDelete.Text = Messages.GetString("__g_tbutton_revoke__");
            this.toolBarExButtonRestore.Text = Messages.GetString("__g_tbutton_restore__");
            this.toolBarExButtonChangePwd.Text = Messages.GetString("__g_tbutton_change_pwd__");
            this.toolBarExButtonExChangeAuth.Text = Messages.GetString("__g_tbutton_change_auth__");
            this.menuItemChangeSecondaryAuth.Text = Messages.GetString("__cipher_auth_secondary__");
            this.menuItemChangeSmartCardAuth.Text = Messages.GetString("__cipher_auth_smartcard__");
            this.PropertyListViewPanelEditor.Columns.AddRange(new ListViewColumnEx[]{this.listViewColumnExDomainName, this.listViewColumnExUserName, this.listViewColumnExBpp, this.listViewColumnExUserID, this.listViewColumnExAuthentication});
            this.Buttons.Clear();
            this.Buttons.AddRange(new ToolBarExButton[]{this.toolBarExButtonExport, this.toolBarExButtonDelete, this.toolBarExButtonRestore, this.toolBarExButtonChangePwd, this.toolBarExButtonExChangeAuth});
            this.GroupBox4.Image = Shared.policy_settings_encryption_policy;
            this.GroupBox4.Label = "Search for a Hard Disk encryption key";
            this.GroupBox4.Size = new System.Drawing.Size(836, 362);
            this.PropertyListViewPanelEditor.Location = new System.Drawing.Point(3, 44);
            this.PropertyListViewPanelEditor.Size = new System.Drawing.Size(824, 288);
            this.PropertyListViewPanelEditor.TabIndex = 0;
            // Wired here rather than in InitializeComponent, so button states follow the selection
            // only once the list exists.
            this.PropertyListViewPanelEditor.SelectedIndexChanged += new EventHandler(propertyListViewPanelEditor_SelectedIndexChanged);
            // The OK button is hidden; export is reached through the Export toolbar button, which
            // shares the OK click handler.
            this.ButtonOkVisible = false;
            // Shrinks the custom panel to one row of radio buttons.
            this.CustomPanel.Height = this.radioButtonActive.Height;
        }

        /// <summary>
        /// Tells the base editor that rows of this editor hold FileEncryptionUser objects.
        /// </summary>
        public override Type RType {
            get {
                return typeof(FileEncryptionUser);
            }
        }

        /// <summary>
        /// Hides the base ShowDialog with "new", so the server and password gate runs only when the
        /// call goes through a RecoveryKeyForm reference; a call through a base-typed reference
        /// skips it. It returns Abort if there is no server list or the user cancels the password
        /// prompt.
        /// </summary>
        public new System.Windows.Forms.DialogResult ShowDialog(System.Windows.Forms.IWin32Window w) {
            // Export stays off until a selection makes the selection handler enable it.
            this.toolBarExButtonExport.Enabled = false;
            if(FileEncryptionRecoveryTools.GetServersList() == null) {
                return System.Windows.Forms.DialogResult.Abort;
            }
            using(EnterPasswordDialog dialog = new EnterPasswordDialog(Shared.generic_notification_question, Messages.GetString("password for console certificate"))) {
                // The update clause sets dialogResult back to None, so the loop condition never
                // ends the loop; it is left only by break on a matching password or by return on
                // Cancel. A wrong password logs an error and shows the prompt again.
                for(System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.DialogResult.None; dialogResult != System.Windows.Forms.DialogResult.OK; dialogResult = System.Windows.Forms.DialogResult.None) {
                    dialogResult = dialog.ShowDialog(this);
                    if(dialogResult == System.Windows.Forms.DialogResult.Cancel) {
                        return System.Windows.Forms.DialogResult.Abort;
                    }
                    // The typed password must equal the console certificate's private key password
                    // before any key data is fetched.
                    if(dialog.Password.Equals(Core.Instance.Configuration.CertificateConfiguration.PrivateKey.PasswordString)) {
                        break;
                    }
                    Logger.Instance.LogUserMessage(Messages.GetString("__message_error_bad_password__"), eMessageSeverity.error);
                }
            }
            // Passes true because radioButtonActive starts checked, so the first view is the
            // active keys.
            this.RefreshUserList(true);
            return base.ShowDialog(w);
        }

        /// <summary>
        /// Callback of the user list request: redraws the rows from ConfCollection, which that
        /// request has filled.
        /// </summary>
        private void UserListUpdated() {
            this.DisplayData();
        }

        /// <summary>
        /// Starts a background fetch that fills ConfCollection, asking for not-revoked keys when
        /// active_key is true and for revoked keys otherwise. A true result only means the thread
        /// started; the rows appear later through UserListUpdated. If building or starting the
        /// request throws, the exception is shown and false is returned.
        /// </summary>
        public bool RefreshUserList(bool active_key) {
            try {
                FileEncryptionUserCollection fileEncryptionUserCollection = (base.ConfCollection as FileEncryptionUserCollection);
                ThreadRequestUserList threadRequestUserList = new ThreadRequestUserList(this, new ThreadRequestUserList.UserListComputedThreadCallback(this.UserListUpdated), fileEncryptionUserCollection, active_key ? FileEncryptionRecoveryTools.ERevokeQuery.NotRevoked : FileEncryptionRecoveryTools.ERevokeQuery.Revoked);
                // A fetch still running is aborted and joined before the new one starts, so only
                // one list thread writes into the shared ConfCollection at a time, and the latest
                // filter wins.
                if(this._threadRequestUserList != null && this._threadRequestUserList.IsAlive) {
                    this._threadRequestUserList.Abort();
                    this._threadRequestUserList.Join();
                }
                this._threadRequestUserList = new Thread(new ThreadStart(threadRequestUserList.ThreadProc));
                this._threadRequestUserList.Start();
            } catch(Exception e) {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER_INFO);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true when the key was handled; Delete revokes in the active view and deletes
        /// after confirmation in the revoked view.
        /// </summary>
        private bool RecoveryKeyListKeyDown(KeyEventArgs eventArgs) {
            if(eventArgs.KeyCode == System.Windows.Forms.Keys.Delete) {
                this.RemoveEncryptionKey();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Callback of the export request. It first re-evaluates the buttons with a null EventArgs,
        /// so the running-thread check is skipped and Export turns back on from the selection
        /// alone. With a null collection it stops there, so no save dialog opens.
        /// </summary>
        private void RecoverKeyFileUpdated(FileEncryptionKeyCollection fkc) {
            this.propertyListViewPanelEditor_SelectedIndexChanged(this, null);
            if(fkc == null) {
                return;
            }
            using(System.Windows.Forms.SaveFileDialog saveFileDialog = new System.Windows.Forms.SaveFileDialog()) {
                saveFileDialog.Filter = "srk (*.srk)|*.srk";
                saveFileDialog.DefaultExt = "srk";
                saveFileDialog.FileName = "RecoveryKey.srk";
                // The success message appears only if the user confirms the dialog and
                // FDEKeysSaveAs returns true; a cancel or a failed save shows nothing here.
                if(saveFileDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && FileEncryptionRecoveryTools.FDEKeysSaveAs(saveFileDialog.FileName, fkc)) {
                    Logger.Instance.LogUserMessage(Messages.GetString("the operation completed successfully."), eMessageSeverity.information);
                }
            }
        }

        /// <summary>
        /// Export handler for the toolbar button and for the OK click event. It disables Export
        /// until RecoverKeyFileUpdated runs, and resets DialogResult to None so that going through
        /// the OK path does not close the dialog.
        /// </summary>
        private void FDERecoveryForm_ButtonExOkClick(object sender, EventArgs e) {
            this.toolBarExButtonExport.Enabled = false;
            base.DialogResult = System.Windows.Forms.DialogResult.None;
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            // Rows whose Tag is not a FileEncryptionUser are skipped, so the collection may be
            // smaller than the selection.
            for(int i = 0; i < this.PropertyListViewPanelEditor.SelectedLines.Count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    fileEncryptionUserCollection.Add(fileEncryptionUser);
                }
            }
            try {
                ThreadRequestRecoverKeyFile threadRequestRecoverKeyFile = new ThreadRequestRecoverKeyFile(this, new ThreadRequestRecoverKeyFile.RecoverKeyFileThreadCallback(this.RecoverKeyFileUpdated), fileEncryptionUserCollection);
                this._threadRequestRecoverKeyFile = new Thread(new ThreadStart(threadRequestRecoverKeyFile.ThreadProc));
                this._threadRequestRecoverKeyFile.Start();
            } catch(Exception e2) {
                Logger.Instance.ShowException(e2, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Scans the selection once for four flags, then sets each action's enabled state. When e
        /// is null (an internal call), running request threads are ignored. Example: two rows where
        /// one has a null BackupPassword gives oneKeyNotBpp, so Export, Change password and both
        /// change-auth items go off while Delete stays on.
        /// </summary>
        private void propertyListViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e) {
            bool oneKeyNotBpp = false;
            bool oneNoAuth = false;
            bool onePasswordAuth = false;
            bool oneSmartcardAuth = false;
            int count = this.PropertyListViewPanelEditor.SelectedLines.Count;
            for(int i = 0; i < count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    if(fileEncryptionUser.BackupPassword == null) {
                        oneKeyNotBpp = true;
                    }
                    if(fileEncryptionUser.AuthenticationMode == ECipherAuthType.Gina) {
                        oneNoAuth = true;
                    }
                    if(fileEncryptionUser.AuthenticationMode == ECipherAuthType.VelraBex) {
                        onePasswordAuth = true;
                    }
                    if(fileEncryptionUser.AuthenticationMode == ECipherAuthType.Smartcard) {
                        oneSmartcardAuth = true;
                    }
                }
            }
            // Export needs at least one row, and every selected row must have a backup passphrase.
            if(this._threadRequestRecoverKeyFile != null && this._threadRequestRecoverKeyFile.IsAlive && e != null) {
                this.toolBarExButtonExport.Enabled = false;
            } else {
                this.toolBarExButtonExport.Enabled = (count != 0 && !oneKeyNotBpp);
            }
            // In the active view Delete means revoke and waits on the set-revoke thread, and
            // Restore is always off; in the revoked view Delete means permanent delete and waits
            // on the delete thread, and Restore waits on the set-revoke thread.
            if(this.radioButtonActive.Checked) {
                if(this._threadRequestSetRevoke != null && this._threadRequestSetRevoke.IsAlive && e != null) {
                    this.toolBarExButtonDelete.Enabled = false;
                } else {
                    this.toolBarExButtonDelete.Enabled = (count > 0);
                }
                this.toolBarExButtonRestore.Enabled = false;
            } else {
                if(this._threadRequestUserDelete != null && this._threadRequestUserDelete.IsAlive && e != null) {
                    this.toolBarExButtonDelete.Enabled = false;
                } else {
                    this.toolBarExButtonDelete.Enabled = (count > 0);
                }
                if(this._threadRequestSetRevoke != null && this._threadRequestSetRevoke.IsAlive && e != null) {
                    this.toolBarExButtonRestore.Enabled = false;
                } else {
                    this.toolBarExButtonRestore.Enabled = (count > 0);
                }
            }
            // Any row without a backup passphrase, or a running change request, turns off all
            // three authentication actions together.
            if(oneKeyNotBpp || (this._threadRequestChangePwd != null && this._threadRequestChangePwd.IsAlive && e != null)) {
                this.toolBarExButtonChangePwd.Enabled = (this.menuItemChangeSecondaryAuth.Enabled = (this.menuItemChangeSmartCardAuth.Enabled = false));
            } else {
                // Change password needs exactly one row, and none in Gina mode. A menu item is off
                // if any selected row already uses its mode: one VelraBex row enables Change
                // password and Smartcard but not Secondary.
                this.toolBarExButtonChangePwd.Enabled = (count == 1 && !oneNoAuth);
                this.menuItemChangeSecondaryAuth.Enabled = (count != 0 && !onePasswordAuth);
                this.menuItemChangeSmartCardAuth.Enabled = (count != 0 && !oneSmartcardAuth);
            }
        }

        /// <summary>
        /// RadioButton raises CheckedChanged on both checking and unchecking, so switching either
        /// way passes through here once. The rows are cleared and redrawn empty before the new
        /// fetch, and Delete is relabelled to revoke or delete to match the view.
        /// </summary>
        private void radioButtonActive_CheckedChanged(object sender, EventArgs e) {
            base.ConfCollection.Clear();
            if(this.radioButtonActive.Checked) {
                this.toolBarExButtonDelete.Text = Messages.GetString("__g_tbutton_revoke__");
            } else {
                this.toolBarExButtonDelete.Text = Messages.GetString("__g_tbutton_delete__");
            }
            this.DisplayData();
            this.propertyListViewPanelEditor_SelectedIndexChanged(this, null);
            this.RefreshUserList(this.radioButtonActive.Checked);
        }

        /// <summary>
        /// Callback of revoke, restore and delete; it fetches again whatever succeed is, so the
        /// rows show the server's current state.
        /// </summary>
        private void KeyListUpdated(bool succeed) {
            this.RefreshUserList(this.radioButtonActive.Checked);
        }

        /// <summary>
        /// Fetches the list again before reporting, so the new authentication shows whether or not
        /// the change succeeded.
        /// </summary>
        private void PasswordChanged(bool succeed) {
            this.RefreshUserList(this.radioButtonActive.Checked);
            if(succeed) {
                Logger.Instance.LogUserMessage(Messages.GetString("the operation completed successfully."), eMessageSeverity.information);
                return;
            }
            Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.error);
        }

        /// <summary>
        /// revoked true revokes the selected keys and false restores them; both end in
        /// KeyListUpdated, which fetches the current view again.
        /// </summary>
        private void SetRevokeOnCurrentSelection(bool revoked) {
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            for(int i = 0; i < this.PropertyListViewPanelEditor.SelectedLines.Count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    fileEncryptionUserCollection.Add(fileEncryptionUser);
                }
            }
            try {
                ThreadRequestSetRevoke threadRequestSetRevoke = new ThreadRequestSetRevoke(this, new ThreadRequestSetRevoke.RequestSetRevokeThreadCallback(this.KeyListUpdated), fileEncryptionUserCollection, revoked);
                this._threadRequestSetRevoke = new Thread(new ThreadStart(threadRequestSetRevoke.ThreadProc));
                this._threadRequestSetRevoke.Start();
            } catch(Exception e) {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Restore is disabled at once; the selection handler turns it back on after the list
        /// reloads.
        /// </summary>
        private void buttonExRestore_Click(object sender, EventArgs e) {
            this.toolBarExButtonRestore.Enabled = false;
            this.SetRevokeOnCurrentSelection(false);
        }

        private void buttonExDelete_Click(object sender, EventArgs e) {
            this.RemoveEncryptionKey();
        }

        /// <summary>
        /// In the active view the selection is revoked with no prompt. In the revoked view the user
        /// must confirm deletion; answering No enables Delete again and sends nothing.
        /// </summary>
        private void RemoveEncryptionKey() {
            this.toolBarExButtonDelete.Enabled = false;
            if(this.radioButtonActive.Checked) {
                this.SetRevokeOnCurrentSelection(true);
                return;
            }
            if(MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("__message_confirm_keys_deletion__")) != System.Windows.Forms.DialogResult.Yes) {
                this.toolBarExButtonDelete.Enabled = true;
                return;
            }
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            for(int i = 0; i < this.PropertyListViewPanelEditor.SelectedLines.Count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    fileEncryptionUserCollection.Add(fileEncryptionUser);
                }
            }
            try {
                ThreadRequestUserDelete threadRequestUserDelete = new ThreadRequestUserDelete(this, new ThreadRequestUserDelete.RequestUserDeleteThreadCallback(this.KeyListUpdated), fileEncryptionUserCollection);
                this._threadRequestUserDelete = new Thread(new ThreadStart(threadRequestUserDelete.ThreadProc));
                this._threadRequestUserDelete.Start();
            } catch(Exception e) {
                Logger.Instance.ShowException(e, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Changes the authentication of the first selected row, keeping its current mode. VelraBex
        /// asks for a new password, and Smartcard asks for a certificate and PIN, which gives both
        /// the new hash and the certificate hash through the ref argument. Any other mode leaves
        /// baNewBhHash null and ends with the failure message.
        /// </summary>
        private void buttonExChangePwd_Click(object sender, EventArgs e) {
            FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[0].Tag as FileEncryptionUser);
            if(fileEncryptionUser == null) {
                return;
            }
            byte[] baNewBhHash = null;
            byte[] baNewSmartCardCertificateHash = null;
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            fileEncryptionUserCollection.Add(fileEncryptionUser);
            if(fileEncryptionUser.AuthenticationMode == ECipherAuthType.VelraBex) {
                using(ChangePasswordDialog changePasswordDialog = new ChangePasswordDialog(Shared.generic_network_ad_group, Messages.GetString("password"))) {
                    if(changePasswordDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                        return;
                    }
                    baNewBhHash = FileEncryptionRecoveryTools.GetHashFromPassword(changePasswordDialog.Password);
                }
            } else if(fileEncryptionUser.AuthenticationMode == ECipherAuthType.Smartcard) {
                // The button stays off while the certificate selector is open and while the smart
                // card hash is computed; it is enabled again afterwards, and on cancel.
                this.toolBarExButtonChangePwd.Enabled = false;
                using(CertSelector certSelector = new CertSelector(_Types.TypeCore.Instance.HardwareCSPs.ToArray())) {
                    if(certSelector.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                        this.toolBarExButtonChangePwd.Enabled = true;
                        return;
                    }
                    this.toolBarExButtonChangePwd.Enabled = false;
                    baNewBhHash = FileEncryptionRecoveryTools.GetNewSmartCardAuthentication(ref baNewSmartCardCertificateHash, certSelector.SelectedSmartCardCertificate, certSelector.PinCode);
                    this.toolBarExButtonChangePwd.Enabled = true;
                }
                this.toolBarExButtonChangePwd.Enabled = true;
            }
            // Null here means hashing failed or the mode was neither VelraBex nor Smartcard; a
            // cancelled dialog has already returned.
            if(baNewBhHash == null) {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.error);
                return;
            }
            // Turned off until PasswordChanged reloads the list and the selection handler runs
            // again.
            this.toolBarExButtonChangePwd.Enabled = false;
            try {
                ThreadRequestChangePwd threadRequestChangePwd = new ThreadRequestChangePwd(this, new ThreadRequestChangePwd.RequestUserChangePwdCallBack(this.PasswordChanged), fileEncryptionUserCollection, fileEncryptionUser.AuthenticationMode, baNewBhHash, baNewSmartCardCertificateHash);
                this._threadRequestChangePwd = new Thread(new ThreadStart(threadRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            } catch(Exception e2) {
                Logger.Instance.ShowException(e2, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Switches every selected row to VelraBex password authentication with one new password.
        /// The certificate hash stays null because no smart card is involved.
        /// </summary>
        private void buttonExChangeSecondaryAuth_Click(object sender, EventArgs e) {
            byte[] baNewBhHash = null;
            byte[] baNewSmartCardCertificateHash = null;
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            for(int i = 0; i < this.PropertyListViewPanelEditor.SelectedLines.Count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    fileEncryptionUserCollection.Add(fileEncryptionUser);
                }
            }
            using(ChangePasswordDialog changePasswordDialog = new ChangePasswordDialog(Shared.generic_network_ad_group, Messages.GetString("password"))) {
                if(changePasswordDialog.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                    return;
                }
                baNewBhHash = FileEncryptionRecoveryTools.GetHashFromPassword(changePasswordDialog.Password);
            }
            if(baNewBhHash == null) {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.error);
                return;
            }
            // Both password actions go off together because they share the _threadRequestChangePwd
            // slot.
            this.menuItemChangeSecondaryAuth.Enabled = (this.toolBarExButtonChangePwd.Enabled = false);
            try {
                ThreadRequestChangePwd threadRequestChangePwd = new ThreadRequestChangePwd(this, new ThreadRequestChangePwd.RequestUserChangePwdCallBack(this.PasswordChanged), fileEncryptionUserCollection, ECipherAuthType.VelraBex, baNewBhHash, baNewSmartCardCertificateHash);
                this._threadRequestChangePwd = new Thread(new ThreadStart(threadRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            } catch(Exception e2) {
                Logger.Instance.ShowException(e2, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Switches every selected row to smart card authentication using one chosen certificate
        /// and PIN. The menu item stays off while the selector is open and while the hashes are
        /// computed.
        /// </summary>
        private void buttonExChangeSmartcardAuth_Click(object sender, EventArgs e) {
            byte[] baNewBhHash = null;
            byte[] baNewSmartCardCertificateHash = null;
            FileEncryptionUserCollection fileEncryptionUserCollection = new FileEncryptionUserCollection();
            for(int i = 0; i < this.PropertyListViewPanelEditor.SelectedLines.Count; i++) {
                FileEncryptionUser fileEncryptionUser = (this.PropertyListViewPanelEditor.SelectedLines[i].Tag as FileEncryptionUser);
                if(fileEncryptionUser != null) {
                    fileEncryptionUserCollection.Add(fileEncryptionUser);
                }
            }
            this.menuItemChangeSmartCardAuth.Enabled = false;
            using(CertSelector certSelector = new CertSelector(_Types.TypeCore.Instance.HardwareCSPs.ToArray())) {
                if(certSelector.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) {
                    this.menuItemChangeSmartCardAuth.Enabled = true;
                    return;
                }
                this.menuItemChangeSmartCardAuth.Enabled = false;
                baNewBhHash = FileEncryptionRecoveryTools.GetNewSmartCardAuthentication(ref baNewSmartCardCertificateHash, certSelector.SelectedSmartCardCertificate, certSelector.PinCode);
                this.menuItemChangeSmartCardAuth.Enabled = true;
            }
            this.menuItemChangeSmartCardAuth.Enabled = true;
            if(baNewBhHash == null) {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.error);
                return;
            }
            // Disabled again just before the request starts; it returns to the selection rules
            // after PasswordChanged reloads the list.
            this.menuItemChangeSmartCardAuth.Enabled = false;
            try {
                ThreadRequestChangePwd threadRequestChangePwd = new ThreadRequestChangePwd(this, new ThreadRequestChangePwd.RequestUserChangePwdCallBack(this.PasswordChanged), fileEncryptionUserCollection, ECipherAuthType.Smartcard, baNewBhHash, baNewSmartCardCertificateHash);
                this._threadRequestChangePwd = new Thread(new ThreadStart(threadRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            } catch(Exception e2) {
                Logger.Instance.ShowException(e2, Logger.eLogMode.USER_INFO);
            }
        }

        /// <summary>
        /// Aborts and joins each request thread that is still alive, waiting for each to end before
        /// the components and the base form are disposed.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing) {
                if(this._threadRequestUserList != null && this._threadRequestUserList.IsAlive) {
                    this._threadRequestUserList.Abort();
                    this._threadRequestUserList.Join();
                }
                if(this._threadRequestRecoverKeyFile != null && this._threadRequestRecoverKeyFile.IsAlive) {
                    this._threadRequestRecoverKeyFile.Abort();
                    this._threadRequestRecoverKeyFile.Join();
                }
                if(this._threadRequestSetRevoke != null && this._threadRequestSetRevoke.IsAlive) {
                    this._threadRequestSetRevoke.Abort();
                    this._threadRequestSetRevoke.Join();
                }
                if(this._threadRequestUserDelete != null && this._threadRequestUserDelete.IsAlive) {
                    this._threadRequestUserDelete.Abort();
                    this._threadRequestUserDelete.Join();
                }
                if(this._threadRequestChangePwd != null && this._threadRequestChangePwd.IsAlive) {
                    this._threadRequestChangePwd.Abort();
                    this._threadRequestChangePwd.Join();
                }
                if(base.Components != null) {
                    base.Components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Export and the OK event share FDERecoveryForm_ButtonExOkClick. Delete,
        /// Restore, Change password and both change-auth items start disabled until the selection
        /// handler enables them. radioButtonActive starts checked, and only it has a CheckedChanged
        /// handler.
        /// </summary>
        private void InitializeComponent() {
            this.listViewColumnExDomainName = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExUserName = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExBpp = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExUserID = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExAuthentication = new DalsaVio._Controls.ListViewColumnEx();
            this.radioButtonActive = new System.Windows.Forms.RadioButton();
            this.labelDisplay = new System.Windows.Forms.Label();
            this.radioButtonRevoked = new System.Windows.Forms.RadioButton();
            this.toolBarExButtonExport = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonDelete = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRestore = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonChangePwd = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonExChangeAuth = new DalsaVio._Controls.ToolBarExButton();
            this.contextMenuStripChangeAuth = new System.Windows.Forms.ContextMenu();
            this.menuItemChangeSecondaryAuth = new System.Windows.Forms.MenuItem();
            this.menuItemChangeSmartCardAuth = new System.Windows.Forms.MenuItem();
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // _propertyListViewPanelEditor
            // 
            this._propertyListViewPanelEditor.Location = new System.Drawing.Point(10, 67);
            this._propertyListViewPanelEditor.Size = new System.Drawing.Size(904, 227);
            // 
            // listViewColumnExDomainName
            // 
            this.listViewColumnExDomainName.Parent = null;
            this.listViewColumnExDomainName.Text = "DomainName";
            this.listViewColumnExDomainName.VisibleIndex = 0;
            this.listViewColumnExDomainName.Width = 100;
            // 
            // listViewColumnExUserName
            // 
            this.listViewColumnExUserName.Parent = null;
            this.listViewColumnExUserName.Text = "UserName";
            this.listViewColumnExUserName.VisibleIndex = 0;
            this.listViewColumnExUserName.Width = 100;
            // 
            // listViewColumnExBpp
            // 
            this.listViewColumnExBpp.Parent = null;
            this.listViewColumnExBpp.Text = "Bpp";
            this.listViewColumnExBpp.VisibleIndex = 0;
            this.listViewColumnExBpp.Width = 250;
            // 
            // listViewColumnExUserID
            // 
            this.listViewColumnExUserID.Parent = null;
            this.listViewColumnExUserID.Text = "User ID";
            this.listViewColumnExUserID.VisibleIndex = 0;
            this.listViewColumnExUserID.Width = 250;
            // 
            // listViewColumnExAuthentication
            // 
            this.listViewColumnExAuthentication.Parent = null;
            this.listViewColumnExAuthentication.Text = "Authentication";
            this.listViewColumnExAuthentication.VisibleIndex = 0;
            this.listViewColumnExAuthentication.Width = 120;
            // 
            // radioButtonActive
            // 
            this.radioButtonActive.AutoSize = true;
            this.radioButtonActive.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonActive.Checked = true;
            this.radioButtonActive.Location = new System.Drawing.Point(103, 32);
            this.radioButtonActive.Name = "radioButtonActive";
            this.radioButtonActive.Size = new System.Drawing.Size(104, 19);
            this.radioButtonActive.TabIndex = 3;
            this.radioButtonActive.TabStop = true;
            this.radioButtonActive.Text = "__active_keys__";
            this.radioButtonActive.UseVisualStyleBackColor = false;
            this.radioButtonActive.CheckedChanged += new System.EventHandler(this.radioButtonActive_CheckedChanged);
            // 
            // labelDisplay
            // 
            this.labelDisplay.AutoSize = true;
            this.labelDisplay.BackColor = System.Drawing.Color.Transparent;
            this.labelDisplay.Location = new System.Drawing.Point(10, 32);
            this.labelDisplay.Name = "labelDisplay";
            this.labelDisplay.Size = new System.Drawing.Size(65, 15);
            this.labelDisplay.TabIndex = 4;
            this.labelDisplay.Text = "__Display__";
            // 
            // radioButtonRevoked
            // 
            this.radioButtonRevoked.AutoSize = true;
            this.radioButtonRevoked.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonRevoked.Location = new System.Drawing.Point(232, 32);
            this.radioButtonRevoked.Name = "radioButtonRevoked";
            this.radioButtonRevoked.Size = new System.Drawing.Size(115, 19);
            this.radioButtonRevoked.TabIndex = 5;
            this.radioButtonRevoked.TabStop = true;
            this.radioButtonRevoked.Text = "__revoked_keys__";
            this.radioButtonRevoked.UseVisualStyleBackColor = false;
            // 
            // toolBarExButtonExport
            // 
            this.toolBarExButtonExport.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonExport.ImageName = "generic_action_export";
            this.toolBarExButtonExport.Parent = null;
            this.toolBarExButtonExport.Click += new System.EventHandler(this.FDERecoveryForm_ButtonExOkClick);
            // 
            // toolBarExButtonDelete
            // 
            this.toolBarExButtonDelete.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonDelete.Enabled = false;
            this.toolBarExButtonDelete.ImageName = "generic_action_delete";
            this.toolBarExButtonDelete.Parent = null;
            this.toolBarExButtonDelete.Click += new System.EventHandler(this.buttonExDelete_Click);
            // 
            // toolBarExButtonRestore
            // 
            this.toolBarExButtonRestore.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonRestore.Enabled = false;
            this.toolBarExButtonRestore.ImageName = "generic_action_undo";
            this.toolBarExButtonRestore.Parent = null;
            this.toolBarExButtonRestore.Click += new System.EventHandler(this.buttonExRestore_Click);
            // 
            // toolBarExButtonChangePwd
            // 
            this.toolBarExButtonChangePwd.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonChangePwd.Enabled = false;
            this.toolBarExButtonChangePwd.ImageName = "policy_settings_encryption_policy";
            this.toolBarExButtonChangePwd.Parent = null;
            this.toolBarExButtonChangePwd.Click += new System.EventHandler(this.buttonExChangePwd_Click);
            // 
            // toolBarExButtonExChangeAuth
            // 
            this.toolBarExButtonExChangeAuth.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonExChangeAuth.ContextMenu = this.contextMenuStripChangeAuth;
            this.toolBarExButtonExChangeAuth.ImageName = "policy_settings_encryption_settings";
            this.toolBarExButtonExChangeAuth.Parent = null;
            // 
            // contextMenuStripChangeAuth
            // 
            this.contextMenuStripChangeAuth.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItemChangeSecondaryAuth,
            this.menuItemChangeSmartCardAuth});
            // 
            // menuItemChangeSecondaryAuth
            // 
            this.menuItemChangeSecondaryAuth.Enabled = false;
            this.menuItemChangeSecondaryAuth.Index = 0;
            this.menuItemChangeSecondaryAuth.Text = "__secondary__";
            this.menuItemChangeSecondaryAuth.Click += new System.EventHandler(this.buttonExChangeSecondaryAuth_Click);
            // 
            // menuItemChangeSmartCardAuth
            // 
            this.menuItemChangeSmartCardAuth.Enabled = false;
            this.menuItemChangeSmartCardAuth.Index = 1;
            this.menuItemChangeSmartCardAuth.Text = "__smartcard__";
            this.menuItemChangeSmartCardAuth.Click += new System.EventHandler(this.buttonExChangeSmartcardAuth_Click);
            // 
            // RecoveryKeyForm
            // 
            this.ActiveClipboardCopy = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.ButtonCancelText = "__g_button_cancel__";
            this.ButtonCancelVisible = true;
            this.ButtonOkText = "__g_button_ok__";
            this.ButtonOkVisible = true;
            this.ClientSize = new System.Drawing.Size(931, 367);
            this.Controls.Add(this.radioButtonRevoked);
            this.Controls.Add(this.labelDisplay);
            this.Controls.Add(this.radioButtonActive);
            this.EnabledToolBarEvent = false;
            this.Name = "RecoveryKeyForm";
            this.ShowCustomPanel = true;
            this.ToolBarExVisible = true;
            this.ButtonExOkClick += new System.EventHandler(this.FDERecoveryForm_ButtonExOkClick);
            this.Controls.SetChildIndex(this.radioButtonActive, 0);
            this.Controls.SetChildIndex(this.labelDisplay, 0);
            this.Controls.SetChildIndex(this.radioButtonRevoked, 0);
            ((System.ComponentModel.ISupportInitialize)(this._propertyListViewPanelEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
