/*
 * Defines two SQL Server databases for an installer. An abstract base holds T-SQL command
 * templates that both share, plus abstract settings that each database supplies. Two sealed
 * singletons fill in the name, user, script file names and resource path. Each constructor is
 * private, so callers reach a database only through its static instance.
 */
using System;

namespace DalsaVio.VelraBex.DBInstaller
{
	abstract class skyDatabase
	{
		/// <summary>
		/// These are the names of the two version procedures. The ALTER templates below rewrite
		/// each body so that its OUTPUT parameter returns the text that replaces {0}, and that text
		/// must fit in nvarchar(8).
		/// </summary>
		public const string stored_version = "sk_version_proc";
		public const string proc_version = "sk_version_get";
		public const string ALTER_PROC_VERSION = "ALTER PROCEDURE [dbo].[sk_version_proc] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ";
		public const string ALTER_GET_VERSION = "ALTER PROCEDURE [dbo].[sk_version_get] @version nvarchar(8) OUTPUT WITH ENCRYPTION AS BEGIN set @version = '{0}' END ";
		/// <summary>
		/// These are the backup and restore templates. GET_DATABASE_FILES_PATH and RESTORE_FILELIST
		/// both return logical and physical file names, which is the pair a MOVE clause needs.
		/// </summary>
		public const string BACKUP_DATABASE = "BACKUP DATABASE {0} TO DISK = '{1}' WITH INIT";
		public const string GET_DATABASE_FILES_PATH = "SELECT name, physical_name FROM sys.master_files WHERE database_id = DB_ID(N'{0}') ORDER BY name";
		public const string RESTORE_DATABASE = "RESTORE DATABASE {0} FROM DISK = '{1}' WITH REPLACE";
		/// <summary>
		/// It starts with a comma so that one copy per file can be appended after the WITH REPLACE
		/// of RESTORE_DATABASE.
		/// </summary>
		public const string RESTORE_DATABASE_OPTIONS = ", MOVE '{0}' TO '{1}'";
		public const string RESTORE_FILELIST = "RESTORE FILELISTONLY FROM DISK = '{0}'";
		/// <summary>
		/// {0} is used twice, so the database user and the login are matched under the same name.
		/// </summary>
		public const string RECOVER_LOGIN = "EXEC sp_change_users_login 'Update_One', '{0}', '{0}', NULL";
		public const string AUTOFIX_LOGIN = "EXEC sp_change_users_login 'Auto_Fix', '{0}', NULL, '{1}'";

		public abstract string Name { get; }
		public abstract string JobName { get; }
		public abstract string UserName { get; }
        public abstract string XmlProcedureFile { get; }
        public abstract string XmlCreateFile { get; }
        public abstract string DropFile { get; }
		public abstract string FilesPath { get; }

		/// <summary>
		/// This is a SQL Server user-access mode, and neither subclass overrides it.
		/// </summary>
		public virtual string UpdateRestriction { get { return "RESTRICTED_USER"; } }
        public abstract string AskInstall { get; }
        public abstract string MsgUninstall { get; }
	}

	sealed class srLogDatabase : skyDatabase
	{
		public static srLogDatabase instance = new srLogDatabase();

		public override string Name { get { return "velrabex"; } }
		public override string JobName { get { throw new NotImplementedException(); } }
		public override string UserName { get { return "sr-pilot"; } }
        public override string XmlProcedureFile { get { return "process.procedures.xml"; } }
        public override string XmlCreateFile { get { return "process.create.xml"; } }
        public override string DropFile { get { return "drop.sql"; } }
		/// <summary>
		/// Both databases use the same script file names, so FilesPath, a dotted namespace-style
		/// path, is the only thing that tells their script sets apart.
		/// </summary>
		public override string FilesPath { get { return "DalsaVio.VelraBex.DBInstaller.Alerts.MSSQL"; } }
        public override string AskInstall { get { return "__dbinstaller__reintall_alert__"; } }
        public override string MsgUninstall { get { return "Uninstalling alert database..."; } }

		srLogDatabase()
		{
		}
 	}

	sealed class SrKeyDatabase : skyDatabase
	{
		public static skyDatabase instance = new SrKeyDatabase();

		public override string Name { get { return "srkey"; } }
		public override string JobName { get { return "srkey Backup Job"; } }
		public override string UserName { get { return "sr-key"; } }
        public override string XmlProcedureFile { get { return "process.procedures.xml"; } }
        public override string XmlCreateFile { get { return "process.create.xml"; } }
        public override string DropFile { get { return "drop.sql"; } }
		public override string FilesPath { get { return "DalsaVio.VelraBex.DBInstaller.srKey.MSSQL"; } }
        public override string AskInstall { get { return "__dbinstaller__reintall_key__"; } }
        public override string MsgUninstall { get { return "Uninstalling key database..."; } }

		SrKeyDatabase()
		{
		}
	}
}
