/*
 * Holds one user entry: domain and user names, two byte arrays shown as strings through
 * DalsavioStringConverter, a revoked flag, a creation date and an authentication mode. AddLine
 * first runs ContainString against the search filter. Only on a match does it build a five-item
 * ListViewEx row, each item named after one of this class's properties.
 */
using System;
using System.Windows.Forms;
using System.Security.Cryptography;
using DalsaVio.VelraBex.Services;
using DalsaVio.VelraBex._Controls;
using DalsaVio.VelraBex._Types;
using DalsaVio._Controls;
using DalsaVio._Localization;
using DalsaVio._Utils;
using Microsoft.Win32;
using Cipher = DalsaVio.VelraBex._Types.Cipher;

namespace DalsaVio.VelraBex.Plugins
{
    public class FDEUser : ApplicationConfBase
    {
        private string _DomainName = string.Empty;
        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = value; }
        }
        private string _UserName = string.Empty;
        public string UserName
        {
            get { return _UserName; }
            set { _UserName = value; }
        }

        /// <summary>
        /// Derived on each read: "{}" while BackupPwd is null, otherwise the converter's string for
        /// its bytes, so ContainString never passes a null to the filter from here.
        /// </summary>
        public string Bpp
        {
            get
            {
                if (BackupPwd == null)
                    return "{}";
                return DalsavioStringConverter.GetGUIDStrinFromByte(BackupPwd);
            }
        }

        byte[] _BackupPwd = null;
        public byte[] BackupPwd
        {
            get { return _BackupPwd; }
            set { _BackupPwd = value; }
        }
        /// <summary>
        /// Computed from Guid on every read; no string is stored.
        /// </summary>
        public string UserID
        {
            get { return DalsavioStringConverter.GetGUIDStrinFromByte(Guid); }
        }
        byte[] _Guid = null;
        public byte[] Guid
        {
            get { return _Guid; }
            set { _Guid = value;}
        }

        bool _Revoked = false;
        public bool Revoked
        {
            get { return _Revoked; }
            set { _Revoked = value; }
        }
        DateTime _Createdate = new DateTime();
        public DateTime Createdate
        {
            get { return _Createdate; }
            set { _Createdate = value; }
        }

        Cipher.eCipherAuthType _AuthenticationMode;
        /// <summary>
        /// Gives the enum type three localization keys and GenericEnumTypeConverter for showing the
        /// mode as text; how a key is picked for a value is left to LocalizableEnumTypeConverter.
        /// </summary>
        [LocalizableEnumTypeConverter(new string[] { "__cipher_auth_windows__", "__cipher_auth_secondary__", "__cipher_auth_smartcard__" }, typeof(Cipher.eCipherAuthType), typeof(GenericEnumTypeConverter))]
        public Cipher.eCipherAuthType AuthenticationMode
        {
            get { return _AuthenticationMode; }
            set { _AuthenticationMode = value; }
        }

    #region "display methods"
        /// <summary>
        /// Delegates to the filtered overload with a search argument built from an empty string, so
        /// the row is added whenever ContainString treats that argument as empty.
        /// </summary>
        public void AddLine(ListViewEx list)
        {
            this.AddLine(list, new TextBoxSearchArgs(string.Empty, 0, null));
        }
        /// <summary>
        /// Tests UserName, Bpp, UserID and DomainName in that order and stops at the first match;
        /// AuthenticationMode, Revoked and Createdate are never searched.
        /// </summary>
        internal bool ContainString(TextBoxSearchArgs filter)
        {
            if (filter.IsNullOrEmpty)
                return true;
            if (filter.Matching(UserName)) return true;
            if (filter.Matching(Bpp)) return true;
            if (filter.Matching(UserID)) return true;
            if (filter.Matching(DomainName)) return true;
            return false;
        }
        public override void AddLine(DalsaVio._Controls.ListViewEx list, TextBoxSearchArgs filter)
        {
            if (!this.ContainString(filter))
                return;
            // The line gets list.Lines and this in its constructor and is not added anywhere else
            // here; the 5 matches the five items added below.
            ListViewLineEx line = new ListViewLineEx(5,
                list.Lines,
                this,
                new System.Drawing.Rectangle(0, 0, 0, 20));
            line.Items.Add(new ListViewItemEx("DomainName", eItemInfo.TXT_ED));
            line.Items.Add(new ListViewItemEx("UserName", eItemInfo.TXT_ED));
            line.Items.Add(new ListViewItemEx("Bpp", eItemInfo.TXT_ED));
            line.Items.Add(new ListViewItemEx("UserID", eItemInfo.TXT_ED));
            line.Items.Add(new ListViewItemEx("AuthenticationMode", eItemInfo.TXT_ED));

            line.Tag = this;
            line = null;
        }
    #endregion
    }
}
