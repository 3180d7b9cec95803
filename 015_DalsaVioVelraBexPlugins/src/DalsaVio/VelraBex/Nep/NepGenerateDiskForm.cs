/*
 * A dialog that collects a disc name, a password entered twice and a recorder, then builds and
 * burns a bootable protected disc. A low-priority thread fetches a key from the server list and
 * sets up the crypto layer, while the burner object enumerates recorders and reports through
 * callbacks. All callbacks marshal onto the UI thread with Invoke before they touch controls.
 * m_token records which of these two setup steps are still pending, and OK stays disabled until
 * both are done. On OK a worker thread optionally flushes the media, writes a password-protected
 * dump to the temp folder, stages the boot ISO tree, the dump files and the boot image, sets the
 * volume name and starts burning, checking cancelAction between steps.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Utils.Burn;
using Localization = DalsaVio._Localization;

namespace DalsaVio.VelraBex.Nep
{
    public class NepGenerateDiskForm : BasePanelOkCancel
    {
        /// <summary>
        /// Folder on the disc that receives the two dump files in ThreadProc.
        /// </summary>
        private const string CDPATH_DUMP = @"sys\bin\db\";
        /// <summary>
        /// Set at the start of Dispose so that the error and finished callbacks ignore calls
        /// arriving after teardown.
        /// </summary>
        private bool m_disposed;

        #region Property
        private ApiBurn m_burner;
        private ICollection<String> m_servers;
        private System.Threading.Thread m_thdInitServer;
        private System.Threading.Thread thd;
        /// <summary>
        /// Bit set of pending setup steps: full (3) clears to api_burn (1) after the server key
        /// arrives, and to ok (0) after the burner's finished callback, because each step clears
        /// its own bit with &amp;= ~.
        /// </summary>
        private eInitVal m_token = eInitVal.full;
        /// <summary>
        /// Formats megabyte counts with a space as group separator and no decimals, for example
        /// 4482 shows as "4 482".
        /// </summary>
        private System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
        #endregion

        private enum eInitVal : int
        {
            ok = 0,
            api_burn = 1,
            server_key = 2,
            full = 3,
        }

        /// <summary>
        /// The key thread is only created here and is started in the Shown handler, together with
        /// the burner.
        /// </summary>
        public NepGenerateDiskForm(ICollection<String> list)
        {
            m_servers = list;
            InitializeComponent();
            nfi.NumberGroupSeparator = " ";
            nfi.NumberDecimalDigits = 0; 
            ButtonOKEnabled = false;
            DalsavioLoadComponent();

            // These run after the designer handlers added in InitializeComponent, so the password
            // mismatch error is already updated when the OK state is evaluated.
            _cdName.TextChanged += new EventHandler(buttonOK_BeforeChanged);
            _password.TextChanged += new EventHandler(buttonOK_BeforeChanged);
            _confirmpwd.TextChanged += new EventHandler(buttonOK_BeforeChanged);
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = 100;
            this.progressBar1.Value = 0;
            // The capacity in bytes is kept in Tag; 0 means no media info yet, which keeps OK
            // disabled unless flush is checked.
            this._maxSize.Tag = 0;
            this.labelProgress.Text = Localization.Messages.GetString("Connecting...");
            m_thdInitServer = new System.Threading.Thread(GetServerKey);
            m_thdInitServer.Priority = System.Threading.ThreadPriority.Lowest;
        }

        /// <summary>
        /// Recomputes whether OK may be enabled: it starts disabled and is enabled only if no
        /// password error is shown, both passwords are non-empty and equal, a name is entered, a
        /// recorder is selected, the capacity is above 10 or flush is checked, and both setup steps
        /// are done.
        /// </summary>
        private void buttonOK_BeforeChanged(object sender, EventArgs e)
        {
            try
            {
                ButtonOKEnabled = false;
                if (!String.IsNullOrEmpty(errorProvider1.GetError(_password)) || !String.IsNullOrEmpty(errorProvider1.GetError(_confirmpwd)))
                    return;

                if (String.IsNullOrEmpty(_password.Text) || String.IsNullOrEmpty(_confirmpwd.Text) || !String.Equals(_confirmpwd.Text, _password.Text, StringComparison.InvariantCulture))
                    return;

                if (String.IsNullOrEmpty(_cdName.Text))
                    return;

                if (comboBoxMedia.SelectedIndex < 0)
                    return;

                if (Tools.CastTo<UInt64>(_maxSize.Tag) <= 10 && !checkBoxFlush.Checked)
                    return;
                if (m_token != eInitVal.ok)
                    return;

                ButtonOKEnabled = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.error);
            }
        }

        private void DalsavioLoadComponent()
        {
            GroupBoxLabel = Localization.Messages.GetString("__g_desc_nepform__");
            ButtonOKText = Localization.Messages.GetString("__g_cbox_burn__");

            groupBox2.Text = Localization.Messages.GetString("__g_groupbox_nepcdprotection__");
            labelPassword.Text = Localization.Messages.GetString("__g_label_pasword__");
            labelConfirm.Text = Localization.Messages.GetString("__g_label_confirmpassword__");

            labelMediaName.Text = Localization.Messages.GetString("__g_label_drivename__");
            labelMediaInfo.Text = Localization.Messages.GetString("__g_label_driveinfo__");
            labelSize.Text = Localization.Messages.GetString("__g_label_filemanager_size__");

            checkBoxEject.Text = Localization.Messages.GetString("__g_cbox_ejectcd__");
            checkBoxFlush.Text = Localization.Messages.GetString("__g_cbox_flushcd__");
        }

        /// <summary>
        /// Called when key retrieval ends, whether it succeeded or not, so that the connecting
        /// progress is always hidden and OK is re-evaluated.
        /// </summary>
        private void EndInit(bool state)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<Boolean>(EndInit), state);
                return;
            }
            buttonOK_BeforeChanged(null, null);
            this.progressBar1.Visible = false;
            this.labelProgress.Visible = false;
        }

        private void ProgressServerKey(int progress)
        {
            try
            {
                if (InvokeRequired)
                {
                    Invoke(new Action<int>(ProgressServerKey), progress);
                    return;
                }
                this.progressBar1.Value = progress;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Runs on m_thdInitServer. It polls every 500 ms until the form is visible, so that
        /// progress updates have a shown window to marshal to.
        /// </summary>
        private void GetServerKey()
        {
            try
            {
                while (!Visible)
                    System.Threading.Thread.Sleep(500);

                Byte[] key = NepCrypto.GetDBKey(m_servers, ProgressServerKey);
                // A null key leaves the server_key bit set, so OK stays disabled for the life of
                // the form.
                if (key != null)
                {
                    NepCrypto.InitCrypto(key);
                    m_token &= ~eInitVal.server_key;
                    EndInit(true);
                    return;
                }
                Logger.Instance.LogUserMessage(Localization.Messages.GetString("no servers available"), eMessageSeverity.error);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            // Reached after a null key or an exception, so the progress UI is hidden in every
            // case.
            EndInit(true);
        }

        #region burner callback
        #region crash log including GetLastError Value
        /// <summary>
        /// Nonzero codes are shown as a Win32 error and logged in hex with the burner's own
        /// message, for example error 5 logs as "0x5: " followed by that message; zero is ignored.
        /// </summary>
        private void label_SetErrorCode(uint error)
        {
            if (m_disposed)
                return;
            if (InvokeRequired)
            {
                Invoke(new Action<uint>(label_SetErrorCode), error);
                return;
            }
            if (0 != error)
            {
                Win32Exception win32Error = new Win32Exception((int)error);
                Logger.Instance.ShowException(win32Error);
                BurnApiException ex = new BurnApiException(error);
                Logger.Instance.LogUserMessage(String.Format("0x{0:X}: {1}", error, ex.Message), eMessageSeverity.error);
            }
        }
        #endregion
        #region APIBURN delegation

        #region disk enumeration completed
        /// <summary>
        /// Fills the recorder list once enumeration succeeds; a nonzero burner error leaves the
        /// list empty. Selecting the first entry raises SelectedIndexChanged, which queues the
        /// media query.
        /// </summary>
        private void ApiBurn_OnLoaded()
        {
            if (InvokeRequired)
            {
                Invoke(new System.Threading.ThreadStart(ApiBurn_OnLoaded), null);
                return;
            }
            if (0 != m_burner.Error)
                return;
            comboBoxMedia.Items.Clear();
            comboBoxMedia.BeginUpdate();
            foreach (PBURN_RECORDER_INFO info in m_burner.Info)
                comboBoxMedia.Items.Add(info);
            comboBoxMedia.EndUpdate();
            if (comboBoxMedia.Items.Count > 0)
                comboBoxMedia.SelectedIndex = 0;
        }
        #endregion

        #region Job start
        private void ApiBurn_OnStart()
        {
            ApiBurn_DoAction(true);
        }
        #endregion

        #region Job cancel
        /// <summary>
        /// Polled by the burner; it returns the flag that the Cancel button sets, so a running burn
        /// can stop.
        /// </summary>
        private bool ApiBurn_OnCancel(IntPtr BurnInstance, IntPtr obj)
        {
            return cancelAction;
        }
        #endregion

        #region job completed
        private void ApiBurn_Finished(IntPtr BurnInstance, IntPtr obj)
        {
            if (m_disposed)
                return;
            // Cleared before marshalling, so the bit is already gone when the UI thread runs
            // DoAction and re-evaluates OK.
            m_token &= ~eInitVal.api_burn;
            if (InvokeRequired)
            {
                Invoke(new ApiBurn.BURN_FINISHED_CALLBACK(ApiBurn_Finished), BurnInstance, obj);
                return;
            }
            ApiBurn_DoAction(false);
        }
        #endregion

        #region progress
        private void ApiBurn_OnProgess(IntPtr BurnInstance, UInt64 TotalToBurn, UInt64 BurnedSoFar, IntPtr obj)
        {
            if (InvokeRequired)
            {
                Invoke(new ApiBurn.BURN_PROGRESS_CALLBACK(ApiBurn_OnProgess), BurnInstance, TotalToBurn, BurnedSoFar, obj);
                return;
            }
            // Percentage of the job done, for example 350 of 700 units burned gives (350 * 100) /
            // 700 = 50.
            this.progressBar1.Value = (int)((BurnedSoFar * 100) / TotalToBurn);
        }
        #endregion

        #region common prosessing
        /// <summary>
        /// OK is first recomputed; if the form is ready, OK is disabled while a job runs (start
        /// true) and re-enabled when it ends, and the bar is reset to 0. When the form is not
        /// ready, OK simply stays disabled.
        /// </summary>
        private void ApiBurn_DoAction(Boolean start)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<bool>(ApiBurn_DoAction), start);
                return;
            }

            buttonOK_BeforeChanged(null, null);
            if (ButtonOKEnabled)
            {
                ButtonOKEnabled = !start;
                if (start)
                {
                    progressBar1.Minimum = 0;
                    progressBar1.Maximum = 100;
                }
                progressBar1.Value = 0;
            }
        }


        /// <summary>
        /// Stores the selected media's capacity in bytes for the OK check and shows it in whole
        /// megabytes, for example 4 700 372 992 / 1 048 576 gives 4482, shown as "4 482 Mo".
        /// </summary>
        private void MediaInfo_OnUpdate()
        {
            if (InvokeRequired)
            {
                Invoke(new System.Threading.ThreadStart(MediaInfo_OnUpdate));
                return;
            }

            UInt64 mc = m_burner.MaxCapacity;
            _maxSize.Tag = mc;
            _maxSize.Text = String.Format("{0} Mo", (mc / 1048576ul).ToString("N",nfi));
        }

        #endregion
        #endregion
        #endregion

        #region ui event
        private void comboBoxMedia_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // enqueue changing disk job
                m_burner.SupportedMediaTypes(comboBoxMedia.SelectedItem as PBURN_RECORDER_INFO, MediaInfo_OnUpdate);
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        #region Thread _STATIC_! management
        /// <summary>
        /// None leaves the dialog open so the user can retry. OK shows a completion message before
        /// closing, and Cancel closes without one.
        /// </summary>
        private void nepGeneration_Finished(DialogResult result)
        {
            if (InvokeRequired)
            {
                Invoke(new Action<DialogResult>(nepGeneration_Finished), result);
                return;
            }
            DialogResult = result;
            if (result != DialogResult.None)
            {
                if (DialogResult.OK == result)
                    MessageBoxes.ShowInformationOK(this, Localization.Messages.GetString("__info_burn_completed__"));
                Close();
            }
        }
        /// <summary>
        /// Dump progress uses a 0 to 5 range advanced one step per dumpDatabase_Step call.
        /// </summary>
        private void dumpDatabase_Init(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(dumpDatabase_Init), sender, e);
                return;
            }
            this.progressBar1.Value = 0;
            this.progressBar1.Step = 1;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = 5;
            this.progressBar1.Visible = true;
            this.labelProgress.Visible = true;
        }
        private void dumpDatabase_Step(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                // BeginInvoke, so the dump generator does not wait for the UI to repaint the bar.
                BeginInvoke(new EventHandler(dumpDatabase_Step), sender, e);
                return;
            }
            this.progressBar1.PerformStep();
        }
        private void dumpDatabase_Finished(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(dumpDatabase_Finished), sender, e);
                return;
            }
            this.progressBar1.Visible = false;
            this.labelProgress.Visible = false;

        }
        private void burningProgress_Init(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(burningProgress_Init), sender, e);
                return;
            }
            this.labelProgress.Text = Localization.Messages.GetString("Burning...");
            this.progressBar1.Value = 0;
            this.progressBar1.Step = 1;
            this.progressBar1.Minimum = 0;
            this.progressBar1.Maximum = 100;
            this.progressBar1.Visible = true;
            this.labelProgress.Visible = true;
        }

        /// <summary>
        /// Worker body started by OK. Each cancelAction check turns a pending cancel into
        /// OperationCanceledException, which ends the dialog with Cancel. The order matters: the
        /// dump files must exist in the temp folder before they are added, and the volume name and
        /// boot image are set before burning starts.
        /// </summary>
        private void ThreadProc()
        {
            try
            {
                if (checkBoxFlush.Checked)
                    // flush medium if desired without cancel running !!!!
                    m_burner.FlushMedia();

                if (cancelAction)
                    throw new OperationCanceledException();

                dumpDatabase_Init(null, null);
                // generate dump_db
                NepDump nep = new NepDump(this, System.IO.Path.GetTempPath(), _password.Text);
                DialogResult result = nep.GenerateDump(dumpDatabase_Step);
                dumpDatabase_Finished(null, null);

                // A failed or refused dump re-enables OK and keeps the form open instead of
                // closing.
                if (DialogResult.OK != result)
                {
                    ApiBurn_DoAction(false);
                    nepGeneration_Finished(DialogResult.None);
                    return;
                }

                if (cancelAction)
                    throw new OperationCanceledException();
                // move CD_ISO to head of the cd
                String isoRoot = String.Format(@"{0}{1}", StormConfiguration.StartupDirectory, @"boot\iso");
                m_burner.MoveDirectory(isoRoot, string.Empty);

                if (cancelAction)
                    throw new OperationCanceledException();
                // add key dump to boot.cd
                String src = String.Format(@"{0}\{1}", System.IO.Path.GetTempPath(), @"srkey_d.msf");
                // Picks up the dump file that NepDump wrote into the temp folder passed to it
                // above; Dispose deletes it again.
                m_burner.AddFile(src, CDPATH_DUMP);

                if (cancelAction)
                    throw new OperationCanceledException();
                // add log dump to boot.cd
                src = String.Format(@"{0}\{1}", System.IO.Path.GetTempPath(), @"srkey_d.lsf");
                m_burner.AddFile(src, CDPATH_DUMP);

                if (cancelAction)
                    throw new OperationCanceledException();
                // set bootimage correctly
                src = String.Format(@"{0}{1}", StormConfiguration.StartupDirectory, @"boot\cdboot.512");
                m_burner.SetBootImage(src);

                if (cancelAction)
                    throw new OperationCanceledException();
                m_burner.VolumeName = _cdName.Text;

                burningProgress_Init(null, null);
                m_burner.StartBurning(checkBoxEject.Checked);
                if (cancelAction)
                    throw new OperationCanceledException();
                nepGeneration_Finished(DialogResult.OK);
            }
            catch (OperationCanceledException)
            {
                nepGeneration_Finished(DialogResult.Cancel);
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
                Logger.Instance.LogUserMessage(e.Message, eMessageSeverity.error);
            }
        }
        #endregion

        #region buttonExOk_Click
        protected override void buttonExOk_Click(object sender, EventArgs e)
        {
            // Only one worker runs at a time; further clicks while it is alive are ignored. OK is
            // disabled before the thread starts.
            if (null == thd || !thd.IsAlive)
            {
                ApiBurn_DoAction(true);
                labelProgress.Text = Localization.Messages.GetString("Backup proceeding...");
                thd = new System.Threading.Thread(ThreadProc);
                thd.Start();
            }

        }
        #endregion

        #region buttonExCancel_Click
        /// <summary>
        /// Written by the UI thread and read by the worker and the burner's cancel callback, hence
        /// volatile.
        /// </summary>
        private volatile bool cancelAction;

        protected override void buttonExCancel_Click(object sender, EventArgs e)
        {
            cancelAction = true;
            // While the worker runs the dialog stays open; the worker ends it at its next cancel
            // check.
            if (null == thd || !thd.IsAlive)
                base.buttonExCancel_Click(sender, e);
        }
        #endregion

        #region confirmPassword then password

        /// <summary>
        /// Characters allowed in passwords. The static constructor sorts the array, because the
        /// filter uses BinarySearch, which requires sorted input.
        /// </summary>
        private static char[] _allowedChars = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789&\"#'{([-|_\\@)]=+}$%!:/;.,?<>".ToCharArray();

        static NepGenerateDiskForm()
        {
            Array.Sort(_allowedChars);
        }

        /// <summary>
        /// Forwards with the password box as sender, so the same filter cleans whichever box
        /// changed.
        /// </summary>
        private void _password_TextChanged(object sender, EventArgs e)
        {
            _confirmpwd_TextChanged(sender, e);
        }
        /// <summary>
        /// Removes disallowed characters by copying the allowed runs between them. For example
        /// "ab~c" appends "ab" at index 2, then "c" after the loop, giving "abc". Assigning Text
        /// raises this handler again on the cleaned text, which then sets the mismatch error, so
        /// the early return skips nothing.
        /// </summary>
        private void _confirmpwd_TextChanged(object sender, EventArgs e)
        {
            TextBox txt = (TextBox)sender;
            String text = txt.Text;
            if (null != text)
            {
                StringBuilder corrected = null;
                int nextBlockStart = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    char c = text[i];
                    int index = Array.BinarySearch<char>(_allowedChars, c);
                    if (0 > index)
                    {
                        if (null == corrected)
                            corrected = new StringBuilder(text.Length);
                        corrected.Append(text, nextBlockStart, i - nextBlockStart);
                        nextBlockStart = i + 1;
                    }
                }
                if (null != corrected)
                {
                    corrected.Append(text, nextBlockStart, text.Length - nextBlockStart);
                    int curpos = txt.SelectionStart;
                    txt.Text = corrected.ToString();
                    // Moves the caret back one place to account for the removed character.
                    txt.SelectionStart = curpos - 1;
                    return;
                }
            }
            // The mismatch error is always shown on the confirmation box, whichever box was
            // edited.
            if (!_password.Text.Equals(_confirmpwd.Text))
                errorProvider1.SetError(_confirmpwd, Localization.Messages.GetString("__dbinstall__g_label_badpassword__"));
            else
                errorProvider1.SetError(_confirmpwd, "");
        }
        #endregion

        private void NepGenerateDiskForm_Shown(object sender, EventArgs e)
        {
            // Guards against repeated Shown events, so the key thread is started and the burner is
            // created only once.
            if (null == m_burner)
            {
                m_thdInitServer.Start();

                m_burner = new ApiBurn(
                    label_SetErrorCode, ApiBurn_OnStart, ApiBurn_OnLoaded,
                    ApiBurn_OnCancel, ApiBurn_OnProgess,
                    ApiBurn_Finished);
            }
        }

        #region dispose
        /// <summary>
        /// Aborts and joins the key thread if it is still fetching, deletes the temp dump files
        /// while ignoring any failure, clears the crypto state and releases the burner.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_disposed = true;
                if (null != m_thdInitServer && m_thdInitServer.IsAlive)
                {
                    m_thdInitServer.Abort();
                    m_thdInitServer.Join();
                    m_thdInitServer = null;
                }
                try
                {
                    String src;
                    src = String.Format(@"{0}\{1}", System.IO.Path.GetTempPath(), @"srkey_d.msf");
                    if (System.IO.File.Exists(src))
                        System.IO.File.Delete(src);

                    src = String.Format(@"{0}\{1}", System.IO.Path.GetTempPath(), @"srkey_d.lsf");
                    if (System.IO.File.Exists(src))
                        System.IO.File.Delete(src);
                }
                catch (Exception)
                {
                }
                NepCrypto.FlushCrypto();
                if (null != m_burner)
                {
                    m_burner.Dispose();
                    m_burner = null;
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Designer layout; the TextChanged handlers added here run before the ones added in the
        /// constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.panelContainer = new System.Windows.Forms.Panel();
            this.labelProgress = new System.Windows.Forms.Label();
            this.checkBoxFlush = new System.Windows.Forms.CheckBox();
            this.checkBoxEject = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.labelConfirm = new System.Windows.Forms.Label();
            this.labelPassword = new System.Windows.Forms.Label();
            this._confirmpwd = new DalsaVio._Controls.TextBoxLayout();
            this._password = new DalsaVio._Controls.TextBoxLayout();
            this._cdName = new System.Windows.Forms.TextBox();
            this.labelSize = new System.Windows.Forms.Label();
            this.labelMediaName = new System.Windows.Forms.Label();
            this._maxSize = new System.Windows.Forms.Label();
            this.comboBoxMedia = new System.Windows.Forms.ComboBox();
            this.labelMediaInfo = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.panelContainer.SuspendLayout();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelContainer
            // 
            this.panelContainer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panelContainer.Controls.Add(this.labelProgress);
            this.panelContainer.Controls.Add(this.checkBoxFlush);
            this.panelContainer.Controls.Add(this.checkBoxEject);
            this.panelContainer.Controls.Add(this.groupBox2);
            this.panelContainer.Controls.Add(this._cdName);
            this.panelContainer.Controls.Add(this.labelSize);
            this.panelContainer.Controls.Add(this.labelMediaName);
            this.panelContainer.Controls.Add(this._maxSize);
            this.panelContainer.Controls.Add(this.comboBoxMedia);
            this.panelContainer.Controls.Add(this.labelMediaInfo);
            this.panelContainer.Controls.Add(this.progressBar1);
            this.panelContainer.Location = new System.Drawing.Point(3, 23);
            this.panelContainer.Name = "panelContainer";
            this.panelContainer.Size = new System.Drawing.Size(371, 225);
            this.panelContainer.TabIndex = 0;
            // 
            // labelProgress
            // 
            this.labelProgress.AutoSize = true;
            this.labelProgress.Location = new System.Drawing.Point(9, 194);
            this.labelProgress.Name = "labelProgress";
            this.labelProgress.Size = new System.Drawing.Size(0, 13);
            this.labelProgress.TabIndex = 15;
            // 
            // checkBoxFlush
            // 
            this.checkBoxFlush.AutoSize = true;
            this.checkBoxFlush.Location = new System.Drawing.Point(115, 112);
            this.checkBoxFlush.Name = "checkBoxFlush";
            this.checkBoxFlush.Size = new System.Drawing.Size(15, 14);
            this.checkBoxFlush.TabIndex = 4;
            this.checkBoxFlush.UseVisualStyleBackColor = true;
            // 
            // checkBoxEject
            // 
            this.checkBoxEject.AutoSize = true;
            this.checkBoxEject.Checked = true;
            this.checkBoxEject.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxEject.Location = new System.Drawing.Point(115, 89);
            this.checkBoxEject.Name = "checkBoxEject";
            this.checkBoxEject.Size = new System.Drawing.Size(15, 14);
            this.checkBoxEject.TabIndex = 3;
            this.checkBoxEject.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.labelConfirm);
            this.groupBox2.Controls.Add(this.labelPassword);
            this.groupBox2.Controls.Add(this._confirmpwd);
            this.groupBox2.Controls.Add(this._password);
            this.groupBox2.Location = new System.Drawing.Point(3, 128);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(365, 72);
            this.groupBox2.TabIndex = 14;
            this.groupBox2.TabStop = false;
            // 
            // labelConfirm
            // 
            this.labelConfirm.AutoSize = true;
            this.labelConfirm.Location = new System.Drawing.Point(22, 45);
            this.labelConfirm.Name = "labelConfirm";
            this.labelConfirm.Size = new System.Drawing.Size(0, 13);
            this.labelConfirm.TabIndex = 2;
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(22, 20);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(0, 13);
            this.labelPassword.TabIndex = 0;
            // 
            // _confirmpwd
            // 
            this._confirmpwd.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._confirmpwd.Location = new System.Drawing.Point(112, 45);
            this._confirmpwd.Name = "_confirmpwd";
            this._confirmpwd.PasswordChar = 'S';
            this._confirmpwd.Size = new System.Drawing.Size(190, 20);
            this._confirmpwd.TabIndex = 1;
            this._confirmpwd.TextChanged += new System.EventHandler(this._confirmpwd_TextChanged);
            // 
            // _password
            // 
            this._password.Font = new System.Drawing.Font("Wingdings", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this._password.Location = new System.Drawing.Point(112, 20);
            this._password.Name = "_password";
            this._password.PasswordChar = 'S';
            this._password.Size = new System.Drawing.Size(190, 20);
            this._password.TabIndex = 0;
            this._password.TextChanged += new System.EventHandler(this._password_TextChanged);
            // 
            // _cdName
            // 
            this._cdName.Location = new System.Drawing.Point(115, 63);
            this._cdName.Name = "_cdName";
            this._cdName.Size = new System.Drawing.Size(190, 20);
            this._cdName.TabIndex = 2;
            // 
            // labelSize
            // 
            this.labelSize.AutoSize = true;
            this.labelSize.Location = new System.Drawing.Point(25, 43);
            this.labelSize.Name = "labelSize";
            this.labelSize.Size = new System.Drawing.Size(0, 13);
            this.labelSize.TabIndex = 4;
            // 
            // labelMediaName
            // 
            this.labelMediaName.AutoSize = true;
            this.labelMediaName.Location = new System.Drawing.Point(25, 66);
            this.labelMediaName.Name = "labelMediaName";
            this.labelMediaName.Size = new System.Drawing.Size(0, 13);
            this.labelMediaName.TabIndex = 0;
            // 
            // _maxSize
            // 
            this._maxSize.AutoSize = true;
            this._maxSize.Location = new System.Drawing.Point(112, 43);
            this._maxSize.Name = "_maxSize";
            this._maxSize.Size = new System.Drawing.Size(0, 13);
            this._maxSize.TabIndex = 1;
            // 
            // comboBoxMedia
            // 
            this.comboBoxMedia.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxMedia.FormattingEnabled = true;
            this.comboBoxMedia.Location = new System.Drawing.Point(115, 12);
            this.comboBoxMedia.Name = "comboBoxMedia";
            this.comboBoxMedia.Size = new System.Drawing.Size(236, 21);
            this.comboBoxMedia.TabIndex = 0;
            this.comboBoxMedia.SelectedIndexChanged += new System.EventHandler(this.comboBoxMedia_SelectedIndexChanged);
            // 
            // labelMediaInfo
            // 
            this.labelMediaInfo.AutoSize = true;
            this.labelMediaInfo.Location = new System.Drawing.Point(25, 15);
            this.labelMediaInfo.Name = "labelMediaInfo";
            this.labelMediaInfo.Size = new System.Drawing.Size(0, 13);
            this.labelMediaInfo.TabIndex = 2;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(3, 211);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(365, 10);
            this.progressBar1.TabIndex = 13;
            // 
            // errorProvider1
            // 
            this.errorProvider1.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider1.ContainerControl = this;
            // 
            // NepGenerateDiskForm
            // 
            this.ClientSize = new System.Drawing.Size(377, 275);
            this.GroupBoxControl = this.panelContainer;
            this.ImageIndex = 240;
            this.Name = "NepGenerateDiskForm";
            this.Shown += new System.EventHandler(this.NepGenerateDiskForm_Shown);
            this.panelContainer.ResumeLayout(false);
            this.panelContainer.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelContainer;
        private System.Windows.Forms.ProgressBar progressBar1;
        private DalsaVio._Controls.TextBoxLayout _password;
        private DalsaVio._Controls.TextBoxLayout _confirmpwd;
        private System.Windows.Forms.Label labelConfirm;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.TextBox _cdName;
        /// <summary>
        /// Tag holds the media capacity in bytes that buttonOK_BeforeChanged checks.
        /// </summary>
        private System.Windows.Forms.Label _maxSize;
        private System.Windows.Forms.ComboBox comboBoxMedia;
        private System.Windows.Forms.Label labelMediaName;
        private System.Windows.Forms.Label labelMediaInfo;
        private System.Windows.Forms.Label labelSize;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkBoxFlush;
        private System.Windows.Forms.CheckBox checkBoxEject;
        private System.Windows.Forms.Label labelProgress;
    }
}
