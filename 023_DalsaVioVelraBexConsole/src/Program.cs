using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using dalsavio.Control.LoadingAnimation;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Controls.Plugin;
using DalsaVio.VelraBex._Utils;
using DalsaVio.VelraBex.Directory.Data;
using DalsaVio.VelraBex.Directory.Forms;
using DalsaVio.VelraBex.Interfaces;
using DalsaVio.VelraBex.PluginsInterface;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex.Types.Environment;
using DalsaVio.VelraBex.Types.UserManagement.Permissions;

namespace DalsaVio.VelraBex.Console
{
    /// <summary>
    /// The management console: login, first-run wizard, then the main window with the plug-ins
    /// found in the *.srp assemblies next to the executable.
    /// </summary>
    public static partial class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            try
            {
                ReconnectProperty login = new ReconnectProperty();
                if (!Login(login, ParseArguments(args, login)))
                    return;
                SetUpAfterLogin();

                bool configuring = false;
                ConfigureEnvironment(ref configuring);
                if (!configuring)
                    ShowMainWindow();
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// Reads the switches the console is restarted with (LoginService, the setup wizard):
        /// -al auto login, -tc Windows authentication, -idb&lt;server&gt;, -u&lt;user&gt;, -p&lt;password&gt;.
        /// The server defaults to the instance the installer names, and the password to the admin
        /// password it names. Returns true for -al.
        /// </summary>
        public static bool ParseArguments(string[] args, ReconnectProperty login)
        {
            bool autoLogin = false;
            login.Server = Environment.GetEnvironmentVariable("skenv_db_instance") ?? string.Empty;
            login.Password = Environment.GetEnvironmentVariable("skenv_db_admin") ?? string.Empty;
            foreach (string arg in args)
            {
                if (arg == "-al")
                    autoLogin = true;
                else if (arg == "-tc")
                    login.Authentication = LoginService.EAuthenticationMode.Windows;
                else if (arg.StartsWith("-idb"))
                    login.Server = arg.Substring(4);
                else if (arg.StartsWith("-u"))
                    login.User = arg.Substring(2);
                else if (arg.StartsWith("-p"))
                    login.Password = arg.Substring(2);
            }
            return autoLogin;
        }

        /// <summary>
        /// Connects with the given values, asking for them in OptionsLoginForm unless auto login;
        /// false when the user cancels or the console restarts under the Windows account given.
        /// </summary>
        static bool Login(ReconnectProperty login, bool autoLogin)
        {
            while (true)
            {
                if (!autoLogin)
                {
                    using (OptionsLoginForm form = new OptionsLoginForm())
                    {
                        form.ReconnectProperty.Server = login.Server;
                        form.ReconnectProperty.Authentication = login.Authentication;
                        form.ReconnectProperty.User = login.User;
                        if (form.ShowDialog() != DialogResult.OK)
                            return false;
                        login = form.ReconnectProperty;
                    }
                }

                try
                {
                    LoginService.Instance.Connect(login.Authentication, login.User, login.Password, login.Server, autoLogin);
                    return true;
                }
                catch (LoginService.CurrentProcessMustExitException)
                {
                    return false;
                }
                catch (LoginService.ConnectException e)
                {
                    MessageBoxes.ShowErrorOK_NoTranslate(null, e.Message);
                    autoLogin = false;
                }
            }
        }

        /// <summary>
        /// What the console sets up once logged in: its configuration (sk_console_load); the
        /// monitoring connections on the log database that its Db names and the key database that
        /// its DbKey names, rebuilt on each change of either; the directory of the console's environment,
        /// logged on to from its saved settings.
        /// </summary>
        public static void SetUpAfterLogin()
        {
            XmlUtils.LoadConfiguration(Core.Instance, StoredProcedures.loadConfiguration(Core.Instance.DatabaseConnection));
            _Types.TypeCore.Instance.connecEvent = () => Core.Instance.MonitoringDbManager = new MonitoringDatabase(Core.Instance.DatabaseConnection, Core.Instance.Configuration.Db, Core.Instance.Configuration.DbKey);
            _Types.TypeCore.Instance.connecKeyEvent = _Types.TypeCore.Instance.connecEvent;
            _Types.TypeCore.Instance.connecEvent();

            ReadOnlyCollection<SKEnvironment> environments;
            if (!VelrabexEnvironment.LoadEnvironmentsFromDatabase(out environments) || environments.Count == 0)
                return;
            Core.Instance.CurrentEnvironment = environments[0];
            ActiveDirectorySettings directory = new ActiveDirectorySettings();
            try
            {
                // the directory's logon form: automatic with the credentials saved on this machine, else asked
                if (directory.LoadConfiguration() && directory.DirectoryType != EActiveDirectoryType.None)
                    using (AdLogOnForm logOn = new AdLogOnForm(directory) { CanRememberCredentials = true })
                        if (logOn.ShowDialog() == DialogResult.OK)
                            Core.Instance.DirectoryConnection = logOn.DirectoryConnection;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
            }
        }

