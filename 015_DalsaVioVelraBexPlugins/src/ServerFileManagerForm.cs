/*
 * Shows a dialog that replaces one file on a remote agent. On opening, it reads the size and date
 * of the server's copy over the network connection. The user then picks a local file, and Send is
 * enabled only when that file loads and differs from the server copy. Send reads the database time
 * and the master send version, then uploads through a ModSynchro. A timer probes the connection
 * while the dialog is open and closes it with Abort when the link fails. Every call that uses the
 * connection is made under a lock on that connection object, so timer ticks and user actions never
 * overlap on it.
 */
using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Globalization;
using System.ComponentModel;
using System.Windows.Forms;

using DalsaVio.VelraBex;
using DalsaVio._Controls;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex._Types;
using DalsaVio.VelraBex.Wizards;
using DalsaVio._Utils;
using DalsaVio._Localization;

namespace DalsaVio.VelraBex.Plugins
{
	/// <summary>
	/// Description résumée de ServerFileManagerForm.
	/// </summary>
	public partial class ServerFileManagerForm : SkyForm
	{
		/// <summary>
		/// Message struct
		/// </summary>
		private struct sServerFileManager
		{
			/// <summary>
			/// Format
			/// </summary>
			public const string SIZEFORMAT = "{0} KB ({1} bytes)";
			/// <summary>
			/// Possible Path
			/// </summary>
			public const string FILEFILTER = "All Files|*.*";
			/// <summary>
			/// Default Path
			/// </summary>
			public const string FILEPATH = "[Agent Directory]/{0}";
			/// <summary>
			/// states
			/// </summary>
			public static readonly string InvalidFile = Messages.GetString("__info_invalidfilestate__");
			/// <summary>
			/// states
			/// </summary>
			public static readonly string DefaultMsg = Messages.GetString("__info_noselectedfile__");
			/// <summary>
			/// states
			/// </summary>
			public static readonly string NoFile = Messages.GetString("__info_nofileonserver__");
			/// <summary>
			/// states
			/// </summary>
			public static readonly string SameFile = Messages.GetString("__info_samefile__");
			/// <summary>
			/// states
			/// </summary>
			public static readonly string Success = Messages.GetString("The operation completed successfully.");
		}

		private skMaster _master;
		private NetworkConnection _connection;
		/// <summary>
		/// Holds both sides of the comparison: the Server part is filled once at construction, and
		/// the Local part is refilled by each browse.
		/// </summary>
		private UploadedFile _serverFile = new UploadedFile();

		public ServerFileManagerForm(NetworkConnection connection, skMaster master)
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			// Must follow InitializeComponent because it sets text on the controls created there.
			// DalsavioInitialize comes last because it starts the timer, which needs _connection
			// to be set first.
			DalsavioLoadComponent();
			DalsavioInitialize(connection, master);
		}

		/// <summary>
		/// Initialize the dialog box
		/// </summary>
		/// <param name="connection"></param>
		private void DalsavioInitialize(NetworkConnection connection, skMaster master)
		{
			// Send stays disabled until a browse selects a valid local file that is not identical
			// to the server copy.
			buttonExSend.Enabled = false;

			_connection = connection;
			_master = master;

			// get file remote informations
            lock (_connection) _serverFile.UpdateStat(connection);
			// start timer
			timerPersist.Start();
            // fill statistics
			PrintSize(labelRemoteSize, _serverFile.Server.FileSize);
			// No local file has been chosen yet, so this shows whatever size the freshly created
			// local entry reports.
			PrintSize(labelLocalSize, _serverFile.Local.FileSize);
			// A size of zero or less is treated as no file on the server, and a message is shown
			// in place of a date.
			if (_serverFile.Server.FileSize < 1)
				labelUpdateTime.Text = sServerFileManager.NoFile;
			else
				labelUpdateTime.Text = _serverFile.Server.FileDate.ToString(ConsoleConfiguration.sTimeFormat);
		}

		/// <summary>
		/// Print size to string
		/// </summary>
		/// <param name="label"></param>
		private void PrintSize(Label label, int size)
		{
			// Integer division truncates: 8192 gives 8, 1500 gives 1, and anything under 1024
			// gives 0. Invariant culture keeps both numbers free of separators, for example "8 KB
			// (8192 bytes)".
			int dwSize = size / 1024;
			label.Text = String.Format(sServerFileManager.SIZEFORMAT, dwSize.ToString(CultureInfo.InvariantCulture), size.ToString(CultureInfo.InvariantCulture));
		}

		#region " LOCALE MANAGER "
		/// <summary>
		/// Translate al fields
		/// </summary>
		private void DalsavioLoadComponent()
		{
			// Produces "[Agent Directory]/batch/upload_file.srn" for display only; the download
			// handler uses the server file's own name.
			labelRemotePath.Text = String.Format(sServerFileManager.FILEPATH, "batch/upload_file.srn");
			labelLocalFile.Text = sServerFileManager.DefaultMsg;
			// message manager
			groupBox1.Label = Messages.GetString("__g_m_manageuploadfile__");
			buttonExCancel.Text = Messages.GetString("__g_button_cancel__");
			buttonExSend.Text = Messages.GetString("__g_button_send__");
			labelDate.Text = Messages.GetString("__g_label_filemanager_date__");
			labelSize.Text = Messages.GetString("__g_label_filemanager_size__");
			labelFileToUpload.Text = Messages.GetString("__g_label_filemanager_uploadfile__");
			labelSize2.Text = Messages.GetString("__g_label_filemanager_size__");
		}
		#endregion

