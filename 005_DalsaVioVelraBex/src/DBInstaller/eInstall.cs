using System;

namespace DalsaVio.VelraBex.DbInstaller
{

    // <summary>
    // Define what kind of installation it is 1) silence install with Wix 2) Wizard
    // </summary>
    [Flags]
    public enum eInstallType
    {
        /// <summary>
        /// Zero flag value, meaning no wizard.
        /// </summary>
        standard = 0,
        wizard = 1  
    }

    /// <summary>
    /// Version of the SQL Server engine
    /// </summary>
    public enum eSqlVersion
    {
        /// <summary>
        /// Values are ordered by engine release, so later versions compare greater.
        /// </summary>
        unknown = 0,
        SQL2000 = 1,
        SQL2005 = 2,
        SQL2008 = 3,
        SQL2012 = 4
    }

    /// <summary>
    /// This structure contains environment variable keys
    /// </summary>
    internal struct sInstallEnv
    {
        /// <summary>
        /// Names of environment variables read for setup. Renaming any breaks whatever sets them.
        /// </summary>
        public const string doInstall = "skenv_db_install";
        public const string saPassword = "skenv_db_sa";
        public const string useSqlAccount = "skenv_db_use_sql_account";
        public const string instance = "skenv_db_instance";
        public const string installError = "skenv_db_errorcode";
		
		public const string adminlogin = "skenv_db_csname";
		public const string adminPassword = "skenv_db_admin";
		public const string srpilotPassword = "skenv_db_pilot";
		public const string srkeyPassword = "skenv_db_key";
	}


}
