/*
 * Shows a modal dialog where a console user, after re-entering the console certificate password,
 * browses hosts, their disks and each disk's backups from the database, and reads three recovery
 * passwords for a selected backup. ShowDialog checks the password and then starts a background
 * thread that fetches the database key. Setting Db_key raises a static event, and
 * DatabaseKeySetted then enables the controls and starts the host load. Tree expansion and
 * selection each start a ThreadRequestNepData worker on a new thread, which marshals its results
 * back to the controls through Invoke. treeView1.Tag holds the node being expanded so workers know
 * where to add children, and the static fields are shared by the form and all workers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Plugins;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio._Controls;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;

namespace DalsaVio.VelraBex.Nep
{
    /// <summary>
    /// Dialog form that owns the tree, the three password boxes and one worker thread per request
    /// kind. Its static state is shared with every ThreadRequestNepData instance.
    /// </summary>
    public class NepBackupInformation : SkyForm
    {
        /// <summary>
        /// Data for one tree element: database id, name, owning host, element kind and, for
        /// backups, the sequence flag, sequence number and encrypted key. An instance is stored in
        /// TreeNode.Tag and handed to a worker when that node is expanded or selected.
        /// </summary>
        internal class NepInfo
        {
            /// <summary>
            /// Node kind assigned by the worker when it creates nodes. treeView1_AfterExpand and
            /// treeView1_AfterSelect branch on it to choose which request to start.
            /// </summary>
            public enum ElementType
            {
                Host = 0,
                Disk = 1,
                Backup = 2
            }

            private long? _id;
            private long? _hostId;
            private string _hostName;
            private string _name;
            private Control _control;

            private ElementType _elemType;
            private bool? _isSeqPwd;
            private int? _seqNumber;
            private byte[] _key;

            /// <summary>
            /// The getter substitutes -1 for an unset id, so it never returns null, even when the
            /// database column could not be read as a long.
            /// </summary>
            public long? Id
            {
                get { return _id ?? -1; }
                set { _id = value; }
            }

            public long? HostId
            {
                get { return _hostId; }
                set { _hostId = value; }
            }

            public string HostName
            {
                get { return _hostName; }
                set { _hostName = value; }
            }

            public string Name
            {
                get { return _name; }
                set { _name = value; }
            }

            public Control Control
            {
                get { return _control; }
                set { _control = value; }
            }

            public ElementType ElemType
            {
                get { return _elemType; }
                set { _elemType = value; }
            }

            /// <summary>
            /// An unset flag reads as false, so GetPassword can read .Value without a null test.
            /// </summary>
            public bool? IsSeqPwd
            {
                get { return _isSeqPwd ?? false; }
                set { _isSeqPwd = value; }
            }

            /// <summary>
            /// An unset number reads as -1. In GetPassword's unchecked uint cast that becomes
            /// 4294967295, and -1 + 1 becomes 0.
            /// </summary>
            public int? SeqNumber
            {
                get { return _seqNumber ?? -1; }
                set { _seqNumber = value; }
            }
            /// <summary>
            /// Backup key exactly as read from the row. GetPassword decrypts it with the database
            /// key before using it.
            /// </summary>
            public byte[] Key
            {
                get { return _key; }
                set { _key = value; }
            }
        }

        /// <summary>
        /// Worker for one request: the constructor runs on the UI thread, and one public method
        /// runs on a new thread. Rows collect in _niList, and UI-thread methods then turn them into
        /// tree nodes or password text.
        /// </summary>
        internal class ThreadRequestNepData : ThreadMonitorKeyDB
        {
            private ListViewEx _plv;
            private PropertyGridView _pgv;
            private ProgressBar _pgb;
            private ICollection<string> _serverList;
            private TreeView _tv;
            private TextBox _tbPwd1;
            private TextBox _tbPwd2;
            private TextBox _tbPwd3;

            private NepInfo _ni = null;
            private List<NepInfo> _niList = null;
            /// <summary>
            /// Snapshot of the static search counter taken at construction. FillHostTreeView
            /// compares it with the current count: typing "a" makes the count 1 and thread A keeps
            /// 1; typing "ab" makes it 2, so when A finishes, 1 != 2 and its hosts are dropped.
            /// </summary>
            private int _hostsRequest = _hostsRequestCount;

            /// <summary>
            /// Chooses the target control by its runtime type, so at most one of _pgv, _plv and _tv
            /// is set. A list view is emptied at once.
            /// </summary>
            public ThreadRequestNepData(NepInfo ni)
            {
                _ni = ni;
                _niList = new List<NepInfo>();

                if (ni.Control == null)
                    return;

                if (ni.Control is PropertyGridView)
                {
                    _pgv = ni.Control as PropertyGridView;
                    return;
                }

                if (ni.Control is ListViewEx)
                {
                    _plv = ni.Control as ListViewEx;
                    _plv.BeginInit();
                    _plv.Lines.Clear();
                    _plv.EndRefresh();
                    return;
                }

                if (ni.Control is TreeView)
                {
                    _tv = ni.Control as TreeView;
                    return;
                }
            }

            /// <summary>
            /// ctor for hostname and password requests
            /// </summary>
            public ThreadRequestNepData(NepInfo ni, TextBox tb1, TextBox tb2, TextBox tb3)
                : this(ni)
            {
                // Password requests pass a TextBox as Control, which matches none of the type
                // checks in the chained constructor. Only these three boxes are stored as targets.
                _tbPwd1 = tb1;
                _tbPwd2 = tb2;
                _tbPwd3 = tb3;
            }

            /// <summary>
            /// ctor for server key request
            /// </summary>
            public ThreadRequestNepData(ProgressBar pgb, ICollection<string> serverList)
            {
                // Server-key constructor: _ni stays null, so GetServerKey is the method meant to
                // run on this instance.
                _pgb = pgb;
                _serverList = serverList;
                _niList = new List<NepInfo>();
            }

            /// <summary>
            /// Runs sk_nep_info with the host name, an id passed as session id and the query kind.
            /// It returns null when there is no table or no row, so callers test only for null and
            /// can read Tables[0].Rows[0] directly.
            /// </summary>
            private DataSet ExecuteNepStoredProcedure(string queryType, string hostname, long? sessionId)
            {
                DataSet ds = new DataSet();

                Connection.ExecuteStoredProcedure(ds, "sk_nep_info",
                    new SqlParameter("hostname", hostname),
                    new SqlParameter("sessionid", sessionId),
                    new SqlParameter("queryid", queryType));

                if (ds == null || ds.Tables == null || ds.Tables.Count == 0 || ds.Tables[0].Rows == null || ds.Tables[0].Rows.Count == 0)
                    return null;

                return ds;
            }


            #region Ask and display methods
            /// <summary>
            /// A non-empty search name asks GETHOST for matching hosts. Otherwise GETHOSTS asks for
            /// all hosts. The results become root nodes.
            /// </summary>
            public void GetHosts()
            {
                if (!string.IsNullOrEmpty(_ni.Name))
                    FillNepInfoList("GETHOST", _ni.Name);
                else
                    FillNepInfoList("GETHOSTS", string.Empty);

                FillHostTreeView();
            }

            /// <summary>
            /// Runs for an expanded host node, whose HostName the form sets to its own name before
            /// starting the thread.
            /// </summary>
            public void GetDisks()
            {
                if (_ni.Id == null || string.IsNullOrEmpty(_ni.HostName))
                    return;

                FillNepInfoList("GETDISK", _ni.HostName);
                AddDisksToNode();
            }

            /// <summary>
            /// Runs for an expanded disk node. The disk's id goes with its host name, so backups of
            /// that disk are returned.
            /// </summary>
            public void GetBackups()
            {
                if (_ni.Id == null || string.IsNullOrEmpty(_ni.HostName))
                    return;

                FillNepInfoList("GETBCKP", _ni.HostName);
                AddBackupsToNode();
            }

            /// <summary>
            /// Reads the backup's stored encrypted buffer through GETPWD and decrypts it and the
            /// backup key with Db_key. It derives 16-byte values for sequence numbers n and n+1,
            /// arranges the three strings by the sequence flag and writes them into the three
            /// boxes. Any exception is logged with a message box.
            /// </summary>
            public void GetPassword()
            {
                if (_ni.Id == null)
                    return;

                try
                {
                    using (DataSet ds = ExecuteNepStoredProcedure("GETPWD", string.Empty, _ni.Id))
                    {
                        if (ds == null)
                            return;

                        byte[] encryptedPwd = null;

                        encryptedPwd = ds.Tables[0].Rows[0][0] as byte[];

                        if (encryptedPwd != null)
                        {
                            // Both decryptions happen between InitCrypto and FlushCrypto with the
                            // database key. Controls are enabled only after Db_key is set, so this
                            // runs only once the key has been fetched.
                            NepCrypto.InitCrypto(Db_key);
                            byte[] clearBuffer = NepCrypto.DecryptBuffer(encryptedPwd);
                            byte[] backup_key = NepCrypto.DecryptBuffer(_ni.Key); // _ni.Key is encrypted with DB_Key
                            NepCrypto.FlushCrypto();

                            // construct the 3 password if seq_number
                            string pwdString = string.Empty;
                            string pwdStringPlus = string.Empty;
                            string pwdStringNext = string.Empty;
                            string pwdPlusGuid = string.Empty;
                            string pwdNextGuid = string.Empty;

                            // Derived from the backup key, the stored buffer and the current
                            // sequence number n. The next block uses n + 1.
                            byte[] tmpGuid = new byte[16];
                            WinRecovery.RandomSequenceGenerator(tmpGuid, backup_key, clearBuffer, (uint)_ni.SeqNumber);
                            pwdPlusGuid = DalsavioStringConverter.GetGUIDStrinFromByte(tmpGuid);

                            byte[] tmpGuidPlus = new byte[16];
                            WinRecovery.RandomSequenceGenerator(tmpGuidPlus, backup_key, clearBuffer, (uint)(_ni.SeqNumber + 1));
                            pwdNextGuid = DalsavioStringConverter.GetGUIDStrinFromByte(tmpGuidPlus);

                            // Sequential with n > 0: boxes get guid(n), guid(n+1), stored.
                            // Sequential with n <= 0, for example n = 0: guid(0), stored, guid(1).
                            // Not sequential: stored, guid(n), guid(n+1).
                            if (_ni.IsSeqPwd.Value)
                            {
                                pwdString = pwdPlusGuid;
                                if(_ni.SeqNumber > 0)
                                {
                                    pwdStringPlus = pwdNextGuid;
                                    pwdStringNext = DalsavioStringConverter.GetGUIDStrinFromByte(clearBuffer);
                                }
                                else
                                {
                                    pwdStringPlus = DalsavioStringConverter.GetGUIDStrinFromByte(clearBuffer);
                                    pwdStringNext = pwdNextGuid;
                                }

                            }
                            else
                            {
                                pwdString = DalsavioStringConverter.GetGUIDStrinFromByte(clearBuffer);
                                pwdStringPlus = pwdPlusGuid;
                                pwdStringNext =pwdNextGuid;
                            }

                            //remove curlyBracet for the three passwords
                            pwdString = ReplaceBracetsInPwd(pwdString);
                            pwdStringPlus = ReplaceBracetsInPwd(pwdStringPlus);
                            pwdStringNext = ReplaceBracetsInPwd(pwdStringNext);

                            DisplayPassword(_tbPwd1, pwdString);
                            DisplayPassword(_tbPwd2, pwdStringPlus);
                            DisplayPassword(_tbPwd3, pwdStringNext);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }

            /// <summary>
            /// Strips braces and hyphens, not only brackets. A string such as "{AB-CD}" becomes
            /// "ABCD".
            /// </summary>
            private string ReplaceBracetsInPwd(string pwdString)
            {
                pwdString = pwdString.Replace("{", "");
                pwdString = pwdString.Replace("}", "");
                pwdString = pwdString.Replace("-", "");
                return pwdString;
            }
    

            private delegate void DisplayPasswordDelegate(TextBox tb, string pwd);

            /// <summary>
            /// Re-enters itself on the box's UI thread through Invoke. A null or empty value clears
            /// the box, and any other value is shown in lower case.
            /// </summary>
            private void DisplayPassword(TextBox _tb, string pwd)
            {
                if (_tb.InvokeRequired)
                {
                    _tb.Invoke(new DisplayPasswordDelegate(DisplayPassword), _tb, pwd);
                    return;
                }

                _tb.Text = string.IsNullOrEmpty(pwd) ? string.Empty : pwd.ToLower();
                return;

            }

            // fill _niList with database requests
            private delegate void FillListViewCallBack(string queryType, string hostname);

            /// <summary>
            /// Refills _niList from one query. It invokes itself through _tv, so the database call
            /// also runs on the UI thread and _tv must be set, which means Control must be a
            /// TreeView. The list is cleared first, so any early return leaves it empty and the
            /// node builders add nothing.
            /// </summary>
            private void FillNepInfoList(string queryType, string hostname)
            {
                try
                {
                    if (_tv.InvokeRequired)
                    {
                        _tv.Invoke(new FillListViewCallBack(FillNepInfoList), queryType, hostname);
                        return;
                    }

                    _niList.Clear();

                    if (!HaveConnectivity() || _abortFillingOperation)
                        return;

                    // Host and disk requests are skipped when the expanded node's first child
                    // already has text, meaning children were loaded before. Only the empty
                    // placeholder child lets the query run. Host searches have the default Host
                    // kind and pass because the search handler resets Tag to null.
                    if (_ni.ElemType == NepInfo.ElementType.Host || _ni.ElemType == NepInfo.ElementType.Disk)
                    {
                        if (_tv.Tag != null && (_tv.Tag as TreeNode).Nodes.Count > 0 && !string.IsNullOrEmpty((_tv.Tag as TreeNode).Nodes[0].Text))
                            return;
                    }

                    // Backups are asked for the expanded disk, whose id is passed with its host name.
                    using (DataSet ds = ExecuteNepStoredProcedure(queryType, hostname, queryType == "GETBCKP" ? _ni.Id : 0))
                    {
                        if (ds == null)
                            return;

                        foreach (DataRow dr in ds.Tables[0].Rows)
                        {
                            if (_abortFillingOperation)
                                break;

                            NepInfo ni = new NepInfo();
                            // A value that is not a long becomes null here, which the Id getter
                            // reports as -1.
                            ni.Id = dr[0] as long?;
                            ni.Name = dr[1].ToString();

                            // Only backup rows carry the sequence flag, sequence number and key in
                            // columns 2 to 4.
                            if (queryType == "GETBCKP")
                            {
                                ni.IsSeqPwd = dr[2] as bool?;
                                ni.SeqNumber = dr[3] as int?;
                                ni.Key = dr[4] as byte[];
                            }

                            DateTime dt;
                            // Only disks get a HostId, in treeView1_AfterExpand, so this applies
                            // to backup rows. A name that parses as a date is taken as UTC and
                            // shown in local time in the console's time format.
                            if (_ni.HostId != null && DateTime.TryParse(ni.Name, out dt))
                            {
                                dt = DateUtils.DateTimeUtcToLocal(dt);
                                ni.Name = dt.ToString(_Types.ConsoleConfiguration.sTimeFormat);
                            }
                            _niList.Add(ni);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }

            // Fill tree view with disks
            private delegate void FillTreeViewCallBack();

            /// <summary>
            /// Replaces the children of the node in the tree's Tag, which is the expanded host,
            /// with one node per disk. Each new node gets an empty child so it shows an expand
            /// glyph and its expansion starts the backup request. An empty result keeps the old
            /// placeholder.
            /// </summary>
            private void AddDisksToNode()
            {
                if (_tv.InvokeRequired)
                {
                    _tv.Invoke(new FillTreeViewCallBack(AddDisksToNode));
                    return;
                }

                TreeNode tn = _tv.Tag as TreeNode;

                if (tn == null || _niList.Count == 0)
                    return;

                tn.Nodes.Clear();

                foreach (NepInfo ni in _niList)
                {
                    TreeNode tnNew = new TreeNode(ni.Name);
                    ni.ElemType = NepInfo.ElementType.Disk;
                    tnNew.Tag = ni;
                    tnNew.ForeColor = Colors.OK;
                    tnNew.Nodes.Add(string.Empty);
                    tn.Nodes.Add(tnNew);
                }
            }

            // Fill tree view with backups
            private delegate void FillBis();

            /// <summary>
            /// Backups become leaves with no placeholder, shown in bold. Their text is set after
            /// the node has been added.
            /// </summary>
            private void AddBackupsToNode()
            {
                if (_tv.InvokeRequired)
                {
                    _tv.Invoke(new FillBis(AddBackupsToNode));
                    return;
                }

                TreeNode tn = _tv.Tag as TreeNode;

                if (tn == null || _niList.Count == 0)
                    return;

                tn.Nodes.Clear();

                foreach (NepInfo ni in _niList)
                {
                    TreeNode tnNew = new TreeNode();
                    ni.ElemType = NepInfo.ElementType.Backup;
                    tnNew.Tag = ni;
                    tnNew.NodeFont = new Font(_tv.Font, FontStyle.Bold);

                    tn.Nodes.Add(tnNew);

                    tnNew.Text = ni.Name;
                }
            }

            /// <summary>
            /// Adds hosts as root nodes, each with an empty placeholder child that makes expansion
            /// start the disk request. Results from a search that has since been superseded are
            /// dropped.
            /// </summary>
            private void FillHostTreeView()
            {
                if (_tv.InvokeRequired)
                {
                    _tv.Invoke(new FillTreeViewCallBack(FillHostTreeView));
                    return;
                }

                if (_hostsRequest != _hostsRequestCount)
                    return;

                foreach (NepInfo ni in _niList)
                {
                    TreeNode tn = new TreeNode(ni.Name);
                    ni.ElemType = NepInfo.ElementType.Host;
                    tn.Tag = ni;
                    tn.Nodes.Add(string.Empty);
                    _tv.Nodes.Add(tn);
                }
            }
            #endregion

            #region Line and update progress bar
            private delegate void UpdateProgressBar(int progress);

            /// <summary>
            /// Adds one line carrying the given value and a read-only "Name" item to the list view.
            /// It needs _plv, which only a ListViewEx control sets.
            /// </summary>
            private void AddLine(object value)
            {
                try
                {
                    new ListViewLineEx(1, _plv.Lines, value).Items.Add(new ListViewItemEx("Name", eItemInfo.Read_Only, false));
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }

            /// <summary>
            /// Clears the key, waits 500 ms and asks for the key from the server list, reporting
            /// progress to the bar. The result is stored even when null. The setter raises its
            /// event only for a non-null key, so a failure logs an error and leaves the form
            /// disabled.
            /// </summary>
            public void GetServerKey()
            {
                try
                {
                    if (!HaveConnectivity())
                        return;

                    NepBackupInformation.Db_key = null;
                    Thread.Sleep(500);

                    byte[] db_key = NepCrypto.GetDBKey(_serverList, ProgressServerKey);

                    if (db_key == null)
                        Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("no servers available"), eMessageSeverity.error);

                    Db_key = db_key;
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }

            /// <summary>
            /// Re-enters itself on the progress bar's UI thread, then sets the bar's value.
            /// </summary>
            private void ProgressServerKey(int progress)
            {
                try
                {
                    if (_pgb.InvokeRequired)
                    {
                        _pgb.Invoke(new UpdateProgressBar(ProgressServerKey), progress);
                        return;
                    }

                    _pgb.Value = progress;
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }

            #endregion
        }

        /// <summary>
        /// One thread per request kind. Each is read only to check IsAlive when a new request of
        /// that kind starts.
        /// </summary>
        private Thread _threadRequestHosts = null;
        private Thread _threadRequestDisks = null;
        private Thread _threadRequestBackups = null;
        private Thread _threadRequestPassword = null;
        private Thread _threadRequestDbKey = null;

        /// <summary>
        /// Makes the first host load run once even if Db_key is set again.
        /// </summary>
        private bool _hostsInitialized = false;

        /// <summary>
        /// Static, so the key and its event are shared by every dialog instance and every worker.
        /// </summary>
        private static byte[] _db_key = null;
        internal static event EventHandler DatabaseKeySettedEventHandler;
        /// <summary>
        /// Read by FillNepInfoList before the query and before each row. Closing the form sets it.
        /// </summary>
        private static bool _abortFillingOperation = false;
        /// <summary>
        /// Raised on each search edit so that older host results are dropped.
        /// </summary>
        private static int _hostsRequestCount = 0;
        private static ICollection<string> _serverList = null;

        private System.ComponentModel.IContainer components = null;
        private Panel panelButtons;
        private GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private ButtonEx buttonExOk;
        private TextBox textBoxSearch;
        private Label labelSearch;
        private ProgressBar progressBar1;
        private ThemedTreeView treeView1;
        private TextBox textBoxPwd1;
        private Label labelMdpReco;
        private ButtonEx buttonEx1;
        private Panel bottomPanel;
        private Panel otherPwdPanel;
        private TextBox textBoxPwd3;
        private TextBox textBoxPwd2;
        private Label labelEncryptionInfo;
        private Panel panelEncryptionInfo;

        /// <summary>
        /// Starts true while the designer hides otherPwdPanel, so the initial
        /// showOtherPasswords(false) call does not return early and performs the collapse slide
        /// once.
        /// </summary>
        private bool otherPwdPanel_Visible = true;

        /// <summary>
        /// Setting a non-null key raises the static event with a null sender and null arguments.
        /// Setting null raises nothing.
        /// </summary>
        public static byte[] Db_key
        {
            get { return _db_key; }
            set
            {
                _db_key = value;

                if (_db_key != null)
                    if (DatabaseKeySettedEventHandler != null)
                        DatabaseKeySettedEventHandler(null, null);
            }
        }

        /// <summary>
        /// Stores the server list statically, subscribes to the key event and keeps the group box
        /// disabled until the key arrives.
        /// </summary>
        public NepBackupInformation(ICollection<string> list)
            : base()
        {
            _serverList = list;

            InitializeComponent();
            DalsavioLoadComponent();
            DatabaseKeySettedEventHandler += new EventHandler(DatabaseKeySetted);

            EnableControls(false);
        }
        /// <summary>
        /// Hides the base overload. The key thread starts only after the console password check,
        /// and a cancelled check returns Abort without showing the form.
        /// </summary>
        public new DialogResult ShowDialog(IWin32Window w)
        {
            if (CheckConsolePassword() != DialogResult.OK)
                return DialogResult.Abort;

            try
            {
                ThreadRequestNepData thread = new ThreadRequestNepData(progressBar1, _serverList);
                _threadRequestDbKey = new Thread(new ThreadStart(thread.GetServerKey));
                _threadRequestDbKey.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
            }

            return base.ShowDialog(w);
        }

        /// <summary>
        /// Shows the password dialog until the entry matches the certificate key password or the
        /// user cancels. Each mismatch logs an error and shows it again. Only an OK result lets
        /// ShowDialog continue.
        /// </summary>
        private DialogResult CheckConsolePassword()
        {
            using (EnterPasswordDialog dlg = new EnterPasswordDialog(Shared.generic_notification_question, Messages.GetString("password for console certificate")))
            {
                DialogResult ret = DialogResult.None;

                while (ret != DialogResult.OK)
                {
                    ret = dlg.ShowDialog(this);

                    if (ret == DialogResult.Cancel)
                        return DialogResult.Abort;
                    else if (dlg.Password.Equals(Core.Instance.Configuration.CertificateConfiguration.PrivateKey.PasswordString))
                        break;

                    Logger.Instance.LogUserMessage(DalsaVio._Localization.Messages.GetString("__message_error_bad_password__"), eMessageSeverity.error);
                    ret = DialogResult.None;
                }
                return ret;
            }
        }
        private void EnableControls(bool value)
        {
            groupBox1.Enabled = value;
        }

        /// <summary>
        /// Re-enters itself on the form's thread. The first non-null key enables the controls,
        /// swaps the progress bar for the toggle button and loads all hosts, since the request
        /// carries no name.
        /// </summary>
        private void DatabaseKeySetted(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                Invoke(new EventHandler(DatabaseKeySetted), sender, e);
                return;
            }

            if (_db_key == null || _hostsInitialized)
                return;

            EnableControls(true);
            progressBar1.Visible = false;
            buttonEx1.Visible = true;
            try
            {
                _abortFillingOperation = _threadRequestHosts != null && _threadRequestHosts.IsAlive;
                ThreadRequestNepData thread = new ThreadRequestNepData(new NepInfo() { Control = treeView1 });
                _threadRequestHosts = new Thread(new ThreadStart(thread.GetHosts));
                _abortFillingOperation = false;
                _threadRequestHosts.Start();
                _hostsInitialized = true;
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
            }
        }

        /// <summary>
        /// Init form components
        /// </summary>
        private void DalsavioLoadComponent()
        {
            buttonExOk.Text = DalsaVio._Localization.Messages.GetString("__g_button_ok__");
            groupBox1.Label = DalsaVio._Localization.Messages.GetString("__g_groupbox_backup_infos__");
            labelMdpReco.Text = DalsaVio._Localization.Messages.GetString("__nep_recovery_pwd__");
            labelEncryptionInfo.Text = DalsaVio._Localization.Messages.GetString("__g_groupbox_encryption_info__");
            labelSearch.Text = DalsaVio._Localization.Messages.GetString("__g_label_search_hostname_");

            showOtherPasswords(false);
        }

        /// <summary>
        /// Valid backup selection
        /// </summary>
        protected virtual void buttonExOk_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Clears the tree, its Tag and the passwords, bumps the counter so older host threads drop
        /// their results, then starts a filtered host request.
        /// </summary>
        private void textBoxSearch_TextChanged(object sender, EventArgs e)
        {
            treeView1.Nodes.Clear();
            treeView1.Tag = null;

            textBoxPwd1.Clear();
            textBoxPwd2.Clear();
            textBoxPwd3.Clear();

            try
            {
                _abortFillingOperation = _threadRequestHosts != null && _threadRequestHosts.IsAlive;
                _hostsRequestCount++;
                ThreadRequestNepData thread = new ThreadRequestNepData(new NepInfo() { Name = textBoxSearch.Text, Control = treeView1 });
                _threadRequestHosts = new Thread(new ThreadStart(thread.GetHosts));
                _abortFillingOperation = false;
                _threadRequestHosts.Start();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
            }
        }

        /// <summary>
        /// Re-expanding the node already held in Tag is ignored. Tag is set before the worker
        /// starts because the worker reads _tv.Tag to find the node whose children it replaces.
        /// </summary>
        private void treeView1_AfterExpand(object sender, TreeViewEventArgs e)
        {
            if (treeView1.Tag != null && e.Node.Equals(treeView1.Tag))
                return;

            treeView1.Tag = e.Node;

            textBoxPwd1.Text = string.Empty;
            textBoxPwd2.Text = string.Empty;
            textBoxPwd3.Text = string.Empty;

            NepInfo ni = e.Node.Tag as NepInfo;

            if (ni == null)
                return;

            if (ni.ElemType == NepInfo.ElementType.Disk)
            {
                try
                {
                    // A disk needs its parent host's id and name. The host id also makes
                    // FillNepInfoList reformat the returned backup names as local dates.
                    NepInfo niParent = e.Node.Parent.Tag as NepInfo;

                    if (niParent != null)
                    {
                        ni.HostId = niParent.Id;
                        ni.HostName = niParent.Name;
                        ni.Control = treeView1;

                        _abortFillingOperation = _threadRequestBackups != null && _threadRequestBackups.IsAlive;
                        ThreadRequestNepData thread = new ThreadRequestNepData(ni);
                        _threadRequestBackups = new Thread(new ThreadStart(thread.GetBackups));
                        _abortFillingOperation = false;
                        _threadRequestBackups.Start();
                    }
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }
            else if (ni.ElemType == NepInfo.ElementType.Host)
            {
                try
                {
                    ni.HostName = ni.Name;
                    ni.Control = treeView1;
                    _abortFillingOperation = _threadRequestDisks != null && _threadRequestDisks.IsAlive;
                    ThreadRequestNepData thread = new ThreadRequestNepData(ni);
                    _threadRequestDisks = new Thread(new ThreadStart(thread.GetDisks));
                    _abortFillingOperation = false;
                    _threadRequestDisks.Start();
                }
                catch (Exception ex)
                {
                    Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
                }
            }
        }

        /// <summary>
        /// Clears the passwords on every selection. Only a backup node, other than the one held in
        /// Tag, starts a password request.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            textBoxPwd1.Text = string.Empty;
            textBoxPwd2.Text = string.Empty;
            textBoxPwd3.Text = string.Empty;

            if (e.Node.Tag == null)
                return;

            if ((e.Node.Tag as NepInfo).ElemType == NepInfo.ElementType.Backup)
            {
                if (treeView1.Tag != null && e.Node.Equals(treeView1.Tag))
                    return;

                LaunchThreadedGetPassword(e.Node);
            }
        }

        /// <summary>
        /// Points the NepInfo at the first box and starts GetPassword with all three boxes as
        /// targets.
        /// </summary>
        private void LaunchThreadedGetPassword(TreeNode node)
        {
            if (node == null || node.Tag == null)
                return;

            try
            {

                NepInfo ni = node.Tag as NepInfo;
                ni.Control = textBoxPwd1;

                if (ni != null)
                {
                    _abortFillingOperation = _threadRequestPassword != null && _threadRequestPassword.IsAlive;
                    ThreadRequestNepData thread = new ThreadRequestNepData(ni, textBoxPwd1, textBoxPwd2, textBoxPwd3);
                    _threadRequestPassword = new Thread(new ThreadStart(thread.GetPassword));
                    _abortFillingOperation = false;
                    _threadRequestPassword.Start();
                }
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex, Logger.eLogMode.LogAndMsgBox, false);
            }
        }

        /// <summary>
        /// Selects all three boxes together. The designer wires this to textBoxPwd1 only.
        /// </summary>
        private void textBox_Enter(object sender, EventArgs e)
        {
            textBoxPwd1.SelectAll();
            textBoxPwd2.SelectAll();
            textBoxPwd3.SelectAll();
        }

        private void textBox_MouseDown(object sender, MouseEventArgs e)
        {
            textBoxPwd1.SelectAll();
            textBoxPwd2.SelectAll();
            textBoxPwd3.SelectAll();
        }

        /// <summary>
        /// Lets running fills stop adding rows once the dialog closes.
        /// </summary>
        private void NepBackupInformation_FormClosing(object sender, FormClosingEventArgs e)
        {
            _abortFillingOperation = true;
        }

        private void buttonEx1_Click(object sender, EventArgs e)
        {
            showOtherPasswords(!otherPwdPanel.Visible);
        }

        /// <summary>
        /// Toggles the extra password panel and moves the layout by its height. With the 54 px
        /// panel, collapsing moves bottomPanel down 54, shrinks it by 54 and grows
        /// panelEncryptionInfo by 54. Expanding negates the slide and reverses these changes.
        /// </summary>
        private void showOtherPasswords(bool yes)
        {
            if (otherPwdPanel_Visible == yes)
                return;

            otherPwdPanel_Visible = yes;

            this.SuspendLayout();

            otherPwdPanel.Visible = yes;

            buttonEx1.Image = yes ? Shared.generic_navigation_triangle_up : Shared.generic_navigation_triangle_down;

            int slide = otherPwdPanel.Height;
            if (yes)
                slide = -slide;

            bottomPanel.Top += slide;
            bottomPanel.Height -= slide;
            panelEncryptionInfo.Height += slide;

            this.ResumeLayout(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// buttonExOk is both AcceptButton and CancelButton with DialogResult Cancel, and its click
        /// handler sets OK. otherPwdPanel sits inside bottomPanel and starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelButtons = new System.Windows.Forms.Panel();
            this.buttonExOk = new DalsaVio._Controls.ButtonEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.panelEncryptionInfo = new System.Windows.Forms.Panel();
            this.labelEncryptionInfo = new System.Windows.Forms.Label();
            this.treeView1 = new DalsaVio._Controls.ThemedTreeView();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.buttonEx1 = new DalsaVio._Controls.ButtonEx();
            this.otherPwdPanel = new System.Windows.Forms.Panel();
            this.textBoxPwd3 = new System.Windows.Forms.TextBox();
            this.textBoxPwd2 = new System.Windows.Forms.TextBox();
            this.textBoxPwd1 = new System.Windows.Forms.TextBox();
            this.labelMdpReco = new System.Windows.Forms.Label();
            this.labelSearch = new System.Windows.Forms.Label();
            this.textBoxSearch = new System.Windows.Forms.TextBox();
            this.panelButtons.SuspendLayout();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.panelEncryptionInfo.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.otherPwdPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelButtons.Controls.Add(this.buttonExOk);
            this.panelButtons.Location = new System.Drawing.Point(18, 491);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.Size = new System.Drawing.Size(446, 25);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonExOk
            // 
            this.buttonExOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonExOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonExOk.Location = new System.Drawing.Point(371, 0);
            this.buttonExOk.Name = "buttonExOk";
            this.buttonExOk.Size = new System.Drawing.Size(75, 26);
            this.buttonExOk.TabIndex = 0;
            this.buttonExOk.Text = "OK";
            this.buttonExOk.UseVisualStyleBackColor = true;
            this.buttonExOk.Click += new System.EventHandler(this.buttonExOk_Click);
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(481, 488);
            this.groupBoxContainer1.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.panelEncryptionInfo);
            this.groupBox1.Controls.Add(this.bottomPanel);
            this.groupBox1.Controls.Add(this.labelSearch);
            this.groupBox1.Controls.Add(this.textBoxSearch);
            this.groupBox1.Image = DalsaVio._Resources.Shared.rights_read_only;
            this.groupBox1.Label = "##Manage Disk Encryption Information";
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(481, 488);
            this.groupBox1.TabIndex = 0;
            // 
            // panelEncryptionInfo
            // 
            this.panelEncryptionInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.panelEncryptionInfo.Controls.Add(this.labelEncryptionInfo);
            this.panelEncryptionInfo.Controls.Add(this.treeView1);
            this.panelEncryptionInfo.Location = new System.Drawing.Point(18, 62);
            this.panelEncryptionInfo.Name = "panelEncryptionInfo";
            this.panelEncryptionInfo.Size = new System.Drawing.Size(446, 280);
            this.panelEncryptionInfo.TabIndex = 29;
            // 
            // labelEncryptionInfo
            // 
            this.labelEncryptionInfo.AutoSize = true;
            this.labelEncryptionInfo.Location = new System.Drawing.Point(3, 0);
            this.labelEncryptionInfo.Name = "labelEncryptionInfo";
            this.labelEncryptionInfo.Size = new System.Drawing.Size(130, 15);
            this.labelEncryptionInfo.TabIndex = 1;
            this.labelEncryptionInfo.Text = "Encryption Information";
            // 
            // treeView1
            // 
            this.treeView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new System.Drawing.Point(0, 18);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(446, 262);
            this.treeView1.TabIndex = 0;
            this.treeView1.AfterExpand += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterExpand);
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // bottomPanel
            // 
            this.bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.bottomPanel.Controls.Add(this.progressBar1);
            this.bottomPanel.Controls.Add(this.buttonEx1);
            this.bottomPanel.Controls.Add(this.otherPwdPanel);
            this.bottomPanel.Controls.Add(this.textBoxPwd1);
            this.bottomPanel.Controls.Add(this.labelMdpReco);
            this.bottomPanel.Location = new System.Drawing.Point(18, 349);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(446, 137);
            this.bottomPanel.TabIndex = 28;
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.progressBar1.Location = new System.Drawing.Point(0, 2);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(446, 3);
            this.progressBar1.TabIndex = 14;
            this.progressBar1.Value = 100;
            // 
            // buttonEx1
            // 
            this.buttonEx1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonEx1.ImageKey = "(none)";
            this.buttonEx1.Location = new System.Drawing.Point(205, 117);
            this.buttonEx1.Name = "buttonEx1";
            this.buttonEx1.Size = new System.Drawing.Size(37, 15);
            this.buttonEx1.TabIndex = 0;
            this.buttonEx1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.buttonEx1.UseVisualStyleBackColor = true;
            this.buttonEx1.Visible = false;
            this.buttonEx1.Click += new System.EventHandler(this.buttonEx1_Click);
            // 
            // otherPwdPanel
            // 
            this.otherPwdPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.otherPwdPanel.Controls.Add(this.textBoxPwd3);
            this.otherPwdPanel.Controls.Add(this.textBoxPwd2);
            this.otherPwdPanel.Location = new System.Drawing.Point(0, 59);
            this.otherPwdPanel.Name = "otherPwdPanel";
            this.otherPwdPanel.Size = new System.Drawing.Size(446, 54);
            this.otherPwdPanel.TabIndex = 29;
            this.otherPwdPanel.Visible = false;
            // 
            // textBoxPwd3
            // 
            this.textBoxPwd3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPwd3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPwd3.Location = new System.Drawing.Point(0, 28);
            this.textBoxPwd3.Name = "textBoxPwd3";
            this.textBoxPwd3.ReadOnly = true;
            this.textBoxPwd3.Size = new System.Drawing.Size(446, 23);
            this.textBoxPwd3.TabIndex = 0;
            // 
            // textBoxPwd2
            // 
            this.textBoxPwd2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPwd2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPwd2.Location = new System.Drawing.Point(0, 0);
            this.textBoxPwd2.Name = "textBoxPwd2";
            this.textBoxPwd2.ReadOnly = true;
            this.textBoxPwd2.Size = new System.Drawing.Size(446, 23);
            this.textBoxPwd2.TabIndex = 2;
            // 
            // textBoxPwd1
            // 
            this.textBoxPwd1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPwd1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxPwd1.Location = new System.Drawing.Point(0, 31);
            this.textBoxPwd1.Name = "textBoxPwd1";
            this.textBoxPwd1.ReadOnly = true;
            this.textBoxPwd1.Size = new System.Drawing.Size(446, 23);
            this.textBoxPwd1.TabIndex = 2;
            this.textBoxPwd1.Enter += new System.EventHandler(this.textBox_Enter);
            this.textBoxPwd1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MouseDown);
            // 
            // labelMdpReco
            // 
            this.labelMdpReco.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.labelMdpReco.Location = new System.Drawing.Point(0, 7);
            this.labelMdpReco.Name = "labelMdpReco";
            this.labelMdpReco.Size = new System.Drawing.Size(446, 23);
            this.labelMdpReco.TabIndex = 1;
            this.labelMdpReco.Text = "Recovery password";
            this.labelMdpReco.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // labelSearch
            // 
            this.labelSearch.Location = new System.Drawing.Point(18, 31);
            this.labelSearch.Name = "labelSearch";
            this.labelSearch.Size = new System.Drawing.Size(162, 23);
            this.labelSearch.TabIndex = 1;
            this.labelSearch.Text = "Search by hostname";
            this.labelSearch.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBoxSearch.Location = new System.Drawing.Point(188, 33);
            this.textBoxSearch.MaxLength = 128;
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Size = new System.Drawing.Size(276, 23);
            this.textBoxSearch.TabIndex = 2;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBoxSearch_TextChanged);
            // 
            // NepBackupInformation
            // 
            this.AcceptButton = this.buttonExOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.CancelButton = this.buttonExOk;
            this.ClientSize = new System.Drawing.Size(483, 528);
            this.Controls.Add(this.groupBoxContainer1);
            this.Controls.Add(this.panelButtons);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NepBackupInformation";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NepBackupInformation_FormClosing);
            this.panelButtons.ResumeLayout(false);
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelEncryptionInfo.ResumeLayout(false);
            this.panelEncryptionInfo.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.otherPwdPanel.ResumeLayout(false);
            this.otherPwdPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
