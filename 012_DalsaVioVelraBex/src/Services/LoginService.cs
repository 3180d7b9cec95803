/*
 * Signs a user in to a SQL Server instance, either in this process or by relaunching the program
 * under other Windows credentials. For a manual Windows login, Connect logs on the given account
 * and impersonates it while probing the velrabex3 and then velrabex2 databases over ODBC. It then
 * starts the entry assembly again as that account and throws CurrentProcessMustExitException so
 * the caller ends this process. Otherwise DatabaseManager logs in, trying velrabex3 before
 * velrabex2, and the resulting login and manager are stored on Core.Instance. Failures are raised
 * as ConnectException subclasses carrying the server or user name.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data.SqlClient;

using Microsoft.Win32;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Utils;

namespace DalsaVio.VelraBex.Services
{
    public class LoginService
    {
        #region Exceptions

        /// <summary>
        /// Base of every exception thrown here, so a caller can handle all login outcomes with one
        /// catch.
        /// </summary>
        public class ConnectException : ApplicationException
        {
            public ConnectException() { }

            public ConnectException(string message) : base(message) { }

            public ConnectException(string message, Exception innerException) : base(message, innerException) { }
        }

        public class CantFindUserException : ConnectException
        {
            public CantFindUserException(string message) : base(message) { }
        }

        public class CantConnectToDatabaseException : ConnectException
        {
            public string SqlServer { get; set; }

            public string Username { get; set; }

            public CantConnectToDatabaseException(string message, string sqlServer, string username) : base(message)
            {
                SqlServer = sqlServer;

                Username = username;
            }
        }

        public class CantLogonUserException : ConnectException
        {
            public string FullUsername { get; set; }

            public CantLogonUserException(string message, string fullUsername, Exception innerException) : base(message, innerException)
            {
                FullUsername = fullUsername;
            }
        }

        public class CantRestartProcessException : ConnectException
        {
            public string FullUsername { get; set; }

            public CantRestartProcessException(string message, string fullUsername, Exception innerException) : base(message, innerException)
            {
                FullUsername = fullUsername;
            }
        }

        /// <summary>
        /// Signals that a new instance was started successfully, not that login failed; Connect
        /// throws it only after Process.Start returned.
        /// </summary>
        public class CurrentProcessMustExitException : ConnectException
        {
            public CurrentProcessMustExitException() { }
        }

        #endregion

        #region Methods

        // --- Impersonification ---

        public enum EAuthenticationMode
        {
            Sql,
            Windows
        }

        /// <summary>
        /// The doubled braces are string.Format escapes, so the driver part becomes {SQL Server}.
        /// Trusted_Connection authenticates as the thread's current Windows identity, which is the
        /// impersonated account when called from ImpersonateValidUser.
        /// </summary>
        const string odbcConnectionString = "Driver={{SQL Server}};Server={0};Trusted_Connection=Yes;Database={1};";
        const string sqlQueryIsCurrentUserAllowed = "exec [dbo].[sk_isCurrentUserAllowed]";

        /// <summary>
        /// Reverts to the process identity, logs the account on interactively, duplicates the token
        /// at impersonation level and runs the action under it. Disposing the impersonation context
        /// restores the previous identity. Win32 failures become Win32Exception with the last error
        /// code, and exceptions from the action propagate unchanged.
        /// </summary>
        private void ImpersonateValidUser(string userName, string domain, string password, Action action)
        {
            IntPtr tokenWindows = IntPtr.Zero;
            IntPtr tokenDuplicate = IntPtr.Zero;

            try {
                if (!Win32.RevertToSelf())
                {                    
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                if (Win32.LogonUser(userName, domain, password, (int)Win32.LogonUserType.LOGON32_LOGON_INTERACTIVE, (int)Win32.LogonProviderType.LOGON32_PROVIDER_DEFAULT, ref tokenWindows))
                {
                    if (Win32.DuplicateToken(tokenWindows, (int)Win32.SecurityImpersonationLevel.SecurityImpersonation, ref tokenDuplicate))
                    {
                        using (var impersonatedUser = new System.Security.Principal.WindowsIdentity(tokenDuplicate))
                        {
                            using (impersonatedUser.Impersonate())
                            {
                                if (action != null)
                                {
                                    action();
                                }
                            }
                        }
                    }
                    else
                    {
                        throw new Win32Exception(Marshal.GetLastWin32Error());
                    }
                }
                else
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }
            }
            finally {
                // A handle stays IntPtr.Zero when its call failed before assigning it, so only
                // acquired tokens are closed, even when the action throws.
                if (tokenDuplicate != IntPtr.Zero)
                {               
                    Win32.CloseHandle(tokenDuplicate);
                }

                if (tokenWindows != IntPtr.Zero)
                {                  
                    Win32.CloseHandle(tokenWindows);
                }
            }
        }

        private static void GetDomainAndUsername(string fullUsername, out string domain, out string username)
        {
            if (string.IsNullOrEmpty(fullUsername))
            {
                domain = null;
                username = fullUsername;
                return;
            }

            var split1 = fullUsername.Split(new[] { '\\' });
            if (split1.Length == 2)
            {
                domain = split1[0];
                username = split1[1];
                return;
            }

            var split2 = fullUsername.Split(new[] { '@' });
            if (split2.Length == 2)
            {
                domain = split2[1];
                username = split2[0];
                return;
            }

            domain = "";
            username = fullUsername;
        }

        /// <summary>
        /// Records which database accepted the probe. ConnectedLegacy means only velrabex2 did.
        /// </summary>
        enum SqlConnectionState {
            NotConnected,
            Connected,
            ConnectedLegacy,
        }

      /// <summary>
      /// Returns normally only on success, so the out values are set only then. Every other path
      /// ends in CantConnectToDatabaseException, whose message accumulates the text of each failed
      /// step.
      /// </summary>
      private void VerifyCanConnectToDatabase(string sqlServer, string fullusername, out string userDomainName, out string userName)
      {
         using(var sqlCheck = new SqlNativeCheck())
         {
                var connectionState = SqlConnectionState.NotConnected;
                var error = "";

                try {
                    // A false result, unlike an exception, adds nothing to the error text.
                    if (sqlCheck.CheckSqlConnection(string.Format(odbcConnectionString, sqlServer, "velrabex3"))) {
                        connectionState = SqlConnectionState.Connected;
                }
                } catch (InvalidOperationException e)
                {
                   error += e.Message;
                }

                // velrabex2 is probed only when velrabex3 was not reachable.
                if (connectionState == SqlConnectionState.NotConnected) {
                    try {
                        if (sqlCheck.CheckSqlConnection(string.Format(odbcConnectionString, sqlServer, "velrabex2"))) {
                        connectionState = SqlConnectionState.ConnectedLegacy;
                        }
                    } catch (InvalidOperationException e) {
                error += "\n"+e.Message;
             }
                }
             
                if(connectionState != SqlConnectionState.NotConnected) {

                   try
                   {
                        // For legacy database, we were able to connect, let's consider it a success.
                        if (connectionState == SqlConnectionState.ConnectedLegacy || sqlCheck.ExecuteDirect(sqlQueryIsCurrentUserAllowed, true))
                        {
                            // Read from Environment at this moment, so under impersonation they
                            // name the impersonated account. StartSelfElevated uses them as the
                            // relaunch credentials.
                            userDomainName = Environment.UserDomainName;
                            userName = Environment.UserName;
                            return;
                        } else {
                        // Stands in as the message when the stored procedure check returns false
                        // without an exception.
                        error += "\n<unexpected>";
                     }
                   } catch (InvalidOperationException e)
                   {
                      error += e.Message;
                   }
                }

                throw new CantConnectToDatabaseException(error, sqlServer, fullusername);
            }
        }

        /// <summary>
        /// The catch wraps only Win32Exception, that is logon or impersonation failures. A
        /// CantConnectToDatabaseException raised inside the action passes through unchanged and
        /// stops the relaunch.
        /// </summary>
        private void StartSelfElevated(string fullUsername, string password, string sqlServer)
        {
            string domain;
            string username;
            GetDomainAndUsername(fullUsername, out domain, out username);
            string environmentUserDomainName = null;
            string environmentUserName = null;

            try
            {
                // Impersonation in order to make the environment have the correct configuration (as the admin user) before spawning the new instance
                ImpersonateValidUser(username, domain, password, () =>
                {
                    VerifyCanConnectToDatabase(sqlServer, fullUsername, out environmentUserDomainName, out environmentUserName);
                });
            }
            catch (Win32Exception e)
            {
                throw new CantLogonUserException(e.Message, fullUsername, e);
            }

            var startInfo = new ProcessStartInfo();
                
            startInfo.UseShellExecute = false;
            startInfo.Arguments = string.Format("-al -tc -idb{0} \"-u{1}\"", sqlServer, fullUsername);
            startInfo.WorkingDirectory = System.IO.Directory.GetCurrentDirectory();
            startInfo.FileName = Assembly.GetEntryAssembly().Location;
            startInfo.Verb = "runas";
            // These are the values captured under impersonation, not the parts split from
            // fullUsername.
            startInfo.UserName = environmentUserName;
            startInfo.Domain = environmentUserDomainName;
            // Loads the target account's profile before the new process starts.
            startInfo.LoadUserProfile = true;

            // With a null password, no Password is set on the start info.
            if (password != null)
            {
                // ProcessStartInfo.Password takes a SecureString, so the plain string is copied in
                // one character at a time.
                var securePassword = new System.Security.SecureString();

                foreach (char passwordChar in password)
                {
                    securePassword.AppendChar(passwordChar);
                }

                startInfo.Password = securePassword;
            }

            try
            {
                // Any failure to start is wrapped with the user name. The current process keeps
                // running in that case.
                Process.Start(startInfo);
            }
            catch (Exception e)
            {
                throw new CantRestartProcessException(e.Message, fullUsername, e);
            }      
        }

        /// <summary>
        /// A manual Windows login never returns normally: it ends in
        /// CurrentProcessMustExitException or a ConnectException subclass. An auto-login with
        /// Windows auth skips the relaunch and logs in with integrated security in this process.
        /// </summary>
        public void Connect(EAuthenticationMode authMode, string username, string password, string sqlInstanceAddress, bool isAutoLogin)
        {
            if (!isAutoLogin && authMode == EAuthenticationMode.Windows)
            {
                StartSelfElevated(username, password, sqlInstanceAddress);

                throw new CurrentProcessMustExitException();
            }

            Core.Instance.InstallUpdate = eUpdateResult.noUpdate;

            //adding SK prefix for the sql user account login
            if (authMode == EAuthenticationMode.Sql)
            {
                // For example "user" becomes "sk-user". The prefixed name is also the key used for
                // the databaseManager lookup below.
                username = "sk-" + username;
            }

            // First try on velrabex3 database
            var databaseManager = new DatabaseManager();
                                
            // Short-circuiting means velrabex2 is tried only when the velrabex3 Login returns
            // false. If both fail, ErrorMessage holds whatever the manager recorded last.
            if (!databaseManager.Login(DatabaseClientType.ADONETClient, authMode == EAuthenticationMode.Windows, sqlInstanceAddress, username, password, "velrabex3")
               // Fallback for legacy ss designer (sdk contains both dlls)
               && !databaseManager.Login(DatabaseClientType.ADONETClient, authMode == EAuthenticationMode.Windows, sqlInstanceAddress, username, password, "velrabex2")
               )
            {
                throw new CantFindUserException(databaseManager.ErrorMessage);
            }

            // Looks the login up by the same name passed to Login, including any sk- prefix.
            var sqlLogin = databaseManager[username];
            Core.Instance.DatabaseConnection = sqlLogin;
            Core.Instance.DatabaseManager = databaseManager;
            // log some informations about the database and login
            Core.Instance.SetCurrentSqlLogin(sqlLogin);
        }

        #endregion

        #region Instance

        /// <summary>
        /// Created eagerly during static initialization. The class has no instance fields, so every
        /// caller shares one stateless object.
        /// </summary>
        private static LoginService instance = new LoginService();

        public static LoginService Instance
        {
            get { return instance; }
        }

      #endregion
   }
}
