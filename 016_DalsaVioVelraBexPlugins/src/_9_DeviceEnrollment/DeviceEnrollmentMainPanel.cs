/*
 * WinForms panel that searches, enrolls and revokes devices through the injected enrollment
 * service. A search builds a filter from the filter fields, asks the service to update
 * auto-enrolled devices, then runs the search on a worker thread and rebuilds the result list.
 * Enrolling always re-runs the search afterwards; revoke and mass pre-enroll re-run it only after
 * success. The Load event triggers the first search, so the list is filled when the panel opens.
 * _usersIdByDisplay is shared by the owner and administrator pickers and the enrollment dialog,
 * and selected rows can be copied as tab-separated text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Utils;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using Messages = DalsaVio._Localization.Messages;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Entities;
using DalsaVio.VelraBex.Plugins._9_DeviceEnrollment.Services;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.RemovableMediaPanel.InnerPanels;
using Logger = DalsaVio._Utils.Logger;
using DalsaVio.VelraBex.Types.SecurityPolicy.DeviceConfiguration.Enums;

namespace DalsaVio.VelraBex.Plugins._9_DeviceEnrollment
{
    /// <summary>
    /// This control is using code from the device wizard.
    /// </summary>
    public partial class DeviceEnrollmentMainPanel : SkyUserControl
    {
        private IDeviceEnrollmentSrv _deviceEnrollmentSrv;
        private Dictionary<string, string> _autoCompleteNames = new Dictionary<string, string>();
        /// <summary>
        /// Maps a user display name to its user id. SelectUser and FindUserIdByDisplay fill it, and
        /// it is handed to the enrollment dialog. Two users with the same display name share one
        /// entry, and the last write wins.
        /// </summary>
        private Dictionary<string, string> _usersIdByDisplay = new Dictionary<string, string>();

        public DeviceEnrollmentMainPanel(IDeviceEnrollmentSrv deviceEnrollmentSrv)
        {
            InitializeComponent();

            labelWorkerStatus.Font = Fonts.MediumItalic;

            // Localize.
            labelDevice.Text = Messages.GetString("__g_label_enroll_device", true);
            labelOwner.Text = Messages.GetString("__g_label_enroll_owner", true);
            labelAdministrator.Text = Messages.GetString("__g_label_enroll_administrator2", true);
            buttonDetectDevice.Text = Messages.GetString("__g_button_enroll_detectdevice", true);
            buttonSelectOwner.Text = Messages.GetString("__g_button_enroll_selectuser", true);
            buttonSelectAdministrator.Text = Messages.GetString("__g_button_enroll_selectuser", true);
            checkEnrolled.Text = Messages.GetString("__g_checkbox_enroll_enrolled", true);
            checkPreEnrolled.Text = Messages.GetString("__g_checkbox_enroll_preenrolled", true);
            checkRevoked.Text = Messages.GetString("__g_checkbox_enroll_revoked", true);
            checkHistory.Text = Messages.GetString("__g_checkbox_enroll_history", true);
            buttonSearch.Text = Messages.GetString("__g_button_enroll_search", true);
            columnDeviceId.Text = Messages.GetString("__g_column_enroll_device", true);
            columnOwnerDisplayName.Text = Messages.GetString("__g_column_enroll_owner", true);
            columnDate.Text = Messages.GetString("__g_column_enroll_date", true);
            columnAdministratorDisplayName.Text = Messages.GetString("__g_column_enroll_administrator", true);
            columnState.Text = Messages.GetString("__g_column_enroll_state", true);
            columnComment.Text = Messages.GetString("__g_column_enroll_comment", true);
            groupFilter.Label = Messages.GetString("__g_group_enroll_filter", true);
            groupResults.Label = Messages.GetString("__g_group_enroll_results", true);
            labelWorkerStatus.Text = Messages.GetString("__g_enrollment_hidden_label_processing_please_wait__", true);
            buttonNew.Text = Messages.GetString("__g_enrollment_toolbar_button_enroll_device__", true);
            buttonRevoke.Text = Messages.GetString("__g_enrollment_toolbar_button_revoke_device__", true);
            buttonMassPreEnroll.Text = Messages.GetString("__g_enrollment_toolbar_button_mass_preenroll__", true);
            resultCopy.Text = Messages.GetString("__g_m_copy__", true);

            this._deviceEnrollmentSrv = deviceEnrollmentSrv;
            // By default the search covers enrolled and pre-enrolled devices; revoked entries and
            // history are left out until the user ticks those boxes.
            checkEnrolled.Checked = true;
            checkPreEnrolled.Checked = true;
            // The toolbar holds the enroll, revoke and mass pre-enroll buttons, so users without
            // the enroll permission can only search.
            panelToolbar.Visible = Core.Instance.Permissions.IsPermitted(Types.CommonConfiguration.Enums.EPermission.ePermEnroll);

            groupResults.HeaderFont = Fonts.GroupBoxTitle;
            groupFilter.HeaderFont = Fonts.GroupBoxTitle;

            comboDeviceId.Focus();
        }

        #region ColumSorting

        /// <summary>
        /// Sorts by the DeviceEnrollment.Date value instead of the displayed text, so the order is
        /// chronological. Two null entries compare equal; when only one side is null, the other
        /// side's date is compared with DateTime.MinValue.
        /// </summary>
        private int columnDate_compareColumns(object obj1, object obj2)
        {
            DeviceEnrollment enroll1 = obj1 as DeviceEnrollment;
            DeviceEnrollment enroll2 = obj2 as DeviceEnrollment;

            if (enroll1 == null)
            {
                if (enroll2 == null)
                    return 0;
                else
                    return enroll2.Date.CompareTo(DateTime.MinValue);
            }
            else if (enroll2 == null)
            {
                return enroll1.Date.CompareTo(DateTime.MinValue);
            }
            else
            {
                return enroll1.Date.CompareTo(enroll2.Date);
            }
        }
        #endregion

        #region Button Event Handlers
        private void buttonDetectKey_Click(object sender, EventArgs e)
        {
            // Replaces the device combo's items with the devices the service detects now.
            DetectKeys(comboDeviceId, _deviceEnrollmentSrv);
        }

        private async void buttonSearch_Click(object sender, EventArgs e)
        {
            // Disabling the button keeps a second click from starting an overlapping search; the
            // finally block turns it back on even when a call throws.
            buttonSearch.Enabled = false;

            try
            {
                var filter = new DeviceEnrollmentFilter();
                // Empty text fields are sent to the service as null, not as empty strings.
                filter.KeyId = string.IsNullOrEmpty(comboDeviceId.Text) ? null : comboDeviceId.Text;
                filter.OwnerName = string.IsNullOrEmpty(textOwnerDisplayName.Text) ? null : textOwnerDisplayName.Text;
                filter.AdministratorName = string.IsNullOrEmpty(textAdministratorDisplayName.Text) ? null : textAdministratorDisplayName.Text;
                filter.Enrolled = checkEnrolled.Checked;
                filter.Revoked = checkRevoked.Checked;
                filter.PreEnrolled = checkPreEnrolled.Checked;
                filter.History = checkHistory.Checked;
                // If none of the three state boxes is ticked, all three are searched. For example,
                // with Enrolled, PreEnrolled and Revoked all cleared, the filter still asks for
                // every state. History is not part of this fallback.
                if (!filter.Enrolled && !filter.Revoked && !filter.PreEnrolled)
                {
                    filter.Enrolled = true;
                    filter.Revoked = true;
                    filter.PreEnrolled = true;
                }

                // Update auto enrolled devices
                var result = await Task.Run(() => _deviceEnrollmentSrv.UpdateAutoEnrolledDevices());
                // Only Failure and AlreadyRunning produce a user message; other results pass
                // silently, and the search below still runs after a failure.
                switch (result)
                {
                    case AutoEnrollmentUpdateResult.Failure:
                        Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_enrollment_update_autoenrolled_failed__", true),
                            eMessageSeverity.eDangerHigh);
                        break;
                    case AutoEnrollmentUpdateResult.AlreadyRunning:
                        Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_enrollment_update_autoenrolled_already_running__", true),
                            eMessageSeverity.eInformationLow);
                        break;
                }

                // Both service calls run on the thread pool. Each await resumes on the UI thread,
                // so FillResults can update the list control.
                var enrollments = await Task.Run(() => _deviceEnrollmentSrv.SearchEnrollments(filter));
                FillResults(enrollments);
            }
            catch (Exception ex)
            {
                // The handler is async void, so an exception from either service call has to be
                // caught here; it is shown to the user and logged.
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.eDanger);
                Logger.Instance.ShowException(ex, Logger.eLogMode.eUserAndLog);
            }
            finally
            {
                buttonSearch.Enabled = true;
            }
        }

        private async void buttonNew_Click(object sender, EventArgs e)
        {
            // The new enrollment is stamped with the current UTC time before the dialog opens.
            var enrollment = new DeviceEnrollment { Date = DateTime.UtcNow };
            try
            {
                // When exactly one row is selected, its key id is prefilled in the dialog.
                if (listResults.SelectedLines.Count() == 1)
                    enrollment.KeyId = ((DeviceEnrollment)listResults.Lines[listResults.SelectedIndex].Tag).KeyId;

                // The dialog gets FindUserIdByDisplay and the shared name-to-id map, so the names
                // it shows can be resolved to user ids.
                using (var form = new EnrollmentPanel(enrollment, _deviceEnrollmentSrv, FindUserIdByDisplay, _usersIdByDisplay))
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        enrollment = form.GetEnrollment();
                        // Disabling the controls also empties the result list while the service
                        // call runs.
                        ChangeControlsEnableState(false);
                        await Task.Run(() => _deviceEnrollmentSrv.Enroll(enrollment));
                        // The state after Enroll decides the message: Enrolled and PreEnrolled
                        // count as success, and any other state is reported as a failed
                        // enrollment.
                        switch (enrollment.State)
                        {
                            case DeviceEnrollmentStates.Enrolled:
                                Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_enrollment_done__", true), eMessageSeverity.eInformationLow);
                                break;
                            case DeviceEnrollmentStates.PreEnrolled:
                                Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_preenrollment_done__", true), eMessageSeverity.eInformationLow);
                                break;
                            default:
                                Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_enrollment_enrollment_failed__", true), eMessageSeverity.eDanger);
                                break;
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.eDanger);
                Logger.Instance.ShowException(ex, Logger.eLogMode.eUserAndLog);
            }
            finally
            {
                // This runs even when the dialog was cancelled or enrolling failed. The search
                // handler is async void and is not awaited, so the controls are re-enabled while
                // the search is still running.
                this.buttonSearch_Click(null, null);
                ChangeControlsEnableState(true);
            }
        }

        private async void buttonRevoke_Click(object sender, EventArgs e)
        {
            // Stops unless exactly one revocable row is selected.
            if (!CanRevoke())
                return;

            try
            {
                var enrollment = (DeviceEnrollment)listResults.Lines[listResults.SelectedIndex].Tag;
                if (enrollment == null)
                    return;

                using (var form = new RevokeEnrollmentPanel(enrollment))
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        // The revoke dialog's comment is written onto the selected row's
                        // enrollment object.
                        enrollment.Comment = form.Comment;
                        // The current administrator from the service is recorded on the
                        // enrollment. If the service returns null, the administrator fields
                        // already on the enrollment are kept.
                        var user = _deviceEnrollmentSrv.GetAdministrator();
                        if (user != null)
                        {
                            enrollment.AdministratorDisplayName = user.Display;
                            enrollment.AdministratorId = user.Id;
                        }

                        ChangeControlsEnableState(false);
                        await Task.Run(() => _deviceEnrollmentSrv.Revoke(enrollment));
                        if (enrollment.State == DeviceEnrollmentStates.PreEnrolled)
                        {
                            // We want the list of attached device be updated in this based server_config
                            Server.NotifyServerRessourcesChange();
                        }
                        Logger.Instance.LogUserMessage(_Localization.Messages.GetString("__g_revoke_done__", true), eMessageSeverity.eInformationLow);
                        // On success the controls are re-enabled before the refresh. The catch
                        // block re-enables them too but does not refresh.
                        ChangeControlsEnableState(true);
                        this.buttonSearch_Click(null, null);
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.eDanger);
                Logger.Instance.ShowException(ex, Logger.eLogMode.eUserAndLog);
                ChangeControlsEnableState(true);
            }
        }

        private async void buttonMassPreEnroll_Click(object sender, EventArgs e)
        {
            var controller = new DeviceMassPreEnrollController(_deviceEnrollmentSrv);
            // The list is refreshed only when the controller reports true.
            if (await controller.StartMassPreEnroll())
            {
                buttonSearch_Click(buttonSearch, EventArgs.Empty);
            }
        }
        #endregion

        /// <summary>
        /// Fills the combo with one "vendor-product-serial" entry per detected device and selects
        /// the first one. When nothing is detected, the items and the text are both cleared.
        /// BeginUpdate and EndUpdate group the changes into one repaint.
        /// </summary>
        internal static void DetectKeys(ComboBox comboKeyId, IDeviceEnrollmentSrv deviceEnrollmentSrv)
        {
            var devices = deviceEnrollmentSrv.DetectDevices();

            comboKeyId.BeginUpdate();
            comboKeyId.Items.Clear();
            foreach (var device in devices)
            {
                comboKeyId.Items.Add(BuildDeviceId(device));
            }
            if (devices.Count == 0)
            {
                comboKeyId.Text = "";
            }
            else
            {
                comboKeyId.Text = BuildDeviceId(devices[0]);
            }
            comboKeyId.EndUpdate();
        }

        private void FillResults(IList<DeviceEnrollment> enrollments)
        {
            listResults.BeginRefresh();
            try
            {
                // Lines are cleared first, so a null or empty result leaves an empty list. The
                // early return still reaches EndRefresh in the finally block.
                listResults.Lines.Clear();
                if (enrollments == null || enrollments.Count == 0)
                    return;

                // Sorts by the Date column, index 3, newest first, but only when no sort column is
                // set yet, so a column the user picked is kept across searches.
                if (listResults.SortColumnIndex == -1)
                    listResults.SetSortColumn(3, ListSortDirection.Descending);

                foreach (var enrollment in enrollments)
                {
                    // Each line is bound to its enrollment object. The six items follow the
                    // designer's column order: key, owner, state, date, administrator and comment.
                    var line = new ListViewLineEx(1, listResults.Lines, enrollment);
                    line.Items.Add(new ListViewItemEx("KeyId", eItemInfo.eReadOnly));
                    line.Items.Add(new ListViewItemEx("OwnerDisplayName", eItemInfo.eReadOnly));
                    line.Items.Add(new ListViewItemEx("StateString", eItemInfo.eReadOnly));
                    line.Items.Add(new ListViewItemEx("DateString", eItemInfo.eReadOnly));
                    line.Items.Add(new ListViewItemEx("AdministratorDisplayName", eItemInfo.eReadOnly));
                    line.Items.Add(new ListViewItemEx("Comment", eItemInfo.eReadOnly));
                }
            }
            finally
            {
                listResults.EndRefresh();
            }
        }

        static string BuildDeviceId(DeviceIdentification device)
        {
            // Example: vendor "0781", product "5567" and serial "ABC123" give "0781-5567-ABC123".
            // CopyToClipboard splits key ids on "-" and expects exactly three parts.
            return device.VendorID + "-" + device.ProductID + "-" + device.SerialID;
        }

        #region SelectUsers
        private void buttonSelectOwner_Click(object sender, EventArgs e)
        {
            SelectUser(textOwnerDisplayName);
        }

        // Find UserId from the known users first, then from the directory lookup
        private string FindUserIdByDisplay(string name)
        {
            // A cached name is returned without asking the service.
            if (_usersIdByDisplay.TryGetValue(name, out var id))
                return id;
            // On a miss, every auto-complete match for the name is cached, not just the wanted
            // one. The lookup is then repeated, and null is returned when no match has exactly
            // that display name.
            foreach (var users in _deviceEnrollmentSrv.AutoCompleteUsers(name))
                _usersIdByDisplay[users.Display] = users.Id;
            _usersIdByDisplay.TryGetValue(name, out id);
            return id;
        }

        /// <summary>
        /// On OK with a user selected, the text box shows the display name and the id is cached for
        /// later lookups. A cancel or a null selection leaves the text unchanged, and exceptions
        /// are shown to the user without being rethrown.
        /// </summary>
        private void SelectUser(TextBox textBox)
        {
            try
            {
                using (var form = new SearchUser(_deviceEnrollmentSrv))
                    if (form.ShowDialog(this) == DialogResult.OK)
                    {
                        User user = form.SelectedUser;
                        if (user != null)
                        {
                            textBox.Text = user.Display;
                            _usersIdByDisplay[user.Display] = user.Id;
                        }
                    }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.eUserAndLog);
            }
        }
        #endregion

        private void buttonSelectAdministrator_Click(object sender, EventArgs e)
        {
            SelectUser(textAdministratorDisplayName);
        }


        #region Methods
        /// <summary>
        /// Disabling also clears the result list and shows the "please wait" label. Only this
        /// control's direct children are toggled; their child controls follow their parent's
        /// Enabled state.
        /// </summary>
        void ChangeControlsEnableState(bool Enabled)
        {
            if (Enabled == false)
            {
                listResults.BeginRefresh();
                listResults.Lines.Clear();
                listResults.EndRefresh();
            }

            labelWorkerStatus.Visible = !Enabled;
            foreach (Control control in Controls)
            {
                control.Enabled = Enabled;
            }
        }

        private bool CanRevoke()
        {
            // Requires exactly one selected line with an index inside the list. The cast below
            // relies on every line's Tag being a DeviceEnrollment, as FillResults sets it.
            if (listResults.SelectedLines.Count != 1 ||
                listResults.SelectedIndex < 0 || listResults.SelectedIndex >= listResults.Lines.Count)
                return false;
            var enrollment = (DeviceEnrollment)listResults.Lines[listResults.SelectedIndex].Tag;
            // Only enrolled or pre-enrolled rows can be revoked; revoked and other states cannot.
            return enrollment.State == DeviceEnrollmentStates.Enrolled ||
                enrollment.State == DeviceEnrollmentStates.PreEnrolled;
        }
        #endregion

        private void listResults_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Keeps the revoke toolbar button in step with the current selection.
            buttonRevoke.Enabled = CanRevoke();
        }

        private void DeviceEnrollmentMainPanel_Load(object sender, EventArgs e)
        {
            // Runs the first search when the panel loads, so results appear without a click.
            this.buttonSearch_Click(null, null);
        }

        internal EDeviceEnrollmentType EnrollmentStateToEnrollmentType(DeviceEnrollmentStates state)
        {
            // Both Enrolled and PreEnrolled map to the Enrolled type; every other state maps to
            // All.
            if (state == DeviceEnrollmentStates.Enrolled || state == DeviceEnrollmentStates.PreEnrolled)
                return EDeviceEnrollmentType.Enrolled;
            return EDeviceEnrollmentType.All;
        }

        #region Copy/Paste

        private void CopyToClipboard()
        {
            StringBuilder sb = new StringBuilder();
            foreach (ListViewLineEx line in listResults.SelectedLines)
            {
                var enrollment = (DeviceEnrollment)line.Tag;
                // Empty parts are dropped, so "a--b-c" still gives three parts. A key that does
                // not split into exactly three parts is skipped.
                var keyIdParts = enrollment.KeyId.Split(new[] { "-" }, StringSplitOptions.RemoveEmptyEntries);
                if (keyIdParts.Count() == 3)
                {
                    sb.AppendFormat("{0}\t{1}\t{2}\t{3}\t{4}", keyIdParts[0], keyIdParts[1], keyIdParts[2],
                        EnrollmentStateToEnrollmentType(enrollment.State), enrollment.Comment);
                    sb.AppendLine();
                }
            }

            // Clipboard.SetText throws on an empty string, so nothing is copied when no row
            // produced a line.
            if (sb.Length > 0)
                Clipboard.SetText(sb.ToString());
        }

        private void listResults_KeyUp(object sender, KeyEventArgs e)
        {
            // Requires exactly the Control modifier, so Ctrl+Shift+C does not copy.
            if (e.KeyCode == Keys.C && e.Modifiers == Keys.Control)
            {
                CopyToClipboard();
            }
        }

        private void resultCopy_Click(object sender, EventArgs e)
        {
            CopyToClipboard();
        }

        #endregion
    }
}
