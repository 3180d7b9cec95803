/*
 * Describes one directory or file-pattern entry of a cipher rule, with its path, key type and a
 * flag marking built-in patterns. Paths are lower-cased and trimmed on assignment, and the setter
 * refuses a path already present in the owning collection or in its linked implicit list. The
 * entry renders itself as a five-cell list line, compares by path length for sorting, and writes
 * its fields as XML attributes; a load with an empty path marks it invalid.
 */
using System;
using System.ComponentModel;
using System.Xml;

using DalsaVio._Localization;
using DalsaVio._Utils;
using DalsaVio._Controls;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public class CipherDirectory : ApplicationConfBase
    {
        [Browsable(false)]
        public bool ImplicitRule
        {
            get { return this._ImplicitRule; }
            set { this._ImplicitRule = value; }
        }
        string _Path = string.Empty;
        [LocalizableName("__g_column_cipherpath__")]
        [TypeConverter(typeof(CipherFolderTypeConverter))]
        [SkyDiffKey()]
        [Rank(2)]
        public string Path
        {
            get { return this._Path; }
            set
            {
                // Normalizing here means " C:\Data\* " is checked and stored as "c:\data\*".
                string content = value.ToLower().Trim();
                if (ConfCollection != null)
                {
					// On a duplicate an error box is shown and the old path is kept, so the
					// assignment has no effect for the caller.
					if (ConfCollection.Exists(content, true))
						return;

					// Only a CipherDirectoryCollection carries an implicit list, so a path
					// matching a built-in pattern is rejected the same way.
					CipherDirectoryCollection cipherParent = ConfCollection as CipherDirectoryCollection;
					if (cipherParent != null && cipherParent.implicitCollection != null)
						if (cipherParent.implicitCollection.Exists(content, true))
							return;
                }
                _Path = content;
            }
        }
        eKeyType _EncryptionKeyType;
        [LocalizableName("__g_column_encryptionkeytype__")]
        [EnumDisplayControl(new object[] {
            StaticImageList.eImages.ENCRYPTION_UC_COMPUTER, 
            StaticImageList.eImages.ENCRYPTION_UC_USER }, 
            typeof(eKeyType), typeof(EnumDisplayControl), false, true, true, false)]
        [LocalizableEnumTypeConverter(
             new string[] {
	            "Computer",
                "User"}, typeof(eKeyType), typeof(GenericEnumTypeConverter))]
        [Rank(3)]
        public eKeyType EncryptionKeyType
        {
            get { return this._EncryptionKeyType; }
            set { this._EncryptionKeyType = value; }
        }
        /// <summary>
        /// Grays the Path and Description cells for implicit entries.
        /// </summary>
        eItemInfo ItemInfo
        {
            get
            {
                if (!this._ImplicitRule)
                    return eItemInfo.None;
                return eItemInfo.DarkGray;
            }
        }
        bool _ImplicitRule = false;
        public override bool Equals(string filename)
        {
            // Exact, case-sensitive comparison; the Path setter passes already lower-cased text.
            return this._Path.Equals(filename);
        }
        internal override bool ContainString(TextBoxSearchArgs filter)
        {
            // An empty filter shows every entry; otherwise the path or the description must match.
            if (filter.IsNullOrEmpty)
                return (true);
            if (filter.Matching(Path))
                return (true);
            if (filter.Matching(Description))
                return (true);
            return (false);
        }
        public override void AddLine(ListViewEx list, TextBoxSearchArgs filter)
        {
            try
            {
                if (!ContainString(filter))
                    return ;
                // The five cells name the properties shown, in column order.
                ListViewLineEx line = new ListViewLineEx(5, list.Lines, this);
                line.Items.Add(new ListViewItemEx("Rank", eItemInfo.None));
                line.Items.Add(new ListViewItemEx("State", eItemInfo.None));
                line.Items.Add(new ListViewItemEx("Path", this.ItemInfo));
				line.Items.Add(new ListViewItemEx("EncryptionKeyType", eItemInfo.None));
				line.Items.Add(new ListViewItemEx("Description", this.ItemInfo));
            }
            catch (Exception e)
            {
                Logger.Instance.ShowException(e, Logger.eLogMode.ForceMsgBox);
            }
        }
        /// <summary>
        /// Returns 1 when the other entry's path is shorter, else 0, whether or not both contain
        /// '*'; for example, this "c:\a\b\*" (8 chars) against "c:\*" (4) gives 1, so Sort puts
        /// shorter paths first. A non-CipherDirectory argument compares as 0.
        /// </summary>
        public override int CompareTo(ApplicationConfBase Conf)
        {
            CipherDirectory cd = Conf as CipherDirectory;
            if (cd == null)	
                return 0;
            if (cd.Path.IndexOf("*") != -1 && this.Path.IndexOf("*") != -1)
            {
                if (cd.Path.Length < this.Path.Length)
                    return 1;
                return 0;
            }
            if (cd.Path.Length < this.Path.Length)
                return 1;
            return 0;
        }
        /// <summary>
        /// Copy operation.
        /// </summary>
        /// <param name="conf">Copy Source Object.</param>
        protected override void CopyObject(ApplicationConfBase conf)
        {
            CipherDirectory cd = conf as CipherDirectory;
            if (cd != null)
            {
                base.CopyObject(cd);
                // Goes through the Path setter, so the copied path is still checked against the
                // target collection for duplicates.
                this.Path = cd.Path.ToLower();
                this.ImplicitRule = cd.ImplicitRule;
				this.EncryptionKeyType = cd.EncryptionKeyType;
            }
        }
		public CipherDirectory()
			: base()
		{
		}
        public CipherDirectory(String name, ApplicationConfBaseCollection collection, Rule parentRule)
			: base(parentRule as ApplicationRule, collection)
        {
			// Assigned through the setter so that the new name is checked for duplicates in the
			// given collection.
			Path = name;
        }
		public CipherDirectory(CipherDirectory from, ApplicationConfBaseCollection collection)
			: base(from, collection)
		{
			// Writes the field directly, skipping the duplicate check.
			this._Path = from.Path;
			this.ImplicitRule = from.ImplicitRule;
			this.EncryptionKeyType = from.EncryptionKeyType;
		}
		public override void ToXmlCallBack(object sender, XmlTextWriter w)
		{
			XmlUtils.WriteAttribute(this, "ImplicitRule", this.ImplicitRule, w);
			XmlUtils.WriteAttribute(this, "Path", this.Path, w);
			XmlUtils.WriteAttribute(this, "State", this.State, w);
			XmlUtils.WriteAttribute(this, "EncryptionKeyType", this.EncryptionKeyType, w);
			XmlUtils.WriteAttribute(this, "Description", this.Description, w);
		}
		public override void FromXml(XmlNode n, XmlGenerableEvent ev)
		{
			base.FromXml(n, ev);
            // A missing or empty path marks the loaded entry invalid.
            if (String.IsNullOrEmpty(this.Path))
				base.IsValide = false;
		}
    }
}
