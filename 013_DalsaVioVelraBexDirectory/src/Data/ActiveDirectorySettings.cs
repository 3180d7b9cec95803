/*
 * Loads, stores and migrates the Active Directory connection settings for the current environment.
 * Settings come from the database first. If that fails, they come from legacy single-value
 * properties, which are copied into the database and then deleted. A per-login XML file is then
 * compared with the loaded settings by GUID. When the GUIDs match and credentials were saved, the
 * file supplies the server, user name, password and authentication mode; when they don't, the file
 * is rewritten. Passwords are held only as Base64 text of data encrypted for the current Windows
 * user.
 */
using System;
using System.Text;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using DalsaVio.VelraBex.DirectoryInterface.Entities;
using System.Security.Cryptography;
using DalsaVio.VelraBex.DirectoryInterface;
using DalsaVio.VelraBex._Utils;


namespace DalsaVio.VelraBex.Directory.Data
{
    /// <summary>
    /// The ActiveDirectorySetting class
    /// that is serialize to the client
    /// </summary>

    public class ActiveDirectorySettings : BaseDirectorySettings
    {

        #region private and public const 
        /// <summary>
        /// Extension used when GetConfigurationPath builds the per-login XML file name.
        /// </summary>
        private const string ConfigurationExtension = "xml";

        /// <summary>
        /// Keys of the legacy database properties that LoadLegacyConfiguration reads and, after a
        /// successful migration, deletes.
        /// </summary>
        public const string AdServer = "ad_server";
        public const string AdUniqueIdentifier = "ad_uniqueidentifier";

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Auth")]
        public const string AdAuthMode = "ad_login_mode";

        public const string AdUserName = "ad_login";
        public const string AdDirectoryType = "directory_type";

        #endregion
        #region Clear field for memory 

        public Guid UniqueIdentifier { get; set; }
        public String Server { get; set; }
        public AuthenticationMode AuthenticationMode { get; set; }
        public String UserName { get; set; }

        /// <summary>
        /// Holds the Base64 of the encrypted password bytes; PlainPassword encrypts into it and
        /// decrypts from it.
        /// </summary>
        private String _encPassword;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Enc")]
        public String EncPassword
        {
            // XmlSerializer writes this getter, so a password reaches the XML file only when
            // SaveCredential is true.
            get
            {
                if (!SaveCredential)
                {
                    return String.Empty;
                }
                return this._encPassword;
            }
            // Empty or null values are ignored, so a deserialized empty element leaves the stored
            // password unchanged.
            set
            {
                if (!String.IsNullOrEmpty(value))
                {
                    this._encPassword = value;
                }
            }
        }

        /// <summary>
        /// Kept out of XML so that only the encrypted form is ever serialized.
        /// </summary>
        [XmlIgnore]
        public String PlainPassword
        {
            get
            {
                if (String.IsNullOrEmpty(this._encPassword))
                {
                    return String.Empty;
                }

                // DPAPI with CurrentUser scope can only decrypt data protected by the same Windows
                // user, and Unprotect throws on anything else. This getter reads the field
                // directly, so it works even when SaveCredential is false.
                var protectedData = Convert.FromBase64String(this._encPassword);
                var originalData = ProtectedData.Unprotect(protectedData, s_additionalEntropy, DataProtectionScope.CurrentUser);

                return Encoding.UTF8.GetString(originalData);
            }
            set
            {
                if (String.IsNullOrEmpty(value))
                {
                    return;
                }

                var plainData = Encoding.UTF8.GetBytes(value);
                // Must use the same entropy array as Unprotect above, or the stored value can no
                // longer be decrypted.
                var protectedData = ProtectedData.Protect(plainData, s_additionalEntropy, DataProtectionScope.CurrentUser);
                this._encPassword = Convert.ToBase64String(protectedData);
            }
        }

        public EActiveDirectoryType DirectoryType { get; set; }
        public Boolean SaveCredential { get; set; }

        /// <summary>
        /// Set by LoadConfiguration when the XML file is missing, unreadable or has a different
        /// GUID. It is public and settable, so it is serialized too.
        /// </summary>
        public Boolean XmlNeedsUpdate { get; set; }

        #endregion


        #region Constructor
        public ActiveDirectorySettings()
        {
            Initialize();
        }
        #endregion

        #region override methods

        public override string ToString()
        {
            return _Localization.Messages.GetString("__wiz_radioButton_external_ldap", true) + " : " + Server;
        }

        #endregion

