/*
 * A configuration entry that pairs a file-extension pattern with an encryption key type, either
 * computer or user. It is shown as a list-view row, sorted, compared and written to XML. The
 * ExtensionName setter lower-cases and trims every name. It also ignores a name that the owning
 * ConfCollection reports as existing, so a duplicate leaves the old name in place without raising
 * an error. AddLine builds a five-cell row whose property names follow the column order of
 * CipherExtensionEditor. CompareTo orders entries only by name length.
 */
using System;
using System.Linq;
using System.ComponentModel;
using Microsoft.Win32;
using System.Xml;
using System.Xml.XPath;
using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Types;
using DalsaVio._Controls;
using System.Windows.Forms;

namespace DalsaVio.VelraBex._Types.Cipher
{
	#region CipherExtension
	/// <summary>
	/// Summary description for CipherExtension.
	/// Cipher *.file,path  :if decrypt (no match) else cipher
	/// </summary>
	[Localizable(false)]
    public class CipherExtension : ApplicationConfBase
    {
        #region Class Variables
        /// <summary>
        /// Only written through the setter, so it stays lower-case and trimmed.
        /// </summary>
        private string _ExtensionName = string.Empty;
        private eKeyType _EncryptionKeyType = new eKeyType();
        #endregion
        
        #region Public Properties

        [TypeConverter(typeof(CipherExtensionTypeConverter))]
        [LocalizableName("__g_column_cipherextension__")]
	    [Rank(2)]
        [SkyDiffKey]
        public string ExtensionName
        {
            get { return _ExtensionName; }

            set
            {
                // Example: " *.DOC " becomes "*.doc". A null value throws here.
                string ext = value.ToLower().Trim();

                // With no owning collection, any name is accepted. With one, a name that exists
                // (including the entry's own current name) makes the assignment a silent no-op.
                if (ConfCollection != null)
                {
                    if (ConfCollection.Exists(ext, true))
                        return;
                }

                _ExtensionName = ext;
            }
        }

        [Rank(3)]
        [LocalizableEnumTypeConverter(new string[] {"Computer", "User"},
             typeof(eKeyType), typeof(GenericEnumTypeConverter))]
        [LocalizableName("__g_column_encryptionkeytype__")]
        [EnumDisplayControl(
            new object[] { StaticImageList.eImages.Computer2, StaticImageList.eImages.UserBlue1 },
            typeof(eKeyType), typeof(EnumDisplayControl), false, true,true,false)]
        public eKeyType EncryptionKeyType
        {
            get
            {
                return _EncryptionKeyType;
            }
            set
            {
                _EncryptionKeyType = value;
            }

        }

        #endregion

        #region Public Methods

        /// <summary>
        /// An empty filter matches everything; otherwise the filter is tried against the name and
        /// then the description.
        /// </summary>
        internal override bool ContainString(TextBoxSearchArgs filter)
        {
            if (filter.IsNullOrEmpty)
                return true;
            if (filter.Matching(ExtensionName)) return true;
            if (filter.Matching(Description)) return true;
            return false;
        }



        /// <summary>
        /// Entries rejected by the filter add no row. Any exception is shown through the Logger and
        /// swallowed, so one bad entry does not stop the caller's loop.
        /// </summary>
        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            try
            {
                if (ContainString(filter) == false)
                    return;

                ListViewLineEx line = new ListViewLineEx(5,
                    list.Lines, this);
                // The cell names are property names, in the same order as the editor's columns:
                // Rank, State, ExtensionName, EncryptionKeyType, Description.
                line.Items.Add(new ListViewItemEx("Rank", eItemInfo.Unaffected));
                line.Items.Add(new ListViewItemEx("State", eItemInfo.Unaffected));
                line.Items.Add(new ListViewItemEx("ExtensionName", eItemInfo.Unaffected));
                line.Items.Add(new ListViewItemEx("EncryptionKeyType", eItemInfo.Unaffected));
                line.Items.Add(new ListViewItemEx("Description", eItemInfo.Unaffected));

                line = null;
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e);
                return;
            }
        }
        
        /// <summary>
		/// call when use 
		/// DalsaVioCollectionBase.Sort()
		/// </summary>
		/// <param name="Conf"></param>
		/// <returns></returns>
		public override int CompareTo(ApplicationConfBase Conf)
		{
            // Any entry that is not a CipherExtension compares as equal (0).
            CipherExtension ConfBase = Conf as CipherExtension;
            if (ConfBase == null)
                return 0;
            // Sorting places longer names after shorter ones.
            if (ConfBase.ExtensionName.Length < ExtensionName.Length)
				return 1;
			else if (ConfBase.ExtensionName.Length > ExtensionName.Length)
				return -1;
			else
				return 0;
		}

        #endregion

        #region PrivateMethod
        /// <summary>
		/// Call when implicit cast  
		/// </summary>
		/// <param name="conf"></param>
		protected override void CopyObject(ApplicationConfBase conf)
		{
			// Values of any other type are ignored completely, including the base copy.
			if (conf is CipherExtension)
			{
				base.CopyObject(conf);
				// Assigned through the setter, so the owning collection's duplicate check applies
				// to the copied name.
				this.ExtensionName = ((CipherExtension)conf).ExtensionName.ToLower();
				this.EncryptionKeyType = ((CipherExtension)conf).EncryptionKeyType;
			}
		}

		public override bool Equals(ApplicationConfBase conf)
		{
			string A = this.ExtensionName;
			// The cast throws InvalidCastException if conf is not a CipherExtension. The
			// comparison is ordinal and case-sensitive, and it relies on stored names already
			// being lower-case.
			string B = ((CipherExtension)conf).ExtensionName;
            return A.Equals(B) ;

		}

		public override bool Equals(string filename)
		{
            // filename is not lower-cased, so "*.DOC" never equals a stored "*.doc".
            return (this.ExtensionName.Equals(filename));
		}


        #region Import/Export XML

        /// <summary>
		/// Consturctor (default)
		/// </summary>
		public CipherExtension():base()
		{
		}
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="collection"></param>
        /// <param name="parentRule"></param>
        public CipherExtension(String name, ApplicationConfBaseCollection collection, Rule parentRule)
            : base(parentRule as ApplicationRule, collection)
        {
            // Goes through the setter, so the name is normalized and checked against
            // ConfCollection if the base constructor has set one.
            ExtensionName = name;
        }

        public CipherExtension(CipherExtension from, ApplicationConfBaseCollection collection)
            : base(from, collection)
        {
            this.ExtensionName = from.ExtensionName;
            this.EncryptionKeyType = from.EncryptionKeyType;
        }


        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            // State and Description come from the base class. They are written after the name, and
            // Description is written last.
            XmlUtils.WriteAttribute(this, "ExtensionName", this.ExtensionName, w);
            XmlUtils.WriteAttribute(this, "State", this.State, w);
            XmlUtils.WriteAttribute(this, "EncryptionKeyType", this.EncryptionKeyType, w);
            XmlUtils.WriteAttribute(this, "Description", this.Description, w);
        }
        #endregion

        #endregion
    }
    #endregion
}