		#region " UI HANDLER "
		/// <summary>
		/// cancel button clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonExCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}
		/// <summary>
		/// send button clicked
		/// </summary>
		private void buttonExSend_Click(object sender, System.EventArgs e)
		{
			// The timer is stopped first so that no tick can close the dialog mid-upload. The
			// finally block closes the dialog whether the upload succeeds or throws, and any
			// exception still propagates to the caller.
			try
			{
				// detach timer
				timerPersist.Stop();
				while (timerPersist.Enabled) ;
				// acquire data
                DateTime ct = DateTime.MaxValue;
                // This database time is used to build the ModSynchro for the upload.
                ct = StoredProcedures.GetDatabaseTime(Core.Instance.databaseConnection); // to be sure to get same time !
				using (ModSynchro sync = new ModSynchro(ct))
				{
                    // A nonzero return from GetMasterSendVersion aborts the send with an exception
                    // before anything is uploaded. On success, the master's send version becomes
                    // the version string written with the file.
                    lock (_connection)
                    {
                        // get master version
                        if (StoredProcedures.GetMasterSendVersion(Core.Instance.databaseConnection, _master) == 0)
                        {
                            // send master version
                            _serverFile.Upload(_connection, sync, _master.sendversion.ToString(CultureInfo.InvariantCulture));
                        }
                        else
                            throw new Exception(Messages.GetString("An error occured during the procedure."));
                    }
				}
                // Set only after Upload returns without throwing, so a failed send closes the
                // dialog without OK.
                this.DialogResult = DialogResult.OK;
				Logger.Instance.LogUserMessage(sServerFileManager.Success, eMessageSeverity.Information);
			}
			finally
			{
				Close();
			}
		}
		/// <summary>
		/// browse button clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void buttonExBrowse_Click(object sender, System.EventArgs e)
		{
            // use open file dialog
            using (OpenFileDialog ofd = new OpenFileDialog())
			{
                ofd.Filter = sServerFileManager.FILEFILTER;
                if (ofd.ShowDialog(this) == DialogResult.OK)
				{
					// Cleared before validation so that a rejected pick leaves no stale name,
					// tooltip or enabled Send.
					labelLocalFile.Text = String.Empty;
					toolTip1.RemoveAll();
					buttonExSend.Enabled = false;
                    // update local file informations
                    if (_serverFile.SetLocalFile(ofd.FileName))
					{
                        // The label shows only the file name, while the tooltip carries the full
                        // path.
                        labelLocalFile.Text = Path.GetFileName(ofd.FileName);
                        toolTip1.SetToolTip(labelLocalFile, ofd.FileName);
                        // verify databases
                        if (_serverFile.IsSame)
                        {
                            // An identical file (same MD5 hash and size) keeps Send disabled and
                            // shows a message instead of the name.
                            labelLocalFile.Text = sServerFileManager.SameFile;
                        }
                        else
						    buttonExSend.Enabled = true;
					}
					else
						labelLocalFile.Text = sServerFileManager.InvalidFile;
				}
				// Also runs when the dialog is cancelled, redisplaying the previously loaded local
				// size.
				PrintSize(labelLocalSize, _serverFile.Local.FileSize);
			}
		}
		/// <summary>
		/// download link is clicked
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void linkLabelDownload_Click(object sender, System.EventArgs e)
		{
			try
			{
                using (SaveFileDialog saveas = new SaveFileDialog())
				{
                    saveas.Filter = sServerFileManager.FILEFILTER;
                    if (saveas.ShowDialog(this) == DialogResult.OK)
					{
                        // Errors from the dialog or the download are shown to the user, and this
                        // dialog stays open.
                        lock (_connection) _serverFile.Download(_connection, saveas.FileName);
					}
				}
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Display);
			}
		}
		#endregion

		#region " TIMER TICK "
		private void timerPersist_Tick(object sender, System.EventArgs e)
		{
			try
			{
                // avoid connection to broken
                lock (_connection)
                {
                    // Serves as a keep-alive probe; its result is ignored.
                    _connection.GetCurrentMaster("");
                }
			}
            catch (IOException) 
            {
                // An IO or socket failure means the link is lost, so the dialog closes with Abort.
                // Any other error is only displayed, and the timer keeps polling.
                this.DialogResult = DialogResult.Abort;
                this.Close();
            }
			catch (SocketException)
			{
				// close the screen we have lost connection
                this.DialogResult = DialogResult.Abort;
				this.Close();
			}
			catch (Exception ex)
			{
				Logger.Instance.ShowException(ex, Logger.eLogMode.Display);
			}
		}
		#endregion

		#region deletion of the control
		// Libération des ressources
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (timerPersist != null)
				{
					// The timer is stopped before disposal so that no tick runs against a form
					// that is being torn down.
					timerPersist.Stop();
					timerPersist.Dispose();
				}

				if (toolTip1 != null)
				{
					toolTip1.RemoveAll();
					toolTip1.Dispose();
				}

				if(components != null)
				{
					components.Dispose();
				} 
			}
			base.Dispose( disposing );
		}
		#endregion
	}
}
