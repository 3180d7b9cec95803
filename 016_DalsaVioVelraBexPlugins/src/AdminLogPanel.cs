/*
 * Shows administrator log entries in a paged list with an optional text filter, and shows the
 * recorded change details of the clicked entry. A ThreadRequestLog worker fills the shared
 * _AdminLogs collection and calls back into FillAdminLog and LoadComboPage, which build the
 * current page and the page selector. Clicking an entry passes it to ThreadRequestDiffData, whose
 * callback decompresses and deserializes the diff data. The result is shown as a tree of
 * categories, plus a detail list for the node selected in that tree. Paging state is split between
 * _no_page and comboBoxPages.Tag, and _logThread being null is what allows a new fetch. Export
 * writes the diffs of the selected entries to an XML file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Management;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Media.Imaging;
using System.Xml;
using DalsaVio._Controls;
using static DalsaVio._Controls.Drawing;
using DalsaVio._Localization;
using DalsaVio._Resources;
using DalsaVio._Utils;
using DalsaVio.VelraBex.PluginsInterface;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;
using DalsaVio.VelraBex.Plugins.SkyDiffPlugin;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.CommonConfiguration.Enums;
using DalsaVio.VelraBex.Types.Monitoring.Logs;

namespace DalsaVio.VelraBex.Plugins
{
    /// <summary>
    /// User control hosting the log list, the diff tree and the detail list. The attribute keeps it
    /// out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class AdminLogPanel : DalsaVio._Controls.SkyUserControl
    {
        /// <summary>
        /// Worker running the log fetch. StartInfoThread starts a new one only while this is null,
        /// and FillAdminLog resets it to null in its finally block.
        /// </summary>
        private Thread _logThread;
        /// <summary>
        /// Shared with _adminThreadClass, which receives it at construction. FillAdminLog locks on
        /// this instance while reading it.
        /// </summary>
        private AdminlogCollection _AdminLogs;
        #region Filter
        /// <summary>
        /// Current search text. An empty string disables filtering in DisplayLog, FillAdminLog and
        /// NumberOfLineMatch.
        /// </summary>
        private String _filter = String.Empty;
        /// <summary>
        /// While true, every StartInfoThread call first resets the query period to the current
        /// calendar day. The options dialog sets it to false when any other time span is chosen.
        /// </summary>
        private bool _today = true;
        #endregion

        #region Class
        /// <summary>
        /// Fetch logic run by _logThread. It receives FillAdminLog and LoadComboPage as callbacks.
        /// </summary>
        private ThreadRequestLog _adminThreadClass;

        #endregion

        //options
        private RequestLogOption _options;
        //threads
        private ThreadRequestDiffData _diffDataThreadClass;
        //FilterManager
        private LogFilterManager _FilterManager;

        /// <summary>
        /// Zero-based index of the displayed page. Set from the page combo box and clamped into
        /// range by LoadComboPage.
        /// </summary>
        private int _no_page;

        /// <summary>
        /// LogId values of the selected entries. FillAdminLog uses them to reselect lines after a
        /// refill, but only when no filter is active.
        /// </summary>
        List<string> _adminLogIndexesSelected;
        #region Constructor
        /// <summary>
        /// The order matters: designer controls must exist before DalsavioInitialize creates the
        /// collections, and DalsavioLoadComponent immediately calls FillAdminLog, which needs those
        /// collections.
        /// </summary>
        public AdminLogPanel()
        {
            InitializeComponent();
            DalsavioInitialize();
            DalsavioLoadComponent();

            // These list events are wired here; KeyUp is wired in InitializeComponent.
            this.listViewEx1.KeyDown += listViewEx1_KeyDown;
            this.listViewEx1.ItemClick += listViewEx1_ItemClick;
            this.listViewEx1.EnterPressed += listViewEx1_EnterPressed;
            this.listViewEx1.SelectedIndexChanged += listViewEx1_SelectedIndexChanged;
        }

        /// <summary>
        /// Keeps _adminLogIndexesSelected in step with the list selection. The LogId of the current
        /// line is removed when the line is deselected and added otherwise. Changes made while the
        /// list reports a downward selection direction are ignored.
        /// </summary>
        void listViewEx1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Runs before the early returns, so Export is enabled or disabled on every selection
            // change.
            toolBarExButtonExport.Enabled = (listViewEx1.SelectedIndex != -1);

            if(listViewEx1._SelectionDirection == eUpDown.Down)
                return;

            try
            {
                if (listViewEx1.SelectedIndex == -1)
                    return;
                
                var log = listViewEx1.Lines[listViewEx1.SelectedIndex].Tag as AdminLog;
                if (log == null)
                    return;

                // A line that is the current index but not selected means the user just deselected
                // it. Any other case counts as a selection.
                if (listViewEx1.SelectedLines != null
                    && !listViewEx1.Lines[listViewEx1.SelectedIndex].Selected)
                {
                    if (_adminLogIndexesSelected.Contains(log.LogId))
                    {
                        _adminLogIndexesSelected.Remove(log.LogId);
                    }
                }
                else
                {
                    _adminLogIndexesSelected.Add(log.LogId);
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Maps numeric icon ids stored in diff items to image keys registered in the tree's image
        /// list. Several ids map to the same key. Only ConvertIconIdIfNeeded reads it.
        /// </summary>
        internal readonly Dictionary<int, string> conversionTable = new Dictionary<int, string> {
                {0, "generic_notification_disabled"},
                {1, "generic_notification_denied"},
                {2, "generic_notification_allowed"},
                {8, "generic_network_network"},
                {14, "generic_notification_level_low"},
                {16, "generic_notification_level_high"},
                {17, "generic_notification_level_critical"},
                {19, "generic_network_wifi_secured"},
                {31, "generic_notification_time"},
                {32, "rights_read_only"},
                {33, "generic_data_database"},
                {34, "generic_data_database_syslog"},
                {37, "generic_action_settings"},
                {59, "generic_network_ad_group"},
                {77, "policy_script_test"},
                {99, "policy_script_test"},
                {103, "generic_data_file"},
                {104, "policy_application_app_id"},
                {105, "generic_action_import"},
                {108, "generic_network_ad"},
                {109, "policy_settings_encryption_settings"},
                {110, "generic_action_refresh"},
                {119, "generic_action_system_settings"},
                {120, "policy_control_registry"},
                {134, "policy_script_test"},
                {138, "environment_server_settings"},
                {144, "generic_network_mail"},
                {145, "policy_application_trusted_rules"},
                {149, "environment_environment"},
                {154, "device_control"},
                {159, "generic_data_file_log"},
                {165, "policy_control_system_control"},
                {167, "environment_log_manager"},
                {177, "generic_network_wifi_secured"},
                {178, "generic_action_undo"},
                {179, "policy_application_extension"},
                {183, "generic_network_network_small"},
                {188, "policy_settings_security_policy"},
                {194, "policy_application_app_control"},
                {199, "environment_log_manager"},
                {203, "generic_notification_denied"},
                {209, "policy_script_action"},
                {211, "policy_settings_dynamic_settings"},
                {213, "policy_script_script"},
                {214, "policy_script_action"},
                {225, "generic_network_wifi_access_point"},
                {226, "policy_settings_encryption_policy"},
                {227, "policy_settings_encryption_settings"},
                {231, "policy_settings_dynamic_policy"},
                {241, "policy_settings_kernel"},
                {242, "generic_notification_level_advanced"},
                {255, "policy_application_app_identifiers"},
                {257, "generic_notification_disabled"} };
        /// <summary>
        /// Creates the collections, filter manager and fetch worker. Must run before anything calls
        /// FillAdminLog or StartInfoThread.
        /// </summary>
        void DalsavioInitialize()
        {
            this._AdminLogs = new AdminlogCollection();

            this.groupBox1.HeaderFont = Fonts.Big;
            this.textBoxSearch.Text = this._filter;

            _options = new RequestLogOption(0, 1000);

            _FilterManager = new LogFilterManager();
            _adminLogIndexesSelected = new List<string>();
            // The worker receives the same _AdminLogs and _options instances, so it fills the
            // collection that FillAdminLog later pages through.
            _adminThreadClass = new ThreadRequestLog(this, _AdminLogs, _options, FillAdminLog, LoadComboPage);
        }

        

        /// <summary>
        /// Stops a running fetch; after this, StartInfoThread can start a new one.
        /// </summary>
        public void Destroy()
        {
            if (_logThread != null)
            {
                _logThread.Abort();
                _logThread = null;
            }
        }

        /// <summary>
        /// Fills the list from whatever _AdminLogs holds, localizes every caption and shows the
        /// period label. It then loads the tree icons, empties the detail panes and positions the
        /// page combo box.
        /// </summary>
        void DalsavioLoadComponent()
        {
            FillAdminLog();
            this.toolBarExButtonRefresh.Text = Messages.GetString("__g_tbutton_refresh__");
            this.toolBarExButtonExport.Text = Messages.GetString("__g_tbutton_export__");
            this.toolBarExButtonOptions.Text = Messages.GetString("__g_tbutton_option__");
            this.listViewColumnExDate.Text = Messages.GetString("__g_column_date__");
            this.listViewColumnExUsername.Text = Messages.GetString("__g_column_username__");
            this.listViewColumnExAction.Text = Messages.GetString("__g_column_action__");
            this.listViewColumnExType.Text = Messages.GetString("__g_column_entity__");
            this.listViewColumnExObject.Text = Messages.GetString("__g_column_entity_name__");
            this.toolBarExButtonExpand.Text = Messages.GetString("__g_tbutton_expand__");
            this.toolBarExButtonCollapse.Text = Messages.GetString("__g_tbutton_collapse__");
            this.listViewColumnEx1.Text = Messages.GetString("__g_column_element__");
            this.listViewColumnEx2.Text = Messages.GetString("__g_column_oldvalue__");
            this.listViewColumnEx3.Text = Messages.GetString("__g_column_newvalue__");
            //Date
            UpdateDateInfo();
            // Must run before any tree is built so that the node ImageKey values can resolve to
            // images.
            SetImageList();
            
            this.ClearAll();

            // The combo box is a plain control laid over the disabled placeholder button. The
            // button bounds are recomputed first so the combo box takes its current left edge and
            // width.
            this.tbComboBoxPlaceHolder.Parent.UpdateButtonsBounds();
            this.comboBoxPages.Left = this.tbComboBoxPlaceHolder.Parent.Left + this.tbComboBoxPlaceHolder.Bounds.Left;
            this.comboBoxPages.Width = this.tbComboBoxPlaceHolder.Bounds.Width;
        }

        #endregion

        #region Filter Section
        /// <summary>
        /// Returns false for a null entry or one failing the filter. Otherwise it creates a
        /// five-item line whose items name AdminLog properties (date, user, action, type, object)
        /// and returns true. An exception while building the line is logged, and the entry still
        /// counts as shown.
        /// </summary>
        private bool DisplayLog(AdminLog log)
        {
            if (log == null) return false;
            try
            {
                // Case-insensitive substring match in the current culture. An entry passes if any
                // of the four fields contains the filter. For example, filter "adm" matches user
                // "Admin".
                if (!String.IsNullOrEmpty(this._filter)
                    && log.UserName.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) == -1
                    && log.ActionShow.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) == -1
                    && log.ObjectInfo.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) == -1
                    && log.TypeShow.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) == -1)
                    return false;

                ListViewLineEx line = new ListViewLineEx(5, this.listViewEx1.Lines, log);
                line.Items.Add(new ListViewItemEx("LogDate", eItemInfo.Property, false));
                line.Items.Add(new ListViewItemEx("UserName", eItemInfo.Property, false));
                line.Items.Add(new ListViewItemEx("ActionShow", eItemInfo.Property, false));
                line.Items.Add(new ListViewItemEx("TypeShow", eItemInfo.Property, false));
                line.Items.Add(new ListViewItemEx("ObjectInfo", eItemInfo.Property, false));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return true;
        }
        /// <summary>
        /// Rebuilds the visible page. It picks a start index in _AdminLogs, adds matching entries
        /// until AlertsPerPage lines are shown, refreshes the page selector from the total match
        /// count, and reselects remembered lines.
        /// </summary>
        private void FillAdminLog()
        {
            try
            {
                this.listViewEx1.BeginInit();
                this.listViewEx1.Lines.Clear();
                this.listViewEx1.SelectedLines.Clear();
                int count;
                lock (this._AdminLogs)
                {
                    int curLines = 0;
                    int start = 0;

                    // With a filter, pages of matches do not map to fixed index ranges. A page
                    // therefore continues after the last entry shown before, whose index
                    // comboBoxPages.Tag stores.
                    if (!String.IsNullOrEmpty(this._filter))
                    {
                        if (this._no_page == 0)
                        {
                            //Start from the beginning
                            start = 0;
                        }
                        else
                        {
                            // For example, with 50 per page, if page 0 filled up at index 120, Tag
                            // is 120 and the next page starts at 121 after the increment below.
                            start = (this.comboBoxPages.Tag != null) ? (int)this.comboBoxPages.Tag : 0;

                            //First inclusion
                            if (start == this._AdminLogs.Count)
                            {
                                start = this._no_page * Core.Instance.Configuration.AlertsPerPage;
                            }

                            //Dont redisplay the alert shown n-1
                            if (start != 0 && this._no_page > 0)
                                start++;
                        }
                    }
                    else
                    {
                        // Without a filter, pages are fixed slices. Page 3 at 50 per page starts
                        // at index 150.
                        start = (this._no_page) * Core.Instance.Configuration.AlertsPerPage;
                    }

                    for (int i = start; i < this._AdminLogs.Count; i++)
                    {
                        if (DisplayLog(this._AdminLogs[i]))
                        {
                            curLines++;

                            // The page is full: remember the index of its last entry for the next
                            // filtered page, then stop.
                            if (curLines == Core.Instance.Configuration.AlertsPerPage)
                            {
                                //Get last elem to get the next one when cascading thru pages
                                this.comboBoxPages.Tag = i;
                                break;
                            }
                        }
                        // Reaching the last entry without filling the page records Count as the
                        // end-of-data marker tested above. A page that fills exactly on the last
                        // entry stores that index through the break instead.
                        if (i + 1 == this._AdminLogs.Count)
                        { //save last one when the filter return no pages next to another page
                            this.comboBoxPages.Tag = this._AdminLogs.Count;
                        }
                    }
                }
                // Counts matches over the whole collection, not just this page, because the page
                // count depends on the total.
                count = this.NumberOfLineMatch();
                

                this.LoadComboPage(count);
                

                // Selection is restored only when unfiltered. Each remembered id is looked up on
                // the current page. If the only remembered id is not on this page, the detail
                // panes are emptied.
                if (this.listViewEx1.SelectedIndices != null
                    && String.IsNullOrEmpty(_filter))
                {
                    foreach(string logId in _adminLogIndexesSelected)
                    {
                        ListViewLineEx line = GetLineFromAdminLogId(logId);

                        if (line == null)
                        {
                            if (_adminLogIndexesSelected.Count == 1)
                                ClearAll();
                        }
                        else
                        {
                            listViewEx1.SelectedLines.Add(line);
                            line.Selected = true;
                        }
                    }
                }
                this.listViewEx1.EndInit();
            }
            catch (Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            finally
            {
                // Clearing the worker reference here lets the next Refresh or options change start
                // a fetch. This also happens when FillAdminLog is triggered by a filter or page
                // change.
                this._logThread = null;
            }
        }

        /// <summary>
        /// Linear search of the lines on the current page. Returns null when the entry is on
        /// another page or filtered out.
        /// </summary>
        ListViewLineEx GetLineFromAdminLogId(string id)
        {
            foreach (ListViewLineEx line in listViewEx1.Lines)
            {
                AdminLog log = line.Tag as AdminLog;
                if (log != null
                    && log.LogId == id)
                {
                    return line;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same four-field test as DisplayLog. For example, 230 entries of which 70
        /// contain the filter returns 70; an empty filter returns the full count of 230.
        /// </summary>
        private int NumberOfLineMatch()
        {
            int count = 0;
            if (string.IsNullOrEmpty(this._filter)) return this._AdminLogs.Count;

            foreach (AdminLog log in this._AdminLogs)
            {
                if (log.UserName.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) != -1
                    || log.ActionShow.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) != -1
                    || log.ObjectInfo.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) != -1
                    || log.TypeShow.IndexOf(this._filter, StringComparison.CurrentCultureIgnoreCase) != -1)
                    count++;
            }

            return count;
        }

        #endregion

        /// <summary>
        /// Does nothing while a fetch is running. In today mode the period is reset to run from
        /// midnight today to midnight tomorrow, and the date label is updated, before the worker
        /// starts.
        /// </summary>
        private void StartInfoThread()
        {
            if (this._logThread == null)
            {
                if (this._today)
                {
                    this._FilterManager.TimeSpan = ETimeSpan.Today;
                    this._FilterManager.StartPeriod.Time = DateTime.Today;
                    this._FilterManager.EndPeriod.Time = this._FilterManager.StartPeriod.Time.Add(new TimeSpan(1, 0, 0, 0));
                    this.UpdateDateInfo();
                }
                // The filter manager is assigned before Start so the worker reads the current
                // period. IsBackground means the thread does not keep the process alive on exit.
                this._logThread = new Thread(this._adminThreadClass.ThreadProc);
                this._adminThreadClass.FilterManager = this._FilterManager;
                this._logThread.Priority = ThreadPriority.Lowest;
                this._logThread.IsBackground = true;
                this._logThread.Name = "History console thread";
                this._logThread.Start();
            }
        }
        /// <summary>
        /// Only a true argument has an effect: it starts a fetch unless one is running. False
        /// leaves any running fetch alone.
        /// </summary>
        public void ActivateDesactivateThread(bool visible)
        {
            try
            {
                if (visible)
                {
                    this.StartInfoThread();
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        private void toolBarExButtonRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                this.StartInfoThread();
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Applies new search text. It clears the list's selected-index array and the detail panes,
        /// then returns to page 0. Moving the combo box from a later page to 0 fires its change
        /// handler, which refills the list. When it is already at 0 or empty, no event fires, so
        /// the list is refilled directly.
        /// </summary>
        private void textBox1_TextChanged(object sender, EventArgs e)
        {
            this._filter = this.textBoxSearch.Text;
            if (this.listViewEx1.SelectedIndices != null && this.listViewEx1.SelectedIndices.Length > 0)
            {
                // The array is zeroed and its first slot set to -1 to mark that nothing is
                // selected.
                Array.Clear(this.listViewEx1.SelectedIndices, 0, this.listViewEx1.SelectedIndices.Length);
                this.listViewEx1.SelectedIndices[0] = -1;
            }
            this.ClearAll();
            if (this.comboBoxPages.SelectedIndex > 0)
                this.comboBoxPages.SelectedIndex = 0;
            else
                this.FillAdminLog();

            // Focus is returned to the search box so typing can continue after the refill.
            textBoxSearch.Focus();
        }

        #region XML Section
        /// <summary>
        /// Expects a 4-byte Int32 holding the uncompressed length, followed by a GZip stream. It
        /// returns an array of exactly that length, and bytes the stream does not supply stay zero.
        /// For example, a prefix of 1200 yields a 1200-byte array. Any exception is logged and
        /// gives null.
        /// </summary>
        private Byte[] Decompress(Byte[] gzBuffer)
        {
            try
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    int msgLength = BitConverter.ToInt32(gzBuffer, 0);
                    // Only the payload after the length prefix goes into the stream. Position is
                    // reset to 0 before reading so the GZip reader starts at the first compressed
                    // byte.
                    ms.Write(gzBuffer, 4, gzBuffer.Length - 4);

                    byte[] buffer = new byte[msgLength];

                    ms.Position = 0;
                    using (GZipStream zip = new GZipStream(ms, CompressionMode.Decompress))
                    {
                        int offset = 0;
                        int read;
                        // Read may return fewer bytes than requested, so it loops until the buffer
                        // is full or the stream ends.
                        while (offset < buffer.Length && (read = zip.Read(buffer, offset, buffer.Length - offset)) > 0)
                            offset += read;
                        return buffer;
                    }

                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            return null;
        }

        /// <summary>
        /// Callback handed to ThreadRequestDiffData. Missing or undecodable data empties the tree;
        /// otherwise the decompressed bytes are passed on for display.
        /// </summary>
        private void DisplayTree(Byte[] diff_data)
        {
            if (diff_data == null)
            {
                this.treeView1.Nodes.Clear();
                return;
            }

            try
            {
                Byte[] tmp = this.Decompress(diff_data);

                if (tmp == null)
                {
                    this.treeView1.Nodes.Clear();
                    return;
                }

                // BuildTreeFromXml moves itself to the UI thread, so this method can be called
                // from a worker.
                this.BuildTreeFromXml(new MemoryStream(tmp));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }
        #endregion

        void listViewEx1_ItemClick(object sender, ListClickEventArgs e)
        {
            this.ItemClick(e.Line);
        }

        /// <summary>
        /// Shows the details of one list line. With several lines selected, the detail panes are
        /// emptied instead. Expand and collapse are enabled only when the action column shows one
        /// of the two update texts.
        /// </summary>
        void ItemClick(int lineIndex)
        {
            try
            {
                if (this.listViewEx1.SelectedLines.Count > 1)
                {
                    this.ClearAll();
                    return;
                }



                ListViewLineEx lvl = this.listViewEx1.Lines[lineIndex];
                if (lvl == null)
                    return;

                // Item index 2 is the ActionShow column, the third item added in DisplayLog.
                if (lvl.Items != null && lvl.Items.Count > 2 && lvl.Items[2] != null &&
                    (lvl.Items[2].ToString() == Messages.GetString("__enum_hist_update__")
                    || lvl.Items[2].ToString() == Messages.GetString("__role_update__")))
                {
                    this.toolBarExButtonExpand.Enabled = true;
                    this.toolBarExButtonCollapse.Enabled = true;
                    this.treeView1.BackColor = Colors.Window;
                    this.listViewEx2.BackColor = Colors.Window;
                }
                else
                {
                    this.ClearAll();
                }

                this.listViewEx2.BeginRefresh();
                this.listViewEx2.Lines.Clear();
                this.listViewEx2.EndInit();
                // Columns are removed so that treeView1_AfterSelect can rebuild them for the node
                // the user picks.
                this.ClearColumns();

                AdminLog log = lvl.Tag as AdminLog;
                if (log == null)
                {
                    return;
                }

                // A single click replaces any remembered multi-selection with this one entry.
                _adminLogIndexesSelected.Clear();
                _adminLogIndexesSelected.Add(log.LogId);

                List<AdminLog> logs = new List<AdminLog>() { log };

                // The request object gets DisplayTree as its result callback, and its display
                // procedure is invoked directly from this handler.
                this._diffDataThreadClass = new ThreadRequestDiffData(logs, this, DisplayTree);

                this._diffDataThreadClass.ThreadProcDisplayTree();
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Builds a new image list holding only the 16×16 bitmaps among the resources. Each is
        /// keyed by its resource name, which is what the node ImageKey values refer to.
        /// </summary>
        void SetImageList()
        {
            this.treeView1.ImageList = new ImageList();

            foreach (var keyvalue in Resources.GetResourcesOfType<BitmapImage>())
            {
                Bitmap img = Resources.GetBitmap(keyvalue.Key);
                if (img.Size.Height == 16 && img.Size.Width == 16)
                    this.treeView1.ImageList.Images.Add(keyvalue.Key, img);
            }
            
        }

        /// <summary>
        /// Numeric ids are translated through conversionTable, with unknown numbers mapped to
        /// "policy_script_test". Non-numeric ids pass through unchanged. For example, "105" gives
        /// "generic_action_import", "500" gives "policy_script_test", and "generic_data_file" stays
        /// as is.
        /// </summary>
        internal string ConvertIconIdIfNeeded(string id)
        {
            int numId = 0;
            if(int.TryParse(id, out numId))
            {
                string convertedStringId = "";
                if(conversionTable.TryGetValue(numId, out convertedStringId))
                {
                    return convertedStringId;
                }
                return "policy_script_test";
            }
            return id;
        }

        /// <summary>
        /// Delegate type used to re-post BuildTreeFromXml onto the UI thread.
        /// </summary>
        private delegate void BuildTreeFromXmlDelegate(Stream ms);
        private void BuildTreeFromXml(Stream ms)
        {
            // When called from a worker, the call is queued to the control's thread with the same
            // stream, and this invocation returns without doing anything else.
            if (base.InvokeRequired)
            {
                base.BeginInvoke(new BuildTreeFromXmlDelegate(this.BuildTreeFromXml), new object[] { ms });
                return;
            }
            ISkyDiffItem tmp;
            try
            {
                // A null result leaves the existing tree untouched. Otherwise the root item is
                // kept in treeView1.Tag, where the Alt+S save reads it.
                tmp = Core.Instance.DiffFactory.DeserializeDiffItem(ms);

                if (tmp == null) return;

                this.treeView1.Tag = tmp;
                this.treeView1.Nodes.Clear();
                this.treeView1.Refresh();
                this.listViewEx2.Lines.Clear();

                TreeNode parent = new TreeNode(Messages.GetString(tmp.Name));
                parent.Tag = tmp;
                // The root node uses one image for both its normal and selected states.
                parent.ImageKey = parent.SelectedImageKey = ConvertIconIdIfNeeded(tmp.IconId);

                this.BuildTree(parent, tmp.GetChildren());
                this.treeView1.Nodes.Add(parent);
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
                this.treeView1.Nodes.Clear();

            }
            finally
            {
                // Runs on success and failure alike. Focus ends on the log list, so keyboard
                // navigation continues there.
                this.treeView1.Select();
                this.listViewEx1.Select();
            }
        }
        /// <summary>
        /// Recursively mirrors the diff items as tree nodes, coloring them by action and bolding
        /// those with changed values. Only category items are attached to their parent node.
        /// Children of a non-category item are built under a node that is never attached, so only
        /// chains of categories from the root appear. The other items are listed in the detail view
        /// when their category is selected.
        /// </summary>
        private void BuildTree(TreeNode node, List<ISkyDiffItem> diffElements)
        {
            ISkyDiffItem diffElement;
            TreeNode lastNode;
            foreach (var dataElement in diffElements)
            {
                diffElement = dataElement;
                lastNode = new TreeNode(Messages.GetString(diffElement.Name, false));
                lastNode.Tag = diffElement;

                if (diffElement.Action == EActionType.Delete)
                    lastNode.ForeColor = Colors.AdminLog_Remove;
                else if (diffElement.Action == EActionType.Create)
                    lastNode.ForeColor = Colors.AdminLog_Add;
                else if (diffElement.Action == EActionType.RemoteDesktop)
                {
                    lastNode.BackColor = Colors.AdminLog_ScriptBg;
                    lastNode.ForeColor = Colors.AdminLog_ScriptFg;
                }

                if (diffElement.ContainsChangedValues)
                {
                    // Each bold node gets its own Font built from the tree's font.
                    lastNode.NodeFont = new Font(treeView1.Font, FontStyle.Bold);
                }

                lastNode.ImageKey = lastNode.SelectedImageKey = ConvertIconIdIfNeeded(diffElement.IconId);

                if (diffElement.IsCategory)
                    node.Nodes.Add(lastNode);

                this.BuildTree(lastNode, diffElement.GetChildren());
            }
        }

        /// <summary>
        /// Puts back the three designer columns (element, old value, new value) used for ordinary
        /// property rows.
        /// </summary>
        private void AddDefaultColumns()
        {
            this.listViewEx2.BeginInit();
            this.listViewEx2.Columns.Add(this.listViewColumnEx1);
            this.listViewEx2.Columns.Add(this.listViewColumnEx2);
            this.listViewEx2.Columns.Add(this.listViewColumnEx3);
            this.listViewEx2.EndRefresh();
        }

        /// <summary>
        /// Fills the detail list for the selected tree node. For created, deleted or moved items,
        /// each child with a non-null OldValue becomes a column and all their values form one row.
        /// For other actions, every non-category child becomes a three-column row.
        /// </summary>
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
            SkyDiffPlugin.SkyDiffItem tmp = this.treeView1.SelectedNode.Tag as SkyDiffPlugin.SkyDiffItem;

            this.listViewEx2.BeginRefresh();
            this.listViewEx2.Lines.Clear();
            this.listViewEx2.EndRefresh();

            this.ClearColumns();


            if (tmp.Action == EActionType.Delete
                || tmp.Action == EActionType.Create
                || tmp.Action == EActionType.Move)
            {
                // Columns are added in child order, skipping children without OldValue.
                // AddElementDetail skips the same children, so each cell lines up with its column.
                foreach (SkyDiffPlugin.SkyDiffItem oneDiifElement in tmp.GetChildren())
                {
                    if (oneDiifElement.OldValue == null)
                        continue;
                    ListViewColumnEx c = new ListViewColumnEx();
                    c.Width = 150;
                    c.Text = Messages.GetString(oneDiifElement.Name);
                    this.listViewEx2.Columns.Add(c);
                }
                // No child had a value, so the default three columns are shown instead.
                if (this.listViewEx2.Columns.Count == 0)
                {
                    this.AddDefaultColumns();
                }
                this.AddElementDetail(tmp.GetChildren());
            }
            else
            { 
                this.AddDefaultColumns();
                if (tmp != null)
                {
                    foreach (SkyDiffPlugin.SkyDiffItem oneDiifElement in tmp.GetChildren())
                    {
                        if (oneDiifElement.IsCategory)
                            continue;
    
                        this.AddLine(oneDiifElement.GetLocalizedItem());
                    }
                }
            }
        }

        /// <summary>
        /// Builds one row with a cell per child that has an OldValue, showing the localized value
        /// and the old icon. Children whose text must not be displayed have their OldValue replaced
        /// by a single space on the item itself before the cell is made.
        /// </summary>
        private void AddElementDetail(List<ISkyDiffItem> children)
        {
            try
            {
                listViewEx2.BeginInit();
                ListViewLineEx line = new ListViewLineEx(children.Count, this.listViewEx2.Lines, string.Empty);

                foreach (SkyDiffPlugin.SkyDiffItem child in children)
                {
                    if (child.OldValue == null)
                        continue;
                    if (!child.DisplayText)
                        child.OldValue = " ";

                    SkyDiffPlugin.SkyDiffItem localizedChild = child.GetLocalizedItem();
                    line.Items.Add(new ListViewItemEx(localizedChild.OldValue, child.OldIcon, eItemInfo.Text, false));
                }
                this.listViewEx2.EndRefresh();
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Removes all columns from the detail list; the next display rebuilds them.
        /// </summary>
        private void ClearColumns()
        {
            this.listViewEx2.BeginInit();
            this.listViewEx2.Columns.Clear();
            this.listViewEx2.EndRefresh();
        }

        /// <summary>
        /// Adds one row bound by property name to the item's TranslatedName, OldValue and NewValue.
        /// The translated name is written onto the item first so the first cell can read it. Hidden
        /// values are overwritten with a space on the item itself.
        /// </summary>
        private void AddLine(ISkyDiffItem diffElement)
        {
            this.listViewEx2.BeginInit();
            try
            {
                diffElement.TranslatedName = Messages.GetString(diffElement.Name);
                ListViewLineEx line = new ListViewLineEx(3, this.listViewEx2.Lines, diffElement);
                line.Items.Add(new ListViewItemEx("TranslatedName", eItemInfo.None, false));

                if (!diffElement.DisplayText)
                    diffElement.OldValue = diffElement.NewValue = " ";

                line.Items.Add(new ListViewItemEx("OldValue", diffElement.OldIcon, eItemInfo.None, false));
                line.Items.Add(new ListViewItemEx("NewValue", diffElement.NewIcon, eItemInfo.None, false));
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
            this.listViewEx2.EndRefresh();
        }

        private void toolBarExButtonCollapse_Click(object sender, EventArgs e)
        {
            this.treeView1.CollapseAll();
        }

        private void toolBarExButtonExpand_Click(object sender, EventArgs e)
        {
            this.treeView1.ExpandAll();
        }

        /// <summary>
        /// Enter behaves like a click on the current line.
        /// </summary>
        private void listViewEx1_EnterPressed(object sender, System.EventArgs e)
        {
            this.ItemClick(this.listViewEx1.SelectedIndex);
        }

        /// <summary>
        /// Exports the diffs of all selected lines to a chosen XML file. The lines' entries go to a
        /// fresh ThreadRequestDiffData with no display callback. The writing runs inside a wait
        /// dialog, and a Cancel result produces an information message.
        /// </summary>
        private void toolBarExButtonExport_Click(object sender, System.EventArgs e)
        {
            if (this.listViewEx1.SelectedLines.Count == 0)
            {
                return;
            }
            using (SaveFileDialog sfd = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog())
            {
                sfd.AddExtension = true;
                sfd.CheckPathExists = true;
                sfd.Filter = "(*.xml)|*.xml";
                List<AdminLog> admin_logs = new List<AdminLog>();

                if (sfd.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (ListViewLineEx l in this.listViewEx1.SelectedLines)
                    {
                        AdminLog lvl = l.Tag as AdminLog;
                        if (lvl == null)
                            continue;
                        admin_logs.Add(lvl);
                    }
                    this._diffDataThreadClass = new ThreadRequestDiffData(admin_logs, this, null);

                    DialogResult dr;
                    using (WaitDialogV2<String> wd = new WaitDialogV2<String>(Messages.GetString("__msg_getdiffdata__"),
                        this.ExportAllDiffData, sfd.FileName))
                    {
                        dr = wd.ShowWaitDialog(this);
                    }
                    if (dr == DialogResult.Cancel)
                    {
                        MessageBoxes.ShowInformationOK_NoTranslate(this, Messages.GetString("User Cancelled"));
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the compressed diff of each entry and writes an XML document. The ConsoleHistory
        /// root carries the query period, each entry becomes an Event with date, action, type, name
        /// and user attributes, and its decoded diff children are written beneath it. A null
        /// dictionary means no file is written.
        /// </summary>
        private void ExportAllDiffData(IWin32Window sender, String fileName)
        {
            try
            {
                //Diff log
                Dictionary<AdminLog, byte[]> Events = this._diffDataThreadClass.ThreadProcGetAllDiffData();

                if (Events == null)
                    return;

                // The file is written with the process's default text encoding and indented
                // output.
                using (XmlTextWriter xtw = new XmlTextWriter(fileName, Encoding.Default))
                {
                    xtw.WriteStartDocument();
                    xtw.Formatting = Formatting.Indented;

                    //root
                    xtw.WriteStartElement("ConsoleHistory");
                    xtw.WriteAttributeString("StartPeriod", this._FilterManager.StartPeriod.Time.ToString(_Types.ConsoleConfiguration.sTimeFormat));
                    xtw.WriteAttributeString("EndPeriod", this._FilterManager.EndPeriod.Time.ToString(_Types.ConsoleConfiguration.sTimeFormat));


                    foreach (var evt in Events)
                    {
                        xtw.WriteStartElement("Event");
                        xtw.WriteAttributeString("Date", evt.Key.LogDate);
                        xtw.WriteAttributeString("Action", evt.Key.ActionShow);
                        xtw.WriteAttributeString("Type", evt.Key.TypeShow);
                        xtw.WriteAttributeString("Name", evt.Key.ObjectInfo);
                        xtw.WriteAttributeString("User", evt.Key.UserName);

                        if (evt.Value != null)
                        {
                            // If Decompress returns null, the MemoryStream constructor throws, and
                            // the outer catch logs it and ends the export at that entry.
                            using (MemoryStream ms = new MemoryStream(this.Decompress(evt.Value)))
                            {
                                ISkyDiffItem root = Core.Instance.DiffFactory.DeserializeDiffItem(ms);
                                this.WriteSkDiffElement(xtw, root.GetChildren());
                            }
                        }

                        xtw.WriteEndElement();
                    }


                    xtw.WriteEndElement();


                    xtw.WriteEndDocument();
                    xtw.Flush();
                }
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Writes each diff item recursively, depth first. Created or deleted items become Property
        /// elements, and all others Element. For example, a ChangeProperty with old "1" and new "2"
        /// gets Action, OldValue and NewValue attributes. Any item whose only non-empty value is
        /// the old one gets a single Value attribute.
        /// </summary>
        private void WriteSkDiffElement(XmlTextWriter xtw, List<ISkyDiffItem> elements)
        {
            foreach (ISkyDiffItem child in elements)
            {
                if (child.Action == EActionType.Create || child.Action == EActionType.Delete)
                    xtw.WriteStartElement("Property");
                else
                    xtw.WriteStartElement("Element");

                xtw.WriteAttributeString("Name", Messages.GetString(child.Name));
                if (child.Action != EActionType.UnDefined)
                {
                    xtw.WriteAttributeString("Action", child.Action.ToString());
                }
                if (child.Action == EActionType.ChangeProperty && !String.IsNullOrEmpty(child.OldValue) && !String.IsNullOrEmpty(child.NewValue))
                {
                    xtw.WriteAttributeString("OldValue", child.OldValue);
                    xtw.WriteAttributeString("NewValue", child.NewValue);
                }
                else if (!String.IsNullOrEmpty(child.OldValue) && String.IsNullOrEmpty(child.NewValue))
                {
                    xtw.WriteAttributeString("Value", child.OldValue);
                }
                var child_element = child.GetChildren();
                if (child_element.Count > 0)
                    this.WriteSkDiffElement(xtw, child_element);

                xtw.WriteEndElement();
            }
        }

        /// <summary>
        /// Object edited in the options property grid. The attributes give the grid the category,
        /// label, icon and order of its single setting.
        /// </summary>
        class AdminLogOptions
        {
            /// <summary>
            /// Starts from the current global page size, but the setter is never involved at this
            /// point.
            /// </summary>
            private int _eventsPerPage = Core.Instance.Configuration.AlertsPerPage;

            [LocalizableCategory("Misc Options", 0, "generic_action_settings")]
            [LocalizableNameAttribute("Number of Logs per Page")]
            [RankAttribute(0)]
            public int EventsPerPage
            {
                get { return this._eventsPerPage; }
                set
                {
                    this._eventsPerPage = value;
                    // Clamps into the range [MinPerPage, MaxPerPage]. A value below the minimum
                    // becomes the minimum, and one above the maximum becomes the maximum.
                    this._eventsPerPage = Math.Max(ThreadedLogRequest.MinPerPage, Math.Min(this._eventsPerPage, ThreadedLogRequest.MaxPerPage));
                }
            }
        }

        /// <summary>
        /// Opens the options dialog seeded with the current period, time span and page size. On OK
        /// it applies the period and the clamped page size, the latter to the global configuration
        /// that FillAdminLog and LoadComboPage read. It then empties the list and the collection
        /// and starts a new fetch.
        /// </summary>
        private void toolBarExButtonOptions_Click(object sender, System.EventArgs e)
        {
            using (OptionsWindow opts = new OptionsWindow())
            {
                AdminLogOptions tmp = new AdminLogOptions();
                // Assigning through the setter clamps a configuration value that may lie outside
                // the allowed range.
                tmp.EventsPerPage = Core.Instance.Configuration.AlertsPerPage;

                opts.PropertyGridView1.Object = tmp;
                opts._timeSpanControl.StartDate = this._FilterManager.StartPeriod.Time;
                opts._timeSpanControl.EndDate = this._FilterManager.EndPeriod.Time;
                opts._timeSpanControl.DalsaVioTimeSpan = this._FilterManager.TimeSpan;
                if (opts.ShowDialog(this) == DialogResult.OK)
                {
                    this._FilterManager.StartPeriod.Time = opts._timeSpanControl.StartDate;
                    this._FilterManager.EndPeriod.Time = opts._timeSpanControl.EndDate;
                    this._FilterManager.TimeSpan = opts._timeSpanControl.DalsaVioTimeSpan;

                    // Today mode stays on only if the Today span was chosen; StartInfoThread then
                    // keeps moving the period to the current day.
                    this._today = (this._FilterManager.TimeSpan == ETimeSpan.Today);

                    int count = tmp.EventsPerPage;
                    Core.Instance.Configuration.AlertsPerPage = count;

                    this.listViewEx1.Lines.Clear();
                    this._AdminLogs.Clear();
                    this.UpdateDateInfo();
                    // If a fetch is still running, no new one starts.
                    this.StartInfoThread();
                }
            }
        }

        /// <summary>
        /// Shows the query period in the group box header, formatted with the console time format
        /// in the current culture.
        /// </summary>
        private void UpdateDateInfo()
        {
            try
            {
                this.groupBox1.Label2 = Messages.FormatString("from {0} to {1}", 
                    this._FilterManager.StartPeriod.Time.ToString(_Types.ConsoleConfiguration.sTimeFormat, System.Globalization.CultureInfo.CurrentCulture),
                    this._FilterManager.EndPeriod.Time.ToString(_Types.ConsoleConfiguration.sTimeFormat, System.Globalization.CultureInfo.CurrentCulture));
                this.groupBox1.Label2Offset = 1;
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Rounds the page count up and clamps _no_page into it, for example 230 matches at 50 per
        /// page gives 5 pages. The page list is rebuilt only when its count changes. Selecting the
        /// page there fires comboBoxPages_SelectedIndexChanged and so FillAdminLog again. That
        /// nested call finds the count unchanged and does not rebuild again, which ends the
        /// repetition.
        /// </summary>
        private void LoadComboPage(int count)
        {
            int alertsPerPage = Core.Instance.Configuration.AlertsPerPage;
            int pageCount = count / alertsPerPage;
            if (count % Core.Instance.Configuration.AlertsPerPage != 0)
            {
                pageCount++;
            }
            // With zero or one page the index is forced to 0. A zero count leaves the combo box
            // with no items and nothing selected.
            if (pageCount <= 1)
            {
                this._no_page = 0;
            }
            else
            {
                this._no_page = Math.Max(0, Math.Min(this._no_page, pageCount - 1));
            }
            if (pageCount != this.comboBoxPages.Items.Count)
            {
                this.comboBoxPages.BeginUpdate();
                this.comboBoxPages.Items.Clear();
                for (int i = 1; i <= pageCount; i++)
                {
                    this.comboBoxPages.Items.Add(Messages.FormatString("__page__", new object[]
					{
						i
					}));
                }
                if (this.comboBoxPages.Items.Count > 0)
                {
                    this.comboBoxPages.SelectedIndex = this._no_page;
                }
                this.comboBoxPages.EndUpdate();
            }
            this.EnablePageBrowsing();
        }

        /// <summary>
        /// Page controls are enabled only when there are at least two pages.
        /// </summary>
        private void EnablePageBrowsing()
        {
            try
            {
                this.comboBoxPages.Enabled = (this.comboBoxPages.Items.Count > 1);
                this.toolBarExButtonNext.Enabled = this.comboBoxPages.Enabled;
                this.toolBarExButtonPrevious.Enabled = this.comboBoxPages.Enabled;
            }
            catch (System.Exception ex)
            {
                Logger.Instance.ShowException(ex);
            }
        }

        /// <summary>
        /// Every page change, whether from the user, the arrow buttons or LoadComboPage, refills
        /// the list.
        /// </summary>
        private void comboBoxPages_SelectedIndexChanged(object sender, EventArgs e)
        {
            this._no_page = this.comboBoxPages.SelectedIndex;
            this.FillAdminLog();

        }

        /// <summary>
        /// Stops at the last page; otherwise the increment fires the page-change handler.
        /// </summary>
        private void toolBarExButtonNext_Click(object sender, System.EventArgs e)
        {
            if (this.comboBoxPages.SelectedIndex >= this.comboBoxPages.Items.Count - 1) return;
            this.comboBoxPages.SelectedIndex++;
        }

        private void toolBarExButtonPrevious_Click(object sender, System.EventArgs e)
        {
            // Stops at the first page; otherwise the decrement fires the page-change handler.
            if (this.comboBoxPages.SelectedIndex <= 0) return;
            this.comboBoxPages.SelectedIndex--;
        }

        /// <summary>
        /// Alt+S saves the diff currently held by the tree to an XML file. The suggested name is
        /// the selected entry's object text without the characters ? : / * " &lt; &gt; |, plus
        /// "_diff", so "Policy: A/B" becomes "Policy AB_diff". Nothing is written when the tree
        /// holds no diff.
        /// </summary>
        private void listViewEx1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.S && e.Alt)
            {
                using (SaveFileDialog dialog = DalsaVio.Utils.FileDialog.FileDialogFactory.CreateSaveFileDialog())
                {
                    ISkyDiffItem tag = (this.treeView1.Tag as ISkyDiffItem);
                    if (this.listViewEx1.SelectedIndex < 0)
                        return;
                    AdminLog curentAdminLog = (this.listViewEx1.Lines[this.listViewEx1.SelectedIndex].Tag as AdminLog);

                    dialog.AddExtension = true;
                    dialog.CheckPathExists = true;
                    dialog.FileName = Regex.Replace(curentAdminLog.ObjectInfo, @"[?:\/*""<>|]", "") + "_diff";
                    dialog.Filter = "(*.xml)|*.xml";
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        if (tag != null)
                            tag.ToXml(dialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Arrow keys move the selection without a click event, so the details are reloaded here
        /// for the newly selected line.
        /// </summary>
        private void listViewEx1_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Up || e.KeyData == Keys.Down)
            {
                if (this.listViewEx1.SelectedIndex >= 0)
                {
                    ItemClick(this.listViewEx1.SelectedIndex);
                }
            }

        }
        #region Functions
        /// <summary>
        /// Empties the tree and the detail list, including its columns, restores the background
        /// colors and disables expand and collapse.
        /// </summary>
        private void ClearAll()
        {
            this.treeView1.Nodes.Clear();
            this.listViewEx2.Lines.Clear();
            this.listViewEx2.Columns.Clear();
            this.treeView1.BackColor = Colors.Window;
            this.listViewEx2.BackColor = Colors.Window;
            this.toolBarExButtonCollapse.Enabled = this.toolBarExButtonExpand.Enabled = false;
        }

        /// <summary>
        /// Disposes designer components before the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panelFill;
        private DalsaVio._Controls.ListViewEx listViewEx1;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExDate;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExUsername;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExAction;
        private System.Windows.Forms.Panel panelTop;
        private DalsaVio._Controls.ToolBarEx toolBar;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonRefresh;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExType;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnExObject;
        private DalsaVio._Controls.TextBoxSearch textBoxSearch;
        private DalsaVio._Controls.SplitterPanel splitterPanel1;
        private DalsaVio._Controls.ThemedTreeView treeView1;
        private DalsaVio._Controls.ListViewEx listViewEx2;
        private DalsaVio._Controls.SplitterPanel splitterPanel2;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx1;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx2;
        private DalsaVio._Controls.ListViewColumnEx listViewColumnEx3;
        private System.Windows.Forms.Panel panel1;
        private DalsaVio._Controls.ToolBarEx toolBarEx2;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonExpand;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonCollapse;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonExport;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonOptions;
        /// <summary>
        /// Besides listing pages, its Tag holds the scan position that FillAdminLog uses to
        /// continue filtered paging.
        /// </summary>
        private System.Windows.Forms.ComboBox comboBoxPages;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonPrevious;
        /// <summary>
        /// Disabled button that only reserves toolbar space; the pages combo box is positioned over
        /// it.
        /// </summary>
        private DalsaVio._Controls.ToolBarExButton tbComboBoxPlaceHolder;
        private DalsaVio._Controls.ToolBarExButton toolBarExButtonNext;
        private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
        private DalsaVio._Controls.GroupBox groupBox1;
        private DalsaVio._Controls.SKControlBorder skControlBorder1;

        /// <summary>
        /// Builds the layout. The top strip holds the page navigation, refresh, options, export and
        /// the search box. The log list sits on the left, the diff tree with its expand and
        /// collapse bar on the right, and the value detail list is docked at the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelFill = new System.Windows.Forms.Panel();
            this.splitterPanel2 = new DalsaVio._Controls.SplitterPanel();
            this.listViewEx2 = new DalsaVio._Controls.ListViewEx();
            this.listViewColumnEx1 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx2 = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnEx3 = new DalsaVio._Controls.ListViewColumnEx();
            this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
            this.groupBox1 = new DalsaVio._Controls.GroupBox();
            this.splitterPanel1 = new DalsaVio._Controls.SplitterPanel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.skControlBorder1 = new DalsaVio._Controls.SKControlBorder();
            this.treeView1 = new DalsaVio._Controls.ThemedTreeView();
            this.toolBarEx2 = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonExpand = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonCollapse = new DalsaVio._Controls.ToolBarExButton();
            this.listViewEx1 = new DalsaVio._Controls.ListViewEx();
            this.listViewColumnExDate = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExUsername = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExAction = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExType = new DalsaVio._Controls.ListViewColumnEx();
            this.listViewColumnExObject = new DalsaVio._Controls.ListViewColumnEx();
            this.panelTop = new System.Windows.Forms.Panel();
            this.comboBoxPages = new System.Windows.Forms.ComboBox();
            this.textBoxSearch = new DalsaVio._Controls.TextBoxSearch();
            this.toolBar = new DalsaVio._Controls.ToolBarEx();
            this.toolBarExButtonPrevious = new DalsaVio._Controls.ToolBarExButton();
            this.tbComboBoxPlaceHolder = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonNext = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonRefresh = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonOptions = new DalsaVio._Controls.ToolBarExButton();
            this.toolBarExButtonExport = new DalsaVio._Controls.ToolBarExButton();
            this.panelFill.SuspendLayout();
            this.splitterPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx2)).BeginInit();
            this.groupBoxContainer1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.splitterPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.skControlBorder1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
            this.panelTop.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelFill
            // 
            this.panelFill.Controls.Add(this.splitterPanel2);
            this.panelFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelFill.Location = new System.Drawing.Point(0, 27);
            this.panelFill.Name = "panelFill";
            this.panelFill.Size = new System.Drawing.Size(950, 483);
            this.panelFill.TabIndex = 0;
            // 
            // splitterPanel2
            // 
            this.splitterPanel2.CommandControl = this.listViewEx2;
            this.splitterPanel2.Controls.Add(this.groupBoxContainer1);
            this.splitterPanel2.Controls.Add(this.listViewEx2);
            this.splitterPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitterPanel2.DockDirection = System.Windows.Forms.DockStyle.Bottom;
            this.splitterPanel2.Location = new System.Drawing.Point(0, 0);
            this.splitterPanel2.MainControl = this.groupBoxContainer1;
            this.splitterPanel2.Name = "splitterPanel2";
            this.splitterPanel2.Size = new System.Drawing.Size(950, 483);
            this.splitterPanel2.SplitterSize = 5;
            this.splitterPanel2.TabIndex = 5;
            // 
            // listViewEx2
            // 
            this.listViewEx2.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listViewEx2.CanBrowseItem = null;
            this.listViewEx2.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnEx1,
            this.listViewColumnEx2,
            this.listViewColumnEx3});
            this.listViewEx2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.listViewEx2.Location = new System.Drawing.Point(0, 369);
            this.listViewEx2.Module = 0L;
            this.listViewEx2.Name = "listViewEx2";
            this.listViewEx2.Object = null;
            this.listViewEx2.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.listViewEx2.Size = new System.Drawing.Size(950, 114);
            this.listViewEx2.TabIndex = 0;
            // 
            // listViewColumnEx1
            // 
            this.listViewColumnEx1.Text = "Element";
            this.listViewColumnEx1.VisibleIndex = 0;
            this.listViewColumnEx1.Width = 220;
            // 
            // listViewColumnEx2
            // 
            this.listViewColumnEx2.Text = "Old value";
            this.listViewColumnEx2.VisibleIndex = 1;
            this.listViewColumnEx2.Width = 220;
            // 
            // listViewColumnEx3
            // 
            this.listViewColumnEx3.Text = "New Value";
            this.listViewColumnEx3.VisibleIndex = 2;
            this.listViewColumnEx3.Width = 491;
            // 
            // groupBoxContainer1
            // 
            this.groupBoxContainer1.Controls.Add(this.groupBox1);
            this.groupBoxContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
            this.groupBox1});
            this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
            this.groupBoxContainer1.Name = "groupBoxContainer1";
            this.groupBoxContainer1.Size = new System.Drawing.Size(950, 364);
            this.groupBoxContainer1.TabIndex = 6;
            this.groupBoxContainer1.Text = "groupBoxContainer1";
            // 
            // groupBox1
            // 
            this.groupBox1.Control = this.splitterPanel1;
            this.groupBox1.Controls.Add(this.splitterPanel1);
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(950, 364);
            this.groupBox1.TabIndex = 1;
            // 
            // splitterPanel1
            // 
            this.splitterPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitterPanel1.CommandControl = this.panel1;
            this.splitterPanel1.Controls.Add(this.listViewEx1);
            this.splitterPanel1.Controls.Add(this.panel1);
            this.splitterPanel1.DockDirection = System.Windows.Forms.DockStyle.Right;
            this.splitterPanel1.Location = new System.Drawing.Point(0, 25);
            this.splitterPanel1.MainControl = this.listViewEx1;
            this.splitterPanel1.Name = "splitterPanel1";
            this.splitterPanel1.Size = new System.Drawing.Size(950, 338);
            this.splitterPanel1.SplitterSize = 5;
            this.splitterPanel1.TabIndex = 4;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.skControlBorder1);
            this.panel1.Controls.Add(this.toolBarEx2);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel1.Location = new System.Drawing.Point(667, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(283, 338);
            this.panel1.TabIndex = 6;
            // 
            // skControlBorder1
            // 
            this.skControlBorder1.Controls.Add(this.treeView1);
            this.skControlBorder1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.skControlBorder1.Location = new System.Drawing.Point(0, 25);
            this.skControlBorder1.Name = "skControlBorder1";
            this.skControlBorder1.Padding = new System.Windows.Forms.Padding(1);
            this.skControlBorder1.Size = new System.Drawing.Size(283, 313);
            this.skControlBorder1.TabIndex = 7;
            // 
            // treeView1
            // 
            this.treeView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.Location = new System.Drawing.Point(1, 1);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new System.Drawing.Size(281, 311);
            this.treeView1.TabIndex = 5;
            this.treeView1.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView1_AfterSelect);
            // 
            // toolBarEx2
            // 
            this.toolBarEx2.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonExpand,
            this.toolBarExButtonCollapse});
            this.toolBarEx2.Dock = System.Windows.Forms.DockStyle.Top;
            this.toolBarEx2.Location = new System.Drawing.Point(0, 0);
            this.toolBarEx2.Name = "toolBarEx2";
            this.toolBarEx2.OmitBottomBorder = true;
            this.toolBarEx2.Size = new System.Drawing.Size(283, 25);
            this.toolBarEx2.TabIndex = 6;
            // 
            // toolBarExButtonExpand
            // 
            this.toolBarExButtonExpand.Bounds = new System.Drawing.Rectangle(0, 1, 91, 24);
            this.toolBarExButtonExpand.ImageName = "generic_navigation_tree_fold";
            this.toolBarExButtonExpand.Parent = this.toolBarEx2;
            this.toolBarExButtonExpand.Text = "__expand__";
            this.toolBarExButtonExpand.Click += new System.EventHandler(this.toolBarExButtonExpand_Click);
            // 
            // toolBarExButtonCollapse
            // 
            this.toolBarExButtonCollapse.Bounds = new System.Drawing.Rectangle(93, 1, 96, 24);
            this.toolBarExButtonCollapse.ImageName = "generic_navigation_tree_unfold";
            this.toolBarExButtonCollapse.Parent = this.toolBarEx2;
            this.toolBarExButtonCollapse.Text = "__collapse__";
            this.toolBarExButtonCollapse.Click += new System.EventHandler(this.toolBarExButtonCollapse_Click);
            // 
            // listViewEx1
            // 
            this.listViewEx1.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
            this.listViewEx1.CanBrowseItem = null;
            this.listViewEx1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
            this.listViewColumnExDate,
            this.listViewColumnExUsername,
            this.listViewColumnExAction,
            this.listViewColumnExType,
            this.listViewColumnExObject});
            this.listViewEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listViewEx1.Location = new System.Drawing.Point(0, 0);
            this.listViewEx1.Module = 0L;
            this.listViewEx1.Name = "listViewEx1";
            this.listViewEx1.Object = null;
            this.listViewEx1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
            this.listViewEx1.Size = new System.Drawing.Size(662, 338);
            this.listViewEx1.TabIndex = 0;
            this.listViewEx1.KeyUp += new System.Windows.Forms.KeyEventHandler(this.listViewEx1_KeyUp);
            // 
            // listViewColumnExDate
            // 
            this.listViewColumnExDate.VisibleIndex = 0;
            this.listViewColumnExDate.Width = 120;
            // 
            // listViewColumnExUsername
            // 
            this.listViewColumnExUsername.VisibleIndex = 1;
            this.listViewColumnExUsername.Width = 100;
            // 
            // listViewColumnExAction
            // 
            this.listViewColumnExAction.VisibleIndex = 2;
            this.listViewColumnExAction.Width = 120;
            // 
            // listViewColumnExType
            // 
            this.listViewColumnExType.VisibleIndex = 3;
            this.listViewColumnExType.Width = 140;
            // 
            // listViewColumnExObject
            // 
            this.listViewColumnExObject.VisibleIndex = 4;
            this.listViewColumnExObject.Width = 163;
            // 
            // panelTop
            // 
            this.panelTop.Controls.Add(this.comboBoxPages);
            this.panelTop.Controls.Add(this.textBoxSearch);
            this.panelTop.Controls.Add(this.toolBar);
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(950, 27);
            this.panelTop.TabIndex = 1;
            // 
            // comboBoxPages
            // 
            this.comboBoxPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPages.DropDownWidth = 75;
            this.comboBoxPages.ItemHeight = 15;
            this.comboBoxPages.Location = new System.Drawing.Point(32, 2);
            this.comboBoxPages.Name = "comboBoxPages";
            this.comboBoxPages.Size = new System.Drawing.Size(79, 23);
            this.comboBoxPages.TabIndex = 5;
            this.comboBoxPages.SelectedIndexChanged += new System.EventHandler(this.comboBoxPages_SelectedIndexChanged);
            // 
            // textBoxSearch
            // 
            this.textBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxSearch.AutomaticMode = false;
            this.textBoxSearch.Location = new System.Drawing.Point(742, 2);
            this.textBoxSearch.Name = "textBoxSearch";
            this.textBoxSearch.Padding = new System.Windows.Forms.Padding(1);
            this.textBoxSearch.Size = new System.Drawing.Size(206, 23);
            this.textBoxSearch.TabIndex = 1;
            this.textBoxSearch.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // toolBar
            // 
            this.toolBar.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
            this.toolBarExButtonPrevious,
            this.tbComboBoxPlaceHolder,
            this.toolBarExButtonNext,
            this.toolBarExButtonRefresh,
            this.toolBarExButtonOptions,
            this.toolBarExButtonExport});
            this.toolBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(950, 27);
            this.toolBar.TabIndex = 0;
            // 
            // toolBarExButtonPrevious
            // 
            this.toolBarExButtonPrevious.Bounds = new System.Drawing.Rectangle(0, 1, 27, 25);
            this.toolBarExButtonPrevious.ImageName = "generic_navigation_arrow_left";
            this.toolBarExButtonPrevious.Parent = this.toolBar;
            this.toolBarExButtonPrevious.Click += new System.EventHandler(this.toolBarExButtonPrevious_Click);
            // 
            // tbComboBoxPlaceHolder
            // 
            this.tbComboBoxPlaceHolder.Bounds = new System.Drawing.Rectangle(29, 1, 83, 25);
            this.tbComboBoxPlaceHolder.Enabled = false;
            this.tbComboBoxPlaceHolder.ImageName = null;
            this.tbComboBoxPlaceHolder.Parent = this.toolBar;
            this.tbComboBoxPlaceHolder.Text = "--------------";
            // 
            // toolBarExButtonNext
            // 
            this.toolBarExButtonNext.Bounds = new System.Drawing.Rectangle(114, 1, 27, 25);
            this.toolBarExButtonNext.ImageName = "generic_navigation_arrow_right";
            this.toolBarExButtonNext.Parent = this.toolBar;
            this.toolBarExButtonNext.Click += new System.EventHandler(this.toolBarExButtonNext_Click);
            // 
            // toolBarExButtonRefresh
            // 
            this.toolBarExButtonRefresh.Bounds = new System.Drawing.Rectangle(143, 1, 72, 25);
            this.toolBarExButtonRefresh.ImageName = "generic_action_refresh";
            this.toolBarExButtonRefresh.Parent = this.toolBar;
            this.toolBarExButtonRefresh.Text = "Refresh";
            this.toolBarExButtonRefresh.Click += new System.EventHandler(this.toolBarExButtonRefresh_Click);
            // 
            // toolBarExButtonOptions
            // 
            this.toolBarExButtonOptions.Bounds = new System.Drawing.Rectangle(217, 1, 75, 25);
            this.toolBarExButtonOptions.ImageName = "generic_action_settings";
            this.toolBarExButtonOptions.Parent = this.toolBar;
            this.toolBarExButtonOptions.Text = "Options";
            this.toolBarExButtonOptions.Click += new System.EventHandler(this.toolBarExButtonOptions_Click);
            // 
            // toolBarExButtonExport
            // 
            this.toolBarExButtonExport.Bounds = new System.Drawing.Rectangle(294, 1, 66, 25);
            this.toolBarExButtonExport.ImageName = "generic_action_export";
            this.toolBarExButtonExport.Parent = this.toolBar;
            this.toolBarExButtonExport.Text = "Export";
            this.toolBarExButtonExport.Click += new System.EventHandler(this.toolBarExButtonExport_Click);
            // 
            // AdminLogPanel
            // 
            this.Controls.Add(this.panelFill);
            this.Controls.Add(this.panelTop);
            this.Name = "AdminLogPanel";
            this.Size = new System.Drawing.Size(950, 510);
            this.panelFill.ResumeLayout(false);
            this.splitterPanel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx2)).EndInit();
            this.groupBoxContainer1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.splitterPanel1.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.skControlBorder1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
            this.panelTop.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
