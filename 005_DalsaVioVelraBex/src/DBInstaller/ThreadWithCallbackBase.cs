/*
 * Serves as the base for worker classes that run database install steps on a background thread and
 * report to a form through delegates. A derived class supplies ThreadProc and the error hook. The
 * helpers load embedded resources named by the configured files path plus a file name, run SQL
 * scripts through the database manager and, for XML step lists, run each listed script in turn.
 * The shared _error flag makes every later helper return early once set, so one failure ends the
 * remaining steps without an exception.
 */
using System;
using System.Globalization;

using System.Windows.Forms;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using System.Reflection;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Xslt.Mig;
using DalsaVio._Utils;
using DalsaVio._Resources;
using DalsaVio._Localization;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex.DBInstaller
{
    internal abstract class ThreadWithCallbackBase
    {
        protected skyDatabase _database;

        /// <summary>
        /// Starts at 1 and is sent to the form by CallMaxCallback; derived classes can change it
        /// before that call.
        /// </summary>
        protected int _maxProgress = 1;

        private ThreadCallback _callback;
        private ProgressCallback _progCall;

        protected BaseForm _panel;

        protected bool _error;
        /// <summary>
        /// Volatile because the UI thread sets it through UserStop while the worker thread reads
        /// it.
        /// </summary>
        protected volatile bool _userStop;

        /// <summary>In case of error, generate a report using Database Manager</summary>
        /// <param name="db">Database manager</param>
        /// <param name="conf">Database configuration</param>
        /// <param name="filename">Current filename</param>
        protected abstract void Error_OnProcess(DatabaseManager db, skyDatabase conf, string filename);
        internal abstract void ThreadProc();

        /// <summary>Start the process to stop</summary>
        internal bool UserStop
        {
            set { _userStop = value; }
        }

        public eWizardState status = eWizardState.Checking;

        public ThreadWithCallbackBase(ProgressCallback progcall, ThreadCallback callback, 
            BaseForm panel, skyDatabase database)
        {
            _callback = callback;
            _progCall = progcall;
            _panel = panel;
            _database = database;
        }

        /// <summary>Callback with information message</summary>
        /// <param name="str">Indication</param>
        /// <param name="reset">Reset window or not</param>
        protected void CallCallback(string str, bool reset, bool final)
        {
            // BeginInvoke queues the message on the UI thread and returns at once, so the worker
            // is not held up. Nothing is sent before the form has a window handle, because
            // marshaling needs one.
            if (_callback != null && _panel.IsHandleCreated)
                _panel.BeginInvoke(_callback, str, reset, final);
        }

        /// <summary>Callback to notify the maximum progress value</summary>
        protected void CallMaxCallback()
        {
            // Invoke waits until the UI thread has applied the maximum, so later progress reports
            // find it already set.
            if (_progCall != null && _panel.IsHandleCreated)
                _panel.Invoke(_progCall, _maxProgress);
        }

        protected int GetSQLVersion(DatabaseManager DbManager)
        {
            try
            {
                using (System.Data.DataSet dataset = new System.Data.DataSet())
                {
                    // The query returns only the first character of the product version string,
                    // which is parsed as an int. For example, '9.00.1399' yields 9.
                    DbManager[DbWizardData.Instance.DbLogin, DbWizardData.Instance.DbId].ExecuteSelect(dataset, "SELECT substring (convert (nvarchar(100), SERVERPROPERTY('productversion')), 1, 1)");
                    if (dataset.Tables.Count > 0 && dataset.Tables[0].Rows.Count > 0)
                        return int.Parse(dataset.Tables[0].Rows[0].ItemArray[0].ToString());
                }
            }
            catch { }
            // Any failure lands here: an exception from the query or the parse, or an empty
            // result. Each one sets _error and returns 0.
            this._error = true;
            return 0;
        }

        protected void Xml_DoSqlNode(DalsaVio._Utils.DatabaseManager db, 
            skyDatabase conf, XmlNode root)
        {
            if (root == null)
                return;

            // Only direct children named sql that carry a file attribute are run, in document
            // order. The stepinfo attribute is optional, and an empty label is shown when it is
            // absent.
            foreach (XmlNode node in root.ChildNodes)
            {
                if (node.LocalName == "sql")
                {
                    string file = string.Empty;
                    string info = string.Empty;
                    XmlAttribute attr = node.Attributes["file"];

                    if (attr != null)
                    {
                        file = attr.Value;
                        attr = node.Attributes["stepinfo"];
                        if (attr != null)
                            info = attr.Value;

                        ExecuteFile(db, conf, info, file, false);
                        // Stops at the first script that fails, so the remaining sql nodes are
                        // skipped.
                        if (_error)
                            return;
                    }
                }
            }
        }
        /// <summary>
        /// Returns false if an earlier step failed, if the resource is missing, or if a listed
        /// script fails. A missing resource is reported only when mustexist is true.
        /// </summary>
        protected bool ExecuteXml(DalsaVio._Utils.DatabaseManager db, 
            skyDatabase conf, string filename, bool mustexist,
            DalsaVio.VelraBex.Xslt.Mig.EXmlNodeType info)
        {
            if (_error)
                return false;

            string resourcename = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, filename);

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcename))
            {
                if (stream == null)
                {
                    if (mustexist)
                        Error_OnProcess(db, conf, filename);
                    return false;
                }

                XmlDocument doc = new XmlDocument();

                doc.Load(stream);

                XmlNode root;

                // Schema runs the children of /srx/schema and Procedure runs those of
                // /srx/procedure. Any other value goes straight to the version stamp.
                if (info == DalsaVio.VelraBex.Xslt.Mig.EXmlNodeType.Schema)
                {
                    root = doc.SelectSingleNode("/srx/schema");
                    Xml_DoSqlNode(db, conf, root);
                    if (_error)
                        return false;
                }
                if (info == DalsaVio.VelraBex.Xslt.Mig.EXmlNodeType.Procedure)
                {
                    root = doc.SelectSingleNode("/srx/procedure");
                    Xml_DoSqlNode(db, conf, root);
                    if (_error)
                        return false;
                }

                // This relative path is evaluated from the document node, so it matches the same
                // element as /srx/database.
                root = doc.SelectSingleNode("srx/database");

                if (root != null)
                {
                    string version = string.Empty;
                    XmlAttribute attr = root.Attributes["version"];
                    if (attr != null)
                    {
                        // Single quotes are doubled because the version is placed inside a SQL
                        // string literal. For example, 1'2 becomes 1''2.
                        version = attr.Value.Replace("'", "''");

                        string sql;
                        
                        // Schema rewrites sk_version_get and every other info value rewrites
                        // sk_version_proc. Either way the procedure then returns the file's
                        // version through its OUTPUT parameter.
                        if (info == DalsaVio.VelraBex.Xslt.Mig.EXmlNodeType.Schema)
                        {
                            // Schema
                            sql = string.Format(CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }
                        else
                        {
                            // Procedure
                            sql = string.Format(CultureInfo.InvariantCulture, "ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ", version);
                        }
                                
                        // The result of this query is not checked, and the method goes on to
                        // return true.
                        db[DbWizardData.Instance.DbLogin].ExecuteQuery(sql, false);

                    }


                }
                
            }
            return true;
        }
        protected void ExecuteFile(DalsaVio._Utils.DatabaseManager db, 
            skyDatabase conf, string stepName, string filename, bool tsql)
        {
            if (_error)
                return;
            // The step name is posted to the form before the resource is loaded, with neither
            // reset nor final set.
            CallCallback(stepName, false, false);
            string resourcename = string.Format(CultureInfo.InvariantCulture, "{0}.{1}", conf.FilesPath, filename);

            using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourcename))
            {
                // A missing resource and a failed script are handled the same way: both go to
                // Error_OnProcess, which the derived class implements.
                if (stream == null || !db[DbWizardData.Instance.DbLogin].ExecuteScript(stream, tsql))
                {
                    Error_OnProcess(db, conf, filename);
                }
            }
        }
    }
}