        private void Initialize()
        {
            // new Guid() yields Guid.Empty rather than a freshly generated identifier.
            this.UniqueIdentifier = new Guid();
            this.Server = String.Empty;
            this.UserName = String.Empty;
            this.EncPassword = String.Empty;
            this.AuthenticationMode = AuthenticationMode.Anonymous;
            this.DirectoryType = EActiveDirectoryType.None;
            this.SaveCredential = false;
        }

        protected override String GetConfigurationPath()
        {
            return Path.Combine(DalsaVio.VelraBex._Utils.StormConfiguration.SaveDirectory,
                                String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}_{1}.{2}", Core.Instance.CurrentSqlLogin.Replace('\\', '~'), this.UniqueIdentifier, ConfigurationExtension));

        }

        /// <summary>
        /// Load the configuration from database
        /// </summary>
        /// <returns>true, sucseed else false</returns>

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override Boolean LoadConfiguration()
        {
            // Legacy migration runs only when the database lookup fails. Both calls overwrite
            // fields, and LoadConfFromDatabase calls Initialize first, so the legacy path starts
            // from defaults.
            if (!LoadConfFromDatabase() && !LoadLegacyConfiguration())
            {
                return false;
            }

            try
            {
                // Set before deserializing so that a SystemException thrown below leaves it true
                // and the file is rewritten.
                this.XmlNeedsUpdate = true;
                var OtherSettings = Deserialize() as ActiveDirectorySettings;

                //Check if database and XML are equal, if there is an error, then remark and XML update is necessary
                this.XmlNeedsUpdate = !IsEqual(OtherSettings);

                //implies that Active directory is set
                if (!this.XmlNeedsUpdate && OtherSettings.SaveCredential)
                {
                    //Show actual settings
                    this.SaveCredential = true;
                    // Only these four values come from the file; the GUID and directory type stay
                    // as loaded from the database.
                    this.Server = OtherSettings.Server;
                    this.UserName = OtherSettings.UserName;
                    this.EncPassword = OtherSettings.EncPassword;
                    this.AuthenticationMode = OtherSettings.AuthenticationMode;
                }
            }
            //Exception coming from serialization and it need to be updated
            catch (SystemException)
            {
            }

            // Serialize's result is ignored, so the method still returns true when the file cannot
            // be written.
            if (this.XmlNeedsUpdate)
            {
                Serialize();
            }
            return true;
        }

        /// <summary>
        /// Deserialize the settings from the xml file
        /// </summary>
        /// <param name="xmlPath">xml path</param>
        /// <returns>the deserialized settings</returns>

        public override BaseDirectorySettings DeserializeToFile(String xmlPath)
        {
            // Exceptions from opening or parsing the file are not caught here and reach the
            // caller.
            var xmlSer = new XmlSerializer(typeof(ActiveDirectorySettings));
            ActiveDirectorySettings OtherSetting;
            using (var fs = new StreamReader(xmlPath))
            {
                OtherSetting = xmlSer.Deserialize(fs) as ActiveDirectorySettings;
            }

            return OtherSetting;
        }

