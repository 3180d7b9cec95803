/*
 * A dialog that lets the user choose computers from a list of known hosts, protect the output with
 * a password, pick a folder, and write recovery dump files in batches. On Load a NepHostExtractor
 * fills m_fullListAvailableHosts through OnHost, and OnFinished posts the display back to the UI
 * thread; on Shown a separate thread fetches a key from the servers through NepCrypto. The combo
 * box can narrow the shown hosts to an OU or a group, found by a CancellableJob that matches
 * directory names case-insensitively against the host list. Two list views exchange lines while
 * m_fullListSelectedHosts holds the real selection, and the text filter parks non-matching lines
 * in side lists instead of dropping them. Creation runs as another CancellableJob; every start
 * method returns early while either job field, guarded by lock(this), is set, and UpdateOKButton
 * gates the Create button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.DirectoryServices.Protocols;

using DalsaVio.VelraBex.Directory.Forms;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.Plugins.m_Nep;
using DalsaVio.VelraBex.Types;
using DalsaVio.Utils.ActiveDirectory;

using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Localization;
using static DalsaVio._Controls.Drawing;
using DalsaVio.VelraBex.DirectoryInterface.Entities;

namespace DalsaVio.VelraBex.Nep
{
	public class NepRecoveryFileCreator : SkyForm
	{
		#region internal utilities

		/// <summary>
		/// Called once per host moved between the two views; the add actions pass AddHostToSelected
		/// and the remove actions pass RemoveHostFromSelected, which keeps m_fullListSelectedHosts
		/// in step with the selected view.
		/// </summary>
		private delegate void OnTransfertHostInfo(HostInfo hostInfo);

		#endregion

		#region member-variables

		/// <summary>
		/// Passed to NepCrypto.GetDBKey by GetServerKey to obtain the key.
		/// </summary>
		private System.Collections.Generic.ICollection<string> m_servers;

		/// <summary>
		/// Every host reported by the extractor; the "all computers" choice and the OU and group
		/// searches start from this list.
		/// </summary>
		private NepHostList m_fullListAvailableHosts;
		/// <summary>
		/// The real selection, independent of what the prefilter or text filter currently shows;
		/// the count label, the Create button and the dump loop all read it.
		/// </summary>
		private NepHostList m_fullListSelectedHosts;
		/// <summary>
		/// Scratch list reused for each dump batch; it is cleared after every GenerateDump call.
		/// </summary>
		private NepHostList m_tempListSelectedHosts;

		/// <summary>
		/// Hosts kept by the current combo choice; DisplayComputers rebuilds the views from it and
		/// an emptied text filter restores from it.
		/// </summary>
		private NepHostList m_preFilteredListAvailableHosts;
		/// <summary>
		/// Set to null by OnFinished, so Dispose stops and joins the extractor only while it has
		/// not yet finished.
		/// </summary>
		private NepHostExtractor m_hostExtractor;

		/// <summary>
		/// Lines hidden by the text filter; _FilterLines moves lines between these lists and the
		/// views, and DisplayComputers clears them after rebuilding.
		/// </summary>
		private List<ListViewLineEx> m_filteredAvailableHosts;
		private List<ListViewLineEx> m_filteredSelectedHosts;

	    /// <summary>
	    /// Set only after NepCrypto.InitCrypto succeeds in GetServerKey; Create stays disabled
	    /// while it is false.
	    /// </summary>
	    private bool m_haveServerKey;

		/// <summary>
		/// Runs GetServerKey; closing is refused while it is alive and Dispose joins it.
		/// </summary>
		private Thread m_serverKeyThread;

		/// <summary>
		/// Both job fields are written under lock(this); a non-null value means that job is
		/// running, and each job's OnFinished handler sets its field back to null.
		/// </summary>
		private CancellableJob m_createDBJob;
		private CancellableJob m_searchInADJob;

        /// <summary>
        /// Largest number of hosts passed to one GenerateDump call in CreateAction.
        /// </summary>
        private const int i_maxHosts = 3000;

		/// <summary>
		/// Written with regex escapes because it is spliced into a character class; the error
		/// message in textBoxPassword_TextChanged strips those escapes again.
		/// </summary>
		private const string c_validSpecialChars = "&`~!@#$%^&*()_\\-+={}\\[\\]\\\\|:;\"'<>,.?\\/ ";
		/// <summary>
		/// Matches any run of characters that are not ASCII letters, digits or the characters
		/// above, so one match anywhere makes a password invalid.
		/// </summary>
		private const string c_invalidPassword = "[^a-zA-Z0-9" + c_validSpecialChars + "]+";

		/// <summary>
		/// Compiled once and shared by every instance, since it is tested on each keystroke and
		/// each Create-button update.
		/// </summary>
		private static Regex s_invalidPasswordRegex = new Regex(c_invalidPassword, RegexOptions.Compiled);

		#endregion

		#region constructor/destructor

		/// <summary>
		/// The lists are created before DalsavioLoadComponent because setting the combo index there
		/// fires comboBoxPreFilterComputers_SelectedIndexChanged, which runs DisplayComputers
		/// against them.
		/// </summary>
		public NepRecoveryFileCreator(System.Collections.Generic.ICollection<string> servers)
		{
			m_fullListAvailableHosts = new NepHostList();
			m_fullListSelectedHosts = new NepHostList();
			m_tempListSelectedHosts = new NepHostList();

			m_filteredAvailableHosts = new List<ListViewLineEx>();
			m_filteredSelectedHosts = new List<ListViewLineEx>();

			m_haveServerKey = false;

			this.m_servers = servers;

			InitializeComponent();

			labelRetrievingComputers.Font = Fonts.MediumItalic;
			labelNoComputers.Font = Fonts.MediumItalic;

			this.FormBorderStyle = FormBorderStyle.Sizable;
			textBoxTargetFilesDirectory.DialogBox = BrowseControl.eBrowseAccessor.folder;
			// Stays off until UpdateOKButton finds every condition met.
			buttonCreate.Enabled = false;

			DalsavioLoadComponent();
		}

		#endregion

		#region Localization

		/// <summary>
		/// Replaces the designer's placeholder texts with localized strings and sets the initial
		/// visibility of the status labels.
		/// </summary>
		void DalsavioLoadComponent()
		{
			// column title
			this.listViewColumnExHost.Text = Messages.GetString("__g_column_hostname__", true);
			this.listViewColumnExSelectedHost.Text = Messages.GetString("__g_column_hostname__", true);
			
			this.listViewColumnExIP.Text = Messages.GetString("__g_column_ip__", true);
			this.listViewColumnExSelectedIP.Text = Messages.GetString("__g_column_ip__", true);

			this.listViewColumnExCreateDate.Text = Messages.GetString("__g_column_creation_date__", true);
			this.listViewColumnExSelectedCreateDate.Text = Messages.GetString("__g_column_creation_date__", true);

			// groupbox 
			this.mainGroupBox.Label = Messages.GetString("__g_desc_nep_recovery_files_form__", true);

			// buttons
			this.buttonCreate.Text = Messages.GetString("__g_nep_create_files__", true);
			this.buttonCancel.Text = Messages.GetString("__g_button_close__", true);

			// group select computers
			this.groupSelectComputers.Text = Messages.GetString("__g_nep_select_computers_to_recover__", true);
			// The order of these three items is the index used by the switch in
			// comboBoxPreFilterComputers_SelectedIndexChanged: 0 all, 1 OU, 2 group.
			this.comboBoxPreFilterComputers.Items.Add(Messages.GetString("__g_nep_display_all_computers__", true));
			this.comboBoxPreFilterComputers.Items.Add(Messages.GetString("__g_nep_display_computers_in_OU__", true));
			this.comboBoxPreFilterComputers.Items.Add(Messages.GetString("__g_nep_display_computers_in_group__", true));
			this.comboBoxPreFilterComputers.SelectedIndex = 0;
			this.labelSelectedComputerCount.Text = Messages.GetString("__g_nep_no_computer_selected__", true);

			// groupbox enter a password
			this.groupEnterPassword.Text = Messages.GetString("__g_nep_protect_recovery_files__", true);
			this.labelEnterPassword.Text = Messages.GetString("__g_label_password__", true);
			this.labelConfirmPassword.Text = Messages.GetString("__g_label_confirmpassword__", true);

			// groupbox file destination
			this.groupDestination.Text = Messages.GetString("__g_nep_save_recovery_files_in__", true);

			// link label
			this.linkHowToCreateWinPEMedia.Text = Messages.GetString("__g_nep_howto_create_winpe_media__", true);

			// label access ldap
			this.labelRetrievingComputers.Text = Messages.GetString("__g_nep_retrieving_computers__", true);
			// These two lines come after the combo index is set, because the DisplayComputers run
			// fired there hides this label and shows labelNoComputers for the still-empty host
			// list.
			this.labelRetrievingComputers.Visible = true;
			this.labelNoComputers.Text = Messages.GetString("__g_nep_no_computer__", true);
			this.labelNoComputers.Visible = false;

			// menu options
			this.menuItemUseRegex.Text = Messages.GetString("__g_m_useregexp__", true);

			// Enabled again by OnFinished once the extractor has reported every host.
			this.groupSelectComputers.Enabled = false;
		}

		#endregion

		#region form events

		/// <summary>
		/// Called from the key thread and the job's finish handler, so it re-enters itself on the
		/// UI thread through Invoke. Showing the bar turns Create off, keeps Cancel usable only
		/// when allowCancel, and keeps the edit area only when allowEdit; hiding it turns Create on
		/// unconditionally, so every caller follows with UpdateOKButton.
		/// </summary>
		private void DisplayProgressBar(bool show, bool allowCancel, bool allowEdit)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ThreadStart(() => { DisplayProgressBar(show, allowCancel, allowEdit); }));
				return;
			}

			this.progressBar.Visible = show;
			this.progressBar.Value = 0;

			this.buttonCreate.Enabled = !show;
			this.buttonCancel.Enabled = allowCancel || !show;
			this.mainGroupBox.Enabled = allowEdit || !show;
			this.buttonCancel.Text = Messages.GetString(show && allowCancel ? "__g_button_cancel__" : "__g_button_close__", true);
		}

		/// <summary>
		/// A negative value selects marquee style and shows its magnitude, a non-negative one
		/// continuous style: -40 gives a marquee with Value 40, 60 a continuous bar at 60. A value
		/// outside the bar's range raises ArgumentException, which is shown to the user instead of
		/// escaping into the worker.
		/// </summary>
		private void ProgressBarSetValue(int progress)
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ThreadStart(() => { ProgressBarSetValue(progress); }));
				return;
			}

			try
			{
				if (progress < 0)
				{
					if (progressBar.Style != ProgressBarStyle.Marquee)
					{
						progressBar.Style = ProgressBarStyle.Marquee;
					}

					progressBar.Value = - progress;
				}
				else
				{
					if (progressBar.Style != ProgressBarStyle.Continuous)
					{
						progressBar.Style = ProgressBarStyle.Continuous;
					}

					progressBar.Value = progress;
				}
			}
			catch (ArgumentException e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.USER_MESSAGE);
			}
		}

		/// <summary>
		/// Runs on m_serverKeyThread. The bar is shown without cancel but with editing allowed, so
		/// computers can be chosen while the key is fetched.
		/// </summary>
		private void GetServerKey()
		{
		    this.DisplayProgressBar(true, false, true);

			try
			{
                byte[] key = NepCrypto.GetDBKey(m_servers, ProgressBarSetValue);

                // A null key leaves m_haveServerKey false, so the Create button stays disabled for
                // this dialog.
                if (key != null)
				{
					NepCrypto.InitCrypto(key);

					m_haveServerKey = true;
				}
				else
				{
					Logger.Instance.LogUserMessage(Messages.GetString("no servers available", true), eMessageSeverity.MSG_ERROR);
				}
			}
			catch (Exception e)
			{
				Logger.Instance.ShowException(e, Logger.eLogMode.USER_MESSAGE);
			}
			finally
			{
				// Runs on success and failure alike so the bar is always hidden and Create
				// recomputed.
				this.DisplayProgressBar(false, false, true);

				UpdateOKButton();
			}
		}

		/// <summary>
		/// Starting here, after the form is shown, means the window handle exists when the thread
		/// calls Invoke.
		/// </summary>
		private void NepRecoveryFileCreator_Shown(object sender, EventArgs e)
		{
			m_serverKeyThread = new Thread(GetServerKey);
			m_serverKeyThread.Start();			
		}

		#endregion

		#region form

		/// <summary>
		/// Each line carries its HostInfo as Tag, which the transfer and filter code read back, and
		/// gets one item per column.
		/// </summary>
		private static void _AddHostToListView(ListViewEx listView, HostInfo hostInfo)
		{
			var line = new ListViewLineEx(2, listView.Lines, hostInfo);

			line.Items.Add(new ListViewItemEx("HostName", eItemInfo.DATA, false));
			line.Items.Add(new ListViewItemEx("IP", eItemInfo.DATA, false));
			line.Items.Add(new ListViewItemEx("CreateDate", eItemInfo.DATA, false));
		}

		private static void _AddManyHostsToListView(ListViewEx listView, IEnumerable<HostInfo> hostInfos)
		{
			foreach (var host in hostInfos)
			{
				_AddHostToListView(listView, host);
			}
		}

		private static void _RemoveManyHostsToListView(ListViewEx listView, IEnumerable<ListViewLineEx> lines)
		{
			foreach (var line in lines)
			{
				listView.Lines.Remove(line);
			}
		}

		/// <summary>
		/// Moves either every line or only the selected lines of the source view, recreating each
		/// one in the destination rather than moving the line object. Returns false when there was
		/// nothing to move, so callers skip refreshing buttons and the count label. Lines parked by
		/// the text filter are not in Lines, so even "all" moves only the visible ones.
		/// </summary>
		private static bool _MoveLineFromListToAnotherList(
				ListViewEx srcListView, ListViewEx dstListView,
				bool all, OnTransfertHostInfo onHostInfo)
		{
			var linesInSrcView = all ?
				srcListView.Lines : srcListView.SelectedLines;
			
			if (linesInSrcView.Count <= 0)
				return false;

			// Removal is deferred to a separate list because the source collection is being
			// enumerated in the loop below.
			var linesToRemoveList = new List<ListViewLineEx>();

			dstListView.BeginRefresh();

		    foreach (var items in linesInSrcView)
			{
				linesToRemoveList.Add(items);

				var hostInfo = items.Tag as HostInfo;

				// A line without a HostInfo tag is still removed from the source but not copied or
				// reported.
				if (hostInfo != null)
				{
					_AddHostToListView(dstListView, hostInfo);
					onHostInfo(hostInfo);
				}
			}

		    dstListView.EndRefresh();

			srcListView.BeginRefresh();

			// Cleared first so no removed line remains in SelectedLines.
			srcListView.SelectedLines.Clear();

			if (all)
			{
				// With every line moved, the source is emptied in one step instead of line by
				// line.
				srcListView.Lines.Clear();
			}
			else
			{
				_RemoveManyHostsToListView(srcListView, linesToRemoveList);
			}

			srcListView.EndRefresh();

			return true;
		}

		// *nonFilteredLines* :
		// - lineEx are stored by MOVING linesEx from the ListView1 to this nonFilteredLines
		// - and inverse
		static void _FilterLines(Regex regex, ListViewEx listView, List<ListViewLineEx> nonFilteredLines)
		{
			// Lines are tested on host name or IP. Example: view {A, B}, hidden {C}, regex
			// matching A and C: B is moved to the hidden list and C is appended to the view,
			// leaving view {A, C} and hidden {B}.
			var containersOrder = new List<ListViewLineEx>();

			// look for ListViewLineEx container that are not supposed to be display
			foreach (var line in nonFilteredLines)
			{
				var hostInfo = line.Tag as HostInfo;

				// Lines without a HostInfo tag are never moved in either direction.
				if (hostInfo == null)
					continue;

				if(regex.IsMatch(hostInfo.HostName) ||
						regex.IsMatch(hostInfo.IP))
				{
					containersOrder.Add(line);
				}
			}

			listView.BeginRefresh();

			var linesToRemoveFromListView = new List<ListViewLineEx>();

			// let's remove in the ListView the containers that are not supposed to be display
		    foreach (var containerLine in listView.Lines)
			{
				// Candidates are collected first because listView.Lines cannot be changed while it
				// is enumerated.
				if (containerLine.Tag is HostInfo)
				{
					var hostInfo = containerLine.Tag as HostInfo;

					if (!regex.IsMatch(hostInfo.HostName) &&
						   !regex.IsMatch(hostInfo.IP))
					{
						linesToRemoveFromListView.Add(containerLine);
					}
				}
			}

			// remove these containers from the listView
			foreach (var linesToRemove in linesToRemoveFromListView)
			{
				listView.Lines.Remove(linesToRemove);
				nonFilteredLines.Add(linesToRemove);
			}

			// Add the container that are going to be display in the ListView according to the regex
			foreach (var containerLine in containersOrder)
			{
				nonFilteredLines.Remove(containerLine);
				listView.Lines.Add(containerLine);
			}

			listView.EndRefresh();
		}

		#endregion

		#region NepHostExtractor stuff

		/// <summary>
		/// Records one host in the full list and returns the form's Created flag, which is false
		/// before the handle exists and after the form is destroyed.
		/// </summary>
		bool OnHost(string hostName, string ip, long hostId, DateTime createDate)
		{
			m_fullListAvailableHosts.AddHost(hostName, ip, hostId, createDate);

			return Created;
		}

		/// <summary>
		/// Called when extraction ends. BeginInvoke is skipped if the form was never created or has
		/// already been destroyed, since it would throw without a handle. It does not wait, as
		/// Dispose joins this thread on the UI thread.
		/// </summary>
		void OnFinished()
		{
			m_hostExtractor = null;

		    if (!Created)
				return;

			this.BeginInvoke(new ThreadStart(delegate
			                            	{
			                            		groupSelectComputers.Enabled = true;

			                            		// A fresh list is filled so that later replacement
			                            		// of the prefiltered list never touches
			                            		// m_fullListAvailableHosts.
			                            		m_preFilteredListAvailableHosts = new NepHostList();
			                            		m_preFilteredListAvailableHosts.AddRange(m_fullListAvailableHosts);

			                            		DisplayComputers(m_preFilteredListAvailableHosts);
			                            	}));
		}

		/// <summary>
		/// Rebuilds both views from hosts: the selected view from what Union returns for hosts and
		/// m_fullListSelectedHosts, the available view from the rest of hosts, so a selection
		/// survives a change of prefilter.
		/// </summary>
		void DisplayComputers(NepHostList hosts)
		{
			labelRetrievingComputers.Visible = false;

			listBoxSelectedComputers.BeginRefresh();
			listBoxAvailableComputers.BeginRefresh();

			listBoxAvailableComputers.Lines.Clear();
			listBoxAvailableComputers.SelectedLines.Clear();

			listBoxSelectedComputers.Lines.Clear();
			listBoxSelectedComputers.SelectedLines.Clear();

			if (hosts.Count > 0)
			{
				labelNoComputers.Visible = false;

				var selectedMatchingHosts = hosts.Union(m_fullListSelectedHosts);
				var availableHosts = hosts.NotIn(selectedMatchingHosts);

				_AddManyHostsToListView(listBoxSelectedComputers, selectedMatchingHosts);
				_AddManyHostsToListView(listBoxAvailableComputers, availableHosts);
			}
			else
			{
				labelNoComputers.Visible = true;
			}

			listBoxSelectedComputers.EndRefresh();
			listBoxAvailableComputers.EndRefresh();

			// clear the apply of the filter
			m_filteredAvailableHosts.Clear();
			m_filteredSelectedHosts.Clear();
			// false keeps an empty filter text from calling DisplayComputers again, which would
			// recurse back here.
			ApplyFilter(false);

			// update buttons
			UpdateTransfertButtons();
		}

		#endregion

		#region listview

		private void NepRecoveryFileCreator_Load(object sender, EventArgs e)
		{
            // OnHost receives each host as it is found and OnFinished runs once extraction ends.
            this.m_hostExtractor = new NepHostExtractor(this.OnHost, this.OnFinished);

            this.m_hostExtractor.Start();
		}

		private void AddHostToSelected(HostInfo host)
		{
			m_fullListSelectedHosts.Add(host);
		}

		private void RemoveHostFromSelected(HostInfo host)
		{
			m_fullListSelectedHosts.Remove(host);
		}

		/// <summary>
		/// Per the designer, Button1 to Button4 are "&gt;&gt;", "&gt;", "&lt;" and "&lt;&lt;": add
		/// all, add selected, remove selected, remove all.
		/// </summary>
		void UpdateTransfertButtons()
		{
			buttons.Button1.Enabled = listBoxAvailableComputers.Lines.Count > 0;
			buttons.Button2.Enabled = listBoxAvailableComputers.Lines.Count > 0 && listBoxAvailableComputers.SelectedLines.Count > 0;
			buttons.Button3.Enabled = listBoxSelectedComputers.Lines.Count > 0 && listBoxSelectedComputers.SelectedLines.Count > 0;
			buttons.Button4.Enabled = listBoxSelectedComputers.Lines.Count > 0;
		}

		/// <summary>
		/// Chooses the text by count: none, one, or a formatted count such as 5. The selection
		/// count is part of the Create condition, so the button is recomputed here too.
		/// </summary>
		void UpdateCountOfSelectedComputersLabel()
		{
			if (m_fullListSelectedHosts.Count == 0)
			{
				labelSelectedComputerCount.Text = Messages.GetString("__g_nep_no_computer_selected__", true);
			}
			else if (m_fullListSelectedHosts.Count == 1)
			{
				labelSelectedComputerCount.Text = Messages.GetString("__g_nep_one_selected_computer__", true);
			}
			else
			{
				labelSelectedComputerCount.Text = Messages.FormatString("__g_nep_counf_of_selected_computers__", m_fullListSelectedHosts.Count);
			}

			UpdateOKButton();
		}

		void AddAllAction()
		{
			if (!_MoveLineFromListToAnotherList(
						listBoxAvailableComputers, listBoxSelectedComputers,
						true, AddHostToSelected))
			{
				return;
			}

			UpdateTransfertButtons();
			UpdateCountOfSelectedComputersLabel();
		}

		void AddSelectedAction()
		{
			if (!_MoveLineFromListToAnotherList(
						listBoxAvailableComputers, listBoxSelectedComputers,
						false, AddHostToSelected))
			{
				return;
			}

			UpdateTransfertButtons();
			UpdateCountOfSelectedComputersLabel();
		}

		void RemoveSelectedAction()
		{
			if (!_MoveLineFromListToAnotherList(
						listBoxSelectedComputers, listBoxAvailableComputers,
						false, RemoveHostFromSelected))
			{
				return;
			}

			UpdateTransfertButtons();
			UpdateCountOfSelectedComputersLabel();
		}

		void RemoveAllAction()
		{
			if (!_MoveLineFromListToAnotherList(
						listBoxSelectedComputers, listBoxAvailableComputers,
						true, RemoveHostFromSelected))
			{
				return;
			}

			UpdateTransfertButtons();
			UpdateCountOfSelectedComputersLabel();
		}

		private void buttons_ClickAddAll(object sender, EventArgs e)
		{
			this.AddAllAction();
		}

		private void buttons_ClickAddSelected(object sender, EventArgs e)
		{
			this.AddSelectedAction();
		}

		private void buttons_ClickRemoveSelected(object sender, EventArgs e)
		{
			this.RemoveSelectedAction();
		}

		private void buttons_ClickRemoveAll(object sender, EventArgs e)
		{
			this.RemoveAllAction();
		}

		private void listBoxComputers_SelectedIndexChanged(object sender, EventArgs e)
		{
			UpdateTransfertButtons();
		}

		private void listBoxAvailableComputers_DoubleClick(object sender, EventArgs e)
		{
			this.AddSelectedAction();
		}

		private void listBoxSelectedComputers_DoubleClick(object sender, EventArgs e)
		{
			this.RemoveSelectedAction();
		}

		#endregion

		#region search in ldap

		/// <summary>
		/// The job is passed so a search can stop early, and the dictionary maps upper-cased host
		/// names to the known hosts with that name.
		/// </summary>
		private delegate NepHostList PerformSearchActionDelegate(CancellableJob job, Dictionary<string, List<HostInfo>> hostDicos);

		/// <summary>
		/// Runs on the UI thread: it empties both views and disables the selection group and the
		/// combo until the job posts its result back.
		/// </summary>
		private void StartSearchComputerIn(PerformSearchActionDelegate action)
		{
			listBoxAvailableComputers.Lines.Clear();
			listBoxSelectedComputers.Lines.Clear();

			labelRetrievingComputers.Visible = true;
			labelNoComputers.Visible = false;

			groupSelectComputers.Enabled = false;
			comboBoxPreFilterComputers.Enabled = false;

			// construct a dictionary host-list_of_host_info
			// this precompute stuff to allow case insensitive comparaison

			var hostDicos = new Dictionary<string, List<HostInfo>>();

			foreach (var hostInfo in this.m_fullListAvailableHosts)
			{
				var hostNameUpper = hostInfo.HostName.ToUpperInvariant();

				if (!hostDicos.TryGetValue(hostNameUpper, out var hostInfos))
				{
					hostInfos = new List<HostInfo>();
					hostDicos.Add(hostNameUpper, hostInfos);
				}

				hostInfos.Add(hostInfo);

			}

			// launch the multithread job
			CancellableJob? searchInADJob = null;

			var entryPoint = new ThreadStart(delegate
			{
				NepHostList hostsInOU = action(searchInADJob, hostDicos);

				// After a stop request, as when the form closes, nothing is posted back; Invoke
				// blocks the worker until the UI has displayed the result.
				if (!searchInADJob.IsStopping)
				{
					this.Invoke(new ThreadStart(delegate
															{
																labelRetrievingComputers.Visible = false;

																m_preFilteredListAvailableHosts = hostsInOU;

																DisplayComputers(m_preFilteredListAvailableHosts);

																groupSelectComputers.Enabled = true;
																comboBoxPreFilterComputers.Enabled = true;
															}));
				}
			});

			searchInADJob = new CancellableJob(entryPoint);

			// Clearing the field under the lock lets the start checks and UpdateOKButton see that
			// no search is running.
			searchInADJob.OnFinished += () =>
			   {
				   lock (this)
				   {
					   this.m_searchInADJob = null;
				   }
			   };

			lock (this)
			{
				this.m_searchInADJob = searchInADJob;
			}

			this.m_searchInADJob.Start();
		}

		/// <summary>
		/// Asks the DAO for computer entries under baseDN and keeps the known hosts whose
		/// upper-cased entry name is a dictionary key; directory computers not in the host list are
		/// ignored. A stop request ends the loop and returns the hosts found so far.
		/// </summary>
		NepHostList SelectHostsInOU_EnumerateAllComputers(IDirectoryDao dao, string baseDN, Dictionary<string, List<HostInfo>> hostDicos, CancellableJob job)
		{
			var hostsInOu = new NepHostList();

			var listOfDObjects = dao.SearchEntries(baseDN, string.Empty, true, -1,
				DalsaVio.VelraBex.DirectoryInterface.EDirectoryKindFilters.COMPUTER);

			if (listOfDObjects.Count > 0)
			{
				foreach (var entry in listOfDObjects)
				{
					if (job.IsStopping)
						break;

					if (hostDicos.TryGetValue(entry.Name.ToUpperInvariant(), out var hosts))
					{
						hostsInOu.AddRange(hosts);
					}
				}
			}
					
			return hostsInOu;
		}

		// OU = AD object of type: domain, domainDNS, builtinDomain, 
		// 						   container, oganizationalUnit or msDS-ShadowPricipalContainer
		bool SelectHostsInOU()
		{
			// Refused while a dump or another search runs; the false result makes the combo
			// handler show an empty list.
			lock (this)
			{
				if (m_createDBJob != null || m_searchInADJob != null)
					return false;
			}

			using (var adSelector = new AdObjectSelectorForm(Core.Instance.DirectoryConnection,
				DirectoryInterface.EDirectoryKindFilters.DOMAIN,
				DirectoryInterface.EDirectoryKindFilters.ORGANIZATIONAL_UNIT,
				Messages.GetString("__g_search_base_", true)))
			{
				// Cancelling the selector also returns false and so shows an empty list.
				if (adSelector.ShowDialog(this) != DialogResult.OK)
				{
					return false;
				}

				StartSearchComputerIn(
					(job, hostDicos) => this.SelectHostsInOU_EnumerateAllComputers(adSelector.DirectoryDao, adSelector.SelectedObject.DN, hostDicos, job));
			}

			return true;
		}

		/// <summary>
		/// Keeps member DNs that parse to at least three components with a first one starting with
		/// "cn=" (any case), and takes the text after those three characters, upper-cased, as the
		/// host name: a first component "CN=Pc01" gives "PC01".
		/// </summary>
		private NepHostList SelectHostsInGroup_EnumerateInAdGroup(IEnumerable<AdGroup> groups, Dictionary<string, List<HostInfo>> hostDicos, CancellableJob job)
		{
			var result = new NepHostList();

			foreach (var group in groups)
			{
				foreach (var entry in group.GroupMembers)
				{
					var dnInfo = ActiveDirectoryUtils.ParseDN(entry.DN);

					if (dnInfo != null && dnInfo.Length >= 3 && dnInfo[0].StartsWith("cn=", StringComparison.OrdinalIgnoreCase))
					{
						var hostName = dnInfo[0].Substring(3).ToUpperInvariant();

						if (hostDicos.TryGetValue(hostName, out var hosts))
						{
							result.AddRange(hosts);
						}
					}
				}
			}

			return result;
		}

		/// <summary>
		/// Refused under the same conditions as SelectHostsInOU.
		/// </summary>
		bool SelectHostsInGroup()
		{
			lock (this)
			{
				if (m_createDBJob != null || m_searchInADJob != null)
					return false;
			}

			using (var selectGroup = new NepSelectGroupSTM())
			{
				if (selectGroup.ShowDialog() != DialogResult.OK)
					return false;

				var selectedGroup = selectGroup.SelectedGroup!;

				this.StartSearchComputerIn(delegate (CancellableJob job, Dictionary<string, List<HostInfo>> hostDicos)
				{
					// The selected group and its whole subgroup hierarchy are gathered inside the
					// job, so the directory calls run off the UI thread.
					var groups = new List<AdGroup> { selectedGroup };
					
					groups.AddRange(Core.Instance.DirectoryConnection.GetAllSubgroupHierarchy(selectedGroup));

					return this.SelectHostsInGroup_EnumerateInAdGroup(groups, hostDicos, job);
				});
			}

			return true;
		}

		/// <summary>
		/// Index 0 copies every known host; 1 and 2 start a directory search, and a refused or
		/// cancelled search shows an empty list.
		/// </summary>
		private void comboBoxPreFilterComputers_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (comboBoxPreFilterComputers.SelectedIndex)
			{
				case 0:
					m_preFilteredListAvailableHosts = new NepHostList();
					m_preFilteredListAvailableHosts.AddRange(m_fullListAvailableHosts);
					this.DisplayComputers(m_preFilteredListAvailableHosts);
					break;

				case 1:
					if (!this.SelectHostsInOU())
					{
						m_preFilteredListAvailableHosts = new NepHostList();
						DisplayComputers(m_preFilteredListAvailableHosts);
					}

					break;

				case 2:
					if (!this.SelectHostsInGroup())
					{
						m_preFilteredListAvailableHosts = new NepHostList();
						DisplayComputers(m_preFilteredListAvailableHosts);
					}

					break;
			}
		}

		#endregion

		#region regex stuff

		/// <summary>
		/// Filters both views with the same regex. An empty text only rebuilds from the prefiltered
		/// list when displayComputerIfEmpty is true, which restores every parked line.
		/// </summary>
		private void ApplyFilter(bool displayComputerIfEmpty)
		{
			if (string.IsNullOrEmpty(textBoxFilterComputer.Text))
			{
				if (displayComputerIfEmpty)
				{
					DisplayComputers(m_preFilteredListAvailableHosts);
				}

				return;
			}

			string texteRegex;

			if (menuItemUseRegex.Checked)
			{
				texteRegex = textBoxFilterComputer.Text;
			}
			else
			{
				// Plain text becomes a case-insensitive "contains" match: "pc.1" becomes
				// ^.*pc\.1.*$, which matches "LAB-PC.12" but not "PC01".
				texteRegex = "^.*" + Regex.Escape(textBoxFilterComputer.Text) + ".*$";
			}

			Regex regex = null;

			try
			{
				regex = new Regex(texteRegex, RegexOptions.IgnoreCase);
			}
			catch (ArgumentException ae)
			{
				// An unparsable pattern leaves both views unchanged after the error box.
				MessageBoxes.ShowErrorOK_NoTranslate(this,
					Messages.FormatString("__g_regexp_parse_error__", ae.Message));

				return;
			}

			_FilterLines(regex, listBoxAvailableComputers, m_filteredAvailableHosts);
			_FilterLines(regex, listBoxSelectedComputers, m_filteredSelectedHosts);
		}

		/// <summary>
		/// Also wired to the filter box's TextChanged, so every edit refilters.
		/// </summary>
		private void textBoxFilterComputer_ButtonSearchClick(object sender, EventArgs e)
		{
			ApplyFilter(true);
		}

		/// <summary>
		/// Shared by both views; the sender decides which view is sorted.
		/// </summary>
		private void listBoxAvailableComputers_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			if (e == null)
				return;

			if (!(sender is ListViewEx listView))
				return;

			listView.BeginRefresh();
			listView.SortColumnIndex = e.Column;
			listView.EndRefresh();
		}

		#endregion

		#region input events

		/// <summary>
		/// Wired to both password boxes. An invalid character in the password clears any confirm
		/// error, so only one problem is shown at a time.
		/// </summary>
		private void textBoxPassword_TextChanged(object sender, EventArgs e)
		{
			// check password issue

			string password = textBoxPassword.Text;

			if (!string.IsNullOrEmpty(password) && s_invalidPasswordRegex.IsMatch(password))
			{
				// The message lists the allowed characters without regex escapes: a doubled
				// backslash is parked as "{bs}", the remaining single backslashes are dropped,
				// then "{bs}" becomes one backslash, so \- shows as - and \\ as \.
				errorProvider.SetErrorAndPadding(textBoxPassword,
					Messages.FormatString("__g_nep_invalid_caracters_in_password__",
						c_validSpecialChars.Replace(@"\\", "{bs}").Replace(@"\", "").Replace("{bs}", @"\")));

				errorProvider.SetErrorAndPadding(textBoxPasswordConfirm, "");
			}
			else
			{
				errorProvider.SetErrorAndPadding(textBoxPassword, "");

				// check confirm password issue

				string passwordConfirm = textBoxPasswordConfirm.Text;

				// The mismatch is checked only once a password exists, and ordinally, so case
				// differences count.
				if (!string.IsNullOrEmpty(password) && string.Compare(passwordConfirm, password, StringComparison.Ordinal) != 0)
				{
					errorProvider.SetErrorAndPadding(textBoxPasswordConfirm, Messages.GetString("__dbinstall__g_label_badpassword__", true));
				}
				else
				{
					errorProvider.SetErrorAndPadding(textBoxPasswordConfirm, "");
				}
			}

			UpdateOKButton();
		}

		private void textBoxTargetFilesDirectory_PathChanged(object sender, EventArgs e)
		{
			UpdateOKButton();
		}

		#endregion

		#region create

		/// <summary>
		/// May be called from the key thread or the job's finish handler, so it marshals itself.
		/// Create needs the key, at least one selected host, a valid password typed identically
		/// twice, an existing folder, and no running job; the folder is checked on disk on every
		/// call.
		/// </summary>
		void UpdateOKButton()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new ThreadStart(() => { UpdateOKButton(); }));
				return;
			}

			buttonCreate.Enabled = m_haveServerKey
							&& m_fullListSelectedHosts.Count > 0
							&& !string.IsNullOrEmpty(textBoxPassword.Text) && !string.IsNullOrEmpty(textBoxPasswordConfirm.Text)
							&& !s_invalidPasswordRegex.IsMatch(textBoxPassword.Text)
							&& string.Compare(textBoxPassword.Text, textBoxPasswordConfirm.Text, StringComparison.Ordinal) == 0
							&& !string.IsNullOrEmpty(textBoxTargetFilesDirectory.Path) && System.IO.Directory.Exists(textBoxTargetFilesDirectory.Path)
							&& m_createDBJob == null && m_searchInADJob == null;
		}

		/// <summary>
		/// Refuses to start while a dump or a search runs.
		/// </summary>
		void CreateAction()
		{
			lock (this)
			{
				if (this.m_createDBJob != null || this.m_searchInADJob != null)
					return;
			}

			// create nep dump
			var dmp = NepDump.Create(Path.GetFullPath(textBoxTargetFilesDirectory.Path), textBoxPassword.Text);

			// A null dump is reported as missing database connectivity and nothing is started.
			if (dmp == null)
			{
				MessageBoxes.ShowErrorOK_NoTranslate(this, "no database connectivity");

				return;
			}

			try
			{
				// File-system errors here are logged and creation still goes ahead.
				dmp.KeepExistingFiles(this);
			}
			catch (IOException ioe)
			{
				Logger.Instance.LogUserMessage(Messages.GetString(ioe.Message, true), eMessageSeverity.MSG_ERROR);
			}
			catch (UnauthorizedAccessException uae)
			{
				Logger.Instance.LogUserMessage(Messages.GetString(uae.Message, true), eMessageSeverity.MSG_ERROR);
			}

			var nepDialogResult = DialogResult.None;

			var doCreateDump = new ThreadStart(() =>
			{
				try
				{
                    // Hosts are dumped in batches of i_maxHosts. With 7500 selected: batch 0 takes
                    // indices 0 to 2999, batch 1 takes 3000 to 5999, batch 2 takes 6000 to 7499,
                    // and the loop ends because forId reaches 7500; cur passes 0, 1, 2 to
                    // GenerateDump.
                    int inStackSize = this.m_fullListSelectedHosts.Count;
					int forId = 0;
					int bkmId = 0;
					int cur = 0;

					do
					{
                        if (inStackSize > i_maxHosts)
						{
							forId += i_maxHosts;
							inStackSize -= i_maxHosts;
						}
						else
						{
							forId += inStackSize;                            
						}

						for (int i = bkmId; i < forId; i++)
						{
							this.m_tempListSelectedHosts.Add(this.m_fullListSelectedHosts[i]);							
						}

                        // nepDialogResult is overwritten by each batch; a batch that is not OK
                        // stops the rest, so the final message reflects the last batch that ran.
                        nepDialogResult = dmp.GenerateDump(m_tempListSelectedHosts, this.ProgressBarSetValue, cur);

                        this.m_tempListSelectedHosts.Clear();

						if (nepDialogResult != DialogResult.OK)
							break;

						bkmId = forId;
						cur++;
                    } while (forId < m_fullListSelectedHosts.Count);
				}
				catch (NepExceptions.PasswordTooWeakException)
				{
					// A too-weak password is reported as its own error and ends as Cancel.
					nepDialogResult = DialogResult.Cancel;

					MessageBoxes.ShowErrorOK(this, "__g_nep_file_creation_password_too_weak__");
				}
			});

			lock (this) // m_createDBJob
			{
				this.m_createDBJob = new CancellableJob(doCreateDump);
			}

			// Called after the job field is set, so Create turns off.
			this.UpdateOKButton();

			// Editing is disabled during the dump, so m_fullListSelectedHosts cannot change while
			// the worker indexes into it.
			this.DisplayProgressBar(true, true, false);

			// Hiding the bar and recomputing Create marshal themselves, while the message box is
			// shown through Invoke. OK shows success, Cancel a cancellation, and anything else,
			// including the initial None, an aborted message.
			OnJobEventHandler onJobFinished = () =>
			{
				this.DisplayProgressBar(false, true, false);

				lock (this)
				{
					this.m_createDBJob = null;
				}

				this.UpdateOKButton();

				this.Invoke(new ThreadStart(delegate
				{
					if (nepDialogResult == DialogResult.OK)
						MessageBoxes.ShowInformationOK(this, "__g_nep_file_creation_success__");
					else if (nepDialogResult == DialogResult.Cancel)
						MessageBoxes.ShowWarningOK(this, "__g_nep_file_creation_cancelled__");
					else
						MessageBoxes.ShowErrorOK(this, "__g_nep_file_creation_aborted__");
				}));
			};

			// A cancel request on the job is forwarded to the dump.
			this.m_createDBJob.OnWantToCancelJob += () => { dmp.Stop(); };
			this.m_createDBJob.OnFinished += onJobFinished;

			// Started only after both handlers are attached, so the finish event cannot be missed.
			this.m_createDBJob.Start();
		}

		private void buttonCreate_Click(object sender, EventArgs e)
		{
			this.CreateAction();
		}

		/// <summary>
		/// Closing is refused while the key thread runs. A running dump also refuses the close and
		/// is asked to stop, so the user closes again once it has finished; a running search is
		/// only stopped and the form still closes.
		/// </summary>
		private void NepRecoveryFileCreator_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (this.m_serverKeyThread != null && this.m_serverKeyThread.IsAlive)
			{
				MessageBoxes.ShowInformationOK(this, "__g_nep_retrieving_servers_key__");

				e.Cancel = true;
			}

			CancellableJob? myCreateDBJob;

			lock (this)
			{
				myCreateDBJob = this.m_createDBJob;
			}

			if (myCreateDBJob != null)
			{
				e.Cancel = true;

				myCreateDBJob.Stop();
			}

			CancellableJob? mySearchADDBJob;

			lock (this)
			{
				mySearchADDBJob = m_searchInADJob;
			}

			mySearchADDBJob?.Stop();
		}

		/// <summary>
		/// Moves focus to the first unmet requirement in the order password, confirmation, folder,
		/// selection, and starts creation when everything is filled and Create is enabled. Reached
		/// by Enter in either password box and by validating the folder.
		/// </summary>
		private void SelectNextValueToFill()
		{
			if (string.IsNullOrEmpty(textBoxPassword.Text) || s_invalidPasswordRegex.IsMatch(textBoxPassword.Text))
			{
				textBoxPassword.Focus();
				return;
			}

			if (string.IsNullOrEmpty(textBoxPasswordConfirm.Text) || string.Compare(textBoxPassword.Text, textBoxPasswordConfirm.Text, StringComparison.Ordinal) != 0)
			{
				textBoxPasswordConfirm.Focus();
				return;
			}

			if (string.IsNullOrEmpty(textBoxTargetFilesDirectory.Path) || !System.IO.Directory.Exists(textBoxTargetFilesDirectory.Path))
			{
				textBoxTargetFilesDirectory.Focus();
				return;
			}

			if (m_fullListSelectedHosts.Count == 0)
			{
				textBoxFilterComputer.Focus();
				return;
			}

			if (buttonCreate.Enabled)
			{
				this.CreateAction();
			}
		}

		private void textBoxTargetFilesDirectory_UserValidation(object sender, EventArgs e)
		{
			SelectNextValueToFill();
		}

		private void textBoxPassword_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				SelectNextValueToFill();
			}
		}

		private void buttonHowToCreateWinPEMedia_Click(object sender, EventArgs e)
		{
			using (var howToCreate = new HowToCreateWinPEMediaForm())
			{
				howToCreate.ShowDialog();
			}
		}

		#endregion

		/// <summary>
		/// Stops and joins the extractor only if OnFinished has not yet cleared it, then joins the
		/// key thread before NepCrypto.FlushCrypto, so InitCrypto cannot run after the flush.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// cleanup end ...
				if (components != null)
				{
					components.Dispose();
					components = null;
				}

				if (m_hostExtractor != null)
				{
					m_hostExtractor.Stop();
					m_hostExtractor.Join();
					m_hostExtractor = null;
				}

				if (m_serverKeyThread != null)
				{
					m_serverKeyThread.Join();
					m_serverKeyThread = null;
				}

				NepCrypto.FlushCrypto();
			}

			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Designer layout; the placeholder texts set here are replaced by DalsavioLoadComponent,
		/// and the progress bar's initial value is reset by DisplayProgressBar.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.groupSelectComputers = new System.Windows.Forms.GroupBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.labelRetrievingComputers = new System.Windows.Forms.Label();
			this.labelNoComputers = new System.Windows.Forms.Label();
			this.listBoxAvailableComputers = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExHost = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExIP = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExCreateDate = new DalsaVio._Controls.ListViewColumnEx();
			this.labelSelectedComputerCount = new System.Windows.Forms.Label();
			this.listBoxSelectedComputers = new DalsaVio._Controls.ListViewEx();
			this.listViewColumnExSelectedHost = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSelectedIP = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExSelectedCreateDate = new DalsaVio._Controls.ListViewColumnEx();
			this.textBoxFilterComputer = new DalsaVio._Controls.TextBoxSearch();
			this.searchMenu = new System.Windows.Forms.ContextMenu();
			this.menuItemUseRegex = new System.Windows.Forms.MenuItem();
			this.comboBoxPreFilterComputers = new System.Windows.Forms.ComboBox();
			this.textBoxPasswordConfirm = new System.Windows.Forms.TextBox();
			this.labelConfirmPassword = new System.Windows.Forms.Label();
			this.textBoxTargetFilesDirectory = new DalsaVio._Controls.BrowseControl();
			this.groupDestination = new System.Windows.Forms.GroupBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.labelEnterPassword = new System.Windows.Forms.Label();
			this.groupEnterPassword = new System.Windows.Forms.GroupBox();
			this.linkHowToCreateWinPEMedia = new System.Windows.Forms.LinkLabel();
			this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
			this.progressBar = new System.Windows.Forms.ProgressBar();
			this.mainGroupBox = new DalsaVio._Controls.GroupBox();
			this.buttonCreate = new DalsaVio._Controls.ButtonEx();
			this.buttonCancel = new DalsaVio._Controls.ButtonEx();
			this.buttons = new internalQuadButton();
			this.groupSelectComputers.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listBoxAvailableComputers)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxSelectedComputers)).BeginInit();
			this.groupDestination.SuspendLayout();
			this.groupEnterPassword.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
			this.mainGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupSelectComputers
			// 
			this.groupSelectComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupSelectComputers.Controls.Add(this.splitContainer1);
			this.groupSelectComputers.Controls.Add(this.textBoxFilterComputer);
			this.groupSelectComputers.Controls.Add(this.comboBoxPreFilterComputers);
			this.groupSelectComputers.Location = new System.Drawing.Point(12, 10);
			this.groupSelectComputers.Name = "groupSelectComputers";
			this.groupSelectComputers.Size = new System.Drawing.Size(760, 312);
			this.groupSelectComputers.TabIndex = 0;
			this.groupSelectComputers.TabStop = false;
			this.groupSelectComputers.Text = "__select_computers__";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.splitContainer1.Location = new System.Drawing.Point(7, 80);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.labelRetrievingComputers);
			this.splitContainer1.Panel1.Controls.Add(this.labelNoComputers);
			this.splitContainer1.Panel1.Controls.Add(this.buttons);
			this.splitContainer1.Panel1.Controls.Add(this.listBoxAvailableComputers);
			this.splitContainer1.Panel2.Controls.Add(this.labelSelectedComputerCount);
			this.splitContainer1.Panel2.Controls.Add(this.listBoxSelectedComputers);
			this.splitContainer1.Size = new System.Drawing.Size(746, 226);
			this.splitContainer1.SplitterDistance = 389;
			this.splitContainer1.SplitterWidth = 5;
			this.splitContainer1.TabIndex = 1;
			// 
			// labelRetrievingComputers
			// 
			this.labelRetrievingComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelRetrievingComputers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.labelRetrievingComputers.Enabled = false;
			this.labelRetrievingComputers.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
			this.labelRetrievingComputers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelRetrievingComputers.Location = new System.Drawing.Point(12, 28);
			this.labelRetrievingComputers.Name = "labelRetrievingComputers";
			this.labelRetrievingComputers.Size = new System.Drawing.Size(296, 15);
			this.labelRetrievingComputers.TabIndex = 6;
			this.labelRetrievingComputers.Text = "__retrieving_computers__";
			// 
			// labelNoComputers
			// 
			this.labelNoComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.labelNoComputers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.labelNoComputers.Enabled = false;
			this.labelNoComputers.ForeColor = DalsaVio._Controls.Drawing.Colors.GrayText;
			this.labelNoComputers.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labelNoComputers.Location = new System.Drawing.Point(12, 28);
			this.labelNoComputers.Name = "labelNoComputers";
			this.labelNoComputers.Size = new System.Drawing.Size(296, 15);
			this.labelNoComputers.TabIndex = 6;
			this.labelNoComputers.Text = "__g_nep_no_computer__";
			// 
			// listBoxAvailableComputers
			// 
			this.listBoxAvailableComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listBoxAvailableComputers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.listBoxAvailableComputers.CanBrowseItem = null;
			this.listBoxAvailableComputers.ClickableHeader = true;
			this.listBoxAvailableComputers.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
				this.listViewColumnExHost,
				this.listViewColumnExIP,
				this.listViewColumnExCreateDate});
			this.listBoxAvailableComputers.Location = new System.Drawing.Point(4, 0);
			this.listBoxAvailableComputers.Module = 0L;
			this.listBoxAvailableComputers.Name = "listBoxAvailableComputers";
			this.listBoxAvailableComputers.Object = null;
			this.listBoxAvailableComputers.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.listBoxAvailableComputers.Size = new System.Drawing.Size(332, 207);
			this.listBoxAvailableComputers.TabIndex = 0;
			this.listBoxAvailableComputers.SelectedIndexChanged += new System.EventHandler(this.listBoxComputers_SelectedIndexChanged);
			this.listBoxAvailableComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listBoxAvailableComputers_ColumnClick);
			this.listBoxAvailableComputers.DoubleClick += new System.EventHandler(this.listBoxAvailableComputers_DoubleClick);
			// 
			// listViewColumnExHost
			// 
			this.listViewColumnExHost.ImageName = "environment_computer_agent";
			this.listViewColumnExHost.Text = "__computer__";
			this.listViewColumnExHost.VisibleIndex = 0;
			this.listViewColumnExHost.Width = 160;
			// 
			// listViewColumnExIP
			// 
			this.listViewColumnExIP.ImageName = "generic_network_address_IP";
			this.listViewColumnExIP.Text = "__ip__";
			this.listViewColumnExIP.VisibleIndex = 1;
			this.listViewColumnExIP.Width = 100;
			// 
			// listViewColumnExCreateDate
			// 
			this.listViewColumnExCreateDate.Text = "__date__";
			this.listViewColumnExCreateDate.VisibleIndex = 2;
			this.listViewColumnExCreateDate.Width = 53;
			// 
			// labelSelectedComputerCount
			// 
			this.labelSelectedComputerCount.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.labelSelectedComputerCount.Location = new System.Drawing.Point(116, 210);
			this.labelSelectedComputerCount.Name = "labelSelectedComputerCount";
			this.labelSelectedComputerCount.Size = new System.Drawing.Size(226, 15);
			this.labelSelectedComputerCount.TabIndex = 4;
			this.labelSelectedComputerCount.Text = "__count_of_selected_computers__";
			this.labelSelectedComputerCount.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// listBoxSelectedComputers
			// 
			this.listBoxSelectedComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.listBoxSelectedComputers.BackColor = DalsaVio._Controls.Drawing.Colors.Window;
			this.listBoxSelectedComputers.CanBrowseItem = null;
			this.listBoxSelectedComputers.ClickableHeader = true;
			this.listBoxSelectedComputers.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
				this.listViewColumnExSelectedHost,
				this.listViewColumnExSelectedIP,
				this.listViewColumnExSelectedCreateDate});
			this.listBoxSelectedComputers.Location = new System.Drawing.Point(0, 0);
			this.listBoxSelectedComputers.Module = 0L;
			this.listBoxSelectedComputers.Name = "listBoxSelectedComputers";
			this.listBoxSelectedComputers.Object = null;
			this.listBoxSelectedComputers.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.listBoxSelectedComputers.Size = new System.Drawing.Size(345, 207);
			this.listBoxSelectedComputers.TabIndex = 0;
			this.listBoxSelectedComputers.SelectedIndexChanged += new System.EventHandler(this.listBoxComputers_SelectedIndexChanged);
			this.listBoxSelectedComputers.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listBoxAvailableComputers_ColumnClick);
			this.listBoxSelectedComputers.DoubleClick += new System.EventHandler(this.listBoxSelectedComputers_DoubleClick);
			// 
			// listViewColumnExSelectedHost
			// 
			this.listViewColumnExSelectedHost.ImageName = "environment_computer_agent";
			this.listViewColumnExSelectedHost.Text = "__selected_host__";
			this.listViewColumnExSelectedHost.VisibleIndex = 0;
			this.listViewColumnExSelectedHost.Width = 160;
			// 
			// listViewColumnExSelectedIP
			// 
			this.listViewColumnExSelectedIP.ImageName = "generic_network_address_IP";
			this.listViewColumnExSelectedIP.Text = "__selected_ip__";
			this.listViewColumnExSelectedIP.VisibleIndex = 1;
			this.listViewColumnExSelectedIP.Width = 100;
			// 
			// listViewColumnExSelectedCreateDate
			// 
			this.listViewColumnExSelectedCreateDate.Text = "__selected_date__";
			this.listViewColumnExSelectedCreateDate.VisibleIndex = 2;
			this.listViewColumnExSelectedCreateDate.Width = 66;
			// 
			// textBoxFilterComputer
			// 
			this.textBoxFilterComputer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxFilterComputer.AutomaticMode = false;
			this.textBoxFilterComputer.Location = new System.Drawing.Point(11, 51);
			this.textBoxFilterComputer.MenuSearch = this.searchMenu;
			this.textBoxFilterComputer.Name = "textBoxFilterComputer";
			this.textBoxFilterComputer.Padding = new System.Windows.Forms.Padding(1, 0, 1, 0);
			this.textBoxFilterComputer.Size = new System.Drawing.Size(735, 23);
			this.textBoxFilterComputer.TabIndex = 1;
			this.textBoxFilterComputer.TextChanged += new System.EventHandler(this.textBoxFilterComputer_ButtonSearchClick);
			// 
			// searchMenu
			// 
			this.searchMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
				this.menuItemUseRegex});
			// 
			// menuItemUseRegex
			// 
			this.menuItemUseRegex.Index = 0;
			this.menuItemUseRegex.Text = "__use_regex__";
			// 
			// comboBoxPreFilterComputers
			// 
			this.comboBoxPreFilterComputers.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.comboBoxPreFilterComputers.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboBoxPreFilterComputers.FormattingEnabled = true;
			this.comboBoxPreFilterComputers.Location = new System.Drawing.Point(11, 22);
			this.comboBoxPreFilterComputers.Name = "comboBoxPreFilterComputers";
			this.comboBoxPreFilterComputers.Size = new System.Drawing.Size(735, 23);
			this.comboBoxPreFilterComputers.TabIndex = 0;
			this.comboBoxPreFilterComputers.SelectedIndexChanged += new System.EventHandler(this.comboBoxPreFilterComputers_SelectedIndexChanged);
			// 
			// textBoxPasswordConfirm
			// 
			this.textBoxPasswordConfirm.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxPasswordConfirm.Location = new System.Drawing.Point(156, 50);
			this.textBoxPasswordConfirm.Name = "textBoxPasswordConfirm";
			this.textBoxPasswordConfirm.Size = new System.Drawing.Size(175, 23);
			this.textBoxPasswordConfirm.TabIndex = 1;
			this.textBoxPasswordConfirm.UseSystemPasswordChar = true;
			this.textBoxPasswordConfirm.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
			this.textBoxPasswordConfirm.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPassword_KeyDown);
			// 
			// labelConfirmPassword
			// 
			this.labelConfirmPassword.Location = new System.Drawing.Point(8, 50);
			this.labelConfirmPassword.Name = "labelConfirmPassword";
			this.labelConfirmPassword.Size = new System.Drawing.Size(142, 23);
			this.labelConfirmPassword.TabIndex = 3;
			this.labelConfirmPassword.Text = "__confirm_password__";
			this.labelConfirmPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// textBoxTargetFilesDirectory
			// 
			this.textBoxTargetFilesDirectory.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxTargetFilesDirectory.Location = new System.Drawing.Point(11, 22);
			this.textBoxTargetFilesDirectory.Margin = new System.Windows.Forms.Padding(1);
			this.textBoxTargetFilesDirectory.MinimumSize = new System.Drawing.Size(233, 28);
			this.textBoxTargetFilesDirectory.Name = "textBoxTargetFilesDirectory";
			this.textBoxTargetFilesDirectory.Size = new System.Drawing.Size(737, 28);
			this.textBoxTargetFilesDirectory.TabIndex = 0;
			this.textBoxTargetFilesDirectory.PathChanged += new System.EventHandler(this.textBoxTargetFilesDirectory_PathChanged);
			this.textBoxTargetFilesDirectory.UserValidation += new System.EventHandler(this.textBoxTargetFilesDirectory_UserValidation);
			// 
			// groupDestination
			// 
			this.groupDestination.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupDestination.Controls.Add(this.textBoxTargetFilesDirectory);
			this.groupDestination.Location = new System.Drawing.Point(12, 417);
			this.groupDestination.Name = "groupDestination";
			this.groupDestination.Size = new System.Drawing.Size(760, 62);
			this.groupDestination.TabIndex = 2;
			this.groupDestination.TabStop = false;
			this.groupDestination.Text = "__locate_destination__";
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.textBoxPassword.Location = new System.Drawing.Point(156, 20);
			this.textBoxPassword.Name = "textBoxPassword";
			this.textBoxPassword.Size = new System.Drawing.Size(175, 23);
			this.textBoxPassword.TabIndex = 0;
			this.textBoxPassword.UseSystemPasswordChar = true;
			this.textBoxPassword.TextChanged += new System.EventHandler(this.textBoxPassword_TextChanged);
			this.textBoxPassword.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPassword_KeyDown);
			// 
			// labelEnterPassword
			// 
			this.labelEnterPassword.Location = new System.Drawing.Point(8, 20);
			this.labelEnterPassword.Name = "labelEnterPassword";
			this.labelEnterPassword.Size = new System.Drawing.Size(142, 23);
			this.labelEnterPassword.TabIndex = 2;
			this.labelEnterPassword.Text = "__enter_password__";
			this.labelEnterPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// groupEnterPassword
			// 
			this.groupEnterPassword.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.groupEnterPassword.Controls.Add(this.labelConfirmPassword);
			this.groupEnterPassword.Controls.Add(this.textBoxPasswordConfirm);
			this.groupEnterPassword.Controls.Add(this.textBoxPassword);
			this.groupEnterPassword.Controls.Add(this.labelEnterPassword);
			this.groupEnterPassword.Location = new System.Drawing.Point(12, 328);
			this.groupEnterPassword.Name = "groupEnterPassword";
			this.groupEnterPassword.Size = new System.Drawing.Size(760, 84);
			this.groupEnterPassword.TabIndex = 1;
			this.groupEnterPassword.TabStop = false;
			this.groupEnterPassword.Text = "__enter_password__";
			// 
			// linkHowToCreateWinPEMedia
			// 
			this.linkHowToCreateWinPEMedia.ActiveLinkColor = DalsaVio._Controls.Drawing.Colors.Link_Active;
			this.linkHowToCreateWinPEMedia.AutoSize = true;
			this.linkHowToCreateWinPEMedia.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
			this.linkHowToCreateWinPEMedia.LinkColor = DalsaVio._Controls.Drawing.Colors.Link;
			this.linkHowToCreateWinPEMedia.Location = new System.Drawing.Point(9, 504);
			this.linkHowToCreateWinPEMedia.Name = "linkHowToCreateWinPEMedia";
			this.linkHowToCreateWinPEMedia.Size = new System.Drawing.Size(169, 15);
			this.linkHowToCreateWinPEMedia.TabIndex = 26;
			this.linkHowToCreateWinPEMedia.TabStop = true;
			this.linkHowToCreateWinPEMedia.Text = "How to create a WinPE device?";
			this.linkHowToCreateWinPEMedia.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.linkHowToCreateWinPEMedia.VisitedLinkColor = DalsaVio._Controls.Drawing.Colors.Link_Visited;
			this.linkHowToCreateWinPEMedia.Click += new System.EventHandler(this.buttonHowToCreateWinPEMedia_Click);
			// 
			// errorProvider
			// 
			this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
			this.errorProvider.ContainerControl = this;
			// 
			// progressBar
			// 
			this.progressBar.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.progressBar.Location = new System.Drawing.Point(12, 484);
			this.progressBar.Name = "progressBar";
			this.progressBar.Size = new System.Drawing.Size(760, 4);
			this.progressBar.TabIndex = 2;
			this.progressBar.Value = 30;
			// 
			// mainGroupBox
			// 
			this.mainGroupBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.mainGroupBox.Controls.Add(this.progressBar);
			this.mainGroupBox.Controls.Add(this.groupSelectComputers);
			this.mainGroupBox.Controls.Add(this.groupDestination);
			this.mainGroupBox.Controls.Add(this.groupEnterPassword);
			this.mainGroupBox.Image = DalsaVio._Resources.Shared.generic_action_save;
			this.mainGroupBox.Label = "__recovery__";
			this.mainGroupBox.Location = new System.Drawing.Point(0, 0);
			this.mainGroupBox.Name = "mainGroupBox";
			this.mainGroupBox.Size = new System.Drawing.Size(784, 486);
			this.mainGroupBox.TabIndex = 0;
			// 
			// buttonCreate
			// 
			this.buttonCreate.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCreate.Location = new System.Drawing.Point(592, 492);
			this.buttonCreate.Name = "buttonCreate";
			this.buttonCreate.Size = new System.Drawing.Size(87, 27);
			this.buttonCreate.TabIndex = 1;
			this.buttonCreate.Text = "__buttonCreate__";
			this.buttonCreate.UseVisualStyleBackColor = true;
			this.buttonCreate.Click += new System.EventHandler(this.buttonCreate_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(685, 492);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(87, 27);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "__buttonCancel__";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttons
			// 
			this.buttons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.buttons.Button1Text = ">>";
			this.buttons.Button2Text = ">";
			this.buttons.Button3Text = "<";
			this.buttons.Button4Text = "<<";
			this.buttons.Location = new System.Drawing.Point(343, 17);
			this.buttons.Name = "buttons";
			this.buttons.Size = new System.Drawing.Size(42, 193);
			this.buttons.TabIndex = 2;
			this.buttons.Click1 += new System.EventHandler(this.buttons_ClickAddAll);
			this.buttons.Click2 += new System.EventHandler(this.buttons_ClickAddSelected);
			this.buttons.Click3 += new System.EventHandler(this.buttons_ClickRemoveSelected);
			this.buttons.Click4 += new System.EventHandler(this.buttons_ClickRemoveAll);
			// 
			// NepRecoveryFileCreator
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(784, 528);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.linkHowToCreateWinPEMedia);
			this.Controls.Add(this.buttonCreate);
			this.Controls.Add(this.mainGroupBox);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.MinimumSize = new System.Drawing.Size(800, 500);
			this.Name = "NepRecoveryFileCreator";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NepRecoveryFileCreator_FormClosing);
			this.Load += new System.EventHandler(this.NepRecoveryFileCreator_Load);
			this.Shown += new System.EventHandler(this.NepRecoveryFileCreator_Shown);
			this.groupSelectComputers.ResumeLayout(false);
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listBoxAvailableComputers)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.listBoxSelectedComputers)).EndInit();
			this.groupDestination.ResumeLayout(false);
			this.groupEnterPassword.ResumeLayout(false);
			this.groupEnterPassword.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
			this.mainGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		/// <summary>
		/// Disposed and set to null in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.GroupBox groupSelectComputers;
		private System.Windows.Forms.Label labelSelectedComputerCount;
		private System.Windows.Forms.SplitContainer splitContainer1;
		/// <summary>
		/// Four transfer buttons whose Click1 to Click4 events map to add all, add selected, remove
		/// selected and remove all.
		/// </summary>
		private internalQuadButton buttons;
		private DalsaVio._Controls.ListViewEx listBoxAvailableComputers;
		private DalsaVio._Controls.ListViewEx listBoxSelectedComputers;
		/// <summary>
		/// Its TextChanged runs ApplyFilter(true), so clearing the text restores every hidden line.
		/// </summary>
		private DalsaVio._Controls.TextBoxSearch textBoxFilterComputer;
		private System.Windows.Forms.ComboBox comboBoxPreFilterComputers;
		private System.Windows.Forms.TextBox textBoxPasswordConfirm;
		private System.Windows.Forms.Label labelConfirmPassword;
		private DalsaVio._Controls.BrowseControl textBoxTargetFilesDirectory;
		private System.Windows.Forms.GroupBox groupDestination;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.Label labelEnterPassword;
		private System.Windows.Forms.GroupBox groupEnterPassword;
		private System.Windows.Forms.Label labelRetrievingComputers;
		private System.Windows.Forms.Label labelNoComputers;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExHost;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSelectedHost;
		private System.Windows.Forms.ErrorProvider errorProvider;
		private System.Windows.Forms.ProgressBar progressBar;
		private DalsaVio._Controls.GroupBox mainGroupBox;
		private DalsaVio._Controls.ButtonEx buttonCreate;
		private DalsaVio._Controls.ButtonEx buttonCancel;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExIP;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSelectedIP;
		private System.Windows.Forms.ContextMenu searchMenu;
		/// <summary>
		/// When checked, ApplyFilter uses the filter text as a regex instead of an escaped
		/// substring.
		/// </summary>
		private System.Windows.Forms.MenuItem menuItemUseRegex;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExCreateDate;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExSelectedCreateDate;
		private System.Windows.Forms.LinkLabel linkHowToCreateWinPEMedia;
	}
}
