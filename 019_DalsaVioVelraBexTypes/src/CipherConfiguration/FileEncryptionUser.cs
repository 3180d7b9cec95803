/*
 * Holds one file-encryption user record: domain and user names, a backup password and a user GUID
 * kept as byte arrays, a revoked flag, a creation date and an authentication mode. Bpp and UserID
 * are read-only text views built from the two byte arrays by DalsavioStringConverter.
 * ContainString checks the record against a search filter, and AddLine uses that check so that
 * only matching users get a five-column row in the list.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using DalsaVio.ComponentModel;
using DalsaVio.VelraBex.Types.RuleUtilities.ApplicationRule;
using DalsaVio.VelraBex.Types.CipherConfiguration.Enums;
using DalsaVio._Controls;
using DalsaVio._Utils;
using DalsaVio._Utils.UI;

namespace DalsaVio.VelraBex.Types.CipherConfiguration
{   
    #region FileEncryptionUser
    public class FileEncryptionUser : ApplicationConfBase
    {
        #region Members

        /// <summary>
        /// Both name fields start empty rather than null, so ContainString passes Matching a string
        /// even for a freshly built user.
        /// </summary>
        private string _DomainName = string.Empty;
        private string _UserName = string.Empty;

        #endregion

        #region Constructors

        //unserialieuse needs default ctor ...
        public FileEncryptionUser()
        {
        }
    
        #endregion

        #region Properties

        [EndUserAttribute("internal")]
        public string DomainName
        {
            get { return _DomainName; }
            set { _DomainName = value; }
        }


        [EndUserAttribute("internal")]
        public string UserName
        {
            get{ return _UserName; }
            set{ _UserName = value; }
        }

        
        [EndUserAttribute("internal")]
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Bpp")]
        public string Bpp
        {
            get
            {
                // A missing backup password shows as the text "{}" and is never passed to the
                // converter.
                if (BackupPassword == null)
					return "{}";
                else
					return DalsavioStringConverter.GetGUIDStrinFromByte(BackupPassword);
            }
        }


        private byte[] _BackupPassword;
        [EndUserAttribute("admin")]
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] BackupPassword
        {
            get{ return _BackupPassword; }
            set{ _BackupPassword = value; }
        }

        [EndUserAttribute("internal")]
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ID")]
        public string UserID
        {
            get
            {
                return DalsavioStringConverter.GetGUIDStrinFromByte(UserGuid);
            }
        }

        private byte[] _UserGuid;
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        public byte[] UserGuid
        {
            get{ return _UserGuid; }
            set{ _UserGuid = value; }
        }

        private bool _Revoked;
        [EndUserAttribute("internal")]
        public bool Revoked
        {
            get{ return _Revoked; }
            set{ _Revoked = value; }
        }

        private DateTime _CreateDate;
        [EndUserAttribute("internal")]
        public DateTime CreateDate
        {
            get{ return _CreateDate; }
            set{ _CreateDate = value; }
        }

        private ECipherAuthType _AuthenticationMode;
        [EndUserAttribute("argus_admin"),
        LocalizableEnumTypeConverter(new string[] { "__cipher_auth_windows__", "__cipher_auth_secondary__", "__cipher_auth_smartcard__"}, typeof(ECipherAuthType), typeof(GenericEnumTypeConverter))]
        public ECipherAuthType AuthenticationMode
        {
            get { return _AuthenticationMode; }
            set { _AuthenticationMode = value; }
        }
        #endregion

        #region Public methods

        internal override bool ContainString(TextBoxSearchArgs filter)
        {
            // An empty filter matches every user, so AddLine then lists all of them.
            if (filter.IsNullOrEmpty)
                return true;                        //no filtering

            // Only the four text views are searched, in this order, and the search stops at the
            // first hit. Revoked, CreateDate and AuthenticationMode never affect matching, and Bpp
            // and UserID are compared in their converted text form.
            if (filter.Matching(UserName))
                return true;
            if (filter.Matching(Bpp))
                return true;
            if (filter.Matching(UserID))
                return true;
            if (filter.Matching(DomainName))
                return true;

            return false;
        }
        
		public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
		{
			if (list == null)
				throw new ArgumentNullException("list");
			if (filter == null)
				throw new ArgumentNullException("filter");

			if (!ContainString (filter))
				return;

			// The column count of 5 matches the five items added below, so the two must change
			// together.
			ListViewLineEx line = new ListViewLineEx(5, list.Lines, this);
			line.Items.Add(new ListViewItemEx("DomainName"));
			line.Items.Add(new ListViewItemEx("UserName"));
			line.Items.Add(new ListViewItemEx("Bpp"));
			line.Items.Add(new ListViewItemEx("UserID"));
			line.Items.Add(new ListViewItemEx("AuthenticationMode"));

			// The row's Tag holds this record, which is also the owner passed to the constructor.
			line.Tag = this;
		}

		#endregion
	}
    #endregion FileEncryptionUser
}
