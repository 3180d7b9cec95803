/*
 * Settings for the built-in directory choice, where only saving does real work: SaveConfiguration
 * calls Serialize, then creates an internal directory for the core's current environment and
 * checks it in. The other loading and file overrides report success or return null or empty
 * without reading anything.
 */
using System;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using DalsaVio.VelraBex.Services;

namespace DalsaVio.VelraBex.Directory.Data
{
    public class InternalDirectorySettings : BaseDirectorySettings
    {
        public override string ToString()
        {
            return DalsaVio._Localization.Messages.GetString("__wiz_radioButton_internal_ldap", true);
        }

        protected override string GetConfigurationPath()
        {
            return String.Empty;
        }

        /// <summary>
        /// Every other settings object counts as equal, whatever its type or values.
        /// </summary>
        protected override bool IsEqual(BaseDirectorySettings OtherSettingsIn)
        {
            return true;
        }

        public override bool SaveConfiguration()
        {
            this.Serialize();
            return this.SaveConfToDatabase();
        }

        public override bool LoadConfiguration()
        {
            return true;
        }

        public override bool SerializeToFile(string xmlPath)
        {
            return true;
        }

        /// <summary>
        /// Gives back null, so a caller loading from a file gets no settings object.
        /// </summary>
        public override BaseDirectorySettings DeserializeToFile(string xmlPath)
        {
            return null;
        }

        protected override bool LoadConfFromDatabase()
        {
            return true;
        }

        protected override bool SaveConfToDatabase()
        {
            // Returns false before creating anything if the core has no environment or no database
            // connection.
            if (Core.Instance.CurrentEnvironment == null || Core.Instance.DatabaseConnection == null)
            {
                return false;
            }

            var directory = DalsaVio.VelraBex.Services.InternalDirectory.Create(Core.Instance.CurrentEnvironment, null);

            if (directory == null)
            {
                return false;
            }

            return DalsaVio.VelraBex.Services.InternalDirectory.CheckIn(directory);
        }
    }
}
