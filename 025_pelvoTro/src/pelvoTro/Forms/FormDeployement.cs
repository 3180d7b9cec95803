using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Net;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio.EventLogAdapter;

namespace pelvoTro.Forms
{
	public class FormDeployement : WizardControl
	{
		public FormDeployement()
		{
			this.InitializeComponent();
			BackColor = DalsaVio._Controls.Drawing.Colors.Control;
			int availableWorkerThreads;
			int availablePortThreads;
			ThreadPool.GetAvailableThreads(out availableWorkerThreads, out availablePortThreads);
			// Caps the process-wide pool at 10 worker threads. DeployAgentsInThreadPool reads this
			// maximum back, so at most 10 address ranges run at once.
			ThreadPool.SetMaxThreads(10, availablePortThreads);
			this.Text = Localization.Instance.GetString("_formDeploy_title");
			this.labelDeploy.Text = Localization.Instance.GetString("_wizard_title");
			this.listView1.Columns[0].Text = Localization.Instance.GetString("_column_ip_addr");
			this.listView1.Columns[1].Text = Localization.Instance.GetString("_column_deploy_state");
			this._threadPoolResetEvent = new ManualResetEvent(false);
			FormDeployement._ipDeployResult = new Dictionary<string, int>();
			// The event is static, so each form instance adds its own handler and every instance
			// receives every per-address result.
			FormDeployement.AgentDeployedEventHandler = (EventHandler)Delegate.Combine(FormDeployement.AgentDeployedEventHandler, new EventHandler(UpdateFormData));
		}

		private void FormDeployement_VisibleChanged(object sender, EventArgs e)
		{
		}

