/*
 * Shows the users' keys fetched from the configured servers and lets the operator export recovery
 * key files, revoke, restore or delete keys, and change a user's password or authentication mode.
 * ShowDialog loads the server list and asks for the console certificate password before anything
 * else. It then calls RefreshUserList, which starts a worker thread that fills _ConfCollection and
 * calls back UserListUpdated to redraw the list. Each toolbar action copies the FDEUser tags of
 * the selected lines into a new FDEUserCollection and starts one worker thread of its kind; the
 * five thread fields are what the selection handler checks to keep buttons disabled while work
 * runs. Dispose aborts and joins any worker still alive.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

using DalsaVio._Controls;
using DalsaVio._Controls.Frames;
using DalsaVio._Localization;
using DalsaVio._Utils;

using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Types.Cipher;

using static DalsaVio.VelraBex.Core;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// Summary description for FDERecoveryForm.
    /// </summary>
    public class FDERecoveryForm : PanelEditor
    {
        /// <summary>
        /// Filled by ShowDialog; a null result there ends the dialog with Abort before the password
        /// prompt or any request.
        /// </summary>
        private System.Collections.Generic.ICollection<string> _servers = null;
        private ListViewColumnEx listViewColumnExDomainName;
        private ListViewColumnEx listViewColumnExUserName;
        private ListViewColumnEx listViewColumnExBpp;
        private ListViewColumnEx listViewColumnExUserID;
        private ListViewColumnEx listViewColumnExAuthentication;
        private Label labelDisplay;
        private RadioButton radioButtonActive;
        private RadioButton radioButtonRevoked;

        /// <summary>
        /// One field per kind of background request. A new request of that kind replaces the field,
        /// propertyListViewPanelEditor_SelectedIndexChanged reads IsAlive to keep the matching
        /// button off, and Dispose stops all five.
        /// </summary>
        private Thread _threadRequestUserList = null;
        private Thread _threadRequestRecoverKeyFile = null;
        private Thread _threadRequestSetRevoke = null;
        private Thread _threadRequestUserDelete = null;
        private Thread _threadRequestChangePwd = null;

        private ToolBarExButton toolBarExButtonExport;
        private ToolBarExButton toolBarExButtonDelete;
        private ToolBarExButton toolBarExButtonRestore;
        private ToolBarExButton toolBarExButtonChangePwd;
        private ToolBarExButton toolBarExButtonExChangeAuth;
        private ContextMenu contextMenuStripChangeAuth;
        private MenuItem menuItemChangeSecondaryAuth;
        private MenuItem menuItemChangeSmartCardAuth;
        /// <summary>
        /// Replaces the designer placeholder texts with localized strings, then hands the columns
        /// and toolbar buttons to the base editor.
        /// </summary>
        protected override void DalsavioLoadComponent(object sender, System.EventArgs e)
        {
            base.DalsavioLoadComponent(sender, e);
            groupBox4.Label = Messages.GetString("__g_label_search_hd_key__");
            listViewColumnExDomainName.Text = Messages.GetString("__g_column_domain__");
            listViewColumnExUserName.Text = Messages.GetString("__g_column_username__");
            listViewColumnExBpp.Text = Messages.GetString("__g_column_backup_passphrase__");
            listViewColumnExUserID.Text = Messages.GetString("__g_column_user_id__");
            listViewColumnExAuthentication.Text = Messages.GetString("__cipher_secondaryauthentication__");
            ButtonCancelText = Messages.GetString("__g_button_close__");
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

            // The order given here is the order in which the columns are shown.
            this.propertyListViewPanelEditor.Columns.AddRange(new ListViewColumnEx[] {
                        listViewColumnExDomainName,
                        listViewColumnExUserName,
                        listViewColumnExBpp,
                        listViewColumnExUserID,
                        listViewColumnExAuthentication});
            // Clearing first leaves exactly these five buttons in the toolbar, in this order.
            Buttons.Clear();
            Buttons.AddRange(new ToolBarExButton[] {
                                toolBarExButtonExport,
                                toolBarExButtonDelete,
                                toolBarExButtonRestore,
                                toolBarExButtonChangePwd,
                                toolBarExButtonExChangeAuth,});
        }
        /// <summary>
        /// Constructor
        /// </summary>
        public FDERecoveryForm()
        {
            // Set before InitializeComponent; RefreshUserList casts _ConfCollection to
            // FDEUserCollection, so it has to stay that type.
            _ConfCollection = new FDEUserCollection();
            InitializeComponent();
        }

        /// <summary>
        /// Destructor
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // Each worker that is still alive is aborted and then joined, so it has ended before
            // the components are disposed.
            if (disposing)
            {
                if (_threadRequestUserList != null)
                {
                    if (_threadRequestUserList.IsAlive)
                    {
                        _threadRequestUserList.Abort();
                        _threadRequestUserList.Join();
                    }
                }
                if (_threadRequestRecoverKeyFile != null)
                {
                    if (_threadRequestRecoverKeyFile.IsAlive)
                    {
                        _threadRequestRecoverKeyFile.Abort();
                        _threadRequestRecoverKeyFile.Join();
                    }
                }
                if (_threadRequestSetRevoke != null)
                {
                    if (_threadRequestSetRevoke.IsAlive)
                    {
                        _threadRequestSetRevoke.Abort();
                        _threadRequestSetRevoke.Join();
                    }
                }
                if (_threadRequestUserDelete != null)
                {
                    if (_threadRequestUserDelete.IsAlive)
                    {
                        _threadRequestUserDelete.Abort();
                        _threadRequestUserDelete.Join();
                    }
                }
                if (_threadRequestChangePwd != null)
                {
                    if (_threadRequestChangePwd.IsAlive)
                    {
                        _threadRequestChangePwd.Abort();
                        _threadRequestChangePwd.Join();
                    }
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Generated Code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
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
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox4
            // 
            this.groupBox4.ImageIndex = 226;
            this.groupBox4.Label = "Search for a Hard Disk encryption key";
            this.groupBox4.Size = new System.Drawing.Size(836, 362);
            // 
            // propertyListViewPanelEditor
            // 
            this.propertyListViewPanelEditor.Location = new System.Drawing.Point(3, 44);
            this.propertyListViewPanelEditor.Size = new System.Drawing.Size(824, 288);
            this.propertyListViewPanelEditor.TabIndex = 0;
            this.propertyListViewPanelEditor.SelectedIndexChanged += new System.EventHandler(this.propertyListViewPanelEditor_SelectedIndexChanged);
            // 
            // customPanel
            // 
            this._CustomPanel.Size = new System.Drawing.Size(824, 18);
            // 
            // listViewColumnExDomainName
            // 
            this.listViewColumnExDomainName.Bounds = new System.Drawing.Rectangle(0, 0, 100, 306);
            this.listViewColumnExDomainName.Text = "DomainName";
            // 
            // listViewColumnExUserName
            // 
            this.listViewColumnExUserName.Bounds = new System.Drawing.Rectangle(100, 0, 100, 306);
            this.listViewColumnExUserName.Text = "UserName";
            // 
            // listViewColumnExBpp
            // 
            this.listViewColumnExBpp.Bounds = new System.Drawing.Rectangle(200, 0, 250, 306);
            this.listViewColumnExBpp.Text = "Bpp";
            // 
            // listViewColumnExUserID
            // 
            this.listViewColumnExUserID.Bounds = new System.Drawing.Rectangle(450, 0, 250, 306);
            this.listViewColumnExUserID.Text = "User ID";
            // 
            // listViewColumnExAuthentication
            // 
            this.listViewColumnExAuthentication.Bounds = new System.Drawing.Rectangle(550, 0, 120, 306);
            this.listViewColumnExAuthentication.Text = "Authentication";
            // 
            // radioButtonActive
            // 
            this.radioButtonActive.AutoSize = true;
            this.radioButtonActive.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonActive.Checked = true;
            this.radioButtonActive.Location = new System.Drawing.Point(86, 26);
            this.radioButtonActive.Name = "radioButtonActive";
            this.radioButtonActive.Size = new System.Drawing.Size(106, 17);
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
            this.labelDisplay.Location = new System.Drawing.Point(8, 27);
            this.labelDisplay.Name = "labelDisplay";
            this.labelDisplay.Size = new System.Drawing.Size(65, 13);
            this.labelDisplay.TabIndex = 4;
            this.labelDisplay.Text = "__Display__";
            // 
            // radioButtonRevoked
            // 
            this.radioButtonRevoked.AutoSize = true;
            this.radioButtonRevoked.BackColor = System.Drawing.Color.Transparent;
            this.radioButtonRevoked.Location = new System.Drawing.Point(193, 26);
            this.radioButtonRevoked.Name = "radioButtonRevoked";
            this.radioButtonRevoked.Size = new System.Drawing.Size(116, 17);
            this.radioButtonRevoked.TabIndex = 5;
            this.radioButtonRevoked.TabStop = true;
            this.radioButtonRevoked.Text = "__revoked_keys__";
            this.radioButtonRevoked.UseVisualStyleBackColor = false;
            // 
            // toolBarExButtonExport
            // 
            this.toolBarExButtonExport.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonExport.ImageIndex = 24;
            this.toolBarExButtonExport.Parent = null;
            this.toolBarExButtonExport.Click += new System.EventHandler(this.FDERecoveryForm_ButtonExOkClick);
            // 
            // toolBarExButtonDelete
            // 
            this.toolBarExButtonDelete.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonDelete.Enabled = false;
            this.toolBarExButtonDelete.ImageIndex = 185;
            this.toolBarExButtonDelete.Parent = null;
            this.toolBarExButtonDelete.Click += new System.EventHandler(this.buttonExDelete_Click);
            // 
            // toolBarExButtonRestore
            // 
            this.toolBarExButtonRestore.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonRestore.Enabled = false;
            this.toolBarExButtonRestore.ImageIndex = 187;
            this.toolBarExButtonRestore.Parent = null;
            this.toolBarExButtonRestore.Click += new System.EventHandler(this.buttonExRestore_Click);
            // 
            // toolBarExButtonChangePwd
            // 
            this.toolBarExButtonChangePwd.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonChangePwd.Enabled = false;
            this.toolBarExButtonChangePwd.ImageIndex = 195;
            this.toolBarExButtonChangePwd.Parent = null;
            this.toolBarExButtonChangePwd.Click += new System.EventHandler(this.buttonExChangePwd_Click);
            // 
            // toolBarExButtonExChangeAuth
            // 
            this.toolBarExButtonExChangeAuth.Bounds = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.toolBarExButtonExChangeAuth.ContextMenu = this.contextMenuStripChangeAuth;
            this.toolBarExButtonExChangeAuth.ImageIndex = 32;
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
            // FDERecoveryForm
            // 
            this.ActiveClipboardCopy = true;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ButtonCancelText = "__g_button_cancel__";
            this.ButtonCancelVisible = true;
            this.ButtonOKVisible = false;
            this.ClientSize = new System.Drawing.Size(836, 391);
            this.Controls.Add(this.radioButtonRevoked);
            this.Controls.Add(this.labelDisplay);
            this.Controls.Add(this.radioButtonActive);
            this.EnabledToolBarEvent = false;
            this.MinimumSize = new System.Drawing.Size(692, 200);
            this.Name = "FDERecoveryForm";
            this.ShowCustomPanel = true;
            this.ToolBarExVisible = true;
            this.ButtonExOkClick += new System.EventHandler(this.FDERecoveryForm_ButtonExOkClick);
            this.Controls.SetChildIndex(this.radioButtonActive, 0);
            this.Controls.SetChildIndex(this.labelDisplay, 0);
            this.Controls.SetChildIndex(this.radioButtonRevoked, 0);
            ((System.ComponentModel.ISupportInitialize)(this.propertyListViewPanelEditor)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion


        /// <summary>
        /// ShowDialog
        /// </summary>
        /// <param name="w">IWin32Window</param>
        /// <returns>DialogResult</returns>
        public new DialogResult ShowDialog(IWin32Window w)
        {
            // Export stays off until a selection turns it on through the selection handler.
            this.toolBarExButtonExport.Enabled = false;

            // Returning Abort here means no user list request is ever started.
            _servers = FDETools.GetServersList();
            if (_servers == null)
            {
                return DialogResult.Abort;
            }

            // The loop resets result to None after every pass, so it ends only through break on a
            // matching password or return on Cancel; a wrong password, even confirmed with OK,
            // logs an error and shows the prompt again.
            using (userDialog dialog = new userDialog(eUserDldg.AUTH_KEY_PASSWORD_DLDG, 244, Messages.GetString("password for console certificate")))
            {
                for (DialogResult result = DialogResult.None; result != DialogResult.OK; result = DialogResult.None)
                {
                    result = dialog.ShowDialog(this);
                    if (result == DialogResult.Cancel)
                    {
                        return DialogResult.Abort;
                    }
                    // The typed text is compared with the password string of the configured
                    // console certificate's private key.
                    if (dialog.Password.Equals(Core.Instance.Configuration.CertificateConfiguration.PrivateKey.PasswordString))
                    {
                        break;
                    }
                    Logger.Instance.LogUserMessage(Messages.GetString("__message_error_bad_password__"), eMessageSeverity.ERROR);
                }
            }
            // The first load asks for active keys, which matches radioButtonActive being checked
            // by default in the designer.
            RefreshUserList(true);

            // call inherits
#pragma warning disable 108
            return base.ShowDialog(w);
        }

        #region User list
        /// <summary>
        /// DisplayData
        /// </summary>
        private void UserListUpdated()
        {
            // Callback given to the user list worker; it redraws the list from _ConfCollection,
            // which that worker has filled.
            this.DisplayData();
        }

        /// <summary>
        /// Request the active or revoked keys
        /// </summary>
        public bool RefreshUserList(bool active_key)
        {
            // Passes NotRevoked for true and Revoked for false to the runner. Returns false only
            // when building or starting the thread throws, after the exception has been shown.
            try
            {
                FDEUserCollection userCollection = _ConfCollection as FDEUserCollection;

                ThreadRequestUserList runnerRequestUserList = new ThreadRequestUserList(
                    this,
                    new ThreadRequestUserList.UserListComputedThreadCallback(UserListUpdated),
                    userCollection,
                    active_key ?
                        FDETools.eRevokeQuery.NotRevoked
                        : FDETools.eRevokeQuery.Revoked
                    );

                // A list request still running is aborted and joined first, so only one list
                // thread writes into the shared collection at a time.
                if (this._threadRequestUserList != null && this._threadRequestUserList.IsAlive) {
                    this._threadRequestUserList.Abort();
                    this._threadRequestUserList.Join();
                }

                this._threadRequestUserList = new Thread(new System.Threading.ThreadStart(runnerRequestUserList.ThreadProc));
                this._threadRequestUserList.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
                return false;
            }
            return true;
        }
        #endregion

        #region Recover Key File
        /// <summary>
        /// Callback of the export worker. It first recomputes the buttons with a null event, which
        /// skips the busy checks and lets Export come back on; a null key collection ends the
        /// method with nothing saved.
        /// </summary>
        private void RecoverKeyFileUpdated(FDEKeyCollection fkc)
        {
            this.propertyListViewPanelEditor_SelectedIndexChanged(this, null);

            if (fkc == null)
            {
                return;
            }

            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                // The user picks the target file, with RecoveryKey.srk proposed by default.
                dlg.Filter = @"srk (*.srk)|*.srk";
                dlg.DefaultExt = @"srk";
                dlg.FileName = @"RecoveryKey.srk";

                DialogResult result = dlg.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    if (FDETools.FDEKeysSaveAs(dlg.FileName, fkc))
                    {
                        // The success message is shown only when FDEKeysSaveAs returns true; a
                        // false result is silent here.
                        Logger.Instance.LogUserMessage(Messages.GetString("the operation completed successfully."), eMessageSeverity.INFORMATIONAL);
                    }
                }
            }
        }
        #endregion


        #region Button clicked
        /// <summary>
        /// Export
        /// </summary>
        private void FDERecoveryForm_ButtonExOkClick(object sender, EventArgs e)
        {
            // This handler is wired both to the Export button and to ButtonExOkClick; setting
            // DialogResult to None keeps the modal form open after the click.
            toolBarExButtonExport.Enabled = false;
            DialogResult = DialogResult.None;

            FDEUserCollection fuc = new FDEUserCollection();

            // Lines whose Tag is not an FDEUser are skipped, so the collection can be smaller than
            // the selection.
            for (int i = 0; i < this.propertyListViewPanelEditor.SelectedLines.Count; i++)
            {
                FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                if (fu != null)
                {
                    fuc.Add(fu);
                }
            }

            try
            {
                ThreadRequestRecoverKeyFile runnerRequestRecoverKeyFile = new ThreadRequestRecoverKeyFile(
                    this,
                    new ThreadRequestRecoverKeyFile.RecoverKeyFileThreadCallback(RecoverKeyFileUpdated),
                    fuc
                    );
                // The field is overwritten without stopping a previous export thread; the Export
                // button is disabled before the start, and the selection handler keeps it off
                // while this thread is alive.
                this._threadRequestRecoverKeyFile = new Thread(new System.Threading.ThreadStart(runnerRequestRecoverKeyFile.ThreadProc));
                this._threadRequestRecoverKeyFile.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
            }
        }

        /// <summary>
        /// Item selected
        /// </summary>
        private void propertyListViewPanelEditor_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Scans the selection into flags. noBppSelected is set when any selected user has a
            // null BackupPwd; authSelected and secondaryAuthSelected are both set by a velrabex
            // user; smartCardAuthSelected by a smart_card user. Example: one smart_card user with
            // a BackupPwd enables Export, Change password and the secondary menu item, but not the
            // smart card item.
            bool noBppSelected = false;
            bool authSelected = false;
            bool secondaryAuthSelected = false;
            bool smartCardAuthSelected = false;

            int nbSel = this.propertyListViewPanelEditor.SelectedLines.Count;

            for (int i = 0; i < nbSel; i++)
            {
                FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                if (fu != null)
                {
                    if (fu.BackupPwd == null)
                    {
                        noBppSelected = true;
                    }

                    if (fu.AuthenticationMode == eCipherAuthType.velrabex)
                    {
                        authSelected = true;
                    }

                    if (fu.AuthenticationMode == eCipherAuthType.velrabex)
                    {
                        secondaryAuthSelected = true;
                    }

                    if (fu.AuthenticationMode == eCipherAuthType.smart_card)
                    {
                        smartCardAuthSelected = true;
                    }
                }
            }

            // Export
            if (_threadRequestRecoverKeyFile != null &&
                _threadRequestRecoverKeyFile.IsAlive &&
                e != null)
            {
                // The busy checks apply only when e is non-null, that is on a real selection
                // event; internal calls pass null and so re-enable buttons even while a worker is
                // alive.
                this.toolBarExButtonExport.Enabled = false;
            }
            else
            {
                // Export needs at least one selected line and every selected user having a
                // BackupPwd.
                this.toolBarExButtonExport.Enabled = (nbSel > 0) && (noBppSelected == false);
            }

            // Revoke / Delete
            if (this.radioButtonActive.Checked == true)
            {
                // With active keys shown, Delete performs a revoke, so it follows the revoke
                // thread; Restore is never offered for active keys.
                if (_threadRequestSetRevoke != null &&
                    _threadRequestSetRevoke.IsAlive &&
                    e != null)
                {
                    this.toolBarExButtonDelete.Enabled = false;
                }
                else
                {
                    this.toolBarExButtonDelete.Enabled = (nbSel > 0);
                }
                this.toolBarExButtonRestore.Enabled = false;
            }
            else
            {
                // With revoked keys shown, Delete performs a deletion and follows the delete
                // thread, while Restore follows the revoke thread because a restore is a revoke
                // request with false.
                if (_threadRequestUserDelete != null &&
                    _threadRequestUserDelete.IsAlive &&
                    e != null)
                {
                    this.toolBarExButtonDelete.Enabled = false;
                }
                else
                {
                    this.toolBarExButtonDelete.Enabled = (nbSel > 0);
                }

                if (_threadRequestSetRevoke != null &&
                    _threadRequestSetRevoke.IsAlive &&
                    e != null)
                {
                    this.toolBarExButtonRestore.Enabled = false;
                }
                else
                {
                    this.toolBarExButtonRestore.Enabled = (nbSel > 0);
                }
            }

            // Change Password
            if ((noBppSelected == true) ||
                (_threadRequestChangePwd != null &&
                 _threadRequestChangePwd.IsAlive &&
                 e != null))
            {
                // A selected user without BackupPwd, or a running change request, turns off the
                // password button and both authentication menu items together.
                menuItemChangeSmartCardAuth.Enabled =
                menuItemChangeSecondaryAuth.Enabled =
                this.toolBarExButtonChangePwd.Enabled = false;
            }
            else
            {
                // Change password requires exactly one selected user whose mode is not velrabex.
                // Each menu item needs a non-empty selection with no user already in that mode:
                // two users, one velrabex and one smart_card, disable both items.
                this.toolBarExButtonChangePwd.Enabled = (nbSel == 1 && false == authSelected);
                this.menuItemChangeSecondaryAuth.Enabled = (nbSel > 0 && false == secondaryAuthSelected);
                this.menuItemChangeSmartCardAuth.Enabled = (nbSel > 0 && false == smartCardAuthSelected);
            }
        }

        /// <summary>
        /// Indicate if revoked or active keys have to be displayed
        /// </summary>
        private void radioButtonActive_CheckedChanged(object sender, EventArgs e)
        {
            // Only this radio button has a handler; because the two radio buttons share a
            // container, toggling either one fires it. Clearing and redrawing first removes the
            // rows of the other mode before the new request returns.
            _ConfCollection.Clear();

            if (this.radioButtonActive.Checked == true)
            {
                // In active mode the Delete button is labelled as revoke, in revoked mode as
                // delete; buttonExDelete_Click uses the same test.
                this.toolBarExButtonDelete.Text = Messages.GetString("__g_tbutton_revoke__");
            }
            else
            {
                this.toolBarExButtonDelete.Text = Messages.GetString("__g_tbutton_delete__");
            }

            this.DisplayData();
            // Recomputed with a null event after the clear, so with nothing selected the action
            // buttons go off.
            this.propertyListViewPanelEditor_SelectedIndexChanged(this, null);
            RefreshUserList(this.radioButtonActive.Checked);
        }
        #endregion


        #region Revoke/Delete/Change pwd events
        /// <summary>
        /// Refresh the list
        /// </summary>
        private void KeyListUpdated(bool succeed)
        {
            // Callback shared by revoke, restore and delete; it ignores succeed and reloads the
            // list for the mode now shown.
            RefreshUserList(this.radioButtonActive.Checked);
        }

        /// <summary>
        /// Password changed
        /// </summary>
        private void PasswordChanged(bool succeed)
        {
            // The list is reloaded whatever the outcome, then the result is reported to the user.
            RefreshUserList(this.radioButtonActive.Checked);

            if (succeed)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("the operation completed successfully."), eMessageSeverity.INFORMATIONAL);
            }
            else
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.ERROR);
            }
        }
        
        /// <summary>
        /// true revokes the selected keys and false restores them; both go through
        /// _threadRequestSetRevoke and end in KeyListUpdated.
        /// </summary>
        private void SetRevokeOnCurrentSelection(bool revoked)
        {
            FDEUserCollection fuc = new FDEUserCollection();

            for (int i = 0; i < this.propertyListViewPanelEditor.SelectedLines.Count; i++)
            {
                FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                if (fu != null)
                {
                    fuc.Add(fu);
                }
            }

            try
            {
                ThreadRequestSetRevoke runnerRequestSetRevoke = new ThreadRequestSetRevoke(
                    this,
                    new ThreadRequestSetRevoke.RequestSetRevokeThreadCallback(KeyListUpdated),
                    fuc,
                    revoked
                    );
                this._threadRequestSetRevoke = new Thread(new System.Threading.ThreadStart(runnerRequestSetRevoke.ThreadProc));
                this._threadRequestSetRevoke.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
            }
        }
        
        /// <summary>
        /// Restore
        /// </summary>
        private void buttonExRestore_Click(object sender, EventArgs e)
        {
            // Disabled until the next selection recompute, so a second click cannot start a
            // parallel request.
            toolBarExButtonRestore.Enabled = false;
            SetRevokeOnCurrentSelection(false);
        }

        /// <summary>
        /// Delete/Revoke key?
        /// </summary>
        private void buttonExDelete_Click(object sender, EventArgs e)
        {
            // Active keys are revoked without confirmation; revoked keys are deleted only after
            // the user answers Yes.
            toolBarExButtonDelete.Enabled = false;
            if (radioButtonActive.Checked)
            {
                SetRevokeOnCurrentSelection(true);
            } else
            {
                if (MessageBoxes.ShowQuestionYesNo(this, Messages.GetString("__message_confirm_keys_deletion__")) == DialogResult.Yes)
                {
                    FDEUserCollection fuc = new FDEUserCollection();
                    
                    for (int i = 0; i < this.propertyListViewPanelEditor.SelectedLines.Count; i++)
                    {
                        FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                        if (fu != null)
                        {
                            fuc.Add(fu);
                        }
                    }

                    try
                    {
                        ThreadRequestUserDelete runnerRequestUserDelete = new ThreadRequestUserDelete(
                            this,
                            new ThreadRequestUserDelete.RequestUserDeleteThreadCallback(KeyListUpdated),
                            fuc);
                        this._threadRequestUserDelete = new Thread(new System.Threading.ThreadStart(runnerRequestUserDelete.ThreadProc));
                        this._threadRequestUserDelete.Start();
                    }
                    catch (Exception ex)
                    {
                        Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
                    }
                } else {
                    // Answering No puts the button back, since nothing was started.
                    toolBarExButtonDelete.Enabled = true;
                    return;
                }
            }
        }

        /// <summary>
        /// Change password
        /// </summary>
        private void buttonExChangePwd_Click(object sender, EventArgs e)
        {
            byte[] newPasswordHash = null;
            byte[] cardHash = null;

            // Only the first selected line is used; the button is enabled only when exactly one
            // line is selected.
            FDEUser fdeUser = this.propertyListViewPanelEditor.SelectedLines[0].Tag as FDEUser;
            if (fdeUser == null)
            {
                return;
            }

            FDEUserCollection fuc = new FDEUserCollection();
            fuc.Add(fdeUser);

            // Retrieve hash
            if (fdeUser.AuthenticationMode == eCipherAuthType.velrabex)
            {
                // A velrabex user gets a new password, which is turned into a hash by
                // GetHashFromPassword.
                using (userDialog pd = new userDialog(eUserDldg.NEW_PASSWORD_DLDG, 237, Messages.GetString("password")))
                {
                    // Ask new password
                    if (pd.ShowDialog(this) != DialogResult.OK)
                    {
                        return;
                    }

                    newPasswordHash = FDETools.GetHashFromPassword(pd.Password);
                }
            } else if (fdeUser.AuthenticationMode == eCipherAuthType.smart_card)
            {
                // For a smart card user the button is off while a certificate is chosen and comes
                // back on Cancel. GetNewSmartCardAuthentication returns the new hash and fills
                // cardHash through ref. A user in any other mode leaves newPasswordHash null and
                // reaches the error below.
                this.toolBarExButtonChangePwd.Enabled = false;
                using (CertSelector certPicker = new CertSelector(TypeCore.Instance.HardwareCSPs.ToArray()))
                {
                    if (certPicker.ShowDialog(this) != DialogResult.OK)
                    {
                        this.toolBarExButtonChangePwd.Enabled = true;
                        return;
                    }
                    this.toolBarExButtonChangePwd.Enabled = false;
                    newPasswordHash = FDETools.GetNewSmartCardAuthentication(ref cardHash, certPicker.SelectedSmartCardCertificate, certPicker.PinCode);
                    this.toolBarExButtonChangePwd.Enabled = true;
                }
                this.toolBarExButtonChangePwd.Enabled = true;
            }

            // Check if null
            if (newPasswordHash == null)
            {
                // A null hash from either path is reported as a failure and nothing is sent.
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.ERROR);
                return;
            }

            // Kept off while the request runs; PasswordChanged then reloads the list.
            this.toolBarExButtonChangePwd.Enabled = false;

            // Set the new password
            try
            {
                // The user's current mode is passed on, so the password is changed within the same
                // mode; cardHash stays null for velrabex.
                ThreadRequestChangePwd runnerRequestChangePwd = new ThreadRequestChangePwd(
                    this,
                    new ThreadRequestChangePwd.RequestUserChangePwdCallBack(PasswordChanged),
                    fuc,
                    fdeUser.AuthenticationMode,
                    newPasswordHash,
                    cardHash
                    );
                this._threadRequestChangePwd = new Thread(new System.Threading.ThreadStart(runnerRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
            }
        }

        /// <summary>
        /// Change secondary authentication
        /// </summary>
        private void buttonExChangeSecondaryAuth_Click(object sender, EventArgs e)
        {
            // Applies one new password to every selected user and switches all of them to velrabex
            // mode; cardHash stays null.
            byte[] newPasswordHash = null;
            byte[] cardHash = null;
            
            // Get users
            FDEUserCollection fuc = new FDEUserCollection();
            for (int i = 0; i < this.propertyListViewPanelEditor.SelectedLines.Count; i++)
            {
                FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                if (fu != null)
                {
                    fuc.Add(fu);
                }
            }

            using (userDialog pd = new userDialog(eUserDldg.NEW_PASSWORD_DLDG, 237, Messages.GetString("password")))
            {
                // Ask new password
                if (pd.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                newPasswordHash = FDETools.GetHashFromPassword(pd.Password);
            }
            
            // Check if null
            if (newPasswordHash == null)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.ERROR);
                return;
            }
            
            // Both the menu item and the password button are turned off while the request runs.
            this.menuItemChangeSecondaryAuth.Enabled = this.toolBarExButtonChangePwd.Enabled = false;

            // Set the new password
            try
            {
                ThreadRequestChangePwd runnerRequestChangePwd = new ThreadRequestChangePwd(
                    this,
                    new ThreadRequestChangePwd.RequestUserChangePwdCallBack(PasswordChanged),
                    fuc,
                     eCipherAuthType.velrabex,
                     newPasswordHash,
                     cardHash
                    );
                this._threadRequestChangePwd = new Thread(new System.Threading.ThreadStart(runnerRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
            }
        }

        /// <summary>
        /// Change smartcard authentication
        /// </summary>
        private void buttonExChangeSmartcardAuth_Click(object sender, EventArgs e)
        {
            // One certificate and PIN produce the hash and cardHash shared by every selected user,
            // and all of them are switched to smart_card mode.
            byte[] newPasswordHash = null;
            byte[] cardHash = null;

            // Get users
            FDEUserCollection fuc = new FDEUserCollection();
            for (int i = 0; i < this.propertyListViewPanelEditor.SelectedLines.Count; i++)
            {
                FDEUser fu = this.propertyListViewPanelEditor.SelectedLines[i].Tag as FDEUser;
                if (fu != null)
                {
                    fuc.Add(fu);
                }
            }

            // The menu item is off while a certificate is chosen, comes back on Cancel or once the
            // hash is computed, and is turned off again when the request is about to start.
            this.menuItemChangeSmartCardAuth.Enabled = false;
            using (CertSelector certPicker = new CertSelector(TypeCore.Instance.HardwareCSPs.ToArray()))
            {
                if (certPicker.ShowDialog(this) != DialogResult.OK)
                {
                    this.menuItemChangeSmartCardAuth.Enabled = true;
                    return;
                }
                this.menuItemChangeSmartCardAuth.Enabled = false;
                newPasswordHash = FDETools.GetNewSmartCardAuthentication(ref cardHash, certPicker.SelectedSmartCardCertificate, certPicker.PinCode);
                this.menuItemChangeSmartCardAuth.Enabled = true;
            }
            this.menuItemChangeSmartCardAuth.Enabled = true;
            
            // Check if null
            if (newPasswordHash == null)
            {
                Logger.Instance.LogUserMessage(Messages.GetString("__message_enforce_passphrase_failure__"), eMessageSeverity.ERROR);
                return;
            }

            this.menuItemChangeSmartCardAuth.Enabled = false;

            // Set the new password
            try
            {
                // Uses the same change-password worker and callback as the single-user password
                // change, so _threadRequestChangePwd also tracks this request.
                ThreadRequestChangePwd runnerRequestChangePwd = new ThreadRequestChangePwd(
                    this,
                    new ThreadRequestChangePwd.RequestUserChangePwdCallBack(PasswordChanged),
                    fuc,
                     eCipherAuthType.smart_card,
                     newPasswordHash,
                     cardHash
                    );
                this._threadRequestChangePwd = new Thread(new System.Threading.ThreadStart(runnerRequestChangePwd.ThreadProc));
                this._threadRequestChangePwd.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LOG_ERROR);
            }
        }
        #endregion

        private void panel1_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
