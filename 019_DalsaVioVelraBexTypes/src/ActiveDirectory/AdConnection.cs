/*
 * Holds the settings for an LDAP connection: a domain Path, an authentication type, a login and a
 * password. Each is tagged with attributes for its category, label and order in a property grid.
 * The constructor fills Path from the current user's domain name, sets Login to an empty string
 * and creates a new password object. FormattedPath is computed from Path on every read rather than
 * stored.
 */
using System;
using DalsaVio.VelraBex.Types.ActiveDirectory;
using Resources = DalsaVio._Resources.Shared;
using Messages = DalsaVio._Localization.Messages;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using DalsaVio.VelraBex.Types.CustomTypeConverters;
using DalsaVio._Utils;
using System.DirectoryServices;

namespace DalsaVio.VelraBex.Types.ActiveDirectory
{
    public class AdConnection
    {
        [LocalizableCategory("Options", 1, "generic_action_settings"), LocalizableName("Domain"), Rank(0)]
        public string Path
        {
            get { return m_path; }
            set { m_path = value; }
        }

        const string LdapPrefix = "LDAP://";

        /// <summary>
        /// Hidden from the property grid because it is derived from Path, which is already shown.
        /// </summary>
        [Browsable(false)]
        public string FormattedPath
        {
            get { return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}{1}", LdapPrefix, m_path); }
        }


        [LocalizableCategory("Options", 1, "generic_action_settings")]
        [EnumDisplayControl(null, typeof(AuthenticationTypes), typeof(DalsaVio._Controls.EnumDisplayControl), true, false, false, false), LocalizableName("Type"), Rank(1)]
        public AuthenticationTypes AuthTypes
        {
            get { return m_authTypes; }
            set { m_authTypes = value; }
        }


        [LocalizableCategory("__g_groupbox_login2__", 0, "generic_network_admin"), LocalizableName("__g_label_login__"), Rank(0)]
        public string Login
        {
            get { return m_login; }
            set { m_login = value; }
        }


        [LocalizableCategory("__g_groupbox_login2__", 0, "generic_network_admin"), LocalizableName("__g_label_password__"), TypeConverter(typeof(PasswordNameConverter)), PasswordBoxAttribut(true), Rank(1)]
        public CommonConfiguration.SKPassword Password { set; get; }

        public AdConnection()
        {
            m_path = System.Environment.UserDomainName;
            Password = new CommonConfiguration.SKPassword();
            
            m_login = string.Empty;
      
        }

        private string m_path;
        private string m_login;
        /// <summary>
        /// Secure is the authentication type until AuthTypes is set.
        /// </summary>
        private AuthenticationTypes m_authTypes = AuthenticationTypes.Secure;
    }
}
