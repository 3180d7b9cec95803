/*
 * Holds the setup wizard's shared state in static fields, so every wizard page and the wizard's
 * close handler read and write the same values without passing them around. The wizard constructor
 * stores the required-configuration flags first. NeedsConfiguration then tests those flags to
 * choose which pages are added. The Saved, LaunchConsole and LaunchMigrationWizard flags are read
 * when the wizard closes, to decide what to start next. The class has no reset member, so every
 * value stays until some caller assigns it again.
 */
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex.Plugins.x_EnvironmentWizard.AutoInstall;
using DalsaVio.VelraBex.Types;
using DalsaVio.VelraBex.Types.ServersObjects;

namespace DalsaVio.VelraBex.Plugins
{
    static class Configuration
    {
        /// <summary>
        /// Null unless the wizard's load step found the auto-install settings file and deserialized
        /// it into this field.
        /// </summary>
        internal static XmlConfigParserClass XmlConfigParser;
        /// <summary>
        /// Bit flags tested through NeedsConfiguration; the wizard constructor replaces this
        /// default before any page is added.
        /// </summary>
        internal static EConfigurationRequired _ConfigurationRequired = EConfigurationRequired.None;

        internal static string _environmentName = "";
        internal static string _licenseFile = "";

        internal static string _masterName = "";

        internal static string _dbInstancePilot = "";

        internal static string _dbInstanceKeys = "";

        internal static string _dbPilotPassword = "";

        // Key DB
        internal static string _dbKeyPassword = "";

        internal static string _certificatPath = "";
        internal static string _certificatPassword = "";

        internal static string _consoleFile = "";
        internal static bool _isFDE = false;
        internal static BaseDirectorySettings _directorySettings = null;
        internal static SKServerObject _serverObject = null;
        internal static string _consoleFileName = "console.sr12";
        internal static EDirectoryType _directoryType;
        public static EDirectoryType DirectoryType
        {
            get { return Configuration._directoryType; }
            set { Configuration._directoryType = value; }
        }

        internal static EConfigurationRequired ConfigurationRequired
        {
            get
            {
                return Configuration._ConfigurationRequired;
            }
            set
            {
                Configuration._ConfigurationRequired = value;
            }
        }

        static bool _isSaving = false;
        internal static bool IsSaving
        {
            get
            {
                return Configuration._isSaving;
            }
            set
            {
                Configuration._isSaving = value;
            }
        }

        /// <summary>
        /// Read in the wizard's close handler; the migration installer and the console are started
        /// only while this is true.
        /// </summary>
        static bool _saved = false;
        public static bool Saved
        {
            get
            {
                return Configuration._saved;
            }
            set
            {
                Configuration._saved = value;
            }
        }

        static bool _launchConsole = false;
        public static bool LaunchConsole
        {
            get
            {
                return _launchConsole;
            }
            set
            {
                _launchConsole = value;
            }
        }

        static bool _launchMigrationWizard = false;
        public static bool LaunchMigrationWizard
        {
            get
            {
                return _launchMigrationWizard;
            }
            set
            {
                _launchMigrationWizard = value;
            }
        }

        /// <summary>
        /// True only when every bit of the argument is also set in ConfigurationRequired. A
        /// combined mask therefore needs all of its parts. For example, with Environment|Database
        /// stored and distinct bits, asking for Database gives true, while asking for
        /// Database|DirectoryType gives false.
        /// </summary>
        public static bool NeedsConfiguration(EConfigurationRequired configuration)
        {
            return (Configuration.ConfigurationRequired & configuration) == configuration;
        }
    }
}
