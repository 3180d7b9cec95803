using System;

namespace DalsaVio.VelraBex.DirectoryInterface.Entities
{
    /// <summary>
    /// Settings of the directory an environment uses: kept in the database and mirrored in a
    /// local XML file at GetConfigurationPath().
    /// </summary>
    public abstract class BaseDirectorySettings
    {
        protected abstract string GetConfigurationPath();
        protected abstract bool IsEqual(BaseDirectorySettings OtherSettingsIn);
        protected abstract bool LoadConfFromDatabase();
        protected abstract bool SaveConfToDatabase();

        public abstract bool SaveConfiguration();
        public abstract bool LoadConfiguration();
        public abstract bool SerializeToFile(string xmlPath);
        public abstract BaseDirectorySettings DeserializeToFile(string xmlPath);

        /// <summary>
        /// Writes the local file; false when there is none or it can't be written.
        /// </summary>
        public bool Serialize()
        {
            string path = this.GetConfigurationPath();
            return !String.IsNullOrEmpty(path) && this.SerializeToFile(path);
        }

        public BaseDirectorySettings Deserialize()
        {
            string path = this.GetConfigurationPath();
            return String.IsNullOrEmpty(path) ? null : this.DeserializeToFile(path);
        }
    }
}
