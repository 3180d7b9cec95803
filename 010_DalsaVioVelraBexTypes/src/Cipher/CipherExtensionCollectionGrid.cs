/*
 * Wraps a CipherExtensionCollection as a single property-grid value that can be read from and
 * written to XML. ToString delegates to CipherExtensionCollectionTypeConverter for the
 * semicolon-separated summary. FromXml and ToXmlCallBack delegate to the wrapped collection.
 */
using System.ComponentModel;
using System.Xml;
using DalsaVio._Localization;
using DalsaVio._Controls;
using DalsaVio._Types;

using DalsaVio._Utils;
using DalsaVio.VelraBex._Types.Policy;

namespace DalsaVio.VelraBex._Types.Cipher
{
	[LocalizableAttribute(true)]
	public sealed class CipherExtensionCollectionGrid : XmlGenerable
	{
		#region Class Variables
		/// <summary>
		/// Both constructors fill this, but the public setter also accepts null.
		/// </summary>
		private CipherExtensionCollection	_ExtensionCollection;
        #endregion
		#region Public Properties
		[LocalizableCategoryAttribute("__cipher_encrypted_extension__",1,109),
		Browsable(false)]
		public CipherExtensionCollection ExtensionCollection
		{
			get { return _ExtensionCollection;	}
			set { _ExtensionCollection = value; }
		}
		
		#endregion
		#region Public Methods
        [LocalizableAttribute(false)]
		public string ToString()
		{
			CipherExtensionCollectionTypeConverter CipherExtensionCollectionTypeConverter =
				new CipherExtensionCollectionTypeConverter();
			// The converter ignores the null context and culture and returns a string when given a
			// grid, so the as-cast yields that string.
			object obj = CipherExtensionCollectionTypeConverter.ConvertTo(null,null,this,typeof(string));
			return obj as string;
		}
		#endregion
		#region Import/Export XML
		/// <summary>
		/// Consructor (default)
		/// </summary>
		public CipherExtensionCollectionGrid():base()
		{
			this._ExtensionCollection = new CipherExtensionCollection();
		}

		public CipherExtensionCollectionGrid(CipherExtensionCollectionGrid from)
		{
			// Clones the entries through the collection copy constructor, so the two grids do not
			// share the collection object.
			this._ExtensionCollection = new CipherExtensionCollection(from.ExtensionCollection);
		}


		/// <summary>
		/// Import the data from an XmlNode 
		/// </summary>
		/// <param name="node">A well formatted XmlNode node</param>
		/// <param name="ev"></param>
		public override void FromXml(XmlNode node, XmlGenerableEvent ev)
		{
			// Passes the current collection instance to be filled from the node.
			XmlUtils.CallFromXmlFor(this.ExtensionCollection, node);
        }

        public override void ToXmlCallBack(object sender, XmlTextWriter w)
        {
            this.ExtensionCollection.ToXml(w);
        }
        #endregion
    }
}
