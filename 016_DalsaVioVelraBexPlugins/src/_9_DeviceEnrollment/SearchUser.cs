/*
 * Lets the user search the directory for people by name and department and pick one. runSearch
 * locks the inputs, clears the list and starts a BackgroundWorker that calls
 * IDeviceEnrollmentSrv.SearchUsers away from the UI thread. ldapThread_GotResult then runs on the
 * UI thread to show an error, a no-result message or the result lines, and unlocks the inputs.
 * Clicking a result line stores its User in SelectedUser and closes with OK. Escape closes with
 * Cancel, and closing the form disposes the worker.
 */
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    public partial class SearchUser : DalsaVio._Controls.SkyForm
    {
        private IDeviceEnrollmentSrv _deviceEnrollmentSrv;
        /// <summary>
        /// Created once in the constructor and reused for every search.
        /// </summary>
        private BackgroundWorker _ldapThread;
        /// <summary>
        /// Null until a result line is clicked, so it stays null when the dialog is cancelled.
        /// </summary>
        private User _selectedUser;

        public SearchUser(IDeviceEnrollmentSrv deviceEnrollmentSrv)
        {
            _deviceEnrollmentSrv = deviceEnrollmentSrv;

            InitializeComponent();
            InitializeBackgoundWorker();

            this.groupResults.HeaderFont = DalsaVio._Controls.Drawing.Fonts.GroupBoxTitle;
            this.groupFilter.HeaderFont = DalsaVio._Controls.Drawing.Fonts.GroupBoxTitle;
            this.searchInfoLabel.Font = DalsaVio._Controls.Drawing.Fonts.MediumItalic;

            Text = _Localization.Messages.GetString("__g_title_enroll_directory", true);

            this.groupFilter.Label = _Localization.Messages.GetString("__g_group_enroll_directoryfilter", true);
            this.labelName.Text = _Localization.Messages.GetString("__g_label_enroll_directoryname", true);
            this.labelDepartment.Text = _Localization.Messages.GetString("__g_label_enroll_directorydepartment", true);
            this.buttonSearch.Text = _Localization.Messages.GetString("__g_button_enroll_directorysearch", true);

            this.groupResults.Label = _Localization.Messages.GetString("__g_group_enroll_directoryresults", true);
            this.columnDN.Text = _Localization.Messages.GetString("__g_column_enroll_directoryid", true);
            this.columnDisplayName.Text = _Localization.Messages.GetString("__g_column_enroll_directoryname", true);
            this.columnMail.Text = _Localization.Messages.GetString("__g_column_enroll_directorymail", true);

            searchInfoLabel.Visible = false;
        }

        /// <summary>
        ///  Disables all buttons
        /// </summary>
        private void disableAllButtons()
        {
            // Disabling the text boxes as well as the button stops Return from starting a second
            // search while the worker is busy; RunWorkerAsync on a busy BackgroundWorker throws
            // InvalidOperationException.
            buttonSearch.Enabled = false;
            textName.Enabled = false;
            textDepartment.Enabled = false;
        }

        /// <summary>
        /// Enables all buttons
        /// </summary>
        private void enableAllButtons()
        {
            buttonSearch.Enabled = true;
            textName.Enabled = true;
            textDepartment.Enabled = true;
        }

        /// <summary>
        /// Clears the list of results
        /// </summary>
        private void clearResultList()
        {
            listResults.BeginRefresh();
            listResults.Lines.Clear();
            listResults.SortColumnIndex = -1; // Reset the sort index, else an exception may occur in Locz
            listResults.SortColumnIndex = 0;
            listResults.EndRefresh();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            // Only a bare Escape is handled; with any modifier held, the key falls through to the
            // base handling. For a form shown with ShowDialog, setting DialogResult closes it.
            if (Control.ModifierKeys == Keys.None && keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        #region Search

        private void ldapThread_GotResult(object sender, RunWorkerCompletedEventArgs e)
        {
            // query got any results, or an error?
            if (e.Error != null)
            {
                MessageBox.Show(e.Error.Message);
                searchInfoLabel.Visible = false;
                enableAllButtons();
                return;
            }
            
            // A result that is not an IList<User> is treated the same as an empty list: the
            // no-result message is shown and the list stays empty.
            IList<User> results = e.Result as IList<User>;
            if (results == null || results.Count == 0)
            {
                searchInfoLabel.Text = _Localization.Messages.GetString("__g_no_result_found__", true);
                searchInfoLabel.Visible = true;
                enableAllButtons();
                return;
            }
            else
            {
                searchInfoLabel.Visible = false;
            }

            // refresh and add all updated data to Ui thread.
            listResults.BeginRefresh();

            foreach (User user in results)
            {
                // The User given to each line is read back as the line's Tag in
                // listResults_ItemClick, which is how a click maps to a selected user.
                var item = new DalsaVio._Controls.ListViewLineEx(1, this.listResults.Lines, user);
                item.Items.Add(new DalsaVio._Controls.ListViewItemEx("Display", DalsaVio._Controls.eItemInfo.Readable, false));
                item.Items.Add(new DalsaVio._Controls.ListViewItemEx("Name", DalsaVio._Controls.eItemInfo.Readable, false));
                item.Items.Add(new DalsaVio._Controls.ListViewItemEx("Mail", DalsaVio._Controls.eItemInfo.Readable, false));
            }

            listResults.EndRefresh();

            enableAllButtons();
        }

        private void ldapThread_QueryLdap(object sender, DoWorkEventArgs e)
        {
            // The texts were read on the UI thread by runSearch. Empty text boxes become null, so
            // that criterion is left unset in the filter rather than matching an empty string.
            var texts = (string[])e.Argument;
            var filter = new UserFilter
            {
                Name = String.IsNullOrEmpty(texts[0]) ? null : texts[0],
                Department = String.IsNullOrEmpty(texts[1]) ? null : texts[1],
            };

            // This runs on the worker thread, so an exception here does not reach the UI directly;
            // the BackgroundWorker passes it to ldapThread_GotResult as e.Error.
            e.Result = _deviceEnrollmentSrv.SearchUsers(filter);
        }

        private void InitializeBackgoundWorker()
        {
            _ldapThread = new System.ComponentModel.BackgroundWorker();
            _ldapThread.DoWork += new System.ComponentModel.DoWorkEventHandler(ldapThread_QueryLdap);
            _ldapThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(ldapThread_GotResult);
        }

        #endregion

        #region #Event callbacks

        private void buttonSearch_Click(object sender, EventArgs e)
        {
            runSearch();
        }

        private void listResults_ItemClick(object sender, DalsaVio._Controls.ListClickEventArgs e)
        {
            _selectedUser = null;
            // An index outside the list leaves _selectedUser null, yet the dialog still ends with
            // OK, so callers must check SelectedUser for null.
            if (e.Line >= 0 && e.Line < listResults.Lines.Count)
            {
                _selectedUser = (User)listResults.Lines[e.Line].Tag;
            }
            this.Close();
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        #region Utilities

        public User SelectedUser
        {
            get
            {
                return _selectedUser;
            }
        }

        private void runSearch()
        {
            disableAllButtons();
            clearResultList();
            searchInfoLabel.Text = _Localization.Messages.GetString("__g_enrollment_hidden_label_loading_please_wait__", true);
            searchInfoLabel.Visible = true;
            // The texts are captured on the UI thread and passed as an array: index 0 is the name
            // and index 1 the department, the order ldapThread_QueryLdap expects.
            _ldapThread.RunWorkerAsync(new[] { textName.Text, textDepartment.Text });
        }

        #endregion

        private void Enter_KeyDown(object sender, KeyEventArgs e)
        {
            // Return in either filter box starts the same search as the button. While a search
            // runs the boxes are disabled, so this cannot fire again until the result arrives.
            if (e.KeyCode == Keys.Return)
            {
                runSearch();
            }
        }

        private void SearchUser_FormClosing(object sender, FormClosingEventArgs e)
        {
            // This runs however the form closes: by a selection, by Escape, or by the window's
            // close box.
            _ldapThread.Dispose();
        }

        private void SearchUser_Shown(object sender, EventArgs e)
        {
            // Puts the cursor in the name box when the dialog appears, so the user can type and
            // press Return at once.
            textName.Focus();
        }
    }
}