        /// <summary>
        /// Runs the first-run wizard when the console needs it (015, Program.Wizard.cs); sets
        /// configuring when the wizard ran in place of the main window.
        /// </summary>
        static partial void ConfigureEnvironment(ref bool configuring);

        static void ShowMainWindow()
        {
            VelrabexPluginManager manager = new VelrabexPluginManager();
            Core.Instance.PluginManager = manager;

            // the plug-in manager on the left; the selected plug-in's main panel in the plug-ins' parent
            // container; the loading animation (Core.GetLoadingAnimationHandler) covers it while shown
            SkyForm form = new SkyForm { WindowState = FormWindowState.Maximized };
            UserControlMetroLoadingAnimation animation = new UserControlMetroLoadingAnimation();
            ElementHost loading = new ElementHost { Dock = DockStyle.Fill, Child = animation, Visible = false };
            DalsaVio._Controls.GroupBox details = new DalsaVio._Controls.GroupBox { Dock = DockStyle.Fill };
            form.Controls.Add(loading);
            form.Controls.Add(details);
            form.Controls.Add(new Splitter { Dock = DockStyle.Left });
            form.Controls.Add(new ElementHost { Dock = DockStyle.Left, Width = 320, Child = manager });
            Core.Instance.MainWindowHandle = form.Handle;
            Core.Instance.SetLoadingAnimationMethods(
                message => form.Invoke((Action)(() => { animation.Message = message; loading.Visible = true; })),
                () => form.Invoke((Action)(() => loading.Visible = false)));

            ArrayList diff = new ArrayList();
            PluginLoader.LoadPluginsFromDirectory(Core.Instance.CurrentDirectory, diff, typeof(IDiffPlugin));
            if (diff.Count > 0)
                Core.Instance.DiffFactory = (IDiffPlugin)Activator.CreateInstance((Type)diff[0]);

            manager.InitPlugins(LoadPlugins(Core.Instance.CurrentDirectory, Core.Instance.Permissions, EUserMode.USER_MODE_ADMIN, details));
            IPlugin shown = null;
            manager.SelectedPluginChanged += (sender, e) =>
            {
                if (shown != null)
                    shown.Visible = false;
                shown = manager.CurrentPlugin;
                if (shown == null)
                    return;
                shown.Visible = true;
                if (shown.MainPanel != null)
                {
                    details.Control = shown.MainPanel;
                    details.Label = shown.PluginDescription;
                    details.Image = shown.Image;
                }
            };
            // each plug-in may refuse the closing (checked-out items); all are destroyed after it
            form.FormClosing += (sender, e) => e.Cancel = manager.Plugins.Any(plugin => !plugin.CanClose());
            Application.Run(form);
            foreach (IPlugin plugin in manager.Plugins)
                plugin.Destroy();
            StoredProcedures.SaveConfiguration(Core.Instance.DatabaseConnection, XmlUtils.SaveConfigurationToByteArray(Core.Instance));
        }

        /// <summary>
        /// The plug-ins of the *.srp assemblies in the directory that the user's permissions and
        /// mode allow, created in the parent container and ordered by loading rank.
        /// </summary>
        public static PluginCollection LoadPlugins(string directory, PermissionCollection permissions, EUserMode mode, DalsaVio._Controls.GroupBox parentContainer)
        {
            ArrayList types = new ArrayList();
            PluginLoader.LoadPluginsFromDirectory(directory, types, typeof(IPlugin));
            PluginCollection plugins = new PluginCollection();
            PluginLoader.InstantiatePlugins(types, plugins, parentContainer, permissions, mode);
            return plugins;
        }
    }
}
