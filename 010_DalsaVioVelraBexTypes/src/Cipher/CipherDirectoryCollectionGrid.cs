/*
 * Pairs the built-in implicit pattern list with a user directory list and keeps the directory list
 * linked to it, so that user entries matching a built-in pattern are not added twice. Both
 * constructors and FromXml finish with that link in place. XML is read and written with the
 * implicit list first, then the directories.
 */
using System;
using System.Xml;
using System.ComponentModel;

using DalsaVio._Localization;
using DalsaVio._Utils;

namespace DalsaVio.VelraBex._Types.Cipher
{
    public abstract class CipherDirectoryCollectionGrid : XmlGenerable
    { 
        protected ImplicitDirectoryCollection _ImplicitRules = null;
        [Browsable(false)]
        public ImplicitDirectoryCollection ImplicitRules
        {
            get
            {
                return this._ImplicitRules;
            }
        }
        protected CipherDirectoryCollection _DirectoryCollection = null;
        [Browsable(false)]
        public CipherDirectoryCollection DirectoryCollection
        {
            get { return this._DirectoryCollection; }
            set { this._DirectoryCollection = value; }
        }       
        
        /// <summary>
        /// Yields the enabled, non-implicit paths as a "; "-separated string built by
        /// CipherDirectoryCollectionTypeConverter.
        /// </summary>
        public string ToString()
        {
            CipherDirectoryCollectionTypeConverter conv = new CipherDirectoryCollectionTypeConverter();
            object value = conv.ConvertTo(null, null, this, typeof(String));
            return value as string;
        }
		/// <summary>
		/// Default Constructor.
		/// </summary>
		protected CipherDirectoryCollectionGrid()
		{
			this._ImplicitRules = new ImplicitDirectoryCollection();
			this._DirectoryCollection = new CipherDirectoryCollection();
			// Links the implicit list to the directory list.
			this.UpdateImplicitRules_OnLoad();
		}
        protected CipherDirectoryCollectionGrid(CipherDirectoryCollectionGrid from)
        {
            this._ImplicitRules = new ImplicitDirectoryCollection(from.ImplicitRules);
            this._DirectoryCollection = new CipherDirectoryCollection();
            // Linking before CopyFrom means that copied entries matching a built-in pattern are
            // dropped, and only a Disabled state is passed on to the matching implicit entry.
            this._DirectoryCollection.implicitCollection = this._ImplicitRules;
            this._DirectoryCollection.CopyFrom(from.DirectoryCollection);
        }

		private void UpdateImplicitRules_OnLoad()
		{
			// An empty implicit list is replaced by a freshly filled one. A list whose size
			// differs from the built-in count is rebuilt from itself, keeping its entries and
			// adding missing patterns. A complete list is kept. Each case then relinks the
			// directory collection.
			if (this.ImplicitRules.Count == 0)
			{
				this._ImplicitRules = new ImplicitDirectoryCollection();
				this._DirectoryCollection.implicitCollection = this._ImplicitRules;
			}
			else if (this.ImplicitRules.Count != ImplicitDirectoryCollection.CountItems)
			{
				this._ImplicitRules = new ImplicitDirectoryCollection(this._ImplicitRules);
				this._DirectoryCollection.implicitCollection = this._ImplicitRules;
			}
			else
			{
				this._DirectoryCollection.implicitCollection = this._ImplicitRules;
			}
		}

        public override void FromXml(XmlNode node, XmlGenerableEvent ev)
        {
			XmlUtils.CallFromXmlFor(ImplicitRules, node);
            XmlUtils.CallFromXmlFor(DirectoryCollection, node);
            this.UpdateImplicitRules_OnLoad();
        }
        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            this.ImplicitRules.ToXml(w);
            this.DirectoryCollection.ToXml(w);
        }
    }
}
