/*
 * Provides the shared base for installer worker threads: progress callbacks, the error flag and
 * the running of embedded SQL scripts against the configured database. Derived classes supply
 * ThreadProc and decide what a failed script does through Error_OnProcess. ExecuteXml reads an
 * embedded XML step list, runs the files named by its sql nodes through the conf-based
 * ExecuteFile, and then stores the declared version in a stored procedure. Every runner returns at
 * once when _error is already set.
 */
using System.Windows.Forms;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio._Localization;
using DalsaVio._Utils;
using System.Xml;
using System.IO;
using System.Reflection;

namespace DalsaVio.VelraBex.DbInstaller
{
	internal abstract class ThreadWithCallbackBase
	{
		/// <summary>
		/// Upper bound passed to the progress callback. Derived classes raise it before calling
		/// CallMaxCallback.
		/// </summary>
		protected int _maxProgress = 1;
        protected skyDatabase _database;
		private ThreadCallback _callback;
		private ProgressCallback _progCall;
		public DalsaVio._Controls.eWizardState status = eWizardState.Error;
		protected BaseForm _panel;
		protected bool _error;
		protected volatile bool _userStop;
		#region Properties
		internal bool UserStop
		{
			set { this._userStop = value; }
		}
		#endregion // Properties

		public ThreadWithCallbackBase(ProgressCallback progcall, ThreadCallback callback, BaseForm panel, skyDatabase database)
		{
			this._callback = callback;
			this._progCall = progcall;
			this._panel = panel;
            this._database = database;
		}

		#region Callback
		/// <summary>
		/// Posts the message without waiting, and drops it when there is no callback or the panel
		/// has no handle.
		/// </summary>
		protected void CallCallback(string str, bool reset, bool final)
		{
			if (this._callback != null
				&& _panel.IsHandleCreated)
			{
				_panel.BeginInvoke(this._callback, str, reset, final);
			}
		}
		/// <summary>
		/// Blocks until the panel has taken the new maximum.
		/// </summary>
		protected void CallMaxCallback()
		{
			if( this._progCall != null
				&& _panel.IsHandleCreated )
			{
				_panel.Invoke(this._progCall, _maxProgress);
			}
		}
		#endregion // Callback

		#region Shared Methods
		protected void ExecuteFile(DatabaseManager db, string stepName, string filename)
		{
			this.ExecuteFile(db, stepName, filename, true);
		}
		/// <summary>
		/// Uses the fixed MSSQL resource prefix, unlike the conf-based overload. A missing resource
		/// shows the error box with no detail, because success stays true.
		/// </summary>
		protected void ExecuteFile(DatabaseManager db, string stepName, string filename, bool tsql)
		{
			if (this._error)
				return;

			this.CallCallback(stepName, false, false);
			bool	success = true;
			IDatabaseClient		dbClient = db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId];
			
			string		filenameWithPath = "DalsaVio.VelraBex.DbInstaller.Scripts.MSSQL." + filename;
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filenameWithPath))
			{
				if (stream == null
					|| !(success = dbClient.ExecuteScript(stream, tsql)))
				{
					if (InfoMessageBox.ShowMessage(this._panel, MessageFormType.Error, string.Format(Messages.GetString("There was a problem with the file : {0}. Installation will be aborted."), filename), success == false ? dbClient.Error : string.Empty) == DialogResult.OK)
					{
						this.status = eWizardState.Error;
						this.CallCallback(Messages.GetString("Some errors occured during the installation."), true, true);
						this._error = true;
						return;
					}
				}
			}
		}

		protected int GetSQLVersion(DatabaseManager DbManager)
		{
			try
			{
				using (System.Data.DataSet dataset = new System.Data.DataSet())
				{
					// The query returns the product version up to its first dot, so a
					// two-digit major version such as 10 parses as 10.
					DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect(dataset, "SELECT substring (convert (nvarchar(100), SERVERPROPERTY('productversion')), 1, charindex('.', convert (nvarchar(100), SERVERPROPERTY('productversion'))) - 1)");
					if (dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
						return int.Parse(dataset.Tables[0].Rows[0].ItemArray[0].ToString());
				}
			}
			catch { }
			// Both a missing row and any exception end here, setting _error and returning 0.
			this._error = true;
			return 0;
		}

		/// <summary>
		/// Runs the sql children in document order. Nodes without a file attribute are skipped,
		/// stepinfo defaults to empty, and the loop stops after the first failure.
		/// </summary>
		protected void Xml_DoSqlNode(DatabaseManager db, skyDatabase conf, XmlNode root )
		{
			if (root == null)
				return;

			foreach (XmlNode node in root.ChildNodes)
			{
				if (node.LocalName == "sql")
				{
					string		stepinfo = string.Empty;
					string		filename = string.Empty;
					XmlAttribute attr = node.Attributes["file"];
					if (attr != null)
					{
						filename = attr.Value;
						attr = node.Attributes["stepinfo"];
						if (attr != null)
							stepinfo = attr.Value;
						this.ExecuteFile(db, conf, stepinfo, filename, false);
						if (this._error == true)
							break;
					}
				}
			}
		}

		/// <summary>
		/// Returns false when _error was already set, when a failure occurs, or when the resource
		/// is missing. A missing resource raises Error_OnProcess only if mustexist is true.
		/// </summary>
		protected bool ExecuteXml(DatabaseManager db, skyDatabase conf, string filename, bool mustexist, eXmlNodeType info)
		{
			if (_error == true)
				return false;

			string filenameWithPath = conf.FilesPath + "." + filename;
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filenameWithPath))
			{
				if (stream == null)
				{
					if (mustexist)
						this.Error_OnProcess(db, conf, filename);
					return false;
				}
				XmlDocument	xdoc = new XmlDocument();
				xdoc.Load(stream);
				if (info == eXmlNodeType.schema)
				{
					XmlNode xNode = xdoc.SelectSingleNode("/srx/schema");
					Xml_DoSqlNode(db, conf, xNode);
					if (_error == true)
						return false;
				}
				if (info == eXmlNodeType.procedure)
				{
					XmlNode xNode = xdoc.SelectSingleNode("/srx/procedure");
					Xml_DoSqlNode(db, conf, xNode);
					if (_error == true)
						return false;
				}
				// A schema file writes its version into sk_version_get. Any other type writes it
				// into sk_version_proc, by rewriting that procedure so it returns the literal
				// value.
				XmlNode xNodeData = xdoc.SelectSingleNode("srx/database");
				if (xNodeData != null)
				{
					string version = string.Empty;
					XmlAttribute attr = xNodeData.Attributes["version"];
					if (attr != null)
					{
						version = attr.Value;
						string query;
						if (info == eXmlNodeType.schema)
							query = string.Format("ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
						else
							query = string.Format("ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
						db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteQuery(query, false);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Resolves the script under conf.FilesPath and leaves failure handling, including whether
		/// _error is set, to the derived Error_OnProcess.
		/// </summary>
		protected void ExecuteFile(DatabaseManager db, skyDatabase conf, string stepName, string filename, bool tsql)
		{
			if (this._error)
				return;

			this.CallCallback(stepName, false, false);
			string		filenameWithPath = conf.FilesPath + "." + filename;
			using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(filenameWithPath))
			{
				if (stream == null
					|| !(db[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteScript(stream, tsql)))
				{
					this.Error_OnProcess(db, conf, filename);
					return;
				}
			}
		}
		#endregion // Methods

		protected abstract void Error_OnProcess(DatabaseManager db, skyDatabase conf, string filename);

		internal abstract void ThreadProc();

	}
}
