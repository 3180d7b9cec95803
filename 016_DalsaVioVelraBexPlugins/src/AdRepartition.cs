/*
 * Shows which Active Directory computers have an enrolled agent and lets the user export that
 * list. The form pairs with ADThreadRequest: the Connect button edits the shared connection
 * settings and then starts a background thread. That thread queries the directory for computer
 * objects and adds them to the AdInfos dictionary, which the form also owns. When the query ends,
 * the worker marshals FillListView back to the UI thread to rebuild the list. InitCollection can
 * seed the same dictionary with agents already marked as installed, and each access to the
 * dictionary takes a lock on it.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Threading;

using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio.VelraBex.Plugins;
using DalsaVio.VelraBex.Plugins._0_EnvironmentManager.ExtXPPanels.Monitoring;
using DalsaVio.VelraBex._Utils;
using DalsaVio._Utils;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using DalsaVio.Utils.FileDialog;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Lists the Active Directory computers and whether an agent is enrolled on them.
	/// </summary>
	internal class AdRepartition : SkyForm
	{
		private Thread m_adThread;

		/// <summary>
		/// Static, so the connection settings entered in AdConnectionEditor are shared by every
		/// instance of this form and carry over from one opening to the next.
		/// </summary>
		private static AdConnection m_options = new AdConnection();
		private ADThreadRequest m_adrequest;
		private AdInfos m_collections;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Panel panelBottom;
		private DalsaVio._Controls.ButtonEx buttonExClose;
		private DalsaVio._Controls.GroupBoxContainer groupBoxContainer1;
		private DalsaVio._Controls.GroupBox groupBox1;
		private System.Windows.Forms.Panel panelGroupBox;
		private System.Windows.Forms.Panel panelTop;
		private DalsaVio._Controls.PropertyListView listViewEx1;
		private DalsaVio._Controls.ToolBarEx toolBarEx1;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonConnect;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExName;
		private DalsaVio._Controls.ListViewColumnEx listViewColumnExStatus;
		private DalsaVio._Controls.ToolBarExButton toolBarExButtonExportAs;

		public AdRepartition()
		{
			//
			// Required for Windows Form Designer support
			//

			InitializeComponent();
			// Runs after InitializeComponent, because it overwrites the designer's fixed captions
			// with localized strings.
			DalsavioLoadComponent();

			DalsavioInitialize();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.panelBottom = new System.Windows.Forms.Panel();
			this.buttonExClose = new DalsaVio._Controls.ButtonEx();
			this.groupBoxContainer1 = new DalsaVio._Controls.GroupBoxContainer();
			this.groupBox1 = new DalsaVio._Controls.GroupBox();
			this.panelGroupBox = new System.Windows.Forms.Panel();
			this.listViewEx1 = new DalsaVio._Controls.PropertyListView();
			this.listViewColumnExName = new DalsaVio._Controls.ListViewColumnEx();
			this.listViewColumnExStatus = new DalsaVio._Controls.ListViewColumnEx();
			this.panelTop = new System.Windows.Forms.Panel();
			this.toolBarEx1 = new DalsaVio._Controls.ToolBarEx();
			this.toolBarExButtonConnect = new DalsaVio._Controls.ToolBarExButton();
			this.toolBarExButtonExportAs = new DalsaVio._Controls.ToolBarExButton();
			this.panelBottom.SuspendLayout();
			this.groupBoxContainer1.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.panelGroupBox.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).BeginInit();
			this.panelTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelBottom
			// 
			this.panelBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelBottom.Controls.Add(this.buttonExClose);
			this.panelBottom.Location = new System.Drawing.Point(0, 435);
			this.panelBottom.Name = "panelBottom";
			this.panelBottom.Size = new System.Drawing.Size(477, 43);
			this.panelBottom.TabIndex = 0;
			// 
			// buttonExClose
			// 
			this.buttonExClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonExClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonExClose.Location = new System.Drawing.Point(394, 6);
			this.buttonExClose.Name = "buttonExClose";
			this.buttonExClose.Size = new System.Drawing.Size(75, 26);
			this.buttonExClose.TabIndex = 0;
			this.buttonExClose.Text = "Close";
			this.buttonExClose.UseVisualStyleBackColor = true;
			this.buttonExClose.Click += new System.EventHandler(this.buttonExClose_Click);
			// 
			// groupBoxContainer1
			// 
			this.groupBoxContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBoxContainer1.Controls.Add(this.groupBox1);
			this.groupBoxContainer1.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
			this.groupBoxContainer1.GroupBoxes.AddRange(new DalsaVio._Controls.GroupBox[] {
			this.groupBox1});
			this.groupBoxContainer1.Location = new System.Drawing.Point(0, 0);
			this.groupBoxContainer1.Name = "groupBoxContainer1";
			this.groupBoxContainer1.Size = new System.Drawing.Size(477, 437);
			this.groupBoxContainer1.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.groupBox1.Control = this.panelGroupBox;
			this.groupBox1.Controls.Add(this.panelGroupBox);
			this.groupBox1.Image = DalsaVio._Resources.Shared.generic_network_ad;
			this.groupBox1.Label = "Active Directory";
			this.groupBox1.Location = new System.Drawing.Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(477, 437);
			this.groupBox1.TabIndex = 1;
			// 
			// panelGroupBox
			// 
			this.panelGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelGroupBox.Controls.Add(this.listViewEx1);
			this.panelGroupBox.Controls.Add(this.panelTop);
			this.panelGroupBox.Location = new System.Drawing.Point(8, 28);
			this.panelGroupBox.Name = "panelGroupBox";
			this.panelGroupBox.Size = new System.Drawing.Size(461, 406);
			this.panelGroupBox.TabIndex = 0;
			// 
			// listViewEx1
			// 
			this.listViewEx1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewEx1.BackColor = System.Drawing.SystemColors.Window;
			this.listViewEx1.CanBrowseItem = null;
			this.listViewEx1.Columns.AddRange(new DalsaVio._Controls.ListViewColumnEx[] {
			this.listViewColumnExName,
			this.listViewColumnExStatus});
			this.listViewEx1.Location = new System.Drawing.Point(0, 25);
			this.listViewEx1.Module = ((long)(0));
			this.listViewEx1.Name = "listViewEx1";
			this.listViewEx1.Object = null;
			this.listViewEx1.Padding = new System.Windows.Forms.Padding(1, 24, 1, 1);
			this.listViewEx1.Size = new System.Drawing.Size(461, 381);
			this.listViewEx1.TabIndex = 0;
			this.listViewEx1.TextBoxLimit = 1024;
			// 
			// listViewColumnExName
			// 
			this.listViewColumnExName.ImageName = "generic_data_folder";
			this.listViewColumnExName.VisibleIndex = 0;
			this.listViewColumnExName.Width = 400;
			// 
			// listViewColumnExStatus
			// 
			this.listViewColumnExStatus.ImageName = "generic_notification_circled_information";
			this.listViewColumnExStatus.VisibleIndex = 1;
			this.listViewColumnExStatus.Width = 34;
			// 
			// panelTop
			// 
			this.panelTop.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this.panelTop.Controls.Add(this.toolBarEx1);
			this.panelTop.Location = new System.Drawing.Point(0, 0);
			this.panelTop.Name = "panelTop";
			this.panelTop.Size = new System.Drawing.Size(461, 25);
			this.panelTop.TabIndex = 1;
			// 
			// toolBarEx1
			// 
			this.toolBarEx1.Buttons.AddRange(new DalsaVio._Controls.ToolBarExButton[] {
			this.toolBarExButtonConnect,
			this.toolBarExButtonExportAs});
			this.toolBarEx1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolBarEx1.Location = new System.Drawing.Point(0, 0);
			this.toolBarEx1.Name = "toolBarEx1";
			this.toolBarEx1.OmitBottomBorder = true;
			this.toolBarEx1.Size = new System.Drawing.Size(461, 25);
			this.toolBarEx1.TabIndex = 0;
			// 
			// toolBarExButtonConnect
			// 
			this.toolBarExButtonConnect.Bounds = new System.Drawing.Rectangle(0, 1, 78, 24);
			this.toolBarExButtonConnect.ImageName = "generic_action_log_in";
			this.toolBarExButtonConnect.Parent = this.toolBarEx1;
			this.toolBarExButtonConnect.Text = "Connect";
			this.toolBarExButtonConnect.Click += new System.EventHandler(this.toolBarExButtonConnect_Click);
			// 
			// toolBarExButtonExportAs
			// 
			this.toolBarExButtonExportAs.Bounds = new System.Drawing.Rectangle(80, 1, 66, 24);
			this.toolBarExButtonExportAs.ImageName = "generic_action_export";
			this.toolBarExButtonExportAs.Parent = this.toolBarEx1;
			this.toolBarExButtonExportAs.Text = "Export";
			this.toolBarExButtonExportAs.Click += new System.EventHandler(this.toolBarExButtonExportAs_Click);
			// 
			// AdRepartition
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			this.CancelButton = this.buttonExClose;
			this.ClientSize = new System.Drawing.Size(477, 478);
			this.Controls.Add(this.groupBoxContainer1);
			this.Controls.Add(this.panelBottom);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AdRepartition";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdRepartition_FormClosing);
			this.panelBottom.ResumeLayout(false);
			this.groupBoxContainer1.ResumeLayout(false);
			this.groupBox1.ResumeLayout(false);
			this.panelGroupBox.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.listViewEx1)).EndInit();
			this.panelTop.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void DalsavioLoadComponent()
		{
			buttonExClose.Text = Messages.GetString("__g_button_close__", true);
			groupBox1.Label = Messages.GetString("__g_rbutton_ad__", true);
			listViewColumnExName.Text = Messages.GetString("__g_column_ad__", true);
			listViewColumnExStatus.Text = Messages.GetString("__g_column_state__", true);
			toolBarExButtonConnect.Text = Messages.GetString("__g_tbutton_connect__", true);
			toolBarExButtonExportAs.Text = Messages.GetString("__g_tbutton_export__", true);
		}

		private void DalsavioInitialize()
		{
			m_collections = new AdInfos();
			// The request shares m_collections with the form and gets this form as the control to
			// marshal through, so FillListView runs on the UI thread once the worker finishes.
			m_adrequest = new ADThreadRequest(m_options, this, m_collections, new ThreadCallBackNoParam(FillListView));
		}

		/// <summary>
		/// Rebuilds every line from the dictionary and counts entries whose State is install. With
		/// 3 installed entries out of 10 the group label reads "&lt;AD label&gt;: 3/10". Count
		/// includes any null values, which are skipped when lines are built. The finally block
		/// clears m_adThread, which lets the Connect button start a new query.
		/// </summary>
		private void FillListView()
		{
			try
			{
				long nbEnrolled = 0;
				this.listViewEx1.BeginInit();
				this.listViewEx1.Lines.Clear();
				this.listViewEx1.SelectedLines.Clear();
				lock(m_collections)
				{
					foreach( AdInfo adinfo in m_collections.Values)
					{
						if(adinfo != null)
						{
							if( adinfo.State == EAdAgentState.install)
								nbEnrolled++;

							// Each line is bound to its AdInfo; the two items name the AdInfo
							// properties Name and State for the two columns.
							ListViewLineEx line = new ListViewLineEx
								(
								2/*nb colums*/, 
								listViewEx1.Lines,
								adinfo
								);

							line.Items.AddRange
								(
								new ListViewItemEx[] 
								{	
									new ListViewItemEx("Name" , eItemInfo.SortAsc , false),
									new ListViewItemEx("State" , eItemInfo.SortAsc , false)
								}
								);
						}
					}
					this.listViewEx1.RefreshList();

					this.groupBox1.Label = string.Format("{2}: {0}/{1}", nbEnrolled, m_collections.Count, Messages.GetString("__g_rbutton_ad__", true));
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Message, false);
			}
			finally
			{
				m_adThread = null;
			}
		}

		private void toolBarExButtonConnect_Click(object sender, System.EventArgs e)
		{
			try
			{
				// A non-null m_adThread means a query is still running, so a second click does
				// nothing until FillListView has cleared it.
				if(m_adThread == null)
				{
					using( AdConnectionEditor dlg = new AdConnectionEditor(m_options) )
					{
						if(dlg.ShowDialog(this) == DialogResult.OK)
						{
							m_adThread = new Thread(new ThreadStart(m_adrequest.ThreadProc));
							m_adThread.Name = "Get AD computers list";
							// Background thread, so it does not keep the process alive.
							m_adThread.Priority = ThreadPriority.Lowest;
							m_adThread.IsBackground = true;
							m_adThread.Start();
						}
					}
				}
			}
			catch(Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.Message, false);
			}
		}

		private void buttonExClose_Click(object sender, System.EventArgs e)
		{
			this.DialogResult = DialogResult.OK;
		}

		private void AdRepartition_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			try
			{
				// Stops a query that is still running before the form closes; any exception during
				// the abort or join is ignored.
				if( m_adThread != null && m_adThread.IsAlive)
				{
					m_adThread.Abort();
					m_adThread.Join();
				}
			}
			catch(System.Exception)
			{
				// do nothing here
			}
		}

		/// <summary>
		/// Seeds the dictionary with monitored agents that have an AD name, keyed by that name and
		/// marked install. Agents with a null or empty adname are skipped. Because the indexer
		/// overwrites, a name that is already present becomes installed. An agent and a directory
		/// entry merge only when their keys match under the dictionary's key comparison.
		/// </summary>
		public void InitCollection(List<MonitoringAgent> collection)
		{
			if(collection == null)
				return;

			// Takes the caller's list lock first and then m_collections, the same inner lock
			// FillListView and the worker use.
			lock(collection)
			{
				lock(m_collections)
				{
					foreach(MonitoringAgent ma in collection)
					{
						if(!string.IsNullOrEmpty(ma.adname))
						{
							AdInfo ai = new AdInfo(ma.adname);
							ai.State = EAdAgentState.install;
							m_collections[ma.adname] = ai;
						}
					}
				}
			}
		}

		private void toolBarExButtonExportAs_Click(object sender, EventArgs e)
		{
			bool bQueried = false;
			try
			{
				// bQueried records that the gate check passed, so ReleaseQuery in finally runs
				// only in that case, even when the dialog or export throws.
				if(!ThreadedLogRequest.IsDoingQuery() )
				{
					bQueried = true;

					using (SaveFileDialog saveDlg = FileDialogFactory.CreateSaveFileDialog())
					{
						saveDlg.Filter = "TXT files (*.txt)|*.txt|CSV files (*.csv)|*.csv|XML files (*.xml)|*.xml";
						if( saveDlg.ShowDialog(this) == DialogResult.OK)
						{
							// The export runs through m_collections.ExportToFile with the chosen
							// file name while a wait dialog is shown.
							using( WaitDialogV2<string> waitdlg = new WaitDialogV2<string>(String.Empty,new WaitDialogCallback<string>(m_collections.ExportToFile), saveDlg.FileName) )
							{
								waitdlg.ShowWaitDialog(this);
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Message, false);
			}
			finally
			{
				if(bQueried)
					ThreadedLogRequest.ReleaseQuery();
			}
		}

	}

	/// <summary>
	/// Runs the directory query on a worker thread. Each computer found is added to the shared
	/// collection, and the completion callback is then posted to the parent control.
	/// </summary>
	internal sealed class ADThreadRequest
	{
		private const string m_filter = "(objectClass=computer)";
		private System.DirectoryServices.DirectorySearcher search;
		private System.DirectoryServices.DirectoryEntry directoryEntry1;

		private AdConnection m_options;
		private ThreadCallBackNoParam m_callback;
		private Control m_parent;
		private AdInfos m_collection;

		public ADThreadRequest(AdConnection options, Control parent, AdInfos collection, ThreadCallBackNoParam callbak)
		{
			m_options = options;
			m_callback = callbak;
			m_collection = collection;
			m_parent = parent;
		}


		private System.DirectoryServices.DirectoryEntry GetDirectoryEntry()
		{
			// With no login, the entry uses the current security context. Otherwise it uses the
			// stored login, password and authentication types.
			if(string.IsNullOrEmpty(m_options.Login))
			{
				return new System.DirectoryServices.DirectoryEntry(m_options.FormattedPath);
			}
			else
			{
				return new System.DirectoryServices.DirectoryEntry(m_options.FormattedPath, m_options.Login, m_options.Password.PasswordString, m_options.AuthTypes);
			}

		}

		private void FillCollection()
		{
			try
			{
				using (this.directoryEntry1 = this.GetDirectoryEntry())
				{
					using (this.search = new System.DirectoryServices.DirectorySearcher(this.directoryEntry1))
					{
						search.Filter = m_filter;
						lock (m_collection)
						{
							// The lock is held for the whole enumeration, so FillListView cannot
							// read a half-filled dictionary.
							foreach (System.DirectoryServices.SearchResult sr in search.FindAll())
							{
								string path = sr.GetDirectoryEntry().Path;
								path = path.Substring(path.IndexOf("=") + 1);
								path = path.Replace(",DC=", ".").Replace(",OU=", ".").Replace(",CN=", ".");

								// Existing keys are left alone, so an entry seeded as install by
								// InitCollection keeps that state.
								if (!m_collection.ContainsKey(path))
								{
									m_collection[path] = new AdInfo(path);
								}

							}
						}
					}
				}
			}
			catch (System.DirectoryServices.DirectoryServicesCOMException ex)
			{
				Logger.Instance.LogUserMessage(ex.Message, eMessageSeverity.Warning);
			}
			catch (System.Runtime.InteropServices.COMException ex2)
			{
				// This specific COM error code gets an extra "Connection failed !" user message
				// before the exception is shown.
				if (ex2.ErrorCode.Equals(-2147463168))
				{
					Logger.Instance.LogUserMessage("Connection failed !", eMessageSeverity.Warning);
				}
				Logger.Instance.ShowException(ex2, Logger.eLogMode.Message, false);
			}
			catch (System.Exception exception)
			{
				Logger.Instance.ShowException(exception, Logger.eLogMode.Message, false);
			}
		}

		public void ThreadProc()
		{

			try
			{
				this.FillCollection();
			}
			catch (Exception exp)
			{
				Logger.Instance.ShowException(exp, Logger.eLogMode.Message, false);
			}

			// The callback is posted only when the parent's window handle exists, because
			// BeginInvoke needs one.
			if (m_parent != null && m_callback != null && m_parent.IsHandleCreated)
				m_parent.BeginInvoke(this.m_callback);
		}
	}

	public sealed class AdInfo
	{
		#region Properties

		private string _name;
		public string Name
		{
			get { return this._name; }
			set
			{
				_name = value;
			}
		}

		/// <summary>
		/// New entries from the directory start as not installed until InitCollection marks them.
		/// </summary>
		private EAdAgentState _state = EAdAgentState.unsinstall;
		[EnumDisplayControl(new string[] { "generic_notification_allowed", "generic_notification_denied" }, typeof(EAdAgentState), typeof(EnumDisplayControl), false, true, true, false)]
		public EAdAgentState State
		{
			get { return this._state; }
			set
			{
				this._state = value;
			}
		}

		#endregion

		public AdInfo(string name)
		{
			_name = name;
		}

		public string ToString(string delimit)
		{
			// Produces a text export line. For example, name "PC01" with delimiter ";" and an
			// installed state gives "PC01; 1", with a space after the delimiter.
			return string.Format("{0}{1} {2}", this._name, delimit, this._state == EAdAgentState.install ? "1" : "0");
		}

		public void ToXml(System.Xml.XmlTextWriter xmlTextWriter)
		{
			// Writes one element such as <host ad_name="PC01" state="1"/>.
			xmlTextWriter.WriteStartElement("host");
			xmlTextWriter.WriteAttributeString("ad_name", this._name);
			xmlTextWriter.WriteAttributeString("state", this._state == EAdAgentState.install ? "1" : "0");
			xmlTextWriter.WriteEndElement();
		}
	}
}
