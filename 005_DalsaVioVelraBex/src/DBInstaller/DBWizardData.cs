/*
 * Holds all settings collected by the installer wizard pages in one process-wide instance, reached
 * through Instance, and owns the database connection used by later steps. ConnectToDataBase logs
 * in through DatabaseManager with the current login, password, path and authentication mode.
 * Assigning Connection then queries the server's product version and edition to set SQLVersion,
 * the matching SQLQueries implementation and HavingSqlAgent. IsConsoleMainUser asks a stored
 * procedure whether the last login is the main administrator.
 */
namespace DalsaVio.VelraBex.DBInstaller
{
    using System;
    using System.Data;
    using System.Data.SqlClient;
    using System.Globalization;
    using DalsaVio._Utils;
    using DalsaVio.VelraBex.DBInstaller.Wizards.AutoInstall;

    sealed class DbWizardData
    {
        /// <summary>
        /// Owns the logins; ConnectToDataBase logs out the previous one before each new attempt.
        /// </summary>
        private DatabaseManager _dbmanager = new DatabaseManager();
        /// <summary>
        /// Login used by the latest ConnectToDataBase call, whether or not it succeeded; it is
        /// logged out on the next call and passed to sk_is_user_main_admin.
        /// </summary>
        private string _lastlogin = string.Empty;
        public bool DoConfiguration = true;
        public bool DoAlert = true;
        public bool DoDbKey = true;
        public bool DoBackup = true;
        public string DbPassword = string.Empty;
        public string DbLogin = string.Empty;
        public bool DbUseSqlAccount = true;
        public string Path = string.Empty;
        public XmlConfigParserClass XmlConfigParser;
        public int freqType = (int)FreqTypes.Weekly;
        public int freqInterval = 2;
        public string NewCAFileName = string.Empty;
        public string OldCAFileName = string.Empty;

        public DBMigrationData Migration;
        public bool DoUpdate;
        public bool DoSVC;
        public bool DoPurge;

        public bool PurgeSoftware = true;
        public bool PurgeDevice = true;
        public bool PurgeNetwork = true;
        public bool PurgeSystem = true;
        public bool PurgeAgents = true;
        public DateTime DateTimeBeforeThan = DateTime.Now;
        public bool DoChangekey;

        /// <summary>
        /// Cleared by BaseForm.ControlValidating whenever a page's input changes.
        /// </summary>
        public bool verified;
        public EDbId DbId = EDbId.DBInstallerCnx;
        public bool installed;

        public string KeyPassword;
        public string AlertPassword;
        public string AdminPassword;
        public string AdminLogin;
        public string backupMainPath;

        public bool ConnectToDataBase()
        {
            this._dbmanager.Logout(this._lastlogin);
            // Clearing Connection first resets SQLVersion to Unknown, so a failed login leaves no
            // version from the previous server.
            Connection = null;
            this._lastlogin = DbLogin;
            // The second argument is true when SQL authentication is off, and Path is the server
            // instance typed on the connection page.
            bool status = this._dbmanager.Login(
                DatabaseClientType.SqlServerClient,
                this.DbUseSqlAccount == false,
                this.Path,
                this.DbLogin,
                this.DbPassword
            );
            if (status)
            {
                // The connection is looked up under the same DbLogin; assigning it runs the
                // version and edition probes in the setter.
                this.Connection = this._dbmanager[this.DbLogin];
            }
            return status;
        }

        /// <summary>
        /// Returns false unless there is an open connection and a recorded login; otherwise the
        /// stored procedure's bit output is the answer, and false also comes back when the call
        /// reports failure.
        /// </summary>
        public bool IsConsoleMainUser()
        {
            if ((this.Connection != null) && (!this.Connection.Closed) && (!string.IsNullOrEmpty(this._lastlogin)))
            {
                SqlParameter outParam = new SqlParameter(
                    "@result",
                    SqlDbType.Bit,
                    1)
                { Direction = ParameterDirection.Output };

                SqlParameter inParam = new SqlParameter(
                    "@userName",
                    this._lastlogin);

                if (this.Connection.ExecuteStoredProcedure(
                        "velrabex3.dbo.sk_is_user_main_admin", inParam, outParam))
                {
                    return ((System.Data.SqlTypes.SqlBoolean)(outParam.SqlValue)).Value;
                }
            }
            return false;
        }

        internal string ErrorMessage => this._dbmanager.ErrorMessage;

        /// <summary>
        /// One instance per process, created with the type and shared by every wizard page.
        /// </summary>
        public static DbWizardData Instance => _Instance;

        private static DbWizardData _Instance = new DbWizardData();

        internal SQLQueries Queries => this._queries;
        private SQLQueries _queries;

        internal IDatabaseClient Connection
        {
            get
            {
                return this._connection;
            }

            private set
            {
                // The version resets on every assignment, including null, before the new
                // connection is probed.
                this._SQLVersion = ESqlVersion.Unknown;

                this._connection = value;
                if (this._connection == null)
                {
                    return;
                }

                using (DataSet data = new DataSet())
                {
                    data.Locale = CultureInfo.InvariantCulture;
                    this._connection.ExecuteQueryString(data, "SELECT SERVERPROPERTY ( 'ProductVersion' )");

                    if ((data.Tables.Count > 0) && (data.Tables[0].Rows.Count > 0) && (data.Tables[0].Rows[0].ItemArray.Length > 0))
                    {
                        string version = data.Tables[0].Rows[0].ItemArray[0].ToString();

                        // Version prefixes map to releases; for example, 13.0.5026.0 becomes
                        // Sql2016, while 15.0.2000.5 matches no prefix and becomes Unknown.
                        this._SQLVersion = version.StartsWith("8.00", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2000 :
                            version.StartsWith("9.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2005 :
                            version.StartsWith("10.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2008 :
                            version.StartsWith("11.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2012 :
                            version.StartsWith("12.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2014 :
                            version.StartsWith("13.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2016 :
                            version.StartsWith("14.", StringComparison.OrdinalIgnoreCase) ? ESqlVersion.Sql2017 :
                            ESqlVersion.Unknown;

                        // Unknown versions get the SQLQueries2005 implementation as well; if the
                        // version query returns no row, the previous query set remains.
                        this._queries = ((this._SQLVersion == ESqlVersion.Sql2000)) ? new SQLQueries2000() :
                            ((this._SQLVersion >= ESqlVersion.Sql2005) || (this._SQLVersion == ESqlVersion.Unknown)) ? new SQLQueries2005() :
                            null;
                    }
                }

                using (DataSet data = new DataSet())
                {
                    data.Locale = CultureInfo.InvariantCulture;
                    this._connection.ExecuteQueryString(data, "SELECT SERVERPROPERTY ( 'Edition' )");
                    if ((data.Tables.Count > 0) && (data.Tables[0].Rows.Count > 0) && (data.Tables[0].Rows[0].ItemArray.Length > 0))
                    {
                        string edition = data.Tables[0].Rows[0].ItemArray[0].ToString();
                        // Only editions starting with Express Edition count as lacking SQL Server
                        // Agent: "Express Edition (64-bit)" gives false and "Standard Edition
                        // (64-bit)" gives true. With no row, the previous value stays.
                        this._havingSqlAgent = !edition.StartsWith(
                            "Express Edition",
                            StringComparison.OrdinalIgnoreCase);
                    }
                }
            }
        }
        private IDatabaseClient _connection;
        private bool _havingSqlAgent;

        internal bool HavingSqlAgent => this._havingSqlAgent;

        internal ESqlVersion SQLVersion => this._SQLVersion;
        private ESqlVersion _SQLVersion;
    }
}