		private void CheckAndDeploy()
		{
			try
			{
				this._serverIsOk = false;
				this._agentIsOk = false;
				this._dnsIsOk = false;
				this.marquee = true;
				this.marqueeThread = new Thread(new ThreadStart(this.Marquee));
				this.marqueeThread.Start();
				this.ConnectToServerAndCheckMsi();
				// Set only after the reachability checks. It is the environment seen by the remote
				// install tool processes started later.
				Miscelaneous.SetEnvironmentVariable("SKENV_RPCEXEC_TIMEOUT", "3");
				this.marquee = false;
				// Only the first failing check is reported, in the order server, package, DNS.
				if (!this._serverIsOk || !this._agentIsOk || !this._dnsIsOk)
				{
					this.SetProgressBarValue(0);
					this.SetCheckLabelValue(string.Empty);
					string endMessage = string.Empty;
					if (!this._serverIsOk)
					{
						endMessage = Localization.Instance.GetString("_server_error");
					}
					else if (!this._agentIsOk)
					{
						endMessage = Localization.Instance.GetString("_msi_error");
					}
					else if (!this._dnsIsOk)
					{
						endMessage = Localization.Instance.GetString("_dns_error");
					}
					this.SetEndDeployementMessage(endMessage);
					Miscelaneous.Deployed = (Miscelaneous.IsDeploying = false);
				}
				else
				{
					this.SetProgressBarValue(0);
					this.ShowListView();
					this.SetAgentDeployedLabelValue(0);
					this.UpdateDeployemementInfoLabel();
					Thread thread = new Thread(new ThreadStart(this.DeployAgentsInThreadPool));
					thread.Start();
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			finally
			{
				this.CallUpdate();
			}
		}

		private void ConnectToServerAndCheckMsi()
		{
			try
			{
				// This URL comes from the environment prepared by Miscelaneous.SetVariables in
				// ShowForm.
				string msiUrl = Miscelaneous.GetEnvironmentVariable(Configuration.SKENV_RPCEXEC_URL_LABEL);
				string url = "http://" + Configuration.ServerAddress + ":" + Configuration.Port + "/dalsavio/index";
				this.SetCheckLabelValue(Localization.Instance.GetString("_contacting_server"));
				Thread.Sleep(800);
				WebRequest req = WebRequest.Create(url);
				// A null proxy makes both requests go directly to the target, bypassing the system
				// proxy.
				req.Proxy = null;
				// Only reachability matters, and the response is disposed right away. Any
				// exception leaves the remaining flags false and is only logged.
				using (req.GetResponse())
				{
				}
				this._serverIsOk = true;
				this.SetCheckLabelValue(Localization.Instance.GetString("_contacting_msifile"));
				Thread.Sleep(800);
				WebRequest request = WebRequest.Create(msiUrl);
				request.Proxy = null;
				using (request.GetResponse())
				{
				}
				this._agentIsOk = true;
				// There is no separate DNS probe. This flag becomes true together with the package
				// check.
				this._dnsIsOk = true;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		private void DeployAgentsInThreadPool()
		{
			try
			{
				int workerThreads;
				int portThreads;
				ThreadPool.GetMaxThreads(out workerThreads, out portThreads);
				// Uses one range per address when there are fewer addresses than worker threads.
				// For example, 10 workers and 4 addresses give 4 ranges of 1 address each.
				uint numberOfThreads = (ulong)workerThreads > Configuration.NumberOfIp ? Configuration.NumberOfIp : (uint)workerThreads;
				uint startingIp = Configuration.IpStart;
				// With 10 workers and 25 addresses, each range covers 25 / 10 = 2 addresses. The
				// remaining addresses go to the last range (see below).
				uint intervalle = Configuration.NumberOfIp / numberOfThreads;
				if (intervalle == 0U)
				{
					intervalle = 1U;
				}
				for (int i = 0; i < (int)numberOfThreads; i++)
				{
					// The last range picks up the division remainder: when IpStart > 0, addresses are
					// numeric and it runs up to IpEnd inclusive; when IpStart is 0, the ranges are
					// indices into Configuration.IpAddresses and it runs to the end of the list. In
					// the example above it covers 7 addresses instead of 2.
					FormDeployement.AgentDeployementThreadHandle range = (i == (int)(numberOfThreads - 1U)) ? new FormDeployement.AgentDeployementThreadHandle(startingIp, Configuration.IpStart > 0U ? Configuration.IpEnd + 1U : Configuration.NumberOfIp) : new FormDeployement.AgentDeployementThreadHandle(startingIp, startingIp + intervalle);
					// Each range waits on the shared event with no timeout and runs only once. All
					// ranges are queued first and then released together by the Set below.
					ThreadPool.RegisterWaitForSingleObject(this._threadPoolResetEvent, new WaitOrTimerCallback(range.DeployRange), null, -1, true);
					startingIp += intervalle;
				}
				// Releases every queued range at the same time. The event is never reset, so any
				// wait registered on it later runs immediately.
				this._threadPoolResetEvent.Set();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		public static int DeployAgent(string ip)
		{
			// This code is the result when the tool throws before an exit code is read, and also
			// for the unreachable fallthrough return. 4 is the result for an address that fails
			// CheckIpValidity. Both are cast to eRPCerror in AddIpToList.
			int result = (int)Miscelaneous.eRPCerror.eRPCRpcUpExecError;
			Process prc = new Process();
			try
			{
				if (Miscelaneous.CheckIpValidity(ip))
				{
					prc.StartInfo.FileName = Miscelaneous.RpcUpExecPath;
					prc.StartInfo.Arguments = "-r " + ip + " -e";
					prc.StartInfo.UseShellExecute = false;
					prc.StartInfo.RedirectStandardOutput = true;
					prc.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
					prc.StartInfo.CreateNoWindow = true;
					prc.Start();
					// The output is read to its end before the wait: a tool writing more than the pipe
					// holds would otherwise block and never exit.
					using (StreamReader streamReader = prc.StandardOutput)
					{
						string reslt = streamReader.ReadToEnd();
						StringBuilder strb = new StringBuilder(prc.StartInfo.Arguments);
						strb.Append(reslt);
						Logger.LogException(new Exception(strb.ToString()));
					}
					// Runs synchronously, one address at a time on this pool thread.
					prc.WaitForExit();
					result = prc.ExitCode;
				}
				else
				{
					result = (int)Miscelaneous.eRPCerror.eRPCBadIpAddress;
				}
				return result;
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
			finally
			{
				prc.Close();
				// Runs on every path, including exceptions, so each attempted address records
				// exactly one result and raises the event once. Dictionary.Add throws if the same
				// address is deployed twice in a run. The pool threads add under a lock, which the
				// readers on the UI thread take too.
				lock (FormDeployement._ipDeployResult)
				{
					FormDeployement._ipDeployResult.Add(ip, result);
				}
				if (FormDeployement.AgentDeployedEventHandler != null)
				{
					// The address string is passed as sender. UpdateFormData uses it as the key
					// into _ipDeployResult.
					FormDeployement.AgentDeployedEventHandler(ip, null);
				}
			}
			return (int)Miscelaneous.eRPCerror.eRPCRpcUpExecError;
		}

		private void UpdateFormData(object sender, EventArgs e)
		{
			if (base.InvokeRequired)
			{
				// Invoke, not BeginInvoke, keeps the calling pool thread waiting until the UI
				// thread has counted this result. As a result, the AgentDeployed increments happen
				// one at a time on the UI thread.
				base.Invoke(new EventHandler(this.UpdateFormData), new object[]
				{
					sender,
					e
				});
			}
			else
			{
				try
				{
					string data = sender as string;
					this.AgentDeployed++;
					int result = 0;
					bool found;
					lock (FormDeployement._ipDeployResult)
					{
						found = data != null && FormDeployement._ipDeployResult.TryGetValue(data, out result);
					}
					if (found)
					{
						this.AddIpToList(data, result);
					}
					this.UpdateDeployemementInfoLabel();
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
			}
		}

		public void AddIpToList(string ip, int res)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.AddIp(this.AddIpToList), new object[]
				{
					ip,
					res
				});
			}
			else
			{
				Miscelaneous.eRPCerror error = (Miscelaneous.eRPCerror)res;
				// The localization key is built from the enum member name, e.g. "_" + name +
				// "_mess". Every possible exit code needs a matching string.
				string errorMessage = Localization.Instance.GetString("_" + error.ToString() + "_mess");
				if (Miscelaneous.eRPCerror.eRPCRpcUpExecError == error)
				{
					this.LogRpcUpExecError(ip);
				}
				ListViewItem lvi = new ListViewItem(ip);
				// Index 0 is the success icon and index 1 the error icon, matching the key order
				// in imageList1. Only exit code 0 counts as success.
				lvi.StateImageIndex = ((res == 0) ? 0 : 1);
				lvi.SubItems.Add(errorMessage);
				// Stores the address as a uint so the sorter can order column 0 numerically
				// instead of as text.
				lvi.Tag = (uint)NetworkUtils.IPStringToInt(ip);
				this.listView1.BeginUpdate();
				this.listView1.Items.Add(lvi);
				this.listView1.EndUpdate();
			}
		}

		private void LogRpcUpExecError(string ip)
		{
			try
			{
				// The tool's error file is looked up in the current directory. It is deleted once
				// its contents are logged, so each one is reported only once.
				string ErrorFileName = ip + ".err";
				if (File.Exists(ErrorFileName))
				{
					using (StreamReader sr = new StreamReader(ErrorFileName))
					{
						StringBuilder strb = new StringBuilder(ip);
						strb.AppendLine();
						strb.Append(sr.ReadToEnd());
						Logger.LogException(new Exception(strb.ToString()));
					}
					File.Delete(ErrorFileName);
				}
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		public void ShowListView()
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.ShowListViewDelegate(this.ShowListView));
			}
			else
			{
				this.listView1.Visible = true;
			}
		}

		private void UpdateDeployemementInfoLabel()
		{
			string labelText = string.Format(Localization.Instance.GetString("_nb_agents_deployed"), this.NbDeployementSuccess.ToString("N0"), Configuration.NumberOfIp.ToString("N0"));
			this.SetDeployementInfoLabel(labelText);
		}

		private void SetProgressBarValue(int value)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.SetAgentDeployedValue(this.SetProgressBarValue), new object[]
				{
					value
				});
			}
			else
			{
				try
				{
					if (this.progressBar1.Style != ProgressBarStyle.Blocks)
					{
						this.progressBar1.Style = ProgressBarStyle.Blocks;
					}
					if (value <= 100)
					{
						this.progressBar1.Value = value;
					}
					if (value == 100)
					{
						this.DeployementFinished();
					}
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
			}
		}

		private void Marquee()
		{
			if (this.progressBar1.InvokeRequired)
			{
				FormDeployement.marqueeDelegate d = new FormDeployement.marqueeDelegate(this.Marquee);
				base.Invoke(d);
				return;
			}
			this.progressBar1.Style = ProgressBarStyle.Marquee;
			this.progressBar1.Value = 0;
			while (this.marquee)
			{
				Application.DoEvents();
				this.progressBar1.Value += 10;
				Thread.Sleep(150);
				if (this.progressBar1.Value == 100)
				{
					this.progressBar1.Value = 0;
				}
			}
		}

		private void DeployementFinished()
		{
			Miscelaneous.IsDeploying = false;
			// Marked deployed only when every configured address returned exit code 0.
			Miscelaneous.Deployed = (this.NbDeployementSuccess == Configuration.NumberOfIp);
			if (Miscelaneous.Deployed)
			{
				this.SetEndDeployementMessage(Localization.Instance.GetString("_deployement_success"));
			}
			else
			{
				this.SetEndDeployementMessage(Localization.Instance.GetString("_deployement_failed"));
			}
			this.CallUpdate();
		}

		private void CallUpdate()
		{
			if (base.InvokeRequired)
			{
				base.Invoke(new FormDeployement.CallUpdateDelegate(this.CallUpdate));
			}
			else
			{
				base._UpdateFormState(null, null);
			}
		}

		private void SetAgentDeployedLabelValue(int value)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.SetAgentDeployedValue(this.SetAgentDeployedLabelValue), new object[]
				{
					value
				});
			}
			else
			{
				// Shows the number of the address currently in progress, capped at the total. For
				// example, 3 done of 8 displays "4 of 8", and 8 of 8 stays at 8.
				if (value < Configuration.NumberOfIp)
				{
					value++;
				}
				this.labelDescription.Text = string.Format(Localization.Instance.GetString("_deploy_decription"), value.ToString("N0"), Configuration.NumberOfIp.ToString("N0"));
			}
		}