        protected override Boolean IsEqual(BaseDirectorySettings OtherSettingsIn)
        {
            try
            {
                var OtherSettings = OtherSettingsIn as ActiveDirectorySettings;
                // Only the GUID is compared, so files with a different server or user still count
                // as equal. A null or wrong-typed argument throws NullReferenceException, which
                // the catch turns into false.
                return this.UniqueIdentifier == OtherSettings.UniqueIdentifier;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Save this current settings to XML
        /// </summary>
        public override bool SaveConfiguration()
        {
            // The XML is written first, but only the database result is returned, so a failed file
            // write is not reported.
            this.Serialize();
            return this.SaveConfToDatabase();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public override Boolean SerializeToFile(String xmlPath)
        {
            if (AuthenticationMode != AuthenticationMode.Specific)
            {
                this.EncPassword = String.Empty;
            }
            try
            {
                var xmlSer = new XmlSerializer(typeof(ActiveDirectorySettings));
                XmlWriterSettings xmlWriterSettingsObj = new XmlWriterSettings();
                xmlWriterSettingsObj.Encoding = Encoding.UTF8;
                xmlWriterSettingsObj.Indent = true;
                // XmlWriter.Create replaces any existing file at the path. Any exception from
                // creating or writing is reported as false.
                using (XmlWriter writer = XmlWriter.Create(xmlPath, xmlWriterSettingsObj))
                {
                    xmlSer.Serialize(writer, this);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Load the configuration from database
        /// </summary>
        protected override Boolean LoadConfFromDatabase()
        {
            // These locals shadow the AdDirectoryType constant and the Server property, which is
            // why the property is written through this.Server below.
            int AdDirectoryType = 0;
            this.Initialize();
            Guid AuthGUID;
            String Server;
            // Only the server, GUID and directory type are stored in the database; the
            // authentication mode and user name are not.
            Boolean Success = DalsaVio.VelraBex._Utils.StoredProcedures.GetActiveDirectoryInfo(Core.Instance.DatabaseConnection, Core.Instance.CurrentEnvironment.Guid, out Server, out AuthGUID, out AdDirectoryType);

            if (Success)
            {
                this.Server = Server;
                this.UniqueIdentifier = AuthGUID;

                // Enum.ToObject accepts any integer, so an undeclared value such as 99 would
                // produce an out-of-range enum. The IsDefined check maps it to None and fails,
                // which sends LoadConfiguration to the legacy path.
                this.DirectoryType = (EActiveDirectoryType)Enum.ToObject(typeof(EActiveDirectoryType), AdDirectoryType);

                //Protection if getting the type doesn't match
                if (!Enum.IsDefined(typeof(EActiveDirectoryType), DirectoryType))
                {
                    this.DirectoryType = EActiveDirectoryType.None;
                    Success = false;
                }
            }
            return Success;
        }

        /// <summary>
        /// Load the configuration from the legacy XML of 7.1.x and below
        /// </summary>
        /// <returns>True if the the appropriate data for being able to switch to the new system are available</returns>
        private Boolean LoadLegacyConfiguration()
        {
            //Check that the intermediate settings are present
            String adType = StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdDirectoryType);
            // With a string argument, IsDefined matches declared member names exactly, so numeric
            // or differently cased text fails the migration.
            if (!String.IsNullOrEmpty(adType) && Enum.IsDefined(typeof(EActiveDirectoryType), adType))
            {
                this.DirectoryType = (EActiveDirectoryType)Enum.Parse(typeof(EActiveDirectoryType), adType);
            }
            else
            {
                return false;
            }

            String uniqueGuid = StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdUniqueIdentifier);
            if (!String.IsNullOrEmpty(uniqueGuid))
            {
                try
                {
                    // A malformed GUID string throws FormatException and ends the migration
                    // without writing anything.
                    this.UniqueIdentifier = new Guid(uniqueGuid);
                }
                catch (FormatException)
                {
                    return false;
                }
            }
            else
            {
                return false;
            }

            // If domain specified then get the server
            if (this.DirectoryType != EActiveDirectoryType.None)
            {
                // The server and authentication mode are read only for a real directory type; for
                // None, they keep their Initialize defaults.
                String authMode = StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdAuthMode);
                if (authMode != null && Enum.IsDefined(typeof(AuthenticationMode), authMode))
                {
                    this.AuthenticationMode = (AuthenticationMode)Enum.Parse(typeof(AuthenticationMode), authMode);
                }
                else
                {
                    return false;
                }

                this.Server = StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdServer);

                // If specific auth mode we must get the login to use
                if (this.AuthenticationMode == AuthenticationMode.Specific)
                {
                    this.UserName = StoredProcedures.GetProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdUserName);
                }
            }

            // The migrated values are written under the current environment before any legacy
            // property is removed, so a failed write leaves the old properties in place for the
            // next attempt.
            Boolean success = StoredProcedures.SetActiveDirectoryInfo(Core.Instance.DatabaseConnection, Core.Instance.CurrentEnvironment.Guid,
                                                                        this.Server, this.UniqueIdentifier, (int)this.DirectoryType);
            if (success)
            {
                //Clear all legacy settings as we have upgraded
                StoredProcedures.DeleteProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdDirectoryType);
                // Results of the deletions are ignored; after they run, later loads go through
                // LoadConfFromDatabase.
                StoredProcedures.DeleteProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdUniqueIdentifier);
                StoredProcedures.DeleteProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdAuthMode);
                StoredProcedures.DeleteProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdServer);
                StoredProcedures.DeleteProperty(Core.Instance.DatabaseConnection, ActiveDirectorySettings.AdUserName);
            }

            return success;
        }

        protected override Boolean SaveConfToDatabase()
        {
            // Without a current environment or directory connection, nothing is written and false
            // is returned.
            if (Core.Instance.CurrentEnvironment == null || Core.Instance.DirectoryConnection == null)
            {
                return false;
            }

            return StoredProcedures.SetActiveDirectoryInfo(Core.Instance.DatabaseConnection, Core.Instance.CurrentEnvironment.Guid,
                                                            this.Server, this.UniqueIdentifier, (int)this.DirectoryType);
        }

        /// <summary>
        /// Static and shared by every instance; PlainPassword passes it to both Protect and
        /// Unprotect as the entropy.
        /// </summary>
        static byte[] s_additionalEntropy = { 0, 0, 0, 0, 0, 0 };
    }
}