		private void SetCheckLabelValue(object text)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.SetTextDelegate(this.SetCheckLabelValue), new object[]
				{
					text
				});
			}
			else
			{
				string s = text as string;
				if (s != null)
				{
					this.labelDescription.Text = s;
				}
			}
		}

		private void SetDeployementInfoLabel(object text)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.SetTextDelegate(this.SetDeployementInfoLabel), new object[]
				{
					text
				});
			}
			else
			{
				string s = text as string;
				if (s != null)
				{
					this.labelDeployementInfo.Text = s;
				}
			}
		}

		private void SetEndDeployementMessage(object text)
		{
			if (base.InvokeRequired)
			{
				base.BeginInvoke(new FormDeployement.SetTextDelegate(this.SetEndDeployementMessage), new object[]
				{
					text
				});
			}
			else
			{
				string s = text as string;
				if (s != null)
				{
					this.labelEndDeployement.Visible = true;
					this.labelEndDeployement.Text = s;
				}
			}
		}

		private int AgentDeployed
		{
			get
			{
				return this._agentDeployed;
			}
			set
			{
				this._agentDeployed = value;
				// Integer percentage of finished addresses. For example, 3 of 8 gives 300 / 8 =
				// 37. The value hits 100 only when the last result is counted, and that triggers
				// DeployementFinished.
				uint progress = (uint)(this._agentDeployed * 100) / Configuration.NumberOfIp;
				this.SetAgentDeployedLabelValue(this._agentDeployed);
				this.SetProgressBarValue((int)progress);
			}
		}

		private uint NbDeployementSuccess
		{
			get
			{
				uint cptr = 0U;
				// Recomputed from all results on every read. It counts exit codes equal to 0.
				lock (FormDeployement._ipDeployResult)
				{
					foreach (int res in FormDeployement._ipDeployResult.Values)
					{
						if (res == 0)
						{
							cptr += 1U;
						}
					}
				}
				return cptr;
			}
		}

		private void listView1_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Each header click installs a fresh sorter and flips the sort order relative to the
			// previous click.
			FormDeployement.ListViewSorter lvisorter = new FormDeployement.ListViewSorter();
			this.listView1.ListViewItemSorter = lvisorter;
			if (!(this.listView1.ListViewItemSorter is FormDeployement.ListViewSorter))
			{
				return;
			}
			lvisorter = (FormDeployement.ListViewSorter)this.listView1.ListViewItemSorter;
			if (this.listView1.Sorting == SortOrder.Ascending)
			{
				this.listView1.Sorting = SortOrder.Descending;
			}
			else
			{
				this.listView1.Sorting = SortOrder.Ascending;
			}
			lvisorter.ByColumn = e.Column;
			this.listView1.Sort();
		}

		protected override eWizardAction ComputeAction(object sender, WizardFormArgs args)
		{
			// Navigation stays disabled while a run is in progress. After a run, Next is offered
			// only if every address succeeded; otherwise the wizard can only finish.
			if (Miscelaneous.IsDeploying)
			{
				return eWizardAction.Disable;
			}
			if (!Miscelaneous.Deployed)
			{
				return eWizardAction.Finish;
			}
			return eWizardAction.Next;
		}

		protected override void HideForm(object sender, WizardFormArgs args)
		{
		}

		protected override void InitializeCallback()
		{
		}

		protected override void ShowForm(object sender, WizardFormArgs args)
		{
			this.progressBar1.Focus();
			// Showing the step again during a run leaves that run untouched.
			if (Miscelaneous.IsDeploying)
			{
				return;
			}
			this.labelEndDeployement.Visible = false;
			try
			{
				// Results, list, labels and the cancel flag are reset before a new background run
				// starts, because _ipDeployResult is static and would otherwise still hold results
				// from the last run.
				Miscelaneous.IsDeploying = true;
				FormDeployement._canceled = false;
				FormDeployement._ipDeployResult.Clear();
				this.listView1.Items.Clear();
				this.SetEndDeployementMessage(string.Empty);
				this.AgentDeployed = 0;
				this.SetAgentDeployedLabelValue(0);
				this.UpdateDeployemementInfoLabel();
				Miscelaneous.SetVariables();
				this.SetCheckLabelValue(string.Empty);
				this.SetDeployementInfoLabel(string.Empty);
				this.listView1.Visible = false;
				this.progressBar1.Style = ProgressBarStyle.Marquee;
				// The checks and setup run as a background thread so the UI thread stays free, and
				// so the thread does not keep the process alive on exit.
				Thread t = new Thread(new ThreadStart(this.CheckAndDeploy))
				{
					Priority = ThreadPriority.Normal,
					IsBackground = true
				};
				t.Start();
			}
			catch (Exception ex)
			{
				Logger.LogException(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(FormDeployement));
			this.progressBar1 = new ProgressBar();
			this.labelDeploy = new Label();
			this.labelDescription = new Label();
			this.imageList1 = new ImageList(this.components);
			this.labelDeployementInfo = new Label();
			this.listView1 = new ListView();
			this.columnHeader1 = new ColumnHeader();
			this.columnHeader2 = new ColumnHeader();
			this.labelEndDeployement = new Label();
			base.SuspendLayout();
			this.progressBar1.Location = new Point(12, 40);
			this.progressBar1.MarqueeAnimationSpeed = 50;
			this.progressBar1.Name = "progressBar1";
			this.progressBar1.Size = new Size(448, 16);
			this.progressBar1.TabIndex = 0;
			this.labelDeploy.AutoSize = true;
			this.labelDeploy.Font = new Font("Segoe UI", 12f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labelDeploy.Location = new Point(12, 9);
			this.labelDeploy.Name = "labelDeploy";
			this.labelDeploy.Size = new Size(110, 20);
			this.labelDeploy.TabIndex = 1;
			this.labelDeploy.Text = "_wizard_title";
			this.labelDescription.Location = new Point(12, 63);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new Size(448, 115);
			this.labelDescription.TabIndex = 2;
			this.labelDescription.Text = "_deploy_decription";
			this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
			this.imageList1.TransparentColor = Color.Transparent;
			this.imageList1.Images.SetKeyName(0, "success-icon.png");
			this.imageList1.Images.SetKeyName(1, "error-icon.png");
			this.labelDeployementInfo.AutoSize = true;
			this.labelDeployementInfo.Font = new Font("Segoe UI", 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelDeployementInfo.Location = new Point(13, 248);
			this.labelDeployementInfo.Name = "labelDeployementInfo";
			this.labelDeployementInfo.Size = new Size(96, 13);
			this.labelDeployementInfo.TabIndex = 5;
			this.labelDeployementInfo.Text = "_deployement_info";
			this.listView1.Columns.AddRange(new ColumnHeader[]
			{
				this.columnHeader1,
				this.columnHeader2
			});
			this.listView1.FullRowSelect = true;
			this.listView1.GridLines = true;
			this.listView1.Location = new Point(66, 86);
			this.listView1.Name = "listView1";
			this.listView1.Size = new Size(341, 150);
			this.listView1.StateImageList = this.imageList1;
			this.listView1.TabIndex = 8;
			this.listView1.UseCompatibleStateImageBehavior = false;
			this.listView1.View = View.Details;
			this.listView1.ColumnClick += new ColumnClickEventHandler(this.listView1_ColumnClick);
			this.columnHeader1.Width = 134;
			this.columnHeader2.Width = 140;
			this.labelEndDeployement.Font = new Font("Segoe UI", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labelEndDeployement.Location = new Point(13, 269);
			this.labelEndDeployement.Name = "labelEndDeployement";
			this.labelEndDeployement.Size = new Size(447, 38);
			this.labelEndDeployement.TabIndex = 9;
			this.labelEndDeployement.Text = "_deployement_success";
			base.AutoScaleDimensions = new SizeF(7f, 15f);
			base.ClientSize = new Size(472, 309);
			base.Controls.Add(this.labelEndDeployement);
			base.Controls.Add(this.listView1);
			base.Controls.Add(this.labelDeployementInfo);
			base.Controls.Add(this.labelDescription);
			base.Controls.Add(this.labelDeploy);
			base.Controls.Add(this.progressBar1);
			base.Name = "FormDeployement";
			this.Text = "FormDeployement";
			base.VisibleChanged += new EventHandler(this.FormDeployement_VisibleChanged);
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		public static event EventHandler AgentDeployedEventHandler;

		private static bool _canceled;

		private bool _serverIsOk;

		private bool _agentIsOk;

		private bool _dnsIsOk;

		private static Dictionary<string, int> _ipDeployResult;

		private ManualResetEvent _threadPoolResetEvent;

		private Thread marqueeThread;

		private int _agentDeployed;

		private IContainer components;

		private ProgressBar progressBar1;

		private Label labelDeploy;

		private Label labelDescription;

		private ImageList imageList1;

		private Label labelDeployementInfo;

		private bool marquee = true;

		private ListView listView1;

		private ColumnHeader columnHeader1;

		private ColumnHeader columnHeader2;

		private Label labelEndDeployement;

		public class ListViewSorter : IComparer
		{
			public int Compare(object o1, object o2)
			{
				if (!(o1 is ListViewItem))
				{
					return 0;
				}
				if (!(o2 is ListViewItem))
				{
					return 0;
				}
				ListViewItem itemY = (ListViewItem)o2;
				string textY = itemY.SubItems[ByColumn].Text;
				uint sortValueY = Convert.ToUInt32(itemY.Tag, CultureInfo.InvariantCulture);
				ListViewItem itemX = (ListViewItem)o1;
				string textX = itemX.SubItems[ByColumn].Text;
				uint sortValueX = Convert.ToUInt32(itemX.Tag, CultureInfo.InvariantCulture);
				int result;
				// Column 0 sorts numerically by the address stored in Tag. Other columns sort by
				// their displayed text.
				if (Column == 0)
				{
					if (itemY.ListView.Sorting == SortOrder.Ascending)
					{
						result = sortValueY.CompareTo(sortValueX);
					}
					else
					{
						result = sortValueX.CompareTo(sortValueY);
					}
				}
				else if (itemY.ListView.Sorting == SortOrder.Ascending)
				{
					result = string.Compare(textY, textX);
				}
				else
				{
					result = string.Compare(textX, textY);
				}
				LastSort = ByColumn;
				return result;
			}

			public int ByColumn
			{
				get
				{
					return Column;
				}
				set
				{
					Column = value;
				}
			}

			public int LastSort
			{
				get
				{
					return LastColumn;
				}
				set
				{
					LastColumn = value;
				}
			}

			private int Column;

			private int LastColumn;
		}

		private struct AgentDeployementThreadHandle
		{
			public AgentDeployementThreadHandle(uint start, uint end)
			{
				this._start = start;
				this._end = end;
			}

			public void DeployRange(object state, bool signaled)
			{
				try
				{
					uint i = this._start;
					while (i < this._end)
					{
						if (FormDeployement._canceled)
						{
							break;
						}
						if (Configuration.IpStart > 0U)
						{
							FormDeployement.DeployAgent(NetworkUtils.IPIntToString((int)i));
						}
						else
						{
							FormDeployement.DeployAgent(Configuration.IpAddresses[(int)i]);
						}
						i += 1U;
					}
				}
				catch (Exception ex)
				{
					Logger.LogException(ex);
				}
			}

			private uint _start;

			private uint _end;
		}

		private delegate void AddIp(string ip, int res);

		private delegate void CallUpdateDelegate();

		private delegate void SetAgentDeployedValue(int value);

		private delegate void marqueeDelegate();

		private delegate void ShowListViewDelegate();

		private delegate void SetTextDelegate(object obj);
	}
}
